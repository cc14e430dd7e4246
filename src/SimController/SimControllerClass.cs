using System;
using System.Text;
using System.Threading;
using CalriNia.Controller;

namespace CalriNia.SimController
{
    /// <summary>
    /// A simulated controller for the SIM argument: it sends ParserClass the lines that a
    /// connected controller with 4 inputs would send, from a timer thread.
    /// </summary>
    public class SimControllerClass
    {
        public static SimControllerClass Instance { get; } = new SimControllerClass();
        private const string PortName = "SIM";
        private const int Inputs = 4;
        private const string Name = "Simulated controller";
        private const string Serial = "SIM-0001";
        private readonly object sync = new object();
        private Timer? timer;
        private int step;

        /// <summary>
        /// The first tick announces the device; each later one presses or releases an input, one
        /// input after another. A second Open() starts no second timer.
        /// </summary>
        public void Open()
        {
            if (timer == null)
                timer = new Timer(Tick, null, 0, 1000);
        }

        private void Tick(object? state)
        {
            lock (sync)
            {
                if (step == 0)
                {
                    ParserClass.OnReceived(PortName, $"H{ToHex(Name)}&{Inputs:X2}&{ToHex(Serial)}");
                }
                else
                {
                    // Odd steps press input (step - 1) / 2, even steps release it.
                    var states = new string('0', Inputs).ToCharArray();
                    if (step % 2 == 1)
                        states[(step - 1) / 2 % Inputs] = '1';
                    ParserClass.OnReceived(PortName, "P" + new string(states));
                }
                step++;
            }
        }

        private static string ToHex(string text)
        {
            return Convert.ToHexString(Encoding.ASCII.GetBytes(text));
        }
    }
}
