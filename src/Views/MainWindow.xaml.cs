/*
 * Main window that connects the parser, licensing and USB events to three per-device panels. At
 * construction it opens the simulated controller when started with a SIM argument; otherwise it
 * opens the real controller and starts USB watchers. When a device is found, the window validates
 * the license, loads settings and rebuilds the panels to the reported port count. The license
 * result then unlocks or locks the application tab and enables or disables the parser. Press and
 * release events light and dim input LEDs. USB detach closes the controller and empties the
 * panels, and attach reopens it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using CalriNia.Controller;
using CalriNia.Logging;
using CalriNia.Settings;
using CalriNia.SimController;
using CalriNia.Tools;
using CalriNia.USBDevices;

namespace CalriNia.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            Title = "MIRENO Remote " + VersionInfo.Info();
            // Handlers are attached before either controller is opened, so events raised during
            // Open already have subscribers.
            InitializeBindings();
            if (Startup.HasArg("SIM"))
            {
                SimControllerClass.Instance.Open();
            }
            else
            {
                ControllerClass.Instance.Open();
                UsbNotification.InitWatchers();
            }
        }

        private void InitializeBindings()
        {
            ParserClass.OnDeviceFound += ParserClass_OnDeviceFound;
            ParserClass.OnInputPressed += ParserClass_OnInputPressed;
            ParserClass.OnInputReleased += ParserClass_OnInputReleased;
            RegistrationClass.OnValidateLicense += RegistrationClass_OnValidateLicense;
            if (!Startup.HasArg("SIM"))
            {
                // USB handlers are hooked only outside simulation, matching the constructor's
                // choice of controller.
                UsbNotification.OnDeviceRemoved += async () => { await OnUSBDeviceRemoved(); };
                UsbNotification.OnDeviceAttached += async () => { await OnUSBDeviceAttached(); };
            }
        }

        private void ParserClass_OnInputReleased(int input)
        {
            InputList.DeSelectDevice = input;
        }

        /// <summary>
        /// Reopens the controller on a thread-pool thread. The panels are not touched here.
        /// </summary>
        private Task OnUSBDeviceAttached()
        {
            return Task.Run(() =>
            {
                LoggingClass.LogDebug("Device Connected");
                ControllerClass.Instance.Open();
            });
        }

        /// <summary>
        /// Close runs synchronously on the caller's thread before the task starts, so the
        /// controller is shut down before the UI is reset. The reset is dispatched because the
        /// label and panels belong to the UI thread.
        /// </summary>
        private Task OnUSBDeviceRemoved()
        {
            LoggingClass.LogDebug("Device Disconnected");
            ControllerClass.Instance.Close();
            return Task.Run(() =>
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Devicelabel.Content = "MIRENO Controller disconnect";
                    ApplicationList.Devices = 0;
                    DelayList.Devices = 0;
                    InputList.Devices = 0;
                }));
            });
        }

        private void ParserClass_OnInputPressed(int input)
        {
            InputList.SelectedDevice = input;
        }

        private void RegistrationClass_OnValidateLicense(bool licensefound, bool registered, bool expired, bool abouttoexpire, string name, string serial, DateTime? enddate)
        {
            var regtext = "";

            var abouttoexpwarning = $"Your license is about to expire. Please get a license on MIRENO Europe\n\nSerial : {serial}\nlicensed to : {name} \nExpire date : {enddate?.ToShortDateString()}";
            var licexpwarning = $"Your license is expired. Please renew your license on MIRENO Europe\n\nSerial : {serial}\nlicensed to : {name} \nExpire date : {enddate?.ToShortDateString()}";
            var notreggedwarning = $"MIRENO Remote not registered. Please get a license on MIRENO Europe\n\nSerial : {serial}\nlicensed to : {name} \nExpire date : {enddate?.ToShortDateString()}";
            var nolicwarning = $"No (valid) license found. Please contact MIRENO Europe for a license.\n\nSerial : {serial}\nlicensed to : {name} \nExpire date : {enddate?.ToShortDateString()}";

            // Only the first matching case picks the message. A missing license outranks
            // non-registration, and about-to-expire is checked before expired, so a license
            // flagged both shows the about-to-expire text.
            if (!licensefound)
                regtext = nolicwarning;
            else if (!registered)
                regtext = notreggedwarning;
            else if (abouttoexpire)
                regtext = abouttoexpwarning;
            else if (expired)
                regtext = licexpwarning;
            // These are the same four conditions, so any warning also disables the application tab
            // and selects the delay tab.
            if ((!licensefound || !registered) || abouttoexpire || expired)
            {
                // Show is modeless, so the main window keeps running behind the warning.
                new RegistrationWindow{RegistrationText = {Text = regtext}}.Show();
                MainTabControl.SelectedItem = delayTabItem;
                applicationTabitem.IsEnabled = false;
            }
            else
            {
                MainTabControl.SelectedItem = applicationTabitem;
                applicationTabitem.IsEnabled = true;
            }

            var text = $"MIRENO Remote: {serial}\nlicensed to: {name} \nExpire date: {enddate?.ToShortDateString()}";
            RegistrationTextBlock.Text = text;
            // The parser follows only the registered flag. A registered but expired license
            // therefore leaves parsing enabled while the application tab stays locked.
            ParserClass.Enabled = registered;
        }

        private void ParserClass_OnDeviceFound(string portname, int ports, string serial)
        {
            // The event may arrive off the UI thread, so all the work is marshalled. Ports is
            // assigned before LoadFromFile, and then each of the three panels gets one row per
            // port.
            Dispatcher.Invoke(new Action(() =>
            {
                Devicelabel.Content = $"Device found at {portname}";
                RegistrationClass.Validate(serial);
                SettingsClass.Instance.Ports = ports;
                SettingsClass.Instance.LoadFromFile();
                ApplicationList.Devices = ports;
                DelayList.Devices = ports;
                InputList.Devices = ports;
            }));
        }

        private void LinkAbout_Click(object sender, RoutedEventArgs e)
        {
            var window = new AboutWindow();

            // ShowDialog blocks this handler until the About window is closed.
            window.ShowDialog();
        }
    }
}
