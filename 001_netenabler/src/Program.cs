/*
 * Enables, disables or reports the connection state of one network adapter, chosen by its GUID,
 * through WMI's Win32_NetworkAdapter class. Main reads a verb and a GUID, then hands off to a
 * helper. Each helper runs its own query over all adapters and acts on the first whose GUID
 * matches without regard to case. Changes happen only after the user confirms in a Yes/No message
 * box, and the state check reports through the process exit code.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Management;

namespace net_enabler
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // With fewer than two arguments, the program does nothing and exits with 0.
            if (args == null || args.Length < 2)
                return 0;

            // CompareTo returns 0 only for an exact match, so the verbs are case-sensitive, and an
            // unknown verb falls through to exit code 0.
            if (args[0].CompareTo("enable") == 0)
                Program.EnableAdapter(args[1]);
            else if (args[0].CompareTo("disable") == 0)
                Program.DisableAdapter(args[1]);
            else if (args[0].CompareTo("state") == 0)
            {
                // The exit code is 1 when NetEnabled is true and 2 otherwise. For example, "state"
                // with the GUID of an unplugged adapter returns 2.
                bool bEnabled = GetAdapterNetState(args[1]);
                if (bEnabled == false)
                    return 2;
                else
                    return 1;
            }
           
            // Enable, disable and unknown verbs all exit with 0, whatever the WMI call returned.
            return 0;
        }

        /// <summary>
        /// Reads NetEnabled on the matching adapter and invokes the opposite method. Only the
        /// enable direction asks for confirmation.
        /// </summary>
        private static void ToggleEnableAdapter(String adapterguid)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");

            foreach (ManagementObject mo in searcher.Get())
            {
                String adapterdesc = mo["Description"].ToString();
                // Concatenating with "" turns a missing GUID into an empty string rather than
                // null, so the Length check skips adapters that have no GUID.
                String guid = "" + mo["GUID"];

                if (adapterdesc != null && guid != null && guid.Length > 0 && 
                        guid.Equals(adapterguid, StringComparison.CurrentCultureIgnoreCase))
                {
                    object[] paramsValues = new object[] { };
                    String result = "";

                    // Convert.ToBoolean maps a null NetEnabled to false, so an adapter with no
                    // value is treated as disabled and gets enabled.
                    if (Convert.ToBoolean(mo["NetEnabled"]) == false)
                    {
                        if (DialogResult.No == MessageBox.Show("You have requested to Enable your Wi-Fi Adapter. Are you sure ?", "Norvivia WiFi Monitor", MessageBoxButtons.YesNo))
                            return;

                        String enableresult = mo.InvokeMethod("Enable", paramsValues).ToString();
                        result += " Enable result : " + enableresult;
                    }
                    else
                    {
                        String disableresult = mo.InvokeMethod("Disable", paramsValues).ToString();
                        result += " Disable result : " + disableresult;
                    }

                    // Returning after the first match means at most one adapter is changed.
                    return;
                }
            }
        }

        private static void EnableAdapter(String adapterguid)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");

            foreach (ManagementObject mo in searcher.Get())
            {
                String adapterdesc = mo["Description"].ToString();
                String guid = "" + mo["GUID"];

                // Writes one line per adapter examined, up to the match, in the form "DeviceID.
                // Description Guid='...'".
                Console.WriteLine(mo["DeviceID"] + ". " + adapterdesc + " Guid='" + guid + "' ");
              
                if (adapterdesc != null && guid != null && guid.Length > 0 && 
                        guid.Equals(adapterguid, StringComparison.CurrentCultureIgnoreCase))
                {
                    object[] paramsValues = new object[] { };
                    // Answering No leaves the adapter untouched.
                    if (DialogResult.No == MessageBox.Show("You have requested to Enable your Wi-Fi Adapter. Are you sure ?", "Norvivia WiFi Monitor", MessageBoxButtons.YesNo))
                        return;
                    mo.InvokeMethod("Enable", paramsValues);
                    return;
                }
            }
        }

        private static void DisableAdapter(String adapterguid)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");

            foreach (ManagementObject mo in searcher.Get())
            {
                String adapterdesc = mo["Description"].ToString();
                String guid = "" + mo["GUID"];

                if (guid != null && guid.Length > 0 &&
                        guid.Equals(adapterguid, StringComparison.CurrentCultureIgnoreCase))
                {
                    object[] paramsValues = new object[] { };
                    if (DialogResult.No == MessageBox.Show("You have requested to Disable your Wi-Fi Adapter. Are you sure ?", "Norvivia WiFi Monitor", MessageBoxButtons.YesNo))
                        return;
                    mo.InvokeMethod("Disable", paramsValues);
                    return;
                }
            }
        }

        private static void DumpAdapterNetState(String adapterguid)
        {
            bool bEnabled = GetAdapterNetState(adapterguid);
            // Prints "on" or "off"; an adapter that is not found prints "off".
            Console.WriteLine((bEnabled == true) ? "on" : "off"); 
        }

        private static bool GetAdapterNetState(String adapterguid)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");

            foreach (ManagementObject mo in searcher.Get())
            {
                String adapterdesc = mo["Description"].ToString();
                String guid = "" + mo["GUID"];

                Console.WriteLine(mo["DeviceID"] + ". " + adapterdesc + " Guid='" + guid + "' ");

                if (adapterdesc != null && guid != null && guid.Length > 0 &&
                        guid.Equals(adapterguid, StringComparison.CurrentCultureIgnoreCase))
                {
                    // A null NetEnabled converts to false here as well.
                    return Convert.ToBoolean(mo["NetEnabled"]);
                }
            }
            // Returning false when nothing matches makes a missing adapter look the same as a
            // disabled one, and Main then exits with 2.
            return false;
        }
    }
}
