/*
 * A row control for one input port that lets the user pick a delay and stores it as that port's
 * Timeout. The constructor finds the SettingItem whose Port equals the index, fills the combobox
 * from Delays.SelectAll and preselects the current Timeout. Each later change is converted to a
 * short, saved to file and then pushed to the device.
 */
using System;
using System.Windows.Controls;

using CalriNia.Logging;
using CalriNia.Settings;

namespace CalriNia.UserControls
{
    public partial class DelayItem : UserControl
    {
        /// <summary>
        /// Stays null when no setting entry has a Port equal to the index.
        /// </summary>
        SettingItem? settings;

        public DelayItem(int index)
        {
            InitializeComponent();
            InitializeControls(index);
        }

        private void InitializeControls(int index)
        {
            try
            {
                settings = SettingsClass.Instance.SettingItems.Find(x => x.Port == index);
                IndexLabel.Content = $"Input {index}";
                DelayCombobox.ItemsSource = Delays.SelectAll();
                DelayCombobox.DisplayMemberPath = "DisplayMember";
                DelayCombobox.SelectedValuePath = "ConfigName";
                // The value is matched against each item's ConfigName, so a null setting or an
                // unknown Timeout leaves nothing selected.
                DelayCombobox.SelectedValue = settings?.Timeout;
                // The handler is attached only after preselecting, so the initial assignment does
                // not trigger a save.
                DelayCombobox.SelectionChanged += new SelectionChangedEventHandler(DelayCombobox_SelectionChanged);
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in DelayItem.InitializeControls");
            }
        }

        private void DelayCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (DelayCombobox.SelectedValue != null)
                {
                    // A null settings throws here, as does a value that Convert.ToInt16 cannot
                    // turn into a short; both are logged below and nothing is saved.
                    settings!.Timeout = Convert.ToInt16(DelayCombobox.SelectedValue);
                    SettingsClass.Instance.SaveToFile();
                    // This runs only if SaveToFile succeeded, because an exception there skips the
                    // device update.
                    SettingsClass.Instance.SaveToDevice();
                }
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "DelayCombobox_SelectionChanged");
            }
        }
    }
}
