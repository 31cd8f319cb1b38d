using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// One Native Wifi interface. While enabled, a poll timer reads its networks, RSSI and frame
    /// counters once a second through the Wrapi's client handle. Owns its network list, RSSI
    /// history, statistics and its two layouts (docked and undocked), and disposes them.
    /// </summary>
    [Guid("D85B3E1A-4C72-4F69-B0E3-1A6F2D8C9B47")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiAdapter : IWrapiAdapter, IDisposable
    {
        #region member variables
        /// <summary>
        /// The adapter's own copy of the interface GUID, from NativeHelpers.@new; freed on Dispose.
        /// </summary>
        internal unsafe _GUID* interface_guid = null;
        private string interfaceGuid = null;
        private string description = null;
        private IntPtr hClientHandle = IntPtr.Zero;
        private bool disabled = true;
        private const int poolIntervalMs = 1000;
        private System.Threading.Timer pool_timer = null;
        /// <summary>
        /// Held by each poll and by Dispose, so a poll never works on disposed members.
        /// </summary>
        private readonly object syncPool = new object();

        private WrapiNetworkList network_list = null;
        private RssiHistory rssi_history = null;
        private WrapiAdapterStatistics statistics = null;
        private DrawingSettings dockedSettings = null;
        private DrawingSettings undockedSettings = null;
        private DrawingSettings currentSettings = null;
        private IRectangleAreaSettings hoveredArea = null;
        #endregion

        /// <summary>
        /// Internal
        /// Built by Wrapi for one entry of the interface list; disabled until Wrapi enables it.
        /// </summary>
        internal unsafe WrapiAdapter(IntPtr hClientHandle, WLAN_INTERFACE_INFO* info)
        {
            this.hClientHandle = hClientHandle;
            interface_guid = (_GUID*)NativeHelpers.@new(sizeof(_GUID));
            *interface_guid = info->InterfaceGuid;
            // As WMI writes Win32_NetworkAdapter.GUID, the form that net_enabler takes.
            interfaceGuid = (*(Guid*)interface_guid).ToString("B").ToUpperInvariant();
            description = new string(info->strInterfaceDescription);
            network_list = new WrapiNetworkList();
            rssi_history = new RssiHistory();
            statistics = new WrapiAdapterStatistics();
            dockedSettings = new DrawingSettings();
            undockedSettings = new DrawingSettings();
            currentSettings = undockedSettings;
        }

        #region declared in the COM interface
        public virtual string InterfaceGuid
        {
            get { return (interfaceGuid); }
        }
        public virtual string Description
        {
            get { return (description); }
        }
        /// <summary>
        /// Set by Wrapi on each check; setting it false (re)starts the poll timer.
        /// </summary>
        public virtual bool Disabled
        {
            get { return (disabled); }
            set
            {
                disabled = value;
                if (false == disabled)
                {
                    startPoolTimer();
                }
            }
        }
        /// <summary>
        /// Each poll swaps in a new list and leaves the previous one whole, for a host that still
        /// holds it.
        /// </summary>
        public virtual IWrapiNetworkList GetNetworkList()
        {
            return (network_list);
        }
        public virtual IRssiHistory GetRssiHistory()
        {
            return (rssi_history);
        }
        public virtual IAdapterStatistics GetStatistics()
        {
            return (statistics);
        }
        public virtual IDrawingSettings GetDrawingSettings()
        {
            return (currentSettings);
        }
        /// <summary>
        /// Draws the current layout's areas on a 256x256 picture in z-order, each filled with its
        /// background colour (the highlight colour for the hovered area) and then handed to its
        /// DrawHandler. The file is registered, so that another instance's ClearImage keeps it.
        /// </summary>
        public virtual string GetBackgroundImage(string basePath, string imageID)
        {
            String sFileName = "dynamic_" + imageID + "_background.png";
            String sFullName = basePath + sFileName;

            using (Bitmap image = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics gr = Graphics.FromImage(image))
                {
                    foreach (IRectangleAreaSettings area in DrawingSettings.GetZorderAreaSettings(currentSettings))
                    {
                        Color color = (Color)((area == hoveredArea) ? area.BgColorHighlite : area.BgColor);
                        using (SolidBrush brush = new SolidBrush(color))
                        {
                            gr.FillRectangle(brush, area.XOffset, area.YOffset, area.Width, area.Height);
                        }
                        if (null != area.DrawHandler)
                        {
                            area.DrawHandler(gr, area);
                        }
                    }
                    gr.Flush();
                }
                image.Save(sFullName, System.Drawing.Imaging.ImageFormat.Png);
            }
            Wrapi.RegisterImage(sFullName);
            return (sFileName);
        }
        #endregion

        #region called by Wrapi
        internal void SetDocked([MarshalAs(UnmanagedType.U1)] bool bDocked)
        {
            currentSettings = bDocked ? dockedSettings : undockedSettings;
        }
        /// <summary>
        /// x and y are on the 256x256 layout. Nonzero when the point lies in an area; the topmost
        /// such area becomes the hovered one.
        /// </summary>
        internal int OnMouseMove(int x, int y)
        {
            hoveredArea = hitTest(x, y);
            return ((null != hoveredArea) ? 1 : 0);
        }
        /// <summary>
        /// The adapter's InterfaceGuid when the point lies in one of its areas, else String.Empty.
        /// </summary>
        internal string OnClick(int x, int y)
        {
            return ((null != hitTest(x, y)) ? interfaceGuid : String.Empty);
        }
        internal void stopPoolTimer()
        {
            if (null != pool_timer)
            {
                IDisposable dispose = pool_timer;
                dispose.Dispose();
                pool_timer = null;
            }
        }
        /// <summary>
        /// The poll timer is the only timer an adapter has.
        /// </summary>
        internal void StopTimers()
        {
            stopPoolTimer();
        }
        #endregion

        #region private members
        /// <summary>
        /// The last area in z-order that holds the point, or null.
        /// </summary>
        private IRectangleAreaSettings hitTest(int x, int y)
        {
            List<IRectangleAreaSettings> areas = DrawingSettings.GetZorderAreaSettings(currentSettings);
            for (int i = areas.Count - 1; i >= 0; i--)
            {
                IRectangleAreaSettings area = areas[i];
                if (x >= area.XOffset && x < area.XOffset + area.Width &&
                    y >= area.YOffset && y < area.YOffset + area.Height)
                {
                    return (area);
                }
            }
            return (null);
        }
        private void startPoolTimer()
        {
            if (null == pool_timer)
            {
                pool_timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnPoolTimer), this, 0, poolIntervalMs);
            }
            else
            {
                pool_timer.Change(0, poolIntervalMs);
            }
        }
        /// <summary>
        /// Reads the interface again: a fresh network list, the RSSI while connected, the unicast
        /// and multicast MAC counters and the PHY counters.
        /// </summary>
        internal unsafe void OnPoolTimer(object param)
        {
            IntPtr pData = IntPtr.Zero;
            uint dataSize = 0;
            int valueType = 0;

            lock (syncPool)
            {
                if (null == interface_guid)
                    return;

                network_list = readNetworkList();

                if (WlanConst.ERROR_SUCCESS == WlanApi.WlanQueryInterface(hClientHandle, interface_guid,
                    WlanConst.wlan_intf_opcode_rssi, IntPtr.Zero, out dataSize, out pData, out valueType))
                {
                    rssi_history.AddValue(*(int*)pData);
                    WlanApi.WlanFreeMemory(pData);
                }
                if (WlanConst.ERROR_SUCCESS == WlanApi.WlanQueryInterface(hClientHandle, interface_guid,
                    WlanConst.wlan_intf_opcode_statistics, IntPtr.Zero, out dataSize, out pData, out valueType))
                {
                    WLAN_STATISTICS* pStatistics = (WLAN_STATISTICS*)pData;
                    statistics.SetMacUcastCounters(&pStatistics->MacUcastCounters);
                    statistics.SetMacMcastCounters(&pStatistics->MacMcastCounters);
                    statistics.SetPhyCounters(pStatistics);
                    WlanApi.WlanFreeMemory(pData);
                }
            }
        }
        /// <summary>
        /// One WrapiNetwork for each entry of the BSS list, joined with the available network of
        /// the same SSID.
        /// </summary>
        private unsafe WrapiNetworkList readNetworkList()
        {
            WrapiNetworkList list = new WrapiNetworkList();
            IntPtr pBssList = IntPtr.Zero;
            IntPtr pAvailableList = IntPtr.Zero;

            if (WlanConst.ERROR_SUCCESS != WlanApi.WlanGetNetworkBssList(hClientHandle, interface_guid, null,
                WlanConst.dot11_BSS_type_any, false, IntPtr.Zero, out pBssList))
            {
                return (list);
            }
            WlanApi.WlanGetAvailableNetworkList(hClientHandle, interface_guid, 0, IntPtr.Zero, out pAvailableList);

            WLAN_BSS_LIST* bssList = (WLAN_BSS_LIST*)pBssList;
            WLAN_BSS_ENTRY* bss = &bssList->wlanBssEntries;
            for (uint i = 0; i < bssList->dwNumberOfItems; i++, bss++)
            {
                list.Add(new WrapiNetwork(bss, findAvailableNetwork((WLAN_AVAILABLE_NETWORK_LIST*)pAvailableList, &bss->dot11Ssid)));
            }
            WlanApi.WlanFreeMemory(pBssList);
            WlanApi.WlanFreeMemory(pAvailableList);
            return (list);
        }
        private static unsafe WLAN_AVAILABLE_NETWORK* findAvailableNetwork(WLAN_AVAILABLE_NETWORK_LIST* networks, DOT11_SSID* ssid)
        {
            if (null == networks)
                return (null);
            WLAN_AVAILABLE_NETWORK* network = &networks->Network;
            for (uint i = 0; i < networks->dwNumberOfItems; i++, network++)
            {
                if (network->dot11Ssid.uSSIDLength != ssid->uSSIDLength)
                    continue;
                bool bSame = true;
                for (int b = 0; b < ssid->uSSIDLength && b < 32; b++)
                {
                    if (network->dot11Ssid.ucSSID[b] != ssid->ucSSID[b])
                        bSame = false;
                }
                if (bSame)
                    return (network);
            }
            return (null);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// internal
        /// Stops the timer, disposes the current network list, history, statistics and layouts and
        /// frees the GUID memory.
        /// </summary>
        protected unsafe virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                StopTimers();
                lock (syncPool)
                {
                    if (null != network_list) { network_list.Dispose(); network_list = null; }
                    if (null != rssi_history) { rssi_history.Dispose(); rssi_history = null; }
                    if (null != statistics) { statistics.Dispose(); statistics = null; }
                    if (null != dockedSettings) { dockedSettings.Dispose(); dockedSettings = null; }
                    if (null != undockedSettings) { undockedSettings.Dispose(); undockedSettings = null; }
                    currentSettings = null;
                    hoveredArea = null;
                    NativeHelpers.@delete(interface_guid);
                    interface_guid = null;
                }
            }
        }
        /// <summary>
        /// public
        /// This public function is the standard dispose/finalize pattern used by .NET
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
