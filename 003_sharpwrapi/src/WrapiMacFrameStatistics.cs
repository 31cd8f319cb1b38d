using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Each frame counter has a paired rate. Both are returned as text: counts with no decimals,
    /// rates with one.
    /// </summary>
    [Serializable]
    [Guid("A8FB5212-7B6D-43d3-A675-5D263AE28AB1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiMacFrameStatistics : IWrapiMacFrameStatistics, IDisposable
    {

        // TransmittedFrameCount
        // Indicates the number of Ethertype frames transmitted successfully.
        // This is the 64-bit unsigned integer value of the following OID: 
        // OID_802_11_STATISTICS.ullTransmittedFrameCount
        ulong _TransmittedFrameCount = 0;
        /// <summary>
        /// A rate still at 0.0 formats as "0.0", which is the same text as a computed rate below
        /// 0.05.
        /// </summary>
        double _TransmittedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too


        // ReceivedFrameCount
        // Indicates the number of good Ethertype frames received, including directed, 
        // multicast, and broadcast frames that used either RC4, AES, or TKIP encryption.
        ulong _ReceivedFrameCount = 0;
        double _ReceivedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // WEPExcludedCount
        // Indicates the number of received non-management frames that were discarded 
        // because the Privacy subfield is set to 0 and the value of the ExcludeUnencrypted 
        // OID is set to 1.
        ulong _WEPExcludedCount = 0;
        double _WEPExcludedCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // TKIPLocalMICFailures
        // Indicates the number of truncated Message Integrity Checks (MICs) for 
        // Temporal Key Integrity Protocol (TKIP) frames that were discarded.
        ulong _TKIPLocalMICFailures = 0;
        double _TKIPLocalMICFailuresRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // TKIPReplays
        // Indicates the number frames that had a duplicate sequence number.
        ulong _TKIPReplays = 0;
        double _TKIPReplaysRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // TKIPICVErrorCount
        // Indicates the number of encrypted TKIP frames that failed integrity check (ICV).
        ulong _TKIPICVErrorCount = 0;
        double _TKIPICVErrorCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // CCMPReplays
        // Indicates the number of received Counter Mode with Cipher Block Chaining Message 
        // Authentication Code Protocol (CCMP) frames that have been replayed.
        ulong _CCMPReplays = 0;
        double _CCMPReplaysRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // CCMPDecryptErrors
        // Indicates the number of received data frames that failed to decrypt.
        ulong _CCMPDecryptErrors = 0;
        double _CCMPDecryptErrorsRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // WEPUndecryptableCount
        // Indicates the number of frames received with the Type subfield in the 802.11 header set to 2 and the Subtype subfield set to 0, and the Protected Frame subfield set to 1, but the frames were discarded because their Initialization Vector (IV) values match that of previously received frames. This counter is not used.
        ulong _WEPUndecryptableCount = 0;
        double _WEPUndecryptableCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // WEPICVErrorCount
        // Indicates the number of RC4-decrypted frames that failed integrity check (ICV). This counter is associated with WEP.
        ulong _WEPICVErrorCount = 0;
        double _WEPICVErrorCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // DecryptSuccessCount
        // Indicates the number of received frames that were successfully decrypted after the first attempt. The attempt to decrypt a frame can fail if the key is not set correctly.
        ulong _DecryptSuccessCount = 0;
        double _DecryptSuccessCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // DecryptFailureCount
        // Indicates the number of received frames that could not be discarded after the first attempt to decrypt the frame. The first attempt to decrypt the frame can fail if the key is not set correctly.
        ulong _DecryptFailureCount = 0;
        double _DecryptFailureCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too


        /// <summary>
        /// Constructor for WrapiMacFrameStatistics
        /// </summary>
        public WrapiMacFrameStatistics()
        {
            // Every counter starts at 0 and every rate at 0.0, so a fresh object reports "0" and
            // "0.0".
            _TransmittedFrameCount = 0;
            _TransmittedFrameCountRate = 0.0;
            _ReceivedFrameCount = 0;
            _ReceivedFrameCountRate = 0.0;
            _WEPExcludedCount = 0;
            _WEPExcludedCountRate = 0.0;
            _TKIPLocalMICFailures = 0;
            _TKIPLocalMICFailuresRate = 0.0;
            _TKIPReplays = 0;
            _TKIPReplaysRate = 0.0;
            _TKIPICVErrorCount = 0;
            _TKIPICVErrorCountRate = 0.0;
            _CCMPReplays = 0;
            _CCMPReplaysRate = 0.0;
            _CCMPDecryptErrors = 0;
            _CCMPDecryptErrorsRate = 0.0;
            _WEPUndecryptableCount = 0;
            _WEPUndecryptableCountRate = 0.0;
            _WEPICVErrorCount = 0;
            _WEPICVErrorCountRate = 0.0;
            _DecryptSuccessCount = 0;
            _DecryptSuccessCountRate = 0.0;
            _DecryptFailureCount = 0;
            _DecryptFailureCountRate = 0.0;
        }

        /// <summary>
        /// Internal
        /// This function cleans up object typically using .Dispose pattern
        /// </summary>
        void CleanupDel()
        {
        }

        /// <summary>
        /// Indicates the number of Ethertype frames transmitted successfully.
        /// </summary>
        public virtual string GetTransmittedFrameCount()
        {
            // Whole numbers are printed without group separators, e.g. 1500 becomes "1500". Counts
            // above 2^53 may lose their last digits in the double cast.
            string str = string.Format("{0:0}", (double)_TransmittedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates rate stats of the underlying transmitted frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTransmittedFrameCountRate()
        {
            // One decimal, rounded, in the current culture. For example, 2.46 prints as "2.5", or
            // "2,5" where the decimal separator is a comma.
            string str = string.Format("{0:0.0}", _TransmittedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of good Ethertype frames received, including directed, 
        /// multicast, and broadcast frames that used either RC4, AES, or TKIP encryption.
        /// </summary>

        public virtual string GetReceivedFrameCount()
        {
            // "{0:0}" never emits a decimal point or sign for a ulong, so callers can parse this
            // text as an integer.
            string str = string.Format("{0:0}", (double)_ReceivedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates rate stats of the underlying  received frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetReceivedFrameCountRate()
        {
            // Parsing this back needs the same culture, because the decimal separator follows the
            // current culture.
            string str = string.Format("{0:0.0}", _ReceivedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of received non-management frames that were discarded 
        /// because the Privacy subfield is set to 0 and the value of the ExcludeUnencrypted 
        /// OID is set to 1.
        /// </summary>

        public virtual string GetWEPExcludedCount()
        {
            // A count of 0 prints as "0", never as an empty string.
            string str = string.Format("{0:0}", (double)_WEPExcludedCount);
            return (str);
        }

        /// <summary>
        /// Indicates rate stats of the underlying received WEP excluded count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetWEPExcludedCountRate()
        {
            // A rate of 0.04 prints as "0.0", which cannot be told apart from a rate never
            // computed.
            string str = string.Format("{0:0.0}", _WEPExcludedCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of truncated Message Integrity Checks (MICs) for 
        /// Temporal Key Integrity Protocol (TKIP) frames that were discarded.
        /// </summary>
        public virtual string GetTKIPLocalMICFailures()
        {
            // Values up to 2^53 (9007199254740992) convert to double exactly, so the text matches
            // the field.
            string str = string.Format("{0:0}", (double)_TKIPLocalMICFailures);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying number of truncated Message Integrity Checks (MICs) for 
        /// Temporal Key Integrity Protocol (TKIP) frames that were discarded. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTKIPLocalMICFailuresRate()
        {
            // Rounded to one decimal, so 0.06 and 0.14 both print as "0.1".
            string str = string.Format("{0:0.0}", _TKIPLocalMICFailuresRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number frames that had a duplicate sequence number.
        /// </summary>
        public virtual string GetTKIPReplays()
        {
            // Returned as text rather than ulong, so COM clients receive a string for every
            // counter.
            string str = string.Format("{0:0}", (double)_TKIPReplays);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying number TKIP frames with duplicate seqquence numbers. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTKIPReplaysRate()
        {
            // The rate field is independent of the count, so a nonzero count can pair with "0.0".
            string str = string.Format("{0:0.0}", _TKIPReplaysRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of encrypted TKIP frames that failed integrity check (ICV).
        /// </summary>
        public virtual string GetTKIPICVErrorCount()
        {
            // A ulong converts to an integral double, so "{0:0}" never has a fraction to round
            // here.
            string str = string.Format("{0:0}", (double)_TKIPICVErrorCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying number of encrypted TKIP frames that failed integrity check (ICV). If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTKIPICVErrorCountRate()
        {
            // Whole rates are padded to one decimal, e.g. 3 prints as "3.0".
            string str = string.Format("{0:0.0}", _TKIPICVErrorCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of received Counter Mode with Cipher Block Chaining Message 
        /// Authentication Code Protocol (CCMP) frames that have been replayed.
        /// </summary>
        public virtual string GetCCMPReplays()
        {
            // Plain whole-number text, e.g. 42 prints as "42".
            string str = string.Format("{0:0}", (double)_CCMPReplays);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying CCMP frame reply counter. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetCCMPReplaysRate()
        {
            // The decimal separator depends on the current culture, as in every rate getter in
            // this class.
            string str = string.Format("{0:0.0}", _CCMPReplaysRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of received data frames that failed to decrypt.
        /// </summary>
        public virtual string GetCCMPDecryptErrors()
        {
            // No thousands separators, e.g. 1234567 prints as "1234567".
            string str = string.Format("{0:0}", (double)_CCMPDecryptErrors);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying CCMP frame decrypt error counter. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetCCMPDecryptErrorsRate()
        {
            // Rounded to one decimal, e.g. 12.36 prints as "12.4".
            string str = string.Format("{0:0.0}", _CCMPDecryptErrorsRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames received with the Type subfield in the 802.11 
        ///             header set to 2 and the Subtype subfield set to 0, and the Protected Frame 
        ///             subfield set to 1, but the frames were discarded because their Initialization 
        ///             Vector (IV) values match that of previously received frames. This counter is 
        ///             not used.
        /// </summary>
        public virtual string GetWEPUndecryptableCount()
        {
            // Prints "0" while the field still holds its constructor value.
            string str = string.Format("{0:0}", (double)_WEPUndecryptableCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying WEP Undecryptable Count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetWEPUndecryptableCountRate()
        {
            // Same one-decimal format, so "0.0" here also covers rates below 0.05.
            string str = string.Format("{0:0.0}", _WEPUndecryptableCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of RC4-decrypted frames that failed integrity check (ICV). 
        /// This counter is associated with WEP.
        /// </summary>
        public virtual string GetWEPICVErrorCount()
        {
            // Whole-number text, exact for values up to 2^53.
            string str = string.Format("{0:0}", (double)_WEPICVErrorCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying RC4 delcrypted frames that failed integrity check (ICV) count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetWEPICVErrorCountRate()
        {
            // One decimal place, with the separator taken from the current culture.
            string str = string.Format("{0:0.0}", _WEPICVErrorCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of received frames that were successfully decrypted after 
        /// the first attempt. The attempt to decrypt a frame can fail if the key is not set correctly.
        /// </summary>
        public virtual string GetDecryptSuccessCount()
        {
            // This count and DecryptFailureCount are separate fields, each formatted on its own.
            string str = string.Format("{0:0}", (double)_DecryptSuccessCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying decrypt success frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetDecryptSuccessCountRate()
        {
            // Formatted to one decimal, e.g. 7.25 prints as "7.3".
            string str = string.Format("{0:0.0}", _DecryptSuccessCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of received frames that could not be discarded after the first attempt to 
        /// decrypt the frame. The first attempt to decrypt the frame can fail if the key is not set correctly.
        /// </summary>
        public virtual string GetDecryptFailureCount()
        {
            // Whole-number text, e.g. 0 prints as "0".
            string str = string.Format("{0:0}", (double)_DecryptFailureCount);
            return (str);
        }

        /// <summary>
        ///  Indicates the rate stats of underlying decrypt failure frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetDecryptFailureCountRate()
        {
            // Rounded to one decimal, so small nonzero rates can print as "0.0".
            string str = string.Format("{0:0.0}", _DecryptFailureCountRate);
            return (str);
        }





        // Kind of the counters (true for multicast) and time of the previous SetCounters, from
        // which the rates are computed.
        internal bool multicast = false;
        bool bHasCounters = false;
        DateTime lastCountersTime;

        /// <summary>
        /// internal
        /// Copies the twelve counters; each rate becomes its counter's increase per second since
        /// the previous call, 0.0 on the first.
        /// </summary>
        internal unsafe void SetCounters(WLAN_MAC_FRAME_STATISTICS* counters, [MarshalAsAttribute(UnmanagedType.U1)] bool multicast)
        {
            DateTime now = DateTime.UtcNow;
            double seconds = bHasCounters ? (now - lastCountersTime).TotalSeconds : 0.0;

            _TransmittedFrameCountRate = counterRate(_TransmittedFrameCount, counters->ullTransmittedFrameCount, seconds);
            _TransmittedFrameCount = counters->ullTransmittedFrameCount;
            _ReceivedFrameCountRate = counterRate(_ReceivedFrameCount, counters->ullReceivedFrameCount, seconds);
            _ReceivedFrameCount = counters->ullReceivedFrameCount;
            _WEPExcludedCountRate = counterRate(_WEPExcludedCount, counters->ullWEPExcludedCount, seconds);
            _WEPExcludedCount = counters->ullWEPExcludedCount;
            _TKIPLocalMICFailuresRate = counterRate(_TKIPLocalMICFailures, counters->ullTKIPLocalMICFailures, seconds);
            _TKIPLocalMICFailures = counters->ullTKIPLocalMICFailures;
            _TKIPReplaysRate = counterRate(_TKIPReplays, counters->ullTKIPReplays, seconds);
            _TKIPReplays = counters->ullTKIPReplays;
            _TKIPICVErrorCountRate = counterRate(_TKIPICVErrorCount, counters->ullTKIPICVErrorCount, seconds);
            _TKIPICVErrorCount = counters->ullTKIPICVErrorCount;
            _CCMPReplaysRate = counterRate(_CCMPReplays, counters->ullCCMPReplays, seconds);
            _CCMPReplays = counters->ullCCMPReplays;
            _CCMPDecryptErrorsRate = counterRate(_CCMPDecryptErrors, counters->ullCCMPDecryptErrors, seconds);
            _CCMPDecryptErrors = counters->ullCCMPDecryptErrors;
            _WEPUndecryptableCountRate = counterRate(_WEPUndecryptableCount, counters->ullWEPUndecryptableCount, seconds);
            _WEPUndecryptableCount = counters->ullWEPUndecryptableCount;
            _WEPICVErrorCountRate = counterRate(_WEPICVErrorCount, counters->ullWEPICVErrorCount, seconds);
            _WEPICVErrorCount = counters->ullWEPICVErrorCount;
            _DecryptSuccessCountRate = counterRate(_DecryptSuccessCount, counters->ullDecryptSuccessCount, seconds);
            _DecryptSuccessCount = counters->ullDecryptSuccessCount;
            _DecryptFailureCountRate = counterRate(_DecryptFailureCount, counters->ullDecryptFailureCount, seconds);
            _DecryptFailureCount = counters->ullDecryptFailureCount;

            this.multicast = multicast;
            lastCountersTime = now;
            bHasCounters = true;
        }

        internal static double counterRate(ulong previous, ulong current, double seconds)
        {
            double rate = 0.0;
            if (seconds > 0.0)
            {
                rate = ((double)current - (double)previous) / seconds;
            }
            return (rate);
        }

        /// <summary>
        /// internal
        /// Used by .Dispose pattern to clean up object
        /// </summary>
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
        {
            // The class holds only value fields, so Dispose changes no state and the getters still
            // work afterwards.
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
