using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// The wireless adapters that Wrapi found.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("2D7B4E90-61A3-4F58-B2C7-9E05D13A8F26")]
    public interface IWrapiAdapterList
    {
        int AdapterCount { get; }
        /// <summary>
        /// idx runs from 0 to AdapterCount minus one.
        /// </summary>
        IWrapiAdapter GetAt(int idx);
    }
}
