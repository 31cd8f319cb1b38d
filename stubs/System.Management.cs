// STAND-IN, not part of the product: the few members of WMI's System.Management that
// net_enabler and Wrapi.testDisable call, since Mono's System.Management throws
// NotImplementedException on every query. Win32_NetworkAdapter rows come from the "adapter"
// records of the stand-ins' data file (StandIn.NetworkStandInFile); Enable and Disable write
// NetEnabled back into that file. Each class is IDisposable, as WMI's are; here they hold no COM
// object, so Dispose has nothing to release.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace System.Management
{
    internal class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryClass;

        /// <summary>
        /// Takes a WQL "SELECT ... FROM class"; only Win32_NetworkAdapter has rows.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("from", StringComparison.OrdinalIgnoreCase));
            queryClass = (from >= 0 && from + 1 < words.Length) ? words[from + 1] : string.Empty;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> rows = new List<ManagementObject>();
            if (queryClass.Equals("Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string[] record in NetworkStandInFile.Read("adapter"))
                    rows.Add(new ManagementObject(record));
            }
            return (new ManagementObjectCollection(rows));
        }

        public void Dispose()
        {
        }
    }

    internal class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> rows;

        internal ManagementObjectCollection(List<ManagementObject> rows)
        {
            this.rows = rows;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return (new ManagementObjectEnumerator(rows));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (GetEnumerator());
        }

        public void Dispose()
        {
        }

        internal class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> rows;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> rows)
            {
                this.rows = rows;
            }

            public bool MoveNext()
            {
                return (++index < rows.Count);
            }

            public ManagementObject Current
            {
                get { return (rows[index]); }
            }

            object IEnumerator.Current
            {
                get { return (Current); }
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// One Win32_NetworkAdapter row: DeviceID, GUID (null when the record has none), NetEnabled
    /// (a bool) and Description.
    /// </summary>
    internal class ManagementObject : IDisposable
    {
        private readonly string[] record;

        internal ManagementObject(string[] record)
        {
            this.record = record;
        }

        public object this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case "DeviceID": return (record[0]);
                    case "GUID": return (record[1].Length > 0 ? record[1] : null);
                    case "NetEnabled": return (bool.Parse(record[2]));
                    case "Description": return (record[3]);
                }
                throw new ArgumentException("Not found", propertyName);
            }
        }

        /// <summary>
        /// Enable and Disable set NetEnabled in the data file and return 0, as WMI does on success.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "Enable" && methodName != "Disable")
                throw new ArgumentException("Method not found", methodName);
            NetworkStandInFile.SetField("adapter", record[0], 2, methodName == "Enable" ? "True" : "False");
            return ((uint)0);
        }

        public void Dispose()
        {
        }
    }
}
