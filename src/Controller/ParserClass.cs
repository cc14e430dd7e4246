/*
 * Parses text lines received with a port name and turns them into device and input events. A line
 * starting with "H" announces a device through hex fields separated by '&', and a line starting
 * with "P" carries one character per pin. Pin changes are found by comparing each "P" line with
 * the one stored in the static prev_input, which is shared across every port name. When Enabled is
 * true, a new press also starts or stops the application configured for that port. Exceptions are
 * logged and not rethrown.
 */
using System;
using System.Linq;
using CalriNia.Logging;
using CalriNia.Settings;

namespace CalriNia.Controller
{
    public class ParserClass
    {
        public delegate void DelegateDeviceFound(string portname, int ports, string serial);
        public static event DelegateDeviceFound OnDeviceFound;
        public delegate void DelegateInputPressed(int input);
        public static event DelegateInputPressed OnInputPressed;
        public delegate void DelegateInputReleased(int input);
        public static event DelegateInputReleased OnInputReleased;
        private static bool enabled = false;
        private static string prev_input = "";

        public static bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public static void OnReceived(string portname, string line)
        {
            // Lines that are empty once CR and LF are stripped are ignored, so Substring(0, 1)
            // below always has a character to read.
            if (UtilsClass.NormalizeString(line) != "")
            {
                try
                {
                    line = UtilsClass.NormalizeString(line);
                    switch (line.Substring(0, 1))
                    {
                        case "H":
                            CheckForDevice(portname, line);
                            break;
                        case "P":
                            CheckInput(line);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    LoggingClass.LogError(ex, "Exception in OnReceived()");
                }
            }
        }

        private static void CheckForDevice(string portname, string line)
        {
            // For example, "H41&8&3132" splits into three fields, giving ports = 8 and serial
            // "12".
            string[] split = line.Remove(0, 1).Split('&');
            if (split.Length == 3)
            {
                try
                {
                    UtilsClass.HexToString(split[0]);
                    // Non-hex text makes int.Parse throw, which is logged below, so no device
                    // event is raised.
                    int ports = int.Parse(split[1], System.Globalization.NumberStyles.HexNumber);
                    string serial = UtilsClass.HexToString(split[2]);
                    OnDeviceFound?.Invoke(portname, ports, serial);
                }
                catch (Exception e)
                {
                    LoggingClass.LogError(e, "Exception in CheckForDevice()");
                }
            }
        }

        private static void CheckInput(string line)
        {
            // On the first "P" line, the previous state is taken as all zeros, so every pin
            // already at '1' is reported as pressed.
            if (prev_input.Length == 0)
            {
                prev_input = line.Replace('1', '0');
            }
            // The leading 'P' is dropped, so pin is a zero-based index into the state characters.
            char[] chars = line.Remove(0, 1).ToCharArray();
            char[] chars_prev = prev_input.Remove(0, 1).ToCharArray();
            prev_input = line;
            for (int pin = 0; pin < chars.Length; pin++)
            {
                // For example, "P010" after "P000" changes only pin 1, which is then reported as
                // pressed.
                if (chars[pin] != chars_prev[pin])
                {
                    if (chars[pin] == '0')
                    {
                        OnInputReleased?.Invoke(pin);
                    }
                    if (chars[pin] == '1')
                    {
                        if (enabled)
                        {
                            // Settings use one-based port numbers, so pin 0 matches Port 1.
                            var setting = SettingsClass.Instance.SettingItems.FirstOrDefault(x => x.Port == (pin + 1));
                            if (setting != null)
                            {
                                var application = Applications.SelectAll().Find(x => x.ConfigName == setting.Application);
                                if (application != null)
                                {
                                    StartStopClass.StartStop(setting.Application, application.StartStop, application.KeyStroke);
                                }
                            }
                        }
                        // Raised whether or not Enabled is true, and after any start/stop
                        // triggered above.
                        OnInputPressed?.Invoke(pin);
                    }
                }
            }
        }
    }

}
