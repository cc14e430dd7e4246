/*
 * Loads the keystroke and application lists once, when the class is initialised. The one-argument
 * StartStop looks an application up by config name and passes its start/stop and keystroke values
 * to the three-argument overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalriNia.Settings;
using CalriNia.USBDevices;

namespace CalriNia.Controller
{
    partial class StartStopClass
    {
        private static readonly List<KeyStroke> keystrokes = KeyStrokes.SelectAll();
        private static readonly List<Application> applications = Applications.SelectAll();
        /// <summary>
        /// An unknown config name does nothing, and later changes to the application list are not
        /// seen.
        /// </summary>
        public static void StartStop(string configname)
        {
            var application = applications.FirstOrDefault(x => x.ConfigName == configname);
            if (application != null)
            {
                StartStop(application.ConfigName, application.StartStop, application.KeyStroke);
            }
        }

        public static bool SetForegroundWindow(IntPtr handle)
        {
            var rtn = User32Class.Instance.SetForegroundWindow(handle);
            // A nonzero result from the native call is reported as true.
            return rtn != 0;
        }
    }
}
