/*
 * Runs the gadget host's calls against one Wrapi from the command line and prints what comes back.
 * It sets the check interval and the docked size, then waits so the adapters can take readings.
 * For each adapter it prints the networks sorted by RSSI, the RSSI history, the unicast and
 * per-PHY frame counters, and the sizes of the two images it asks for. It ends with one mouse move
 * and one click at X Y, then deletes this instance's background image and disposes the Wrapi.
 */
using System;
using System.Threading;
using sharpwrapi;

namespace WrapiExample
{
    /// <summary>
    /// Does the gadget host's part with the library, as its script does through COM:
    ///   wrapi-example FOLDER BACKGROUND X Y
    /// FOLDER receives the images (ending in '/'), BACKGROUND is the meter's background picture in
    /// FOLDER, and X Y is a mouse position on the docked gadget (128x128).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // With fewer than four arguments nothing is created, and the exit code 1 marks the
            // error; extra arguments are ignored.
            if (args.Length < 4)
            {
                Console.WriteLine("usage: wrapi-example FOLDER BACKGROUND X Y");
                return 1;
            }
            string folder = args[0];
            string background = args[1];
            // int.Parse throws a FormatException for X or Y that is not a whole number, before any
            // Wrapi exists.
            int x = int.Parse(args[2]);
            int y = int.Parse(args[3]);

            Wrapi wrapi = new Wrapi();
            wrapi.CheckIntervalMs = 5000;
            // The count is read once here, so the loop below assumes the adapters still have
            // indexes 0 to count - 1 after SetDocked and the wait.
            int count = wrapi.GetNumWireless();
            wrapi.SetDocked(true, 128, 128);
            // The adapters poll once a second: wait for a few readings.
            Thread.Sleep(2500);

            // One instance ID serves every adapter's background image and the ClearImage at the
            // end, so this run's images are the ones deleted.
            string instanceID = wrapi.CreateInstanceID();
            for (int i = 0; i < count; i++)
            {
                IWrapiAdapter adapter = (IWrapiAdapter)wrapi.GetAdapter(i);
                Console.WriteLine("Adapter {0} {1} Disabled={2}", adapter.InterfaceGuid, adapter.Description, adapter.Disabled);

                IWrapiNetworkList networks = adapter.GetNetworkList();
                networks.SortBy("RSSI", true);
                for (int n = 0; n < networks.NetworkCount; n++)
                {
                    IWrapiNetwork network = networks.GetAt(n);
                    Console.WriteLine("  {0,-16} {1} {2,4} dBm channel {3,3} {4,-16} {5}", network.SSID, network.MacAddress, network.RSSI,
                        wrapi.FrequencyToChannel(network.Frequency), network.DefaultSecutityAlgorithms, network.IsConnected ? "connected" : "");
                }

                IRssiHistory history = adapter.GetRssiHistory();
                Console.Write("  RSSI history:");
                for (int h = 0; h < history.NumEntries(); h++)
                    Console.Write(" " + history.GetValueAt(h));
                Console.WriteLine();

                IAdapterStatistics statistics = adapter.GetStatistics();
                IWrapiMacFrameStatistics unicast = statistics.GetMacUcastCounters();
                Console.WriteLine("  Unicast frames: transmitted {0} ({1}/s), received {2} ({3}/s), decrypted {4} ({5}/s)",
                    unicast.GetTransmittedFrameCount(), unicast.GetTransmittedFrameCountRate(),
                    unicast.GetReceivedFrameCount(), unicast.GetReceivedFrameCountRate(),
                    unicast.GetDecryptSuccessCount(), unicast.GetDecryptSuccessCountRate());
                for (uint p = 0; p < statistics.NumberOfPhy; p++)
                {
                    IWrapiPhyFrameStatistics phy = statistics.GetPhyCounters(p);
                    Console.WriteLine("  PHY {0} frames: transmitted {1} ({2}/s), received {3} ({4}/s)", p,
                        phy.GetTransmittedFrameCount(), phy.GetTransmittedFrameCountRate(),
                        phy.GetReceivedFrameCount(), phy.GetReceivedFrameCountRate());
                }

                // The newest reading is the last entry; with an empty history the meter is drawn
                // for -100 dBm.
                int rssi = history.NumEntries() > 0 ? history.GetValueAt(history.NumEntries() - 1) : -100;
                // The returned name is joined to FOLDER, as the image is written there.
                PrintImage("  RSSI meter: ", folder + wrapi.GetRssiImage(folder, background, rssi));
                PrintImage("  Background: ", folder + adapter.GetBackgroundImage(folder, instanceID));
            }

            Console.WriteLine("OnMouseMove({0}, {1}) = {2}", x, y, wrapi.OnMouseMove(x, y));
            Console.WriteLine("OnClick({0}, {1}) = '{2}'", x, y, wrapi.OnClick(x, y));

            // As when the gadget closes: its own background image is deleted, the meter stays.
            wrapi.ClearImage(folder, instanceID);
            wrapi.Dispose();
            return 0;
        }

        static void PrintImage(string label, string path)
        {
            // FileInfo.Length throws FileNotFoundException if no file exists at the path, so a
            // missing image ends the run here.
            Console.WriteLine("{0}{1} ({2} bytes)", label, path, new System.IO.FileInfo(path).Length);
        }
    }
}
