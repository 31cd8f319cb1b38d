/*
 * Orders WrapiNetwork items for sorting: connected networks come before unconnected ones, and then
 * the column named by PropName decides, in the direction set by Direction. PropName and Direction
 * are shared state read on every call, so both must be set before a sort starts. PropName is
 * matched by prefix, and a name that matches no branch makes the pair compare equal after the
 * connected check. Disposing releases nothing, because both Dispose branches are empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace sharpwrapi
{
    /// <summary>
    /// Defines a sort order on networks; connected networks come first.
    /// </summary>
    class CustomNetworkComparer : IComparer<WrapiNetwork>, IDisposable
    {
        public CustomNetworkComparer()
        {

        }
        #region Dispose Pattern implementation
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Dispose of managed resources.
            }
            else
            {
                // Dispose of unmanaged resources.
            }
        }
        /// <summary>
        /// C# IDispose pattern support, using GC.SuppressFinalize()
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        #endregion
        public virtual int Compare(WrapiNetwork a, WrapiNetwork b)
        {
            // Force connected networks to the top.
            if (!a.IsConnected || !b.IsConnected)
            {
                // This branch is reached only when at least one network is unconnected. If both
                // are unconnected, neither branch returns, and the property comparison decides,
                // just as it does when both are connected.
                if (b.IsConnected)
                    return 1;
                else if (a.IsConnected)
                    return -1;
            }

            // This is a prefix match, so any PropName that begins with SSID selects this branch.
            // BSSID does not begin with SSID, so it still reaches its own branch below.
            if (PropName.StartsWith("SSID"))
            {
                if (this.Direction == true)
                {
                    return a.SSID.CompareTo(b.SSID);
                }
                else
                {
                    return b.SSID.CompareTo(a.SSID);
                }
            }
            else if (PropName.StartsWith("RSSI"))
            {
                if (this.Direction == true)
                {
                    // RSSI runs the other way from the other columns: Direction true puts the
                    // larger value first. For example, a=-50 and b=-70 gives -70-(-50)=-20, so a
                    // sorts before b.
                    return b.RSSI - a.RSSI;
                }
                else
                {
                    return a.RSSI - b.RSSI;
                }
            }
            else if ((PropName.StartsWith("Frequency")) || (PropName.StartsWith("Channel")))
            {
                // The Channel column is also sorted by Frequency. Direction true gives ascending
                // frequency.
                if (this.Direction == true)
                {
                    return a.Frequency - b.Frequency;
                }
                else
                {
                    return b.Frequency - a.Frequency;
                }
            }
            else if (PropName.StartsWith("BSSID"))
            {
                if (this.Direction == true)
                {
                    return a.MacAddress.CompareTo(b.MacAddress);
                }
                else
                {
                    return b.MacAddress.CompareTo(a.MacAddress);
                }
            }
            else if (PropName.StartsWith("Network Mode"))
            {
                if (this.Direction == true)
                {
                    return a.NetworkMode.CompareTo(b.NetworkMode);
                }
                else
                {
                    return b.NetworkMode.CompareTo(a.NetworkMode);
                }
            }
            else if (PropName.StartsWith("Network Type"))
            {
                if (this.Direction == true)
                {
                    return a.NetworkType.CompareTo(b.NetworkType);
                }
                else
                {
                    return b.NetworkType.CompareTo(a.NetworkType);
                }
            }
            else if (PropName.StartsWith("Default Encryption"))
            {
                string s1Auth = a.DefaultSecutityAlgorithms;
                string s2Auth = b.DefaultSecutityAlgorithms;
                // Each value is split on commas and the second field is compared, so "X,Y"
                // compares as "Y". Each value needs at least one comma, or indexing [1] throws.
                string s1 = s1Auth.Split(',')[1];
                string s2 = s2Auth.Split(',')[1];
                if (this.Direction == true)
                {
                    return s1.CompareTo(s2);
                }
                else
                {
                    return s2.CompareTo(s1);
                }
            }
            else if ((PropName.StartsWith("Default Authentication")))
            {
                string s1Auth = a.DefaultSecutityAlgorithms;
                string s2Auth = b.DefaultSecutityAlgorithms;
                // Only the first comma-separated field is compared: "X,Y" gives "X", and a value
                // with no comma is compared whole.
                string s1 = s1Auth.Split(',')[0];
                string s2 = s2Auth.Split(',')[0];
                if (this.Direction == true)
                {
                    return s1.CompareTo(s2);
                }
                else
                {
                    return s2.CompareTo(s1);
                }
            }
            else
            {
                // Reached for an unknown property name, so only the connected-first rule orders
                // such pairs.
                return 0; // equal
            }
        }

        #region Properties
        public string PropName
        {
            get { return propName; }
            set { propName = value; }
        }
        /// <summary>
        /// When true, text and frequency columns sort ascending, but RSSI sorts strongest first.
        /// </summary>
        public bool Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        string propName;
        bool direction;
        #endregion
    }
}
