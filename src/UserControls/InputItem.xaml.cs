/*
 * A row control for one input port that lets the user choose an application and stores its
 * ConfigName as that port's Application. Choices come from Applications.SelectAll, and the current
 * value is preselected before the change handler is attached. Changes are saved to file only, with
 * no push to the device. The test button passes the current selection to StartStopClass.StartStop.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalriNia.Controller;
using CalriNia.Logging;
using CalriNia.Settings;

namespace CalriNia.UserControls
{
    public partial class InputItem : UserControl
    {
        SettingItem? settings;

        public InputItem(int index)
        {
            InitializeComponent();
            InitializeControls(index);
        }

        private void InitializeControls(int index)
        {
            // This lookup sits outside the try block, so an exception here is not logged and
            // reaches the constructor's caller. It yields null when no entry has a Port equal to
            // the index.
            settings = SettingsClass.Instance.SettingItems.Find(x => x.Port == index);
            try
            {
                IndexLabel.Content = $"Input {index}";
                ApplicationCombobox.ItemsSource = Applications.SelectAll();
                ApplicationCombobox.DisplayMemberPath = "DisplayMember";
                ApplicationCombobox.SelectedValuePath = "ConfigName";
                ApplicationCombobox.SelectedValue = settings?.Application;
                // Attached after preselecting, so the initial SelectedValue assignment is not
                // written back to the settings.
                ApplicationCombobox.SelectionChanged += new SelectionChangedEventHandler(ApplicationCombobox_SelectionChanged);
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "InitializeControls");
            }
        }

        private void ApplicationCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ApplicationCombobox.SelectedValue != null)
                {
                    // If no setting entry matched the port, this dereference throws and the
                    // exception is logged below, so nothing is saved.
                    settings!.Application = ApplicationCombobox.SelectedValue.ToString();
                    SettingsClass.Instance.SaveToFile();
                }
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "ApplicationCombobox_SelectionChanged");
            }
        }

        private void TestButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the click does nothing. Otherwise it uses the combobox's
            // current value, whether or not that value was saved.
            if (ApplicationCombobox.SelectedValue == null)
                return;
            StartStopClass.StartStop(ApplicationCombobox.SelectedValue.ToString()!);
        }
    }
}
