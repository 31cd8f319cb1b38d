using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// One wireless adapter (a Native Wifi interface) as the gadget's script sees it.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("A3F05B6C-2E81-4D97-B64A-0C9D7E1F2853")]
    public interface IWrapiAdapter
    {
        /// <summary>
        /// The interface GUID as WMI writes it, e.g. "{9B6F4C22-1E73-4A0D-8B19-3C5E7A2D4F02}".
        /// </summary>
        string InterfaceGuid { get; }
        string Description { get; }
        bool Disabled { get; set; }
        IWrapiNetworkList GetNetworkList();
        IRssiHistory GetRssiHistory();
        IAdapterStatistics GetStatistics();
        /// <summary>
        /// The layout in use: the docked one or the undocked one.
        /// </summary>
        IDrawingSettings GetDrawingSettings();
        /// <summary>
        /// Draws the layout, saves it as basePath + "dynamic_" + imageID + "_background.png" and
        /// returns that file name.
        /// </summary>
        string GetBackgroundImage(string basePath, string imageID);
    }
}
