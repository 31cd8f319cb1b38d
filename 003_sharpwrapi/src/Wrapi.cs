/*
 * Enumerates wireless interfaces through the Native Wifi API and keeps them in one adapter list. A
 * thread-pool timer refreshes that list by merging each fresh enumeration into it by interface
 * GUID. The first read of AdapterList builds the list and starts the timer; mouse, click and dock
 * calls from the COM client are then scaled and forwarded to the adapters. The timer callback and
 * those forwarders touch the list inside one static critical section shared by all instances.
 * Alongside this the class keeps a static registry of generated image files, draws signal bar
 * images, stores string settings under HKEY_CURRENT_USER and can toggle an adapter through WMI.
 */
using System;
using System.Drawing;
using System.Management;
using System.Threading;
using Microsoft.Win32;
using System.Collections.Generic;

using System.Runtime.InteropServices;

namespace sharpwrapi
{
    #region COM_ATRIBUTES

    // Registered for COM under a fixed class GUID and ProgId; ClassInterfaceType.None means
    // clients reach the object only through IWrapi, not through a generated class interface.
    [ComVisible(true)]
    [Guid("5743C47D-1853-4935-AAF6-D3E2A164232C")]
    [ProgId("sharpwrapi.Wrapi")]
    [ClassInterface(ClassInterfaceType.None)]

    #endregion
    public partial class Wrapi : IWrapi, IDisposable
    {
        #region legacy_initializer
        /// <summary>
        /// Static, so it is shared by all instances. The first constructor allocates it; later
        /// ones keep it, so a check running meanwhile leaves the section it entered.
        /// </summary>
        internal unsafe static _RTL_CRITICAL_SECTION* pCriticalAdapterList = null;
        /// <summary>
        /// Opened by the first successful enumeration and reused by every later one and by the
        /// adapters built on it; closed in destruct.
        /// </summary>
        private unsafe void* hClientHandle = null;
        /// <summary>
        /// Null until getAdapterList or a timer check builds it; replaced and merged only inside
        /// the critical section.
        /// </summary>
        private WrapiAdapterList adapter_list;

        public unsafe Wrapi(string param)
        {
            if (null == pCriticalAdapterList)
            {
                pCriticalAdapterList = (_RTL_CRITICAL_SECTION*)NativeHelpers.@new(sizeof(_RTL_CRITICAL_SECTION));
                NativeHelpers.InitializeCriticalSection(pCriticalAdapterList);
            }
            hClientHandle = null;
            adapter_list = null;
            this.mouseHover = false;
            // Starts at -1, which is not a valid adapter index.
            this.focusedAdapter = -1;
            // The static image registry is created by the first instance and shared by all later
            // ones.
            if (null == usedImages)
            {
                usedImages = new Dictionary<string, string>();
            }
        }

        public unsafe Wrapi()
        {
            if (null == pCriticalAdapterList)
            {
                pCriticalAdapterList = (_RTL_CRITICAL_SECTION*)NativeHelpers.@new(sizeof(_RTL_CRITICAL_SECTION));
                NativeHelpers.InitializeCriticalSection(pCriticalAdapterList);
            }
            adapter_list = null;
            hClientHandle = null;
            this.mouseHover = false;
            this.focusedAdapter = -1;
            if (null == usedImages)
            {
                usedImages = new Dictionary<string, string>();
            }
        }

        #endregion

        #region extra_legacy_code
        /// <summary>
        /// Asks WMI for every network adapter and prints each one. For the first adapter whose
        /// Description contains "Wireless" and which has a GUID, it calls Disable when NetEnabled
        /// is true and Enable otherwise. The result joins the old NetEnabled text with the WMI
        /// return code, for example "True Disable result : 0"; when no adapter matches, the result
        /// is "NA".
        /// </summary>
        public virtual string testDisable()
        {
            ManagementObjectSearcher searcher = null;
            ManagementObjectCollection col_wmi_adapters = null;
            ManagementObjectCollection.ManagementObjectEnumerator enm = null;
            ManagementObject mobj = null;
            string sAdDesc = null;
            string sAdGuid = null;
            object[] mParams = new object[0];
            string sReturnCode = null;
            string sRetCode = null;

            searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");
            try
            {
                col_wmi_adapters = searcher.Get();
                if (null != col_wmi_adapters)
                {
                    enm = col_wmi_adapters.GetEnumerator();
                    while (enm.MoveNext())
                    {
                        // The previous adapter object is released before the variable moves on, so
                        // only the last one is left for the finally block.
                        if (null != mobj) mobj.Dispose();
                        mobj = (enm.Current as System.Management.ManagementObject);
                        sAdDesc = mobj["Description"].ToString();
                        sAdGuid = String.Format("{0}", mobj["GUID"]);
                        Console.WriteLine("" + mobj["DeviceID"] + ". " + sAdDesc + " Guid='" + sAdGuid + "' ");
                        if ((null != sAdDesc) && sAdDesc.Contains("Wireless") && sAdGuid.Length > 0)
                        {

                            mParams = new object[] { };

                            sReturnCode = mobj["NetEnabled"].ToString();
                            if (Convert.ToBoolean(mobj["NetEnabled"]))
                            {

                                sRetCode = mobj.InvokeMethod("Disable", mParams).ToString();
                                sReturnCode += " Disable result : " + sRetCode;
                            }
                            else
                            {

                                sRetCode = mobj.InvokeMethod("Enable", mParams).ToString();
                                sReturnCode += " Enable result : " + sRetCode;
                            }
                            Console.WriteLine(sReturnCode);
                            return (sReturnCode);
                        }
                    }

                }
            }
            finally
            {
                // Released at once, not left for finalization.
                if (null != mobj) mobj.Dispose();
                if (null != enm) enm.Dispose();
                if (null != col_wmi_adapters) col_wmi_adapters.Dispose();
                searcher.Dispose();
            }
            return ("NA");
        }

        #endregion
        #region declared_in_the_COM_interface

        /// <summary>
        /// Returns a new random GUID on every call, in the 36-character hyphenated form.
        /// </summary>
        public virtual string CreateInstanceID()
        {
            return (Guid.NewGuid().ToString());
        }
        /// <summary>
        /// Example: basePath "C:\g\" and imageID "a1" give "C:\g\dynamic_a1_background.png". The
        /// name is unregistered before the cleanup so that this file is deleted as well. The timer
        /// is disposed before the adapters' timers are stopped, and they are stopped under the
        /// critical section, so a refresh still running has added its adapters first. Before the
        /// adapter list is built there are no adapters to stop.
        /// </summary>
        public virtual unsafe void ClearImage(string basePath, string imageID)
        {
            int i;
            WrapiAdapter adapter = null;
            String sImageName = null;

            adapter = null;
            sImageName = basePath + "dynamic_" + imageID + "_background.png";
            UnregisterImage(sImageName);
            CleanUnusedImages(basePath);

            if (null != this.check_timmer)
            {
                this.check_timmer.Dispose();
                this.check_timmer = null;
            }

            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            for (i = 0; null != this.adapter_list && i < this.adapter_list.AdapterCount; i++)
            {
                adapter = this.adapter_list.adapters[i];
                if (null != adapter)
                {
                    adapter.StopTimers();
                }
            }
            NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
        }
        public virtual int GetNumWireless()
        {
            // Goes through AdapterList, so the first call builds the list and starts the check
            // timer.
            return (AdapterList.AdapterCount);
        }
        public int NumWirelessDevices
        {
            get
            {
                return (GetNumWireless());
            }
        }
        /// <summary>
        /// Anything GetAt throws, such as for an index out of range, is caught and returned as
        /// null.
        /// </summary>
        public virtual object GetAdapter(int idx)
        {
            object result;
            if (null == AdapterList)
                result = null;
            else
            {
                try
                {
                    result = AdapterList.GetAt(idx);
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            return (result);
        }
        /// <summary>
        /// A string that is not a whole number, or is out of Int32 range, leaves the index at 0, so
        /// "abc" returns the first adapter; a null string also converts to 0.
        /// </summary>
        public virtual object GetAdapterS(string idx)
        {
            int nIndex = 0;

            try
            {
                nIndex = Convert.ToInt32(idx);
            }
            catch (Exception)
            {
            }
            return (GetAdapter(nIndex));
        }
        /// <summary>
        /// Each read goes through getAdapterList, which takes the critical section and restarts the
        /// check timer.
        /// </summary>
        public WrapiAdapterList AdapterList
        {
            get
            {
                return (getAdapterList());
            }
        }
        public virtual int FrequencyToChannel(int Frequency)
        {
            return (frequencyToChannel(Frequency));
        }
        /// <summary>
        /// Maps the docked size onto a fixed 256x256 space before passing it on, e.g. width 128
        /// gives a ratio of 0.5, so x 64 becomes 128. The first adapter that returns a non-empty
        /// string decides the result. The adapters are asked under the critical section, so a
        /// refresh does not change the list meanwhile; before the list is built, nothing is hit.
        /// </summary>
        public virtual unsafe string OnClick(int x, int y)
        {
            int idx;
            String sResult = null;
            // Needs a non-zero docked size from SetDocked; with the initial 0x0 size the ratio is
            // 0 and the division below gives infinity.
            float xRatio = (float)(this.dockedSize.Width / 256.0);
            float yRatio = (float)(this.dockedSize.Height / 256.0);
            x = (int)((float)x / (double)xRatio);
            y = (int)((float)y / (double)yRatio);

            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            try
            {
                for (idx = 0; null != this.adapter_list && idx < this.adapter_list.AdapterCount; idx++)
                {
                    sResult = this.adapter_list.adapters[idx].OnClick(x, y);
                    // A null result also differs from string.Empty, so it ends the search as well
                    // and is returned.
                    if (string.Empty != sResult)
                    {
                        return (sResult);
                    }
                }
            }
            finally
            {
                NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
            }
            return (string.Empty);
        }
        // OnMouseMove

        /// <summary>
        /// Note: mouse coordinates are global and transformed in this layer. The adapters are
        /// asked under the critical section, as in OnClick.
        /// </summary>
        public virtual unsafe int OnMouseMove(int x, int y)
        {
            int idx;
            int iRet;
            float xRatio = (float)(this.dockedSize.Width / 256.0);
            float yRatio = (float)(this.dockedSize.Height / 256.0);
            x = (int)((float)x / (double)xRatio);
            y = (int)((float)y / (double)yRatio);

            // Keeps the scaled position, not the raw one.
            this.lastx = x;
            this.lasty = y;
            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            try
            {
                for (idx = 0; null != adapter_list && idx < adapter_list.adapters.Count; idx++)
                {
                    iRet = adapter_list.adapters[idx].OnMouseMove(x, y);
                    // A return of 0 means the adapter did not react; the first other value is
                    // returned at once.
                    if (0 != iRet)
                    {
                        return (iRet);
                    }
                }
            }
            finally
            {
                NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
            }
            return (0);
        }
        // SetDocked
        /// <summary>
        /// Before the adapter list is built there is nothing to dock: the adapters take bDocked
        /// when they are listed.
        /// </summary>
        public virtual unsafe void SetDocked([MarshalAs(UnmanagedType.U1)] bool bDocked, int width, int height)
        {
            // Stored before the lock is taken, so adapters built later by a check or by
            // getAdapterList take the new flag.
            this.bDocked = bDocked;
            // This size is the scale that OnClick and OnMouseMove divide by.
            this.dockedSize.Width = width;
            this.dockedSize.Height = height;
            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            for (int idx = 0; null != adapter_list && idx < adapter_list.adapters.Count; idx++)
            {
                (adapter_list.adapters[idx]).SetDocked(bDocked);
            }
            NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
        }
        public virtual int GetSmallIconMetricsHeight()
        {
            // The height in pixels of a small icon, as the system reports it.
            return (NativeHelpers.GetSystemMetrics(NativeHelpers.SM_CYSMICON));
        }
        public virtual int GetSmallIconMetricsWidth()
        {
            return (NativeHelpers.GetSystemMetrics(NativeHelpers.SM_CXSMICON));
        }
        /// <summary>
        /// Stores the value as a string under the fixed per-user key; Registry.SetValue creates the
        /// key when it is missing.
        /// </summary>
        public virtual void SetProperty(string propName, string propValue)
        {
            String sKey = null;
            String sBaseKey = null;
            String sFullKey = null;

            sBaseKey = @"Software\Norvivia\WifiMonitorGadget\Settings";
            sKey = "HKEY_CURRENT_USER";
            sFullKey = sKey + @"\" + sBaseKey;

            Registry.SetValue(sFullKey, propName, propValue);

        }
        public virtual String GetProperty(string propName, string defaultValue)
        {
            String sKey = null;
            String sBaseKey = null;
            String sFullKey = null;

            object result = null;
            sBaseKey = @"Software\Norvivia\WifiMonitorGadget\Settings";
            sKey = "HKEY_CURRENT_USER";
            sFullKey = sKey + @"\" + sBaseKey;

            // Registry.GetValue gives null when the key does not exist and defaultValue when only
            // the value is missing; both cases end in defaultValue.
            result = Registry.GetValue(sFullKey, propName, defaultValue);
            if (null == result)
            {
                return (defaultValue);
            }

            return (result.ToString());

        }

        /// <summary>
        /// Draws a horizontal signal bar over the background image and saves it beside that image
        /// as a JPEG. rssi is first clamped to -100..-40, and the file name uses its absolute
        /// value: -70 gives "rssi70.jpeg", and -30 is treated as -40, giving "rssi40.jpeg". The
        /// name is returned even when reading, drawing or saving fails.
        /// </summary>
        public virtual string GetRssiImage(string basepath, string bkImageName, int rssi_value)
        {
            System.Drawing.Graphics gr = null;
            System.Drawing.Image image = null;

            gr = null;
            System.IO.FileStream fs_read = null;
            System.IO.FileStream f = null;
            String fn = null;
            String sResult;
            System.Drawing.Brush brush = null;

            if (rssi_value < -100)
                rssi_value = -100;

            if (rssi_value > -40)
                rssi_value = -40;

            image = null;
            gr = null;
            fs_read = null;

            fn = String.Format("rssi{0}.jpeg", System.Math.Abs(rssi_value));

            String sBaseFileName = basepath + bkImageName;
            String sSaveFileName = basepath + fn;
            fs_read = null;
            try
            {
                fs_read = new System.IO.FileStream(sBaseFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                image = System.Drawing.Image.FromStream(fs_read);

                int image_height = image.Height;
                int image_width = image.Width;

                gr = System.Drawing.Graphics.FromImage(image);
                // The whole image is painted silver first, so only the size of the base file
                // carries over, not its content.
                gr.FillRectangle(System.Drawing.Brushes.Silver, 0, 0, image_width, image_height);
                brush = new System.Drawing.SolidBrush(NativeHelpers.getSignalStrengthBarColor(rssi_value));
                // The bar grows linearly over the 60-step range: -70 on a 120-pixel image gives
                // (30 * 120) / 60 = 60, -100 gives 0, and -40 gives the full width.
                float x_len = (float)((rssi_value + 100.0) * image_width / 60.0);

                // Leaves a 1-pixel margin at the top, bottom and left.
                gr.FillRectangle(brush, 1, 1, x_len - 1, image_height - 2);
                brush.Dispose(); brush = null;

                gr.Flush();

                // FileMode.Create overwrites an earlier image with the same name.
                f = new System.IO.FileStream(sSaveFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);

                image.Save(f, System.Drawing.Imaging.ImageFormat.Jpeg);
                f.Flush();
                f.Close();
                sResult = fn;
            }
            catch (Exception)
            {
                sResult = fn;
            }
            finally
            {
                if (null != gr)
                {
                    gr.Flush();
                    gr.Dispose();
                    gr = null;
                }
                if (null != image)
                {
                    image.Dispose();
                    image = null;
                }
                // The read stream is closed only after the image is disposed, because an image
                // loaded with Image.FromStream needs its stream open for its whole lifetime.
                if (null != fs_read)
                    fs_read.Close();

            }  // end finally clause.
            return (sResult);
        }
        #endregion

        #region private_members
        /// <summary>
        /// The first call creates the timer with due time 0, so a check runs at once on a
        /// thread-pool thread. Later calls reschedule it the same way, so every call also triggers
        /// an immediate check.
        /// </summary>
        private void createCheckTimer()
        {
            if (null == check_timmer)
            {
                this.check_timmer = new System.Threading.Timer(new System.Threading.TimerCallback(OnCheckTimer), this, 0, checkIntervalMs);
            }
            else
            {
                check_timmer.Change(0, checkIntervalMs);
            }
        }
        /// <summary>
        /// Setting the current value again changes nothing; a new value creates or restarts the
        /// timer, even before the adapter list exists.
        /// </summary>
        private void setCheckIntervalMs(int value)
        {
            if (checkIntervalMs != value)
            {
                checkIntervalMs = value;
                createCheckTimer();
            }
        }


        #endregion
        #region accessors
        /// <summary>
        /// Starts at 0. A System.Threading.Timer with period 0 runs its callback only once, so
        /// periodic checks happen only after a positive interval is set.
        /// </summary>
        int checkIntervalMs;
        public virtual int CheckIntervalMs
        {
            get { return (checkIntervalMs); }
            set { setCheckIntervalMs(value); }
        }
        #endregion
        #region member variables
        /// <summary>
        /// Null means no check should run: ClearImage and destruct clear it, and OnCheckTimer tests
        /// it inside the critical section.
        /// </summary>
        internal System.Threading.Timer check_timmer;
        internal bool mouseHover;
        internal bool bDocked;
        internal System.Drawing.Size dockedSize;
        internal float lastx, lasty;
        internal int focusedAdapter;

        /// <summary>
        /// Registered image paths, each stored as both key and value. The registry is static, so
        /// CleanUnusedImages keeps every file that any instance has registered.
        /// </summary>
        internal static Dictionary<string, string> usedImages;
        #endregion
        #region member_functions
        internal unsafe void OnCheckTimer(object param)
        {
            int i;
            WrapiAdapterList new_adapter_list = null;
            WrapiAdapter adapter = null;

            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            // A check queued before destruct or ClearImage disposed the timer does nothing.
            if (null == this.check_timmer)
            {
                NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
                return;
            }

            // The enumeration runs inside the section, so getAdapterList and the event forwarders
            // wait until the merge is done.
            new_adapter_list = build_adapter_list_native();
            {
                // With no list, or an empty one, the fresh list is adopted as it is.
                if (null == adapter_list || 0 == adapter_list.AdapterCount)
                {
                    adapter_list = new_adapter_list;
                    NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
                }
                else
                {
                    // Merge example: the old list is {A, B} and the fresh list is {B2, C}, where
                    // B2 has B's GUID. A and B are first marked disabled and their poll timers
                    // stopped. B is then re-enabled and B2 disposed, and C is added. A stays in
                    // the list, disabled, rather than being removed.
                    for (i = 0; i < adapter_list.AdapterCount; i++)
                    {
                        adapter_list.adapters[i].Disabled = true;
                        adapter_list.adapters[i].stopPoolTimer();
                    }
                    for (i = 0; i < new_adapter_list.AdapterCount; i++)
                    {
                        adapter = new_adapter_list.adapters[i];

                        bool bOk = MarkEnabled(adapter_list, adapter);
                        if (!bOk)
                        {
                            adapter.Dispose();
                        }
                    }
                    // The fresh list is emptied before it is disposed; by then each of its
                    // adapters has either moved into adapter_list or been disposed.
                    new_adapter_list.Clear();
                    new_adapter_list.Dispose();
                    NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
                }
            }
        }  // OnCheckTimer
        /// <summary>
        /// Returns true when the adapter was added to the list, which then owns it. Returns false
        /// when an entry with the same interface GUID already exists; that entry is re-enabled, and
        /// the caller must dispose the new adapter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe bool MarkEnabled(WrapiAdapterList adapters, WrapiAdapter adapter)
        {
            int i;
            WrapiAdapter old_adapter = null;
            for (i = 0; i < adapters.AdapterCount; i++)
            {
                old_adapter = adapters.adapters[i];
                if (IsGuidEqual(old_adapter.interface_guid, adapter.interface_guid))
                {
                    old_adapter.Disabled = false;
                    return (false);
                }
            }
            adapter.Disabled = false;
            adapters.Add(adapter);
            // A newly added adapter takes the current docked state, like one built by
            // getAdapterList.
            adapter.SetDocked(bDocked);



            return (true);
        }
        // Make sure we have our adapter list; it is built under the critical section, so a check
        // that the timer runs meanwhile does not build a second one.
        internal unsafe WrapiAdapterList getAdapterList()
        {
            int i;
            WrapiAdapter adapter = null;
            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            if (null == adapter_list)
            {
                adapter_list = build_adapter_list_native();
                for (i = 0; i < adapter_list.AdapterCount; i++)
                {
                    adapter = adapter_list.adapters[i];
                    if (null != adapter)
                    {
                        adapter.SetDocked(bDocked);
                    }
                }
            }
            NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
            // Runs outside the section on every call, so each read of AdapterList restarts the
            // timer with an immediate check.
            createCheckTimer();
            return (adapter_list);
        }  // getAdapterList
        static Random rand;
        /// <summary>
        /// One Random shared by all instances and created on first use; its values lie in [0, 1).
        /// </summary>
        internal static double getNextDouble()
        {
            if (null == rand) rand = new Random();
            return (rand.NextDouble());
        }
        /// <summary>
        /// A name that is already registered is ignored, so registering it twice needs only one
        /// UnregisterImage.
        /// </summary>
        internal static void RegisterImage(string name)
        {
            if (!usedImages.ContainsKey(name))
            {
                usedImages.Add(name, name);
            }
        }
        /// <summary>
        /// Unregistering an unknown name does nothing.
        /// </summary>
        internal static void UnregisterImage(string name)
        {
            if (usedImages.ContainsKey(name))
            {
                usedImages.Remove(name);
            }
        }
        /// <summary>
        /// Deletes every file in basePath whose name starts with "dynamic_" and that is not
        /// registered. The check is an exact string match against the paths Directory.GetFiles
        /// returns, so a registered name must be spelled the same way, for example
        /// "C:\g\dynamic_a1_background.png" built from basePath "C:\g\". Any exception, such as one
        /// from a locked file, ends the loop silently and leaves the remaining files in place.
        /// </summary>
        internal static void CleanUnusedImages(string basePath)
        {
            int i;
            String[] files = null;
            String sName = null;

            try
            {
                if (System.IO.Directory.Exists(basePath))
                {
                    files = System.IO.Directory.GetFiles(basePath, "dynamic_*");
                    for (i = 0; i < files.Length; i++)
                    {
                        sName = files[i];
                        if (!usedImages.ContainsKey(sName))
                        {
                            System.IO.File.Delete(sName);
                        }
                    }
                    files = null;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region native_adapter_list
        /// <summary>
        /// Opens the Native Wifi client handle once, then makes one enabled WrapiAdapter for each
        /// interface, on the current docked state. A failure gives an empty list.
        /// </summary>
        internal unsafe WrapiAdapterList build_adapter_list_native()
        {
            WrapiAdapterList list = new WrapiAdapterList();
            IntPtr hClient = IntPtr.Zero;
            IntPtr pInterfaceList = IntPtr.Zero;
            uint dwNegotiatedVersion = 0;

            if (null == hClientHandle)
            {
                // On failure no handle is stored, so the next enumeration tries to open one again.
                if (WlanConst.ERROR_SUCCESS != WlanApi.WlanOpenHandle(WlanConst.WLAN_CLIENT_VERSION, IntPtr.Zero, out dwNegotiatedVersion, out hClient))
                {
                    return (list);
                }
                hClientHandle = (void*)hClient;
            }
            hClient = new IntPtr(hClientHandle);
            // A failed enumeration keeps the open handle for later calls and returns an empty
            // list.
            if (WlanConst.ERROR_SUCCESS != WlanApi.WlanEnumInterfaces(hClient, IntPtr.Zero, out pInterfaceList))
            {
                return (list);
            }
            // The buffer starts with the item count, followed by the interface entries inline, so
            // pInfo walks them as an array.
            WLAN_INTERFACE_INFO_LIST* pList = (WLAN_INTERFACE_INFO_LIST*)pInterfaceList;
            WLAN_INTERFACE_INFO* pInfo = &pList->InterfaceInfo;
            for (uint i = 0; i < pList->dwNumberOfItems; i++, pInfo++)
            {
                // pInfo points into the buffer that WlanFreeMemory releases below, so it is valid
                // only during this loop.
                WrapiAdapter adapter = new WrapiAdapter(hClient, pInfo);
                list.Add(adapter);
                adapter.SetDocked(bDocked);
                adapter.Disabled = false;
            }
            WlanApi.WlanFreeMemory(pInterfaceList);
            return (list);
        }
        /// <summary>
        /// 2412..2472 MHz are channels 1..13, 2484 MHz is 14, and in 5 GHz the channel is
        /// (MHz - 5000) / 5. Any other frequency gives 0.
        /// </summary>
        internal static int frequencyToChannel(int frequency)
        {
            // Examples: 2437 gives (2437 - 2407) / 5 = 6 and 5180 gives 36. 2470 is not on the 5
            // MHz grid counted from 2407, so it gives 0; 5000 and 6000 themselves also give 0.
            int iChannel = 0;
            if (2484 == frequency)
                iChannel = 14;
            else if (frequency >= 2412 && frequency <= 2472 && 0 == (frequency - 2407) % 5)
                iChannel = (frequency - 2407) / 5;
            else if (frequency > 5000 && frequency < 6000 && 0 == frequency % 5)
                iChannel = (frequency - 5000) / 5;
            return (iChannel);
        }
        /// <summary>
        /// Compares all 16 bytes; two null pointers are equal, one null pointer is not.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IsGuidEqual(_GUID* pguid1, _GUID* pguid2)
        {
            if (null == pguid1 || null == pguid2)
            {
                return (pguid1 == pguid2);
            }
            for (int i = 0; i < 16; i++)
            {
                if (((byte*)pguid1)[i] != ((byte*)pguid2)[i])
                    return (false);
            }
            return (true);
        }
        /// <summary>
        /// The check timer is disposed first, then a running check is waited for by entering and
        /// leaving the critical section. The section is shared by every instance, so it stays.
        /// </summary>
        private unsafe void destruct()
        {
            if (null != this.check_timmer)
            {
                this.check_timmer.Dispose();
                this.check_timmer = null;
            }
            NativeHelpers.EnterCriticalSection(pCriticalAdapterList);
            NativeHelpers.LeaveCriticalSection(pCriticalAdapterList);
            // After this wait no check is running, and any check that starts later finds the timer
            // null, so the list can be freed without the lock.
            if (null != adapter_list)
            {
                adapter_list.Dispose();
                adapter_list = null;
            }
            // The client handle is closed only after the adapters made with it have been disposed.
            if (null != hClientHandle)
            {
                WlanApi.WlanCloseHandle(new IntPtr(hClientHandle), IntPtr.Zero);
                hClientHandle = null;
            }
            // Runs on every dispose, whether or not a handle was ever opened.
            WlanApi.FreeWlanAPI();
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Only the disposing path does any work, so the timer, the adapters and the client handle
        /// are released only through Dispose().
        /// </summary>
        protected virtual void Dispose(bool b)
        {
            if (true == b)
            {
                this.destruct();
            }
        }

        public void Dispose()
        {
            // suppress finalization of this disposed instance
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
