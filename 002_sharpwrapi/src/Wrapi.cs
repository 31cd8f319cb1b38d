/*
 * Wraps wireless adapter monitoring as a COM object: it builds a list of adapters, keeps it
 * current with a periodic check, and passes docked-view clicks, mouse moves and dock state on to
 * each adapter. Reading AdapterList, or setting CheckIntervalMs to a new value, starts the check
 * timer. Each timer tick runs OnCheckTimer, which merges a freshly built list into the kept one by
 * interface GUID. One static lock object guards the list for every instance, and a static set of
 * in-use image paths decides which generated "dynamic_" files may be deleted. It also holds
 * helpers for a registry-backed settings store, signal-strength meter images and a WMI toggle of
 * the first wireless adapter. Dispose stops the timer, waits for any running check, then releases
 * the list and the WLAN API.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Threading;
using System.Management;
using System.IO;
using System.Xml.XPath;
using System.Windows;
using Microsoft.Win32;
using System.Drawing.Drawing2D;

namespace sharpwrapi
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5743C47D-1853-4935-AAF6-D3E2A164232C")]
    [ProgId("sharpwrapi.Wrapi")]
    public partial class Wrapi : IWrapi, IDisposable
    {
        /// <summary>
        /// Win32 GetSystemMetrics indexes for the recommended small-icon width and height.
        /// </summary>
        private const int SM_CXSMICON = 49;
        private const int SM_CYSMICON = 50;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Null until getAdapterList or the first OnCheckTimer builds it; later checks merge into
        /// this list and replace it only while it is null or empty.
        /// </summary>
        private WrapiAdapterList adapter_list;
        /// <summary>
        /// WLAN client handle; __dispose closes it only when it is not IntPtr.Zero, then resets it
        /// so a second dispose skips the close.
        /// </summary>
        private IntPtr hClientHandle;
        /// <summary>
        /// Period of check_timmer in milliseconds; it stays 0 until CheckIntervalMs is set.
        /// </summary>
        private int checkIntervalMs;
        /// <summary>
        /// Setting a different value stores it and restarts the check timer at once with the new
        /// period; setting the same value leaves a running timer untouched.
        /// </summary>
        public virtual int CheckIntervalMs
        {
            get
            {
                return checkIntervalMs;
            }
            set
            {
                setCheckIntervalMs(value);
            }
        }
        private static Random rand = null;
        /// <summary>
        /// Drives OnCheckTimer. Null means no check is scheduled, and OnCheckTimer reads that to
        /// drop callbacks that arrive after the timer was disposed.
        /// </summary>
        internal System.Threading.Timer check_timmer = null;
        internal bool mouseHover = false;
        internal bool bDocked = false;
        /// <summary>
        /// Docked view size in pixels, set by SetDocked; OnClick and OnMouseMove divide by it to
        /// map points into a 256 by 256 space.
        /// </summary>
        internal Size dockedSize;
        /// <summary>
        /// Last pointer position after OnMouseMove has scaled it into the 256 by 256 space.
        /// </summary>
        internal float lastx = 0;
        internal float lasty = 0;
        /// <summary>
        /// Static, so one lock serializes list access and timer checks across every Wrapi instance
        /// in the process.
        /// </summary>
        internal static object pCriticalAdapterList;
        internal int focusedAdapter = -1;
        /// <summary>
        /// Static set of image paths still in use (key and value are the same string).
        /// CleanUnusedImages deletes any "dynamic_" file whose full path is not a key here.
        /// </summary>
        internal static Dictionary<string, string> usedImages = null;
        /// <summary>
        /// Sets the same start state as the parameterless constructor.
        /// </summary>
        public Wrapi(string optionalArg)
        {
            // Shared by every instance: created once, so a new instance never swaps it under a
            // running check.
            if (null == pCriticalAdapterList)
                pCriticalAdapterList = new object();
            adapter_list = null;
            hClientHandle = IntPtr.Zero;
            mouseHover = false;
            focusedAdapter = -1;

            // Created once and shared, so constructing another instance keeps images that earlier
            // instances registered.
            if (null == usedImages)
                usedImages = new Dictionary<string, string>();
        }
        /// <summary>
        /// Public parameterless constructor, which COM activation through the ProgId needs.
        /// </summary>
        public Wrapi()
        {
            if (null == pCriticalAdapterList)
                pCriticalAdapterList = new object();
            adapter_list = null;
            hClientHandle = IntPtr.Zero;

            mouseHover = false;
            focusedAdapter = -1;

            if (null == usedImages)
            {
                usedImages = new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Finds the first WMI network adapter whose Description contains "Wireless" and whose GUID
        /// is not empty, then flips it: it invokes Disable if NetEnabled is true and Enable
        /// otherwise. The result reads as the old NetEnabled text plus the WMI return value, for
        /// example "True Disable result : " followed by that value. "NA" means no adapter matched.
        /// Every adapter visited is written to the console.
        /// </summary>
        public virtual string testDisable()
        {
            ManagementObjectSearcher searcher = null;
            ManagementObjectCollection moc = null;
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = null;
            ManagementObject mo = null;

            string desc = null;
            string guid = null;
            object[] paramx = null;
            string result = null;
            string resultOld = null;
            string resultNew = null;

            searcher = new ManagementObjectSearcher("SELECT * from Win32_NetworkAdapter");
            // The searcher, the collection, its enumerator and each adapter are disposed, so their
            // COM objects are released at once.
            try
            {
                moc      = searcher.Get();

                if (null != moc)
                {
                    enumerator = moc.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Each adapter object is disposed before the next one is taken; the last
                        // one is disposed in finally.
                        if (null != mo)
                            mo.Dispose();
                        mo = (ManagementObject)enumerator.Current;

                        desc   = mo["Description"].ToString();
                        // Concatenating with "" turns a null GUID into an empty string, which the
                        // Length test below rejects.
                        guid   = mo["GUID"] + "";

                        System.Console.WriteLine( mo["DeviceID"] + ". " + desc + " Guid='" + guid + "' ");
                        if (null != desc)
                        {
                            if (
                                (true == desc.Contains("Wireless"))
                                &&
                                guid.Length > 0
                                )
                            {
                                // The WMI Disable and Enable methods take no input parameters,
                                // hence the empty array.
                                paramx = new object[0];
                                resultOld = mo["NetEnabled"].ToString();

                                if (Convert.ToBoolean(mo["NetEnabled"]))
                                {
                                    // turn off
                                    resultNew = mo.InvokeMethod( "Disable", paramx).ToString();
                                    result = resultOld + " Disable result : " + resultNew;
                                }
                                else
                                {
                                    resultNew = mo.InvokeMethod("Enable", paramx).ToString();
                                    result = resultOld + " Enable result : " + resultNew;
                                }
                                System.Console.WriteLine(result);
                                // Returning here still runs finally, so the matching adapter and
                                // the query objects are released.
                                return result;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (null != mo)
                    mo.Dispose();
                if (null != enumerator)
                    enumerator.Dispose();
                if (null != moc)
                    moc.Dispose();
                searcher.Dispose();
            }
            return "NA";
        }
        /// <summary>
        /// Returns a new random GUID as a 36-character hyphenated string.
        /// </summary>
        public virtual string CreateInstanceID()
        {
            Guid g = Guid.NewGuid();
            return g.ToString();
        }
        /// <summary>
        /// Builds the path with no separator, so basePath must end in one: "C:\g\" with id "7"
        /// gives "C:\g\dynamic_7_background.png". Unregistering the path first lets the sweep
        /// delete that file. The sweep also deletes any other unregistered "dynamic_" file. The
        /// method then stops periodic checks and every adapter's timers.
        /// </summary>
        public virtual void ClearImage(string basePath, string imageID)
        {
            string path = basePath + "dynamic_" + imageID + "_background.png";
            UnregisterImage(path);
            CleanUnusedImages(basePath);

            // Disposing the timer and then nulling it makes any callback already queued return at
            // once in OnCheckTimer.
            if (null != check_timmer)
            {
                if (null != check_timmer)
                {
                    check_timmer.Dispose();
                }
                check_timmer = null;
            }

            WrapiAdapter adapter = null;
            // Under the lock, so a check still running has added its adapters before they stop.
            lock (pCriticalAdapterList)
            {
                for (int i = 0; null != adapter_list && i < adapter_list.AdapterCount; i++)
                {
                    adapter = adapter_list.adapters[i];
                    if (null != adapter)
                    {
                        adapter.StopTimers();
                    }
                }
            }
        }

        /// <summary>
        /// Goes through AdapterList, so the first call builds the list and every call restarts the
        /// check timer.
        /// </summary>
        public virtual int GetNumWireless()
        {
            return AdapterList.AdapterCount;
        }

        public int NumWirelessDevices
        {
            get
            {
                return GetNumWireless();
            }
        }

        /// <summary>
        /// Returns null when there is no list. Any exception from GetAt, such as a bad index, is
        /// swallowed and also gives null.
        /// </summary>
        public virtual Object GetAdapter(int idx)
        {
            if (null == AdapterList)
            {
                return null;
            }
            try
            {
                return AdapterList.GetAt(idx);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Index passed as a string for script callers. A null or unparsable string becomes 0, so
        /// "x" returns the same adapter as "0".
        /// </summary>
        public virtual Object GetAdapterS(string idx)
        {
            int index = 0;

            try
            {
                index = Convert.ToInt32(idx);
            }
            catch (Exception)
            {
            }
            return GetAdapter(index);
        }

        /// <summary>
        /// Each read calls createCheckTimer, whose due time of 0 makes a check run right away, even
        /// when the list already exists.
        /// </summary>
        public WrapiAdapterList AdapterList
        {
            get
            {
                return getAdapterList();
            }
        }

        public virtual int FrequencyToChannel(int Frequency)
        {
            return frequencyToChannel(Frequency);
        }

        /// <summary>
        /// Maps the click from docked pixels into the adapters' 256 by 256 space: with a docked
        /// width of 128, kx is 0.5, so x = 64 becomes 128.
        /// </summary>
        public virtual string OnClick(int x, int y)
        {
            string clicked = null;

            float kx = (float)dockedSize.Width / 256;
            float ky = (float)dockedSize.Height / 256;

            x = (int)((float)x / kx);
            y = (int)((float)y / ky);

            // The first adapter whose answer is not String.Empty wins, so earlier adapters shadow
            // later ones where their areas overlap. The lock keeps a running check from changing
            // the list meanwhile; before the list is built, nothing is hit.
            lock (pCriticalAdapterList)
            {
                for (int i = 0; null != adapter_list && i < adapter_list.AdapterCount; i++)
                {
                    clicked = adapter_list.adapters[i].OnClick(x, y);
                    if (String.Empty != clicked)
                        return clicked;

                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Uses the same scaling as OnClick, stores the scaled point in lastx/lasty, and returns
        /// the first non-zero hit code from the adapters in list order, or 0 when none is hit.
        /// </summary>
        public virtual int OnMouseMove(int x, int y)
        {
            float kx = (float)dockedSize.Width / 256;
            float ky = (float)dockedSize.Height / 256;

            x = (int)((float)x / kx);
            y = (int)((float)y / ky);

            lastx = x;
            lasty = y;

            lock (pCriticalAdapterList)
            {
                for (int i = 0; null != adapter_list && i < adapter_list.adapters.Count; i++)
                {
                    int hit = adapter_list.adapters[i].OnMouseMove(x, y);
                    if (0 != hit)
                    {
                        return hit;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Stores the flag and size, then pushes the flag to every adapter already listed.
        /// </summary>
        public virtual void SetDocked([MarshalAs(UnmanagedType.U1)] bool bDocked, int width, int height)
        {
            this.bDocked = bDocked;
            dockedSize.Width = width;
            dockedSize.Height = height;

            // Before the list is built there is nothing to dock: the adapters take bDocked when
            // they are listed.
            lock (pCriticalAdapterList)
            {
                for (int i = 0; null != adapter_list && i < adapter_list.adapters.Count; i++)
                {
                    adapter_list.adapters[i].SetDocked(bDocked);
                }
            }
        }

        public virtual int GetSmallIconMetricsHeight()
        {
            return GetSystemMetrics(SM_CYSMICON);
        }

        public virtual int GetSmallIconMetricsWidth()
        {
            return GetSystemMetrics(SM_CXSMICON);
        }

        /// <summary>
        /// Writes a string value under a fixed key in HKEY_CURRENT_USER; Registry.SetValue creates
        /// the key if it is missing.
        /// </summary>
        public virtual void SetProperty(string propName, string propValue)
        {
            string hive = null;
            string baseKey = null;
            string fullKey = null;

            hive = "HKEY_CURRENT_USER";
            baseKey = @"Software\Norvivia\WifiMonitorGadget\Settings";
            fullKey = hive + @"\" + baseKey;

            Microsoft.Win32.Registry.SetValue(fullKey, propName, propValue);
        }

        /// <summary>
        /// Registry.GetValue returns null when the key does not exist and defaultValue when only
        /// the name is missing; both cases end as defaultValue.
        /// </summary>
        public virtual string GetProperty(string propName, string defaultValue)
        {
            string hive = null;
            string baseKey = null;
            string fullKey = null;
            object value;

            hive = "HKEY_CURRENT_USER";
            baseKey = @"Software\Norvivia\WifiMonitorGadget\Settings";
            fullKey = hive + @"\" + baseKey;

            value = Microsoft.Win32.Registry.GetValue(fullKey, propName, defaultValue);
            return null != value ? value.ToString() : defaultValue;
        }
        /// <summary>
        /// Draws a horizontal meter for a signal strength in dBm onto a copy of the background
        /// image. It saves the result as "rssiNN.jpeg" in basepath and returns that name. The name
        /// is returned even when loading, drawing or saving fails, so the file may be missing or
        /// left from an earlier call.
        /// </summary>
        public virtual string GetRssiImage(string basepath, string bkImageName, int rssi_value)
        {
            Graphics g = null;
            Image image = null;
            FileStream fos = null;
            FileStream fis = null;
            string imageMeter = null;
            string imageFilePath = null;
            string meterFilePath = null;
            // Clamping to -100..-40 keeps the meter files to the 61 names rssi40.jpeg through
            // rssi100.jpeg.
            if( rssi_value < -100)
            {
                rssi_value = -100;
            }

            if( rssi_value > -40)
            {
                rssi_value = -40;
            }
            image = null;
            g = null;

            fos = null;

            // For example, -75 becomes "rssi75.jpeg".
            imageMeter = String.Format("rssi{0}.jpeg", Math.Abs(rssi_value));
            imageFilePath = basepath + bkImageName;
            meterFilePath = basepath + imageMeter;

            fis = null;

            try
            {
                fis = new FileStream(imageFilePath, System.IO.FileMode.Open, FileAccess.Read);
                image = Image.FromStream(fis);

                int h = image.Height;
                int w = image.Width;

                g = Graphics.FromImage(image);
                {
                    // clear meter first
                    g.FillRectangle(Brushes.Silver,  0, 0, w, h);

                    Brush b = new SolidBrush(NativeHelpers.getSignalStrengthBarColor( rssi_value));

                    // Maps the 60 dB range onto the image width: at w = 120 and -70 dBm, pos = 30
                    // * 120 / 60 = 60, so the bar spans x = 1 to 60.
                    float pos = (float)(rssi_value + 100) * (float)w / 60f;
                    g.FillRectangle(b, 1, 1, pos-1, h - 2);
                    
                    if( null != b)
                        b.Dispose();

                    g.Flush();
                    // Create replaces the cached meter file for this strength value whole.
                    fos = new System.IO.FileStream(meterFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);

                    image.Save(fos, System.Drawing.Imaging.ImageFormat.Jpeg);
                    fos.Flush();
                    fos.Close();
                    fos = null;

                }
                return imageMeter;
            }
            catch (Exception)
            {
                return imageMeter;
            }
            finally
            {
                if (null != g)
                {
                    g.Flush();
                    g.Dispose();
                    g = null;
                }
                if (null != image)
                {
                    image.Dispose();
                    image = null;
                }
                if (null != fos)
                {
                    fos.Close();
                    fos.Dispose();
                    fos = null;
                }
                // The source stream is closed only after the image is disposed, because an Image
                // loaded with FromStream needs its stream open for its whole lifetime.
                if (null != fis)
                {
                    fis.Close();
                }
            }
        }
        private void setCheckIntervalMs(int value)
        {
            if (checkIntervalMs != value)
            {
                checkIntervalMs = value;
                createCheckTimer();
            }
        }
        /// <summary>
        /// A due time of 0 makes the first check run at once on a thread-pool thread. An existing
        /// timer is rescheduled through Change rather than replaced, so only one timer ever drives
        /// OnCheckTimer.
        /// </summary>
        private void createCheckTimer()
        {
            if (null == check_timmer)
            {
                check_timmer = new System.Threading.Timer(new TimerCallback(OnCheckTimer), this, 0, checkIntervalMs);
            }
            else
            {
                check_timmer.Change(0, checkIntervalMs);
            }
        }

        private void __dispose(bool bDisposing)
        {
            if (null != check_timmer)
            {
                check_timmer.Dispose();
                check_timmer = null;
            }
            // Waits for any OnCheckTimer still inside the lock; the timer is disposed first, so a
            // callback that starts later does nothing. The lock is shared by every instance, so it
            // stays.
            lock (pCriticalAdapterList)
            {
            }
            // Disposed only after the empty lock, so no check still holds the list.
            if (null != adapter_list)
            {
                adapter_list.Dispose();
            }
                                
            if (IntPtr.Zero != hClientHandle)
            {
                WlanApi.WlanCloseHandle(hClientHandle, IntPtr.Zero);
                hClientHandle = IntPtr.Zero;
            }

            // Runs whether or not a client handle was open.
            WlanApi.FreeWlanAPI();
        }

        /// <summary>
        /// On the first run, or when the kept list is empty, the fresh list is adopted whole.
        /// Otherwise every kept adapter is marked Disabled and its pool timer stopped, and each
        /// fresh adapter is matched by GUID. Kept A, B with fresh B', C leaves A still disabled, B
        /// enabled again with B' disposed, and C appended. Adapters that have gone away therefore
        /// stay in the list, flagged Disabled.
        /// </summary>
        internal void OnCheckTimer(object param)
        {
            lock (pCriticalAdapterList)
            {
                WrapiAdapterList adapters_native = null;

                // A check queued before __dispose or ClearImage disposed the timer does nothing.
                if (null == check_timmer)
                {
                    return;
                }
                // Built inside the lock, so clicks, moves and dock changes never see a half-merged
                // list.
                adapters_native = build_adapter_list_native();
                if (null == adapter_list || 0 == adapter_list.AdapterCount)
                {
                    adapter_list = adapters_native;
                    for (int i = 0; i < adapter_list.AdapterCount; i++)
                    {
                        adapter_list.adapters[i].SetDocked(bDocked);
                    }
                }
                else
                {
                    for (int i = 0; i < adapter_list.AdapterCount; i++)
                    {
                        adapter_list.adapters[i].Disabled = true;
                        adapter_list.adapters[i].stopPoolTimer();
                    }

                    WrapiAdapter adapter = null;

                    for (int i = 0; i < adapters_native.AdapterCount; i++)
                    {
                        adapter = adapters_native.adapters[i];
                        if (false == MarkEnabled(adapter_list, adapter))
                        {
                            adapter.Dispose();
                        }
                    }
                    // Cleared before Dispose, since it still holds the adapters that MarkEnabled
                    // moved into adapter_list.
                    adapters_native.Clear();
                    adapters_native.Dispose();
                }
            }
        }
        /// <summary>
        /// Returns true only when adapter was appended to adapters, which then owns it; false means
        /// a kept adapter with the same GUID was enabled again, and the caller must dispose the
        /// unused fresh one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe bool MarkEnabled(WrapiAdapterList adapters, WrapiAdapter adapter)
        {
            WrapiAdapter a = null;
            for (int i = 0; i < adapters.AdapterCount; i++)
            {
                a = adapters.adapters[i];
                if (IsGuidEqual(a.interface_guid, adapter.interface_guid))
                {
                    a.Disabled = false;
                    return false;
                }
            }
            adapter.Disabled = false;

            adapters.Add(adapter);

            adapter.SetDocked(bDocked);

            return true;
        }
        /// <summary>
        /// Compares two GUID structs byte-wise through raw pointers: the 4-byte first field, the
        /// 2-byte fields at offsets 4 and 6, then the 8 trailing bytes. Two null pointers count as
        /// equal; exactly one null counts as unequal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool IsGuidEqual(_GUID* pguid1, _GUID* pguid2)
        {
            if (IntPtr.Zero == new IntPtr((void*)pguid1) && IntPtr.Zero == new IntPtr((void*)pguid2))
            {
                return true;
            }
            if (IntPtr.Zero != new IntPtr((void*)pguid1) && IntPtr.Zero != new IntPtr((void*)pguid2) && (*(int*)pguid1) == *(int*)pguid2 && *(ushort*)((byte*)pguid1 + 4) == *(ushort*)((byte*)pguid2 + 4) && *(ushort*)((byte*)pguid1 + 6) == *(ushort*)((byte*)pguid2 + 6))
            {
                for (int i = 0; i < 8; i++)
                {
                    if (((byte*)pguid1)[8 + i] != ((byte*)pguid2)[8 + i])
                        return false;

                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the list once and gives each adapter the current dock flag. createCheckTimer then
        /// runs on every call, after the lock is released, so the timer is started or restarted
        /// each time.
        /// </summary>
        internal WrapiAdapterList getAdapterList()
        {
            // Built under the lock, so a check that the timer runs meanwhile does not build a
            // second list.
            lock (pCriticalAdapterList)
            {
                if (null == adapter_list)
                {
                    adapter_list = build_adapter_list_native();

                    WrapiAdapter ad = null;
                    for (int i = 0; i < adapter_list.AdapterCount; i++)
                    {
                        ad = adapter_list.adapters[i];
                        if (null != ad)
                            ad.SetDocked(bDocked);
                    }
                }
            }

            createCheckTimer();

            return adapter_list;
        }

        /// <summary>
        /// Returns a value in [0, 1) from one Random shared by all instances and created on first
        /// use.
        /// </summary>
        internal static double getNextDouble()
        {
            if( null == rand)
            {
                rand = new System.Random();
            }
            return rand.NextDouble();
        }
        /// <summary>
        /// Adding a name that is already present changes nothing, so repeated registration is
        /// harmless.
        /// </summary>
        internal static void RegisterImage(string name)
        {
            if (true != usedImages.ContainsKey(name))
            {
                usedImages.Add(name, name);
            }
        }

        internal static void UnregisterImage(string name)
        {
            if (true == usedImages.ContainsKey(name))
            {
                usedImages.Remove(name);
            }
        }

        /// <summary>
        /// Keys are compared with the dictionary's default ordinal, case-sensitive comparer, and
        /// Directory.GetFiles returns basePath joined with each file name. A registered path must
        /// therefore match that exact spelling, or its file is deleted. Any I/O error ends the
        /// sweep silently, leaving the remaining files in place.
        /// </summary>
        internal static void CleanUnusedImages(string basePath)
        {
            string[] files = null;
            string s = null;
            try
            {
                if (Directory.Exists(basePath))
                {
                    files = System.IO.Directory.GetFiles(basePath, "dynamic_*");

                    for (int i = 0; i < files.Length; i++)
                    {
                        s = files[i];
                        if (!usedImages.ContainsKey(s))
                        {
                            File.Delete(s);
                        }
                    }
                    files = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A call with false does nothing; all cleanup happens through __dispose.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                __dispose(true);
            }
        }

        /// <summary>
        /// Suppressing finalization stops the runtime from finalizing an object that has already
        /// been cleaned up.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
