// STAND-IN, not part of the product: the one reader of the data file that the WMI stand-in
// (System.Management) and the Native Wifi stand-in (WlanApi) share in place of a real machine's
// adapters. The file is named by the environment variable NETWORK_STANDIN_FILE, else it is
// network.txt beside the running program; it is read again on every call, so a change shows at
// once. One record a line, fields separated by '|'; blank lines and lines starting with '#' are
// skipped. See README.md for the records.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    internal static class NetworkStandInFile
    {
        private static readonly object fileLock = new object();

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("NETWORK_STANDIN_FILE");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "network.txt");
                return (path);
            }
        }

        /// <summary>
        /// The fields of every record of the given kind, the kind itself left out. A file that is
        /// missing gives no records.
        /// </summary>
        internal static List<string[]> Read(string kind)
        {
            List<string[]> records = new List<string[]>();
            string[] lines;
            lock (fileLock)
            {
                if (!File.Exists(FilePath))
                    return (records);
                lines = File.ReadAllLines(FilePath);
            }
            foreach (string line in lines)
            {
                string[] fields = SplitRecord(line);
                if (null != fields && fields[0] == kind)
                {
                    string[] rest = new string[fields.Length - 1];
                    Array.Copy(fields, 1, rest, 0, rest.Length);
                    records.Add(rest);
                }
            }
            return (records);
        }

        /// <summary>
        /// Sets one field (counted after the kind) of the records of that kind whose first field is
        /// key, and writes the file back; the other lines stay as they are.
        /// </summary>
        internal static void SetField(string kind, string key, int field, string value)
        {
            lock (fileLock)
            {
                string[] lines = File.ReadAllLines(FilePath);
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] fields = SplitRecord(lines[i]);
                    if (null != fields && fields[0] == kind && fields.Length > field + 1 && fields[1] == key)
                    {
                        fields[field + 1] = value;
                        lines[i] = string.Join("|", fields);
                    }
                }
                File.WriteAllLines(FilePath, lines);
            }
        }

        private static string[] SplitRecord(string line)
        {
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                return (null);
            string[] fields = trimmed.Split('|');
            for (int i = 0; i < fields.Length; i++)
                fields[i] = fields[i].Trim();
            return (fields);
        }
    }
}
