using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Runs net_enabler.exe under mono as a user starts it, on a data file of each test's own, and
    /// answers its confirmation box by clicking the button on the X display.
    /// </summary>
    public class NetEnablerTests : IDisposable
    {
        const string Wired = "{5D3A2F10-8C41-4E7B-9A55-0B2C6D1E7F01}";
        const string Wireless = "{9B6F4C22-1E73-4A0D-8B19-3C5E7A2D4F02}";
        readonly string dataFile = Path.GetTempFileName();

        public NetEnablerTests()
        {
            File.WriteAllLines(dataFile, new[] {
                "adapter|1|" + Wired + "|True|Ethernet Adapter|wired",
                "adapter|2|" + Wireless + "|False|Wireless Adapter|wireless",
                "adapter|3||True|Loopback Adapter|wired",
            });
        }

        public void Dispose()
        {
            File.Delete(dataFile);
        }

        string NetEnabled(string guid)
        {
            foreach (string line in File.ReadAllLines(dataFile))
                if (line.Contains(guid)) return line.Split('|')[3];
            return null;
        }

        int Run(string answer, out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "net_enabler.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["NETWORK_STANDIN_FILE"] = dataFile;
            using (Process p = Process.Start(start))
            {
                if (null != answer)
                    ClickButton(answer);
                output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000), "net_enabler did not exit");
                return p.ExitCode;
            }
        }

        static string Xdotool(string args)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", args);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process p = Process.Start(start))
            {
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text.Trim();
            }
        }

        /// <summary>The message box's button is a visible window named by its caption.</summary>
        static void ClickButton(string caption)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            string window = string.Empty;
            while (window.Length == 0 && DateTime.Now < until)
            {
                Thread.Sleep(300);
                window = Xdotool("search --onlyvisible --name ^" + caption + "$").Split('\n')[0];
            }
            Assert.NotEqual(string.Empty, window);
            Xdotool("mousemove --window " + window + " 5 5 click 1");
        }

        [Fact]
        public void StateExitCodeTellsEnabledDisabledAndUnknown()
        {
            string output;
            Assert.Equal(1, Run(null, out output, "state", Wired));
            Assert.Equal("1. Ethernet Adapter Guid='" + Wired + "'", output.Trim());

            Assert.Equal(2, Run(null, out output, "state", Wireless));
            Assert.Contains("2. Wireless Adapter Guid='" + Wireless + "'", output);
            Assert.DoesNotContain("Loopback", output);

            Assert.Equal(2, Run(null, out output, "state", "{00000000-0000-0000-0000-000000000000}"));
            Assert.Contains("3. Loopback Adapter Guid=''", output);
        }

        [Fact]
        public void EnableAndDisableAnsweredYesChangeTheAdapter()
        {
            string output;
            Assert.Equal(0, Run("Yes", out output, "enable", Wireless.ToLowerInvariant()));
            Assert.Equal("True", NetEnabled(Wireless));

            Assert.Equal(0, Run("Yes", out output, "disable", Wired));
            Assert.Equal("False", NetEnabled(Wired));
        }

        [Fact]
        public void EnableAndDisableAnsweredNoLeaveTheAdapter()
        {
            string output;
            Assert.Equal(0, Run("No", out output, "enable", Wireless));
            Assert.Equal("False", NetEnabled(Wireless));

            Assert.Equal(0, Run("No", out output, "disable", Wired));
            Assert.Equal("True", NetEnabled(Wired));
        }

        [Fact]
        public void TooFewArgumentsAndUnknownCommandDoNothing()
        {
            string before = File.ReadAllText(dataFile);
            string output;
            Assert.Equal(0, Run(null, out output, "state"));
            Assert.Equal(0, Run(null, out output, "Enable", Wireless));
            Assert.Equal(string.Empty, output);
            Assert.Equal(before, File.ReadAllText(dataFile));
        }
    }
}
