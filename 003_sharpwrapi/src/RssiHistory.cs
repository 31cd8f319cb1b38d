using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Holds at most MaxHist clipped readings. Once full, each new reading overwrites a slot
    /// instead of growing the list.
    /// </summary>
    [Serializable]
    [Guid("7383518B-2C3E-46f1-A0AF-0999877E86E2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class RssiHistory : IDisposable, IRssiHistory {

		// rssi data measurements
		List<int> values = null;
        /// <summary>
        /// While filling, this equals the entry count. Once full, it is wrapped to the oldest slot,
        /// which is overwritten, and then advanced, so it names the next slot to overwrite.
        /// </summary>
        internal int lastid = 0;
		/// <summary>
		/// Must stay above zero once the list is full, because the wrap divides by it and 0 throws
		/// DivideByZeroException.
		/// </summary>
		int maxHist = 0;

		/// <summary>
		/// Both hold the clip range of the most recent add, not the extremes of the stored values.
		/// Both are 0 before any add.
		/// </summary>
		int maxValue = 0;
		int minValue = 0;

		public RssiHistory() {
			MaxHist = 120;
			
			// allocate initial list capacity
			values = new List<int>(20);
			lastid = 0;
		}

		public virtual int GetMaxValue() {
			return (MaxValue);
		}

		/// <summary>
		///  This property exposes max history storage. Max RSSI history cannot exceed this value
		///  E.g. if setting is 50, after 50 added RSSI values, oldest values will start being discarded
		///  FIFO.
		/// </summary>
		public int MaxHist
		{
			get { return maxHist; }
			set { maxHist = value; }
		}

		/// <summary>
		/// This gettable value gives the max value in currently stored RSSI history
		/// </summary>
		public int MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}

		/// <summary>
		///  This gettable value gives current min RSSI value in storage
		/// </summary>
		public int MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}

		/// <summary>
		/// Clips into -100..-40 dBm. For example, -30 is stored as -40 and -120 is stored as -100.
		/// </summary>
		public virtual void AddValue(int rssi)
		{
			// clip rssi
			if (rssi > -40) { rssi = -40; }
			if (rssi < -100) { rssi = -100; }

			if (values.Count < maxHist)
			{
				values.Add(rssi);
				lastid++;
			}
			else	// use FIFO replacement loop
			{
				// For example, with MaxHist 120, lastid 120 gives slot 0, the oldest, which is
				// overwritten, and becomes 1.
				lastid = lastid % maxHist;
				values[lastid] = rssi;
				lastid++;
			}

			maxValue = -40;
			minValue = -100;
		}

		/// <summary>
		/// Same as AddValue but with a -20 upper bound, so -25 stays -25 here where AddValue would
		/// store -40. MaxValue reflects whichever method ran last.
		/// </summary>
		public virtual void AddValueLocate(int rssi) {
            // clip rssi
            if (rssi > -20) { rssi = -20; }
            if (rssi < -100) { rssi = -100; }

            if (values.Count < maxHist) {
                values.Add(rssi);
                lastid++;
            } else	// use FIFO replacement loop
			{
                lastid = lastid % maxHist;
                values[lastid] = rssi;
                lastid++;
            }

            maxValue = -20;
            minValue = -100;
        }

		/// <summary>
		/// This function returns rssi history value in dBm
		/// To best visualize results, convert values to a list from 0.0 to 1.0 (low to high)
		/// That is, convert the number -100 to 0.0 ( 100 dBm ) and -40 is 1.0 (60 dBm)
		/// @code
		///		-100 => 0.0;
		///		-99	 => 0.01;
		///		-98  => 0.02; 
		///		.
		///		-50  => 0.50;
		///		.
		///		-40  => 1.0;
		///		-39.6=> 1.0
		///	@endcode
		/// </summary>
		public virtual int GetValueAt(int i) {
			// Valid for 0 to NumEntries()-1. After wrapping, index order is slot order, not
			// arrival order.
			return (ValueAt(i));
		}

		/// <summary>
		/// The Clear() function will remove ALL entries such that NumEntries() will return 0
		/// </summary>
		public void Clear()
		{
			values.Clear();
			lastid = 0;
		}

		public virtual int NumEntries()
		{
			return (Count());
		}

		/// <summary>
		/// Internal function to clean up object list.
		/// </summary>
		void CleanupDel() {
			// A second Dispose finds the list already gone.
			if (null != values)
			{
				Clear();
			}
			// After this, any call that touches values throws NullReferenceException.
			values = null;
		}

		/// <summary>
		/// Internal, not exposed function to retrieve current min value
		/// </summary>
		internal  int _GetMinValue()
		{
            // Returns 1000 on an empty history. Every stored value is at most -20, so any entry
            // replaces it.
            int min = 1000;
            int rssi;
            int n = values.Count;
            for (int i = 0; i < n; i++)
            {
                rssi = values[i];
                if (rssi < min) { min = rssi; }
            }
            return min;
		}

		/// <summary>
		/// Internal function to get current max value
		/// </summary>
		internal  int _GetMaxValue()
		{
            // Returns -500 on an empty history. Stored values are at least -100, so any entry
            // replaces it.
            int max = -500;
            int rssi;
            int n = values.Count;
            for (int i = 0; i < n; i++)
            {
                rssi = values[i];
                if (rssi > max) { max = rssi; }
            }
            return max;
		}

		/// <summary>
		/// Internal function for retreiving value at an index
		/// </summary>
		internal int ValueAt(int i)
		{
			return (values[i]);
		}

		/// <summary>
		/// Internal function returning currently number of entires in RSSI storage
		/// </summary>
		internal int Count()
		{
			return (values.Count);
		}

		/// <summary>
		/// internal
		/// Used by .Dispose pattern to clean up RssiHistory object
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
		/// This public function is the standard dispose/finalize pattern used by .NET
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}
	}
}
