/*
 * Checks that SimControllerClass sends its lines to ParserClass. The first line announces port SIM
 * with 4 inputs and serial SIM-0001, then input 0 is pressed and released.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using CalriNia.Controller;
using CalriNia.SimController;
using Xunit;

namespace CalriNia.Tests
{
    public class SimControllerTests
    {
        [Fact]
        public void OpenAnnouncesTheDeviceThenPressesAndReleasesInputs()
        {
            // Inputs left pressed by another test are released first.
            ParserClass.OnReceived("SIM", "P0000");
            // Events arrive on the simulator's timer thread, so a blocking collection with a
            // timeout carries them to the test.
            var events = new BlockingCollection<string>();
            ParserClass.DelegateDeviceFound onFound = (portname, ports, serial) => events.Add($"found {portname} {ports} {serial}");
            ParserClass.DelegateInputPressed onPressed = input => events.Add($"pressed {input}");
            ParserClass.DelegateInputReleased onReleased = input => events.Add($"released {input}");
            ParserClass.OnDeviceFound += onFound;
            ParserClass.OnInputPressed += onPressed;
            ParserClass.OnInputReleased += onReleased;
            try
            {
                SimControllerClass.Instance.Open();
                // The second call must start no second timer; a second timer would put another
                // "found" before the press.
                SimControllerClass.Instance.Open();

                // One tick per second: step 0 announces, step 1 presses input 0, step 2 releases
                // it.
                foreach (var expected in new[] { "found SIM 4 SIM-0001", "pressed 0", "released 0" })
                {
                    Assert.True(events.TryTake(out var happened, 5000));
                    Assert.Equal(expected, happened);
                }
            }
            finally
            {
                ParserClass.OnDeviceFound -= onFound;
                ParserClass.OnInputPressed -= onPressed;
                ParserClass.OnInputReleased -= onReleased;
                // The program never stops the simulation; the test does, so that its lines don't
                // reach the other tests.
                ((Timer)typeof(SimControllerClass).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(SimControllerClass.Instance)!).Dispose();
            }
        }
    }
}
