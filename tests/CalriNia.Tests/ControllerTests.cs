/*
 * Tests ControllerClass over a socat pseudo-terminal pair. The test holds one end as the
 * controller and passes the other to OpenPort. It then checks, in order, the "H" query, the device
 * announcement, an input press and the delay line that SaveToDevice sends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using CalriNia.Controller;
using CalriNia.Settings;
using Xunit;

namespace CalriNia.Tests
{
    /// <summary>
    /// A pseudo-terminal pair from socat stands in for the controller's serial port.
    /// </summary>
    public class ControllerTests : IDisposable
    {
        private readonly string device;
        private readonly string controller;
        private readonly Process socat;

        public ControllerTests()
        {
            // Each test gets its own folder, so the two link names never clash with an earlier
            // run.
            var folder = Directory.CreateTempSubdirectory("calrinia-pty").FullName;
            device = Path.Combine(folder, "device");
            controller = Path.Combine(folder, "controller");
            socat = Process.Start("socat", $"pty,raw,echo=0,link={device} pty,raw,echo=0,link={controller}");
            var watch = Stopwatch.StartNew();
            // Waits up to 5 s for socat to create both links, because opening a path that does not
            // exist yet would fail.
            while (!(File.Exists(device) && File.Exists(controller)) && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            // ControllerClass is a singleton, so its ports are closed here to give the next test
            // an empty port list and no device.
            ControllerClass.Instance.Close();
            socat.Kill();
        }

        private static string Hex(string text) => Convert.ToHexString(Encoding.ASCII.GetBytes(text));

        [Fact]
        public void DeviceIsFoundItsInputsReachTheParserAndDelaysReachIt()
        {
            TestFolders.NewAppData();
            var found = new BlockingCollection<string>();
            var pressed = new BlockingCollection<int>();
            ParserClass.DelegateDeviceFound onFound = (portname, ports, serial) => found.Add($"{portname} {ports} {serial}");
            ParserClass.DelegateInputPressed onPressed = input => pressed.Add(input);
            ParserClass.OnDeviceFound += onFound;
            ParserClass.OnInputPressed += onPressed;
            using var port = new SerialPort(controller, 115200) { NewLine = "\n", ReadTimeout = 5000 };
            port.Open();
            try
            {
                ControllerClass.Instance.OpenPort(device);
                Assert.Equal("H", port.ReadLine());
                // The announcement is "H", then the name in hex, the input count 04 in hex and the
                // serial in hex, joined by '&'.
                port.WriteLine($"H{Hex("Test controller")}&04&{Hex("SN-42")}\r");

                Assert.True(found.TryTake(out var announced, 5000));
                // The port name reported is the device path, because OpenPort uses that path as
                // the port's name.
                Assert.Equal($"{device} 4 SN-42", announced);

                // "P0000" first sets every input released, so "P0010" is a press of the input at
                // index 2.
                port.WriteLine("P0000");
                port.WriteLine("P0010");
                Assert.True(pressed.TryTake(out var input, 5000));
                Assert.Equal(2, input);

                // Ports must be set before LoadFromFile; otherwise no items are added for ports 1
                // to 4.
                SettingsClass.Instance.Ports = 4;
                SettingsClass.Instance.LoadFromFile();
                SettingsClass.Instance.SettingItems.Find(x => x.Port == 2)!.Timeout = 500;
                SettingsClass.Instance.SettingItems.Find(x => x.Port == 3)!.Timeout = 1000;
                SettingsClass.Instance.SaveToDevice();
                // 500 formats as 01F4 and 1000 as 03E8 under "X4". Ports 1 and 4 keep their
                // Timeout of 0.
                Assert.Equal("D0000&01F4&03E8&0000", port.ReadLine());
            }
            finally
            {
                ParserClass.OnDeviceFound -= onFound;
                ParserClass.OnInputPressed -= onPressed;
            }
        }
    }
}
