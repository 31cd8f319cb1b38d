using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// The access points that one adapter hears.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("C4A1F7D3-08B6-4E2D-95AF-3B7E6C2D9015")]
    public interface IWrapiNetworkList
    {
        int NetworkCount { get; }
        IWrapiNetwork GetAt(int idx);
        /// <summary>
        /// Sorts by a column title such as "SSID" or "RSSI"; connected networks come first.
        /// </summary>
        void SortBy(string propname, [MarshalAs(UnmanagedType.U1)] bool direction);
    }
}
