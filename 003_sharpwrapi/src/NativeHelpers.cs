using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace sharpwrapi
{
    /// <summary>
    /// Native helpers of the library: native memory, critical sections, system metrics and the
    /// signal bar's colour.
    /// </summary>
    internal static class NativeHelpers
    {
        #region native memory
        /// <summary>
        /// Gives size bytes of native memory; @delete frees it.
        /// </summary>
        internal unsafe static void* @new(int size)
        {
            return ((void*)Marshal.AllocHGlobal(size));
        }
        internal unsafe static void @delete(void* p)
        {
            if (null != p)
            {
                Marshal.FreeHGlobal(new IntPtr(p));
            }
        }
        #endregion

        #region critical sections
        /// <summary>
        /// Binds a re-entrant managed lock to the section: its handle is kept in LockSemaphore.
        /// </summary>
        internal unsafe static void InitializeCriticalSection(_RTL_CRITICAL_SECTION* pSection)
        {
            *pSection = new _RTL_CRITICAL_SECTION();
            pSection->LockSemaphore = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
        }
        internal unsafe static void EnterCriticalSection(_RTL_CRITICAL_SECTION* pSection)
        {
            Monitor.Enter(sectionLock(pSection));
        }
        /// <summary>
        /// As on Windows, leaving a section that this thread does not hold throws nothing.
        /// </summary>
        internal unsafe static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* pSection)
        {
            object o = sectionLock(pSection);
            if (Monitor.IsEntered(o))
            {
                Monitor.Exit(o);
            }
        }
        private unsafe static object sectionLock(_RTL_CRITICAL_SECTION* pSection)
        {
            return (GCHandle.FromIntPtr(pSection->LockSemaphore).Target);
        }
        #endregion

        #region system
        internal const int SM_CXSMICON = 49;
        internal const int SM_CYSMICON = 50;

        /// <summary>
        /// SM_CXSMICON and SM_CYSMICON: the small icon width and height; any other index gives 0,
        /// as on Windows.
        /// </summary>
        internal static int GetSystemMetrics(int nIndex)
        {
            int iResult = 0;
            if (SM_CXSMICON == nIndex)
                iResult = SystemInformation.SmallIconSize.Width;
            else if (SM_CYSMICON == nIndex)
                iResult = SystemInformation.SmallIconSize.Height;
            return (iResult);
        }

        /// <summary>
        /// Blends from red at -100 dBm to green at -40 dBm; values outside are clamped, e.g. -70
        /// gives half red, half green.
        /// </summary>
        internal static Color getSignalStrengthBarColor(int rssi)
        {
            double t = ((double)rssi + 100.0) / 60.0;
            if (t < 0.0) t = 0.0;
            if (t > 1.0) t = 1.0;
            Color result = Color.FromArgb((int)(255.0 * (1.0 - t)), (int)(255.0 * t), 0);
            return (result);
        }
        #endregion
    }
}
