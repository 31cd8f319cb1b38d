// STAND-IN, not part of the product: the members of the Native Wifi API (wlanapi.dll) that
// sharpwrapi calls, since Linux has none. They keep the real functions' shapes and return codes
// and hand out native memory, laid out as wlanapi.h lays it out, that WlanFreeMemory frees. The
// interfaces are the enabled "wireless" adapter records of the stand-ins' data file
// (StandIn.NetworkStandInFile); their access points are its "network" records, their MAC frame
// counters its "counters" records and their PHYs' frame counters its "phy" records.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using StandIn;

namespace sharpwrapi
{
    internal static class WlanApi
    {
        private static readonly object handleLock = new object();
        private static readonly HashSet<long> openHandles = new HashSet<long>();
        private static long nextHandle = 0;

        #region handles
        internal static uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle)
        {
            pdwNegotiatedVersion = 0;
            phClientHandle = IntPtr.Zero;
            if ((1 != dwClientVersion && 2 != dwClientVersion) || IntPtr.Zero != pReserved)
                return (WlanConst.ERROR_INVALID_PARAMETER);
            lock (handleLock)
            {
                // Handles here are the numbers 1, 2, 3 and so on, counted per process, unlike the
                // opaque handles the real wlanapi.dll returns.
                nextHandle++;
                openHandles.Add(nextHandle);
                phClientHandle = new IntPtr(nextHandle);
            }
            pdwNegotiatedVersion = dwClientVersion;
            return (WlanConst.ERROR_SUCCESS);
        }

        internal static uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved)
        {
            lock (handleLock)
            {
                if (!openHandles.Remove(hClientHandle.ToInt64()))
                    return (WlanConst.ERROR_INVALID_HANDLE);
            }
            return (WlanConst.ERROR_SUCCESS);
        }

        /// <summary>
        /// Unloads the API once no client holds a handle, so handle numbers start again. While
        /// another client (another Wrapi) holds one, the API stays loaded and every open handle
        /// stays valid until its WlanCloseHandle.
        /// </summary>
        internal static void FreeWlanAPI()
        {
            lock (handleLock)
            {
                if (0 == openHandles.Count)
                    nextHandle = 0;
            }
        }

        internal static void WlanFreeMemory(IntPtr pMemory)
        {
            if (IntPtr.Zero != pMemory)
                Marshal.FreeHGlobal(pMemory);
        }
        #endregion

        #region queries
        internal static unsafe uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList)
        {
            ppInterfaceList = IntPtr.Zero;
            if (!isOpen(hClientHandle))
                return (WlanConst.ERROR_INVALID_HANDLE);
            List<string[]> interfaces = enabledInterfaces();
            IntPtr memory = allocate(8 + interfaces.Count * sizeof(WLAN_INTERFACE_INFO));
            WLAN_INTERFACE_INFO_LIST* list = (WLAN_INTERFACE_INFO_LIST*)memory;
            list->dwNumberOfItems = (uint)interfaces.Count;
            WLAN_INTERFACE_INFO* info = &list->InterfaceInfo;
            for (int i = 0; i < interfaces.Count; i++, info++)
            {
                *(Guid*)&info->InterfaceGuid = new Guid(interfaces[i][1]);
                copyString(interfaces[i][3], info->strInterfaceDescription, 256);
                // Only connected or disconnected is reported here, while the real API also reports
                // states such as associating or authenticating.
                info->isState = null != connectedNetwork(*(Guid*)&info->InterfaceGuid)
                    ? WlanConst.wlan_interface_state_connected : WlanConst.wlan_interface_state_disconnected;
            }
            ppInterfaceList = memory;
            return (WlanConst.ERROR_SUCCESS);
        }

        /// <summary>
        /// One entry an SSID that the interface hears, connected when one of its access points is.
        /// </summary>
        internal static unsafe uint WlanGetAvailableNetworkList(IntPtr hClientHandle, _GUID* pInterfaceGuid, uint dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList)
        {
            ppAvailableNetworkList = IntPtr.Zero;
            uint error = checkInterface(hClientHandle, pInterfaceGuid);
            if (WlanConst.ERROR_SUCCESS != error)
                return (error);
            List<List<string[]>> bySsid = new List<List<string[]>>();
            foreach (string[] network in networks(*(Guid*)pInterfaceGuid))
            {
                List<string[]> group = bySsid.Find(g => g[0][1] == network[1]);
                if (null == group)
                    bySsid.Add(group = new List<string[]>());
                group.Add(network);
            }
            IntPtr memory = allocate(8 + bySsid.Count * sizeof(WLAN_AVAILABLE_NETWORK));
            WLAN_AVAILABLE_NETWORK_LIST* list = (WLAN_AVAILABLE_NETWORK_LIST*)memory;
            list->dwNumberOfItems = (uint)bySsid.Count;
            WLAN_AVAILABLE_NETWORK* entry = &list->Network;
            foreach (List<string[]> group in bySsid)
            {
                string[] first = group[0];
                setSsid(&entry->dot11Ssid, first[1]);
                entry->dot11BssType = int.Parse(first[6]);
                entry->uNumberOfBssids = (uint)group.Count;
                // Every entry is marked connectable and lists a single PHY type; the real API sets
                // these from what the interface actually sees.
                entry->bNetworkConnectable = 1;
                entry->uNumberOfPhyTypes = 1;
                entry->dot11PhyTypes[0] = int.Parse(first[5]);
                entry->dot11DefaultAuthAlgorithm = int.Parse(first[7]);
                entry->dot11DefaultCipherAlgorithm = int.Parse(first[8]);
                entry->bSecurityEnabled = (1 != entry->dot11DefaultAuthAlgorithm || 0 != entry->dot11DefaultCipherAlgorithm) ? 1 : 0;
                foreach (string[] network in group)
                {
                    entry->wlanSignalQuality = Math.Max(entry->wlanSignalQuality, linkQuality(int.Parse(network[3])));
                    if (bool.Parse(network[9]))
                        entry->dwFlags |= WlanConst.WLAN_AVAILABLE_NETWORK_CONNECTED;
                }
                entry++;
            }
            ppAvailableNetworkList = memory;
            return (WlanConst.ERROR_SUCCESS);
        }

        /// <summary>
        /// The access points the interface hears; with an SSID given, only those of that SSID and
        /// BSS type (any type for dot11_BSS_type_any).
        /// </summary>
        internal static unsafe uint WlanGetNetworkBssList(IntPtr hClientHandle, _GUID* pInterfaceGuid, DOT11_SSID* pDot11Ssid, int dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList)
        {
            ppWlanBssList = IntPtr.Zero;
            uint error = checkInterface(hClientHandle, pInterfaceGuid);
            if (WlanConst.ERROR_SUCCESS != error)
                return (error);
            List<string[]> heard = networks(*(Guid*)pInterfaceGuid);
            if (null != pDot11Ssid)
            {
                string ssid = System.Text.Encoding.UTF8.GetString(pDot11Ssid->ucSSID, (int)pDot11Ssid->uSSIDLength);
                // bSecurityEnabled is ignored here; the real function also filters by it when an
                // SSID is given.
                heard = heard.FindAll(n => n[1] == ssid && (WlanConst.dot11_BSS_type_any == dot11BssType || int.Parse(n[6]) == dot11BssType));
            }
            int size = 8 + heard.Count * sizeof(WLAN_BSS_ENTRY);
            IntPtr memory = allocate(size);
            WLAN_BSS_LIST* list = (WLAN_BSS_LIST*)memory;
            list->dwTotalSize = (uint)size;
            list->dwNumberOfItems = (uint)heard.Count;
            WLAN_BSS_ENTRY* entry = &list->wlanBssEntries;
            foreach (string[] network in heard)
            {
                setSsid(&entry->dot11Ssid, network[1]);
                string[] bssid = network[2].Split(':', '-');
                for (int i = 0; i < 6; i++)
                    entry->dot11Bssid[i] = byte.Parse(bssid[i], NumberStyles.HexNumber);
                entry->dot11BssType = int.Parse(network[6]);
                entry->dot11BssPhyType = int.Parse(network[5]);
                entry->lRssi = int.Parse(network[3]);
                entry->uLinkQuality = linkQuality(entry->lRssi);
                // The regulatory-domain flag and the 100 beacon period are fixed here, and the
                // timestamps, capability bits and IE data stay zero, unlike the real BSS entries.
                entry->bInRegDomain = 1;
                entry->usBeaconPeriod = 100;
                // The data file gives MHz and WLAN_BSS_ENTRY wants kHz, so 2412 becomes 2412000.
                entry->ulChCenterFrequency = uint.Parse(network[4]) * 1000;
                entry++;
            }
            ppWlanBssList = memory;
            return (WlanConst.ERROR_SUCCESS);
        }

        /// <summary>
        /// Statistics (WLAN_STATISTICS, its PHY counters one block a "phy" record, the first at
        /// PhyCounters and the rest right after it) and RSSI (an int in dBm, of the connected
        /// access point; ERROR_INVALID_STATE when none is connected) only.
        /// </summary>
        internal static unsafe uint WlanQueryInterface(IntPtr hClientHandle, _GUID* pInterfaceGuid, int OpCode, IntPtr pReserved, out uint pdwDataSize, out IntPtr ppData, out int pWlanOpcodeValueType)
        {
            pdwDataSize = 0;
            ppData = IntPtr.Zero;
            pWlanOpcodeValueType = 0;
            uint error = checkInterface(hClientHandle, pInterfaceGuid);
            if (WlanConst.ERROR_SUCCESS != error)
                return (error);
            Guid guid = *(Guid*)pInterfaceGuid;
            if (WlanConst.wlan_intf_opcode_rssi == OpCode)
            {
                string[] connected = connectedNetwork(guid);
                if (null == connected)
                    return (WlanConst.ERROR_INVALID_STATE);
                ppData = allocate(sizeof(int));
                *(int*)ppData = int.Parse(connected[3]);
                pdwDataSize = sizeof(int);
                return (WlanConst.ERROR_SUCCESS);
            }
            if (WlanConst.wlan_intf_opcode_statistics == OpCode)
            {
                List<string[]> phys = NetworkStandInFile.Read("phy").FindAll(p => sameGuid(p[0], guid));
                int size = sizeof(WLAN_STATISTICS) + Math.Max(0, phys.Count - 1) * sizeof(WLAN_PHY_FRAME_STATISTICS);
                ppData = allocate(size);
                WLAN_STATISTICS* statistics = (WLAN_STATISTICS*)ppData;
                foreach (string[] counters in NetworkStandInFile.Read("counters"))
                {
                    if (sameGuid(counters[0], guid))
                    {
                        setCounters((ulong*)&statistics->MacUcastCounters, counters[1], 12);
                        setCounters((ulong*)&statistics->MacMcastCounters, counters[2], 12);
                    }
                }
                statistics->dwNumberOfPhys = (uint)phys.Count;
                WLAN_PHY_FRAME_STATISTICS* phy = &statistics->PhyCounters;
                foreach (string[] counters in phys)
                {
                    setCounters((ulong*)phy++, counters[1], 18);
                }
                pdwDataSize = (uint)size;
                return (WlanConst.ERROR_SUCCESS);
            }
            // Only the RSSI and statistics opcodes are answered here; the real function serves
            // many more, such as the current connection and the radio state.
            return (WlanConst.ERROR_INVALID_PARAMETER);
        }
        #endregion

        #region data file
        private static bool isOpen(IntPtr hClientHandle)
        {
            lock (handleLock)
            {
                return (openHandles.Contains(hClientHandle.ToInt64()));
            }
        }

        private static unsafe uint checkInterface(IntPtr hClientHandle, _GUID* pInterfaceGuid)
        {
            if (!isOpen(hClientHandle))
                return (WlanConst.ERROR_INVALID_HANDLE);
            if (null == pInterfaceGuid)
                return (WlanConst.ERROR_INVALID_PARAMETER);
            Guid guid = *(Guid*)pInterfaceGuid;
            if (!enabledInterfaces().Exists(a => sameGuid(a[1], guid)))
                return (WlanConst.ERROR_NOT_FOUND);
            return (WlanConst.ERROR_SUCCESS);
        }

        private static List<string[]> enabledInterfaces()
        {
            return (NetworkStandInFile.Read("adapter").FindAll(a =>
                a.Length > 4 && a[4] == "wireless" && bool.Parse(a[2]) && a[1].Length > 0));
        }

        private static List<string[]> networks(Guid guid)
        {
            return (NetworkStandInFile.Read("network").FindAll(n => sameGuid(n[0], guid)));
        }

        private static string[] connectedNetwork(Guid guid)
        {
            return (networks(guid).Find(n => bool.Parse(n[9])));
        }

        private static bool sameGuid(string text, Guid guid)
        {
            Guid parsed;
            return (Guid.TryParse(text, out parsed) && parsed == guid);
        }

        /// <summary>
        /// Zeroed native memory, as the API's allocations are handed out for WlanFreeMemory.
        /// </summary>
        private static unsafe IntPtr allocate(int size)
        {
            IntPtr memory = Marshal.AllocHGlobal(size);
            byte* p = (byte*)memory;
            for (int i = 0; i < size; i++)
                p[i] = 0;
            return (memory);
        }

        private static unsafe void copyString(string text, char* target, int capacity)
        {
            for (int i = 0; i < text.Length && i < capacity - 1; i++)
                target[i] = text[i];
        }

        private static unsafe void setSsid(DOT11_SSID* ssid, string text)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            ssid->uSSIDLength = (uint)Math.Min(bytes.Length, 32);
            for (int i = 0; i < ssid->uSSIDLength; i++)
                ssid->ucSSID[i] = bytes[i];
        }

        private static unsafe void setCounters(ulong* target, string text, int count)
        {
            string[] values = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < values.Length && i < count; i++)
                target[i] = ulong.Parse(values[i]);
        }

        /// <summary>
        /// 0 at -100 dBm up to 100 at -50 dBm, as Windows maps it.
        /// </summary>
        private static uint linkQuality(int rssi)
        {
            return ((uint)Math.Max(0, Math.Min(100, 2 * (rssi + 100))));
        }
        #endregion
    }
}
