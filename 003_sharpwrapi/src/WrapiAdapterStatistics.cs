using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// COM clients bind to this class only through IAdapterStatistics, since no class interface is
    /// generated; the GUID must stay fixed for registered clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("90DF6ACC-C41D-477b-AF39-97FC3DACE63C")]

    [Serializable()]
    public class WrapiAdapterStatistics : IAdapterStatistics, IDisposable
    {
        internal WrapiMacFrameStatistics macUcastCounters = null;
        internal WrapiMacFrameStatistics macMcastCounters = null;
        /// <summary>
        /// Holds one entry per PHY; NumberOfPhy and GetPhyCounters read from it, and
        /// CleanPhyCounters empties it without disposing the entries.
        /// </summary>
        List<WrapiPhyFrameStatistics> phyStatsList = null;

        public WrapiAdapterStatistics() { 
           phyStatsList = new List<WrapiPhyFrameStatistics>();
           macUcastCounters = new WrapiMacFrameStatistics();
           macMcastCounters = new WrapiMacFrameStatistics();
        }
        #region "Dispose Pattern Methods"
        //
        // SUMMARY
        //    Releases the counters. Exists so that our C#-calling code
        //      can use the using statement. C# recognizes Dispose but not Close.
        //

        protected virtual void Dispose(Boolean disposing)
        {
            // Only the explicit Dispose path touches the counter objects; there is no finalizer
            // here that would call this with false.
            if (disposing)
            {
                // Dispose of managed resources.
                for (int i = 0; i < phyStatsList.Count; i++) {
                   // Entries may be null, so each is checked before it is disposed.
                   WrapiPhyFrameStatistics p = phyStatsList[i];
                   if(null != p)
                      p.Dispose();
                }

                if(macUcastCounters is IDisposable)
                  macUcastCounters.Dispose();
                if (macMcastCounters is IDisposable)
                  macMcastCounters.Dispose();
            }
            else
            {
                // Dispose of unmanaged resources.
            }

        }

        /// <summary>
        /// Call Dispose to enable the object to be disposed off safely in a using statement (this is the correct c# pattern)
        /// Example:
        /// using (ManagedType t1 = new ManagedType ("t1")) 
        /// {}
        /// </summary>

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        #endregion
        public virtual IWrapiMacFrameStatistics GetMacUcastCounters()
        {
            return macUcastCounters;
        }
        public virtual IWrapiMacFrameStatistics GetMacMcastCounters()
        {
            return macMcastCounters;
        }
        public virtual UInt32 NumberOfPhy
        {
            // The list count is never negative, so the cast to UInt32 cannot wrap.
            get { return (UInt32)phyStatsList.Count; }
        }
        public virtual IWrapiPhyFrameStatistics GetPhyCounters(UInt32 idx)
        {
            // An idx at or above NumberOfPhy throws ArgumentOutOfRangeException; values above
            // int.MaxValue turn negative in the cast and also throw.
            return phyStatsList[(int)idx];
        }
        #region "Internal Methods"
        internal void CleanPhyCounters() {
            phyStatsList.Clear();
        }
        /// <summary>
        /// The pointer must reference a valid native structure for the duration of the call; the
        /// flag tells the counters object which kind it holds, true for multicast.
        /// </summary>
        internal unsafe void SetMacMcastCounters(WLAN_MAC_FRAME_STATISTICS* counters)
        {
            macMcastCounters.SetCounters(counters, true);
        }
        internal unsafe void SetMacUcastCounters(WLAN_MAC_FRAME_STATISTICS* counters)
        {
            macUcastCounters.SetCounters(counters, false);
        }
        /// <summary>
        /// One entry per PHY of the statistics, in order. The entries stay while the number of PHYs
        /// stays the same, so their rates run from poll to poll; else fresh entries are made.
        /// </summary>
        internal unsafe void SetPhyCounters(WLAN_STATISTICS* statistics)
        {
            if (phyStatsList.Count != statistics->dwNumberOfPhys)
            {
                CleanPhyCounters();
                for (uint i = 0; i < statistics->dwNumberOfPhys; i++)
                {
                    phyStatsList.Add(new WrapiPhyFrameStatistics());
                }
            }
            WLAN_PHY_FRAME_STATISTICS* phy = &statistics->PhyCounters;
            for (int i = 0; i < phyStatsList.Count; i++, phy++)
            {
                phyStatsList[i].SetCounters(phy);
            }
        }
        #endregion
    }
}
