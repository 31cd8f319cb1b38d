using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Owns its adapters. Disposing the list disposes every adapter in it, so adapters taken from
    /// GetAt must not be used afterwards.
    /// </summary>
    [Serializable]
    [Guid("030C2DA9-DACD-4ced-9E71-15201D5D91B2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiAdapterList : IWrapiAdapterList, IDisposable
    {
        // Internal adapters list
        internal List<WrapiAdapter> adapters = null;

        /// <summary>
        /// Internal
        /// Clears the adapters list
        /// </summary>
        internal void Clear()
        {
            // Guards against the null left by CleanupDel, so Clear after Dispose does nothing.
            // AdapterCount, GetAt and Add would throw instead.
            if (null != adapters)
            {
                adapters.Clear();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WrapiAdapterList()
        {
            adapters = new List<WrapiAdapter>();
        }

        /// <summary>
        /// Returns the number of adapters in this adapter list
        /// </summary>
        public virtual int AdapterCount
        {
            get
            {
                return (adapters.Count);
            }
        }

        /// <summary>
        /// Retreives the IWrapiAdapter object at index
        /// </summary>
        /// <param name="idx">Index into adapter list (0 to one less than AdapterCount)</param>
        public virtual IWrapiAdapter GetAt(int idx)
        {
            // idx must be 0 to AdapterCount-1, otherwise ArgumentOutOfRangeException is thrown.
            return (adapters[idx]);
        }

        /// <summary>
        /// Clean up object storage
        /// </summary>
        void CleanupDel()
        {
            int i;
            WrapiAdapter adapter = null;

            if (null != adapters)
            {
                for (i = 0; i < adapters.Count; i++)
                {
                    adapter = adapters[i];
                    // Null entries, which Add does not reject, are skipped here.
                    if (null != adapter)
                    {
                        adapter.Dispose();
                    }
                    adapters[i] = null;
                }

                adapters.Clear();
                adapters = null;
            }
        }
        /// <summary>
        /// internal
        /// Adds an adapter to this adapter list
        /// </summary>
        /// <param name="adapter">New adapter object to be added to adatper list</param>
        internal void Add(WrapiAdapter adapter)
        {
            adapters.Add(adapter);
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
