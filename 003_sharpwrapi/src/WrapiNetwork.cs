/*
 * Copies one access point's values out of native Wlan buffers into plain fields at construction,
 * so the object stays readable after readNetworkList frees those buffers. The constructor turns
 * raw bytes and enum numbers into display text through four static name helpers, and each helper
 * falls back to a default for numbers it does not list. The getters only return the stored fields.
 * Frequency is integer-divided from kHz, so 2437000 becomes 2437 and 5180500 becomes 5180.
 */
using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// One access point: an entry of the interface's BSS list, joined with the available network
    /// of the same SSID for its connection state and default security algorithms.
    /// </summary>
    [Serializable]
    [Guid("E7D2C615-9A48-4B3F-8E07-64C1B9A2F3D0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiNetwork : IWrapiNetwork, IDisposable
    {
        string ssid = null;
        string macAddress = null;
        int rssi = 0;
        int frequency = 0;
        string networkMode = null;
        string networkType = null;
        bool isConnected = false;
        string defaultSecutityAlgorithms = null;

        /// <summary>
        /// Internal
        /// Copies what it needs from the native entries; network may be null when no available
        /// network has the entry's SSID.
        /// </summary>
        internal unsafe WrapiNetwork(WLAN_BSS_ENTRY* bss, WLAN_AVAILABLE_NETWORK* network)
        {
            // Decodes only the first uSSIDLength bytes as UTF-8, so a zero length gives an empty
            // SSID and invalid byte sequences become replacement characters.
            ssid = System.Text.Encoding.UTF8.GetString(bss->dot11Ssid.ucSSID, (int)bss->dot11Ssid.uSSIDLength);
            // Each byte becomes two upper-case hex digits, so bytes 0x0A 0x1B 0x2C 0x3D 0x4E 0x5F
            // give "0A:1B:2C:3D:4E:5F".
            macAddress = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", bss->dot11Bssid[0], bss->dot11Bssid[1],
                bss->dot11Bssid[2], bss->dot11Bssid[3], bss->dot11Bssid[4], bss->dot11Bssid[5]);
            rssi = bss->lRssi;
            // The centre frequency comes in kHz.
            frequency = (int)(bss->ulChCenterFrequency / 1000);
            networkMode = phyTypeName(bss->dot11BssPhyType);
            networkType = bssTypeName(bss->dot11BssType);
            if (null != network)
            {
                // Matching is by SSID alone, so every BSS entry that shares the connected
                // network's SSID reports IsConnected. For example, dwFlags 3 has the value-1 bit
                // set and gives true.
                isConnected = 0 != (network->dwFlags & WlanConst.WLAN_AVAILABLE_NETWORK_CONNECTED);
                // Auth 7 and cipher 4 give "WPA2-PSK,CCMP"; an unlisted number on either side
                // becomes "Unknown" on that side only.
                defaultSecutityAlgorithms = authAlgorithmName(network->dot11DefaultAuthAlgorithm) + "," +
                    cipherAlgorithmName(network->dot11DefaultCipherAlgorithm);
            }
            else
            {
                // This branch is reached when no available network shares the SSID or the
                // available list could not be read; isConnected keeps its false default.
                defaultSecutityAlgorithms = "Unknown,Unknown";
            }
        }

        #region names of the native enums
        /// <summary>
        /// Numbers 1 to 8 get names, while 0, negatives and anything above 8 give "Unknown".
        /// </summary>
        internal static string phyTypeName(int phyType)
        {
            switch (phyType)
            {
                case 1: return ("802.11 FHSS");
                case 2: return ("802.11 DSSS");
                case 3: return ("802.11 IR");
                case 4: return ("802.11a");
                case 5: return ("802.11b");
                case 6: return ("802.11g");
                case 7: return ("802.11n");
                case 8: return ("802.11ac");
            }
            return ("Unknown");
        }
        /// <summary>
        /// Infrastructure and ad hoc get names, while dot11_BSS_type_any and any other number give
        /// "Any".
        /// </summary>
        internal static string bssTypeName(int bssType)
        {
            switch (bssType)
            {
                case WlanConst.dot11_BSS_type_infrastructure: return ("Infrastructure");
                case WlanConst.dot11_BSS_type_independent: return ("Ad hoc");
            }
            return ("Any");
        }
        internal static string authAlgorithmName(int algorithm)
        {
            switch (algorithm)
            {
                case 1: return ("Open");
                case 2: return ("Shared");
                case 3: return ("WPA");
                case 4: return ("WPA-PSK");
                case 5: return ("WPA-None");
                case 6: return ("WPA2");
                case 7: return ("WPA2-PSK");
            }
            return ("Unknown");
        }
        /// <summary>
        /// Cipher numbers are not contiguous: 0 gives "None", and 3, negatives and numbers above 5
        /// other than 0x101 give "Unknown".
        /// </summary>
        internal static string cipherAlgorithmName(int algorithm)
        {
            switch (algorithm)
            {
                case 0: return ("None");
                case 1: return ("WEP-40");
                case 2: return ("TKIP");
                case 4: return ("CCMP");
                case 5: return ("WEP-104");
                case 0x101: return ("WEP");
            }
            return ("Unknown");
        }
        #endregion

        #region declared in the COM interface
        /// <summary>
        /// Every getter returns a value fixed by the constructor, and nothing changes these values
        /// later.
        /// </summary>
        public virtual bool IsConnected
        {
            get { return (isConnected); }
        }
        public virtual string SSID
        {
            get { return (ssid); }
        }
        public virtual int RSSI
        {
            get { return (rssi); }
        }
        public virtual int Frequency
        {
            get { return (frequency); }
        }
        public virtual string MacAddress
        {
            get { return (macAddress); }
        }
        public virtual string NetworkMode
        {
            get { return (networkMode); }
        }
        public virtual string NetworkType
        {
            get { return (networkType); }
        }
        public virtual string DefaultSecutityAlgorithms
        {
            get { return (defaultSecutityAlgorithms); }
        }
        #endregion

        /// <summary>
        /// internal
        /// Used by .Dispose pattern to clean up object
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            // The class holds only copied values, so there is nothing to release.
        }
        /// <summary>
        /// public
        /// This public function is the standard dispose/finalize pattern used by .NET
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) does nothing here, so repeated calls have no effect.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
