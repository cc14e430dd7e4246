using System;
using System.Diagnostics;
using System.Linq;
using CalriNia.Logging;
using CalriNia.USBDevices;

namespace CalriNia.Controller
{
    partial class StartStopClass
    {
        /// <summary>
        /// startstop true starts the program when none of that name runs and stops it when one
        /// does; false brings the running program to the front and sends it the keystroke. Failures
        /// are logged, not thrown.
        /// </summary>
        public static void StartStop(string configname, bool startstop, string keystroke)
        {
            try
            {
                var processes = Process.GetProcessesByName(configname);
                if (startstop)
                {
                    if (processes.Length == 0)
                        Process.Start(new ProcessStartInfo(configname) { UseShellExecute = true });
                    foreach (var process in processes)
                    {
                        if (!process.CloseMainWindow())
                            process.Kill();
                    }
                    return;
                }
                var keys = keystrokes.FirstOrDefault(x => x.ConfigName == keystroke);
                if (processes.Length == 0 || keys == null)
                {
                    LoggingClass.LogError("No keystroke sent: {0} running: {1}, keystroke {2} known: {3}", configname, processes.Length > 0, keystroke, keys != null);
                    return;
                }
                SetForegroundWindow(processes[0].MainWindowHandle);
                User32Class.Instance.SendKeys(keys.Keys);
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in StartStop()");
            }
        }
    }
}
