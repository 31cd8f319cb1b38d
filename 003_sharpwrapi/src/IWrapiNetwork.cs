using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// One access point that an adapter hears.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("5E9C2A84-7F16-4B03-8D4E-A16B0F3C7D92")]
    public interface IWrapiNetwork
    {
        bool IsConnected { get; }
        string SSID { get; }
        /// <summary>
        /// Signal strength in dBm.
        /// </summary>
        int RSSI { get; }
        /// <summary>
        /// Centre frequency in MHz.
        /// </summary>
        int Frequency { get; }
        /// <summary>
        /// The BSSID, e.g. "00:1C:10:AA:BB:01".
        /// </summary>
        string MacAddress { get; }
        string NetworkMode { get; }
        string NetworkType { get; }
        /// <summary>
        /// "authentication,encryption", e.g. "WPA2-PSK,CCMP".
        /// </summary>
        string DefaultSecutityAlgorithms { get; }
    }
}
