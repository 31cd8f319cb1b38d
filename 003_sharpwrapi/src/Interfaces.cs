/*
 * Declares the COM-visible contracts of the Wi-Fi wrapper. IWrapi is the main entry point for
 * adapters, images, mouse input and stored properties; the other interfaces hold per-area drawing
 * settings and a buffer of past RSSI readings. IWrapi and IRssiHistory are dual interfaces with
 * fixed GUIDs, so both early-bound and late-bound COM clients can call them. IDrawingSettings and
 * IRectangleAreaSettings carry no Guid attribute and are IDisposable. Each area's DrawHandler is
 * given the Graphics and that area's own settings to draw with.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Text;
using System.Management; //System.Management.dll 
using System.Security.Permissions;

using XmlPropStreamer;

namespace sharpwrapi
{
    #region "Interfaces"

    //
    // IWrapi
    //
    // Provide access to the Wifi API wrapper

    [ComVisible(true)]
    [Guid("618ACBAF-B4BC-4165-8689-A0B7D7115B05")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]

    public interface IWrapi {
        
        string testDisable();

        int GetNumWireless();
        /// <summary>
        /// Returns Object rather than a typed interface. GetAdapterS takes the adapter key as a
        /// string instead of an int index.
        /// </summary>
        Object GetAdapter(int idx);
        Object GetAdapterS(string idx);
        string CreateInstanceID();
        void ClearImage(string basePath, string imageID);
        int FrequencyToChannel(int FrequencyMhz);

        // Maybe MouseDown, MouseUp are better, but MouseClick is simpler.
        string OnClick(int x, int y);
        int OnMouseMove(int x, int y);
        void SetDocked(bool bDocked, int width, int height);
        int GetSmallIconMetricsHeight();
        int GetSmallIconMetricsWidth();
        void SetProperty(string propName, string propValue);
        string GetProperty(string propName, string defaultValue);
        string GetRssiImage(string basepath, string bkImageName, int rssi_value);

        int CheckIntervalMs { get; set; }
    }

    // IDrawingSettings
    //    The areas that make up the plugin's drawing surface
    [ComVisible(true)]
    public interface IDrawingSettings : IDisposable
    {
        IRectangleAreaSettings AdaptersAdresses { get; set; }
        IRectangleAreaSettings AdaptersArea { get; set; }
        IRectangleAreaSettings SignalStrengthBar { get; set; }
        IRectangleAreaSettings GenericInfoArea { get; set; }
        IRectangleAreaSettings SignalStrengthArea { get; set; }
        IRectangleAreaSettings SecutityInfoArea { get; set; }
        IRectangleAreaSettings NetworkRadar { get; set; }
    }

    // IRectangleAreaSettings
    //    Colors, font, position and size of one drawing area
    [ComVisible(true)]
    public interface IRectangleAreaSettings : IDisposable
    {
        /// <summary>
        /// Each color is exposed as ValueType and has a matching setter method that takes the color
        /// as a string.
        /// </summary>
        ValueType ForeColor { get; set; }
        void setForeColor(string color);
        ValueType BgColor { get; set; }
        void setBgColor(string color);
        ValueType ForeColorHighlite { get; set; }
        void setForeColorHighlite(string color);
        ValueType BgColorHighlite { get; set; }
        void setBgColorHighlite(string color);
        string FontFamlyName { get; set; }
        float FontSize { get; set; }
        int FontWeight { get; set; }
        float XOffset { get; set; }
        float YOffset { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        string BgImage { get; set; }
        float BgTransparency { get; set; }
        /// <summary>
        /// Holds the DrawArea delegate that paints this area.
        /// </summary>
        IRectangleAreaSettings.DrawArea DrawHandler { get; set; }
        float AngleRad { get; set; }
        int ZOrder { get; set; }

        /// <summary>
        /// Because the delegate is nested in the interface, outside code names it
        /// IRectangleAreaSettings.DrawArea. It receives the Graphics to draw on and the settings of
        /// the area being drawn.
        /// </summary>
        public delegate void DrawArea(Graphics gr, IRectangleAreaSettings settings);
    }

    // IRssiHistory
    //    Maintains a historic buffer of past rssi readings
    [ComVisible(true)]
    [Guid("A0777788-246F-4570-8675-777529988479")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRssiHistory
    {
        void AddValue(int rssi);
        int GetValueAt(int i);
        int NumEntries();
        int GetMaxValue();
    }
    #endregion
}
