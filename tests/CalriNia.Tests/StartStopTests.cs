/*
 * Tests StartStopClass with a fake "notepad" script placed first on PATH. Calling StartStop twice
 * starts the program and then stops it. An input press starts the program only after
 * ParserClass.Enabled is set to true.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CalriNia.Controller;
using CalriNia.Settings;
using Xunit;

namespace CalriNia.Tests
{
    /// <summary>
    /// "notepad", a shipped application whose StartStop is true, is a shell script that the test
    /// puts first on PATH.
    /// </summary>
    public class StartStopTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("calrinia-bin").FullName;
        /// <summary>
        /// The original PATH is kept so that Dispose can restore it.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH") ?? "";

        public StartStopTests()
        {
            var file = Path.Combine(folder, "notepad");
            // The script loops forever, so its process keeps running until it is stopped.
            File.WriteAllText(file, "#!/bin/sh\nwhile true; do sleep 1; done\n");
            File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            // The test folder is put in front of PATH, so the name resolves to the script before
            // any other program of that name.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
        }

        public void Dispose()
        {
            // Kills any copies left running, so the next test starts with no notepad process.
            foreach (var process in Process.GetProcessesByName("notepad"))
                process.Kill();
            ParserClass.Enabled = false;
            Environment.SetEnvironmentVariable("PATH", path);
        }

        private static bool Runs(string name, bool expected)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 50 ms for up to 5 s until the running state equals expected, then
            // returns the actual state.
            while ((Process.GetProcessesByName(name).Length > 0) != expected && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(50);
            return Process.GetProcessesByName(name).Length > 0;
        }

        [Fact]
        public void StartStopStartsAProgramThatDoesNotRunAndStopsOneThatRuns()
        {
            StartStopClass.StartStop("notepad");
            Assert.True(Runs("notepad", true));

            StartStopClass.StartStop("notepad");
            Assert.False(Runs("notepad", false));
        }

        [Fact]
        public void InputPressStartsTheApplicationOnlyWhileEnabled()
        {
            TestFolders.NewAppData();
            SettingsClass.Instance.Ports = 4;
            SettingsClass.Instance.LoadFromFile();
            SettingsClass.Instance.SettingItems.Find(x => x.Port == 1)!.Application = "notepad";
            // Disabled first, so the first press must start nothing.
            ParserClass.Enabled = false;

            // "P0000" sets a released baseline, so "P1000" counts as a press of the first input.
            ParserClass.OnReceived("COM1", "P0000");
            ParserClass.OnReceived("COM1", "P1000");
            // With expected true, this waits the full 5 s before it reports that nothing is
            // running.
            Assert.False(Runs("notepad", true));

            // Released again, so the next "P1000" is a new press.
            ParserClass.OnReceived("COM1", "P0000");
            // As the licence check's handler sets it for a registered device.
            ParserClass.Enabled = true;
            ParserClass.OnReceived("COM1", "P1000");
            Assert.True(Runs("notepad", true));
        }
    }
}
