using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using CalriNia.Logging;

namespace CalriNia.Controller
{
    /// <summary>
    /// The controller on a serial port. Open() asks every port for the device's status line; the
    /// first port that announces the device stays open and the others are closed.
    /// </summary>
    public class ControllerClass
    {
        public static ControllerClass Instance { get; } = new ControllerClass();
        private readonly object sync = new object();
        private readonly List<SerialPort> ports = new List<SerialPort>();
        private SerialPort? device;

        private ControllerClass()
        {
            ParserClass.OnDeviceFound += ParserClass_OnDeviceFound;
        }

        /// <summary>
        /// Returns without waiting: the lines are read on a thread per port.
        /// </summary>
        public void Open()
        {
            if (device != null)
                return;
            // Ports left from an earlier search that found nothing are opened afresh.
            Close();
            foreach (var portname in SerialPort.GetPortNames())
                OpenPort(portname);
        }

        /// <summary>
        /// Opens one port, asks it for its status line with "H", and hands every line it receives
        /// to ParserClass. A port that fails to open is logged and skipped.
        /// </summary>
        internal void OpenPort(string portname)
        {
            var port = new SerialPort(portname, 115200) { NewLine = "\n" };
            try
            {
                port.Open();
                lock (sync)
                    ports.Add(port);
                new Thread(() => ReadLines(port)) { IsBackground = true }.Start();
                port.WriteLine("H");
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, $"Error opening {portname}");
                port.Dispose();
            }
        }

        /// <summary>
        /// Closes the device's port and any port still searching.
        /// </summary>
        public void Close()
        {
            lock (sync)
            {
                foreach (var port in ports)
                    port.Close();
                ports.Clear();
                device = null;
            }
        }

        /// <summary>
        /// Writes one line to the device's port. With no device open, it is logged and not sent.
        /// </summary>
        internal void Send(string line)
        {
            try
            {
                lock (sync)
                {
                    if (device == null)
                        LoggingClass.LogError("No device open, not sent: {0}", line);
                    else
                        device.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in Send()");
            }
        }

        private void ReadLines(SerialPort port)
        {
            try
            {
                while (port.IsOpen)
                    ParserClass.OnReceived(port.PortName, port.ReadLine());
            }
            catch (Exception ex)
            {
                // Closing the port ends the read; anything else is logged.
                lock (sync)
                {
                    if (ports.Contains(port))
                        LoggingClass.LogError(ex, $"Error reading {port.PortName}");
                }
            }
        }

        private void ParserClass_OnDeviceFound(string portname, int ports, string serial)
        {
            lock (sync)
            {
                var found = this.ports.FirstOrDefault(x => x.PortName == portname);
                if (device != null || found == null)
                    return;
                device = found;
                foreach (var port in this.ports.Where(x => x != found))
                    port.Close();
                this.ports.RemoveAll(x => x != found);
            }
        }
    }
}
