using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Owns its networks. Disposing the list disposes each one, so references from GetAt or the
    /// indexer must not be used afterwards.
    /// </summary>
    [Serializable]
    [Guid("B66CD6D9-1999-4d05-A529-79B26079656D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiNetworkList : IWrapiNetworkList, IDisposable
    {
        // Internal network list storage
        List<WrapiNetwork> networks = null;

        /// <summary>
        /// Constructor for WrapiNetworkList
        /// </summary>
        public WrapiNetworkList()
        {
            networks = new List<WrapiNetwork>();
        }

        /// <summary>
        /// Internal
        /// Clean up storage
        /// </summary>
        void CleanupDel()
        {
            int i;
            WrapiNetwork wifinet = null;

            if (null != networks)
            {
                for (i = 0; i < networks.Count; i++)
                {
                    wifinet = networks[i];
                    // Only non-null entries are disposed and nulled. Null entries stay in place
                    // until the Clear below.
                    if (null != wifinet)
                    {
                        wifinet.Dispose();
                        networks[i] = null;
                    }
                }

                networks.Clear();
                networks = null;
            }
        }

        /// <summary>
        /// public
        /// Returns the number of networks in this list
        /// </summary>
        public virtual int NetworkCount
        {
            get
            {
                int count = 0;
                // Returns 0 after Dispose, while Count, GetAt, the indexer and Add throw
                // NullReferenceException.
                if (null != networks) { count = networks.Count; }
                return (count);
            }
        }

        /// <summary>
        /// public
        /// Returns the IWrapiNetwork interface that represents the network at 'idx' index
        /// </summary>
        public virtual IWrapiNetwork GetAt(int idx)
        {
            return (networks[idx]);
        }

        /// <summary>
        /// Custom sort helper class to enable implicit sort
        /// </summary>
        internal static object customSortHelper = null;
        /// <summary>
        /// Held by each SortBy, so sorts on other threads never change the shared comparer midway.
        /// </summary>
        static readonly object customSortLock = new object();

        /// <summary>
        /// Implements custom sort of network list by any prop
        /// </summary>
        /// <param name="propname">Name of property to sort by</param>
        /// <param name="direction">
        ///  0 = Ascending, 1 = Descending
        /// </param>
        public virtual void SortBy(string propname, [MarshalAsAttribute(UnmanagedType.U1)] bool direction)
        {
            CustomNetworkComparer comparer = null;

            lock (customSortLock)
            {
                // Setup custom comparer thru public properties
                if (null == customSortHelper)
                {
                    // One comparer is created on first use and shared by every list. Its PropName
                    // and Direction are overwritten on each call before sorting.
                    customSortHelper = new CustomNetworkComparer();
                }
                comparer = (CustomNetworkComparer)customSortHelper;

                comparer.PropName = propname;
                comparer.Direction = direction;
                // List.Sort is not stable, so networks that compare equal on the chosen property
                // may change relative order between calls.
                networks.Sort(comparer);
            }
        }

        /// <summary>
        /// internal
        /// Returns the internal network count
        /// </summary>
        internal int Count
        {
            get
            {
                return (networks.Count);
            }
        }

        /// <summary>
        /// internal
        /// Adds a WrapiNetwork object to the managed list of found networks
        /// </summary>
        internal void Add(WrapiNetwork net)
        {
            networks.Add(net);
        }

        /// <summary>
        /// internal
        /// Sort using a custom comparer delegate function
        /// </summary>
        internal void Sort(Comparison<WrapiNetwork> comparer)
        {
            // Uses the given delegate and leaves the shared comparer untouched.
            networks.Sort(comparer);
        }

        /// <summary>
        /// internal
        /// Index operator [] which returns network at the given index i
        /// </summary>
        internal WrapiNetwork this[int i]
        {
            get
            {
                return (networks[i]);
            }
        }

        /// <summary>
        /// internal
        /// Used by .Dispose pattern to clean up object
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Free other state (managed objects).
                CleanupDel();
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

    }
}
