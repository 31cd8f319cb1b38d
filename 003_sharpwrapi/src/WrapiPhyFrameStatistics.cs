using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Radio-level frame counters, each with a paired rate. Counts are returned as whole-number
    /// text and rates with one decimal.
    /// </summary>
    [Serializable]
    [Guid("0EDAAD13-B5D7-4077-B9C1-08EB897B0885")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class WrapiPhyFrameStatistics : IWrapiPhyFrameStatistics, IDisposable
    {

        // TransmittedFrameCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.TransmittedFrameCount
        // This counter indicates the number of frames that are successfully transmitted.
        ulong _TransmittedFrameCount = 0;
        /// <summary>
        /// The rate sits beside its counter and is formatted on its own. At 0.0 it prints "0.0".
        /// </summary>
        double _TransmittedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // MulticastTransmittedFrameCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.MulticastFrameCount
        // This counter indicates the number of frames successfully transmitted for multicast addresses.
        ulong _MulticastTransmittedFrameCount = 0;
        double _MulticastTransmittedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // FailedCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.FailedCount
        // This counter indicates the number of failures.
        ulong _FailedCount = 0;
        double _FailedCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // RetryCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.RetryCount
        // This counter indicates the number of retries.
        ulong _RetryCount = 0;
        double _RetryCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // MultipleRetryCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.MultipleRetryCount
        // This counter indicates the number of times a frame was successfully transmitted after more than 
        // one retransmission.
        ulong _MultipleRetryCount = 0;
        double _MultipleRetryCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // MaxTXLifetimeExceededCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.MaxTXLifetimeExceededCount
        // This counter indicates the number of frames not transmitted because it would exceed the maximum TX lifetime.
        ulong _MaxTXLifetimeExceededCount = 0;
        double _MaxTXLifetimeExceededCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // TransmittedFragmentCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.TransmittedFragmentCount
        // This counter indicates the number of transmitted packet fragments.
        ulong _TransmittedFragmentCount = 0;
        double _TransmittedFragmentCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // RTSSuccessCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.RTSSuccessCount
        // This counter indicates the number of times a clear-to-send (CTS) frame was correctly received in 
        // response to a request-to-send (RTS) frame.
        ulong _RTSSuccessCount = 0;
        double _RTSSuccessCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        //RTSFailureCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.RTSFailureCount
        // This counter indicates the number of times a CTS frame was not received in response to an RTS frame.
        ulong _RTSFailureCount = 0;
        double _RTSFailureCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // ACKFailureCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.ACKFailureCount
        // This counter indicates the number of times that an acknowledgment (ACK) was not received for a frame 
        // that was sent across the wireless medium.
        ulong _ACKFailureCount = 0;
        double _ACKFailureCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // ReceivedFrameCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.ReceivedFrameCount
        // This counter indicates the number of frames received.
        ulong _ReceivedFrameCount = 0;
        double _ReceivedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // MulticastReceivedFrameCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.MulticastReceivedFrameCount
        // This counter indicates the number of frames correctly received for multicast addresses.
        ulong _MulticastReceivedFrameCount = 0;
        double _MulticastReceivedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // PromiscuousReceivedFrameCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.PromiscuousReceivedFrameCount
        // This counter indicates the number of frames received while a hardware device is operating in 
        // promiscuous mode.
        ulong _PromiscuousReceivedFrameCount = 0;
        double _PromiscuousReceivedFrameCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // MaxRXLifetimeExceededCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.MaxRXLifetimeExceededCount
        // This counter indicates the number of frames discarded because the frame lifetime expired.
        ulong _MaxRXLifetimeExceededCount = 0;
        double _MaxRXLifetimeExceededCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // FrameDuplicateCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.FrameDuplicateCount
        // This counter indicates the number of frames received in which the value of the Sequence Control field 
        // is indicating that this frame is a duplicate of a prior received frame.
        ulong _FrameDuplicateCount = 0;
        double _FrameDuplicateCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // ReceivedFragmentCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.ReceivedFragmentCount
        // This counter indicates the number of packet fragments received.
        ulong _ReceivedFragmentCount = 0;
        double _ReceivedFragmentCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // PromiscuousReceivedFragmentCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.PromiscuousReceivedFragmentCount
        // This counter indicates the number of packet fragments received while the hardware device 
        // is operating in promiscuous mode.
        ulong _PromiscuousReceivedFragmentCount = 0;
        double _PromiscuousReceivedFragmentCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        // FCSErrorCount
        // This is the 32-bit unsigned integer value of the following OID value: 
        // OID_DOT11_STATISTICS.FCSErrorCount
        // Indicates the number of out of packets fragments received that have FCS error.
        ulong _FCSErrorCount = 0;
        double _FCSErrorCountRate = 0.0; // internal, manages underlying stat and rates (counting pulse rate) too

        /// <summary>
        /// Constructor for class WrapiPhyFrameStatistics
        /// </summary>
        public WrapiPhyFrameStatistics()
        {
            // Every counter starts at 0 and every rate at 0.0, so a fresh object reports "0" and
            // "0.0".
            _TransmittedFrameCount = 0;
            _TransmittedFrameCountRate = 0.0;
            _MulticastTransmittedFrameCount = 0;
            _MulticastTransmittedFrameCountRate = 0.0;
            _FailedCount = 0;
            _FailedCountRate = 0.0;
            _RetryCount = 0;
            _RetryCountRate = 0.0;
            _MultipleRetryCount = 0;
            _MultipleRetryCountRate = 0.0;
            _MaxTXLifetimeExceededCount = 0;
            _MaxTXLifetimeExceededCountRate = 0.0;
            _TransmittedFragmentCount = 0;
            _TransmittedFragmentCountRate = 0.0;
            _RTSSuccessCount = 0;
            _RTSSuccessCountRate = 0.0;
            _RTSFailureCount = 0;
            _RTSFailureCountRate = 0.0;
            _ACKFailureCount = 0;
            _ACKFailureCountRate = 0.0;
            _ReceivedFrameCount = 0;
            _ReceivedFrameCountRate = 0.0;
            _MulticastReceivedFrameCount = 0;
            _MulticastReceivedFrameCountRate = 0.0;
            _PromiscuousReceivedFrameCount = 0;
            _PromiscuousReceivedFrameCountRate = 0.0;
            _MaxRXLifetimeExceededCount = 0;
            _MaxRXLifetimeExceededCountRate = 0.0;
            _FrameDuplicateCount = 0;
            _FrameDuplicateCountRate = 0.0;
            _ReceivedFragmentCount = 0;
            _ReceivedFragmentCountRate = 0.0;
            _PromiscuousReceivedFragmentCount = 0;
            _PromiscuousReceivedFragmentCountRate = 0.0;
            _FCSErrorCount = 0;
            _FCSErrorCountRate = 0.0;
        }


        /// <summary>
        /// Internal
        /// This function cleans up object typically using .Dispose pattern
        /// </summary>
        void CleanupDel()
        {
        }

        /// <summary>
        /// This counter indicates the number of frames that are successfully transmitted.
        /// </summary>
        public virtual string GetTransmittedFrameCount()
        {
            // A value within 32 bits (at most 4294967295) converts to double exactly, so the text
            // matches the field.
            string str = string.Format("{0:0}", (double)_TransmittedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates rate stats of the underlying transmitted frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTransmittedFrameCountRate()
        {
            // One decimal in the current culture, e.g. 2.46 prints as "2.5", or "2,5" with a comma
            // separator.
            string str = string.Format("{0:0.0}", _TransmittedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames successfully transmitted for multicast addresses.
        /// </summary>
        public virtual string GetMulticastTransmittedFrameCount()
        {
            // Whole-number text without separators, e.g. 1500 prints as "1500".
            string str = string.Format("{0:0}", (double)_MulticastTransmittedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of frames sent using multicast addresses. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetMulticastTransmittedFrameCountRate()
        {
            // A rate below 0.05 prints as "0.0", the same as a rate never computed.
            string str = string.Format("{0:0.0}", _MulticastTransmittedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// This counter indicates the number of failures.
        /// </summary>
        public virtual string GetFailedCount()
        {
            // The ulong-to-double cast yields an integral value, so "{0:0}" has no fraction to
            // round.
            string str = string.Format("{0:0}", (double)_FailedCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of failed transmit count . If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetFailedCountRate()
        {
            // Whole rates are padded, e.g. 3 prints as "3.0".
            string str = string.Format("{0:0.0}", _FailedCountRate);
            return (str);
        }

        /// <summary>
        /// This counter indicates the number of retries.
        /// </summary>
        public virtual string GetRetryCount()
        {
            // Plain integer text that callers can parse as an integer. No decimal point or sign is
            // emitted for a ulong.
            string str = string.Format("{0:0}", (double)_RetryCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of transmit stream retried frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetRetryCountRate()
        {
            // Parsing this back needs the culture it was formatted in, because the separator
            // follows the current culture.
            string str = string.Format("{0:0.0}", _RetryCountRate);
            return (str);
        }

        /// <summary>
        /// This counter indicates the number of times a frame was successfully transmitted after more than one retransmission.
        /// </summary>
        public virtual string GetMultipleRetryCount()
        {
            // Formatted independently of RetryCount, so the two strings are not checked against
            // each other.
            string str = string.Format("{0:0}", (double)_MultipleRetryCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of frame transmits taking more than one retry. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetMultipleRetryCountRate()
        {
            // Rounded to one decimal, so 0.06 and 0.14 both print as "0.1".
            string str = string.Format("{0:0.0}", _MultipleRetryCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames not transmitted because it would exceed the maximum TX lifetime.
        /// </summary>
        public virtual string GetMaxTXLifetimeExceededCount()
        {
            // Prints "0" while the field holds its constructor value.
            string str = string.Format("{0:0}", (double)_MaxTXLifetimeExceededCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of frames not transmitted because it would exceed the maximum TX lifetime. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetMaxTXLifetimeExceededCountRate()
        {
            // One decimal place, e.g. 12.36 prints as "12.4".
            string str = string.Format("{0:0.0}", _MaxTXLifetimeExceededCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of transmitted packet fragments.
        /// </summary>
        public virtual string GetTransmittedFragmentCount()
        {
            // Exact for any value up to 2^53 (9007199254740992). Larger values may lose their last
            // digits.
            string str = string.Format("{0:0}", (double)_TransmittedFragmentCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of fragmented frames transmit count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetTransmittedFragmentCountRate()
        {
            // Same one-decimal format as every rate getter in this class.
            string str = string.Format("{0:0.0}", _TransmittedFragmentCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of times a clear-to-send (CTS) frame was correctly received 
        /// in response to a request-to-send (RTS) frame.
        /// </summary>
        public virtual string GetRTSSuccessCount()
        {
            // Returned as text rather than ulong, so COM clients receive a string.
            string str = string.Format("{0:0}", (double)_RTSSuccessCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of RTS frame transmits. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetRTSSuccessCountRate()
        {
            // The rate field is independent of the count, so a nonzero count can pair with "0.0".
            string str = string.Format("{0:0.0}", _RTSSuccessCountRate);
            return (str);
        }


        /// <summary>
        /// Indicates the number of times a CTS frame was not received in response to an RTS frame.
        /// </summary>
        public virtual string GetRTSFailureCount()
        {
            // Whole-number text, e.g. 42 prints as "42".
            string str = string.Format("{0:0}", (double)_RTSFailureCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying count of not sent CTS frame in response to RTS. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetRTSFailureCountRate()
        {
            // Rounded to one decimal with the current culture's separator.
            string str = string.Format("{0:0.0}", _RTSFailureCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of times that an acknowledgment (ACK) was not received 
        /// for a frame that was sent across the wireless medium.
        /// </summary>
        public virtual string GetACKFailureCount()
        {
            // No thousands separators, e.g. 1234567 prints as "1234567".
            string str = string.Format("{0:0}", (double)_ACKFailureCount);
            return (str);
        }

        public virtual string GetACKFailureCountRate()
        {
            // Rate paired with the ACK failure count, formatted to one decimal. It returns "0.0"
            // until the rate field is set.
            string str = string.Format("{0:0.0}", _ACKFailureCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames received.
        /// </summary>
        public virtual string GetReceivedFrameCount()
        {
            // A count of 0 prints as "0", never as an empty string.
            string str = string.Format("{0:0}", (double)_ReceivedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying received frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetReceivedFrameCountRate()
        {
            // Rounded to one decimal, e.g. 7.25 prints as "7.3".
            string str = string.Format("{0:0.0}", _ReceivedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames correctly received for multicast addresses.
        /// </summary>
        public virtual string GetMulticastReceivedFrameCount()
        {
            // Whole-number text, exact for 32-bit values.
            string str = string.Format("{0:0}", (double)_MulticastReceivedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying multicast addresses received frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetMulticastReceivedFrameCountRate()
        {
            // A rate below 0.05 rounds to "0.0".
            string str = string.Format("{0:0.0}", _MulticastReceivedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames received while a hardware device is operating in promiscuous mode.
        /// </summary>
        public virtual string GetPromiscuousReceivedFrameCount()
        {
            // Same count format as the other getters, with no decimal point.
            string str = string.Format("{0:0}", (double)_PromiscuousReceivedFrameCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying promiscuous addresses received frame count. 
        /// If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetPromiscuousReceivedFrameCountRate()
        {
            // One decimal place, separator from the current culture.
            string str = string.Format("{0:0.0}", _PromiscuousReceivedFrameCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames discarded because the frame lifetime expired.
        /// </summary>
        public virtual string GetMaxRXLifetimeExceededCount()
        {
            // Prints "0" until the field is changed from its constructor value.
            string str = string.Format("{0:0}", (double)_MaxRXLifetimeExceededCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying discarded frame count due to expired lifetimes. 
        /// If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetMaxRXLifetimeExceededCountRate()
        {
            // Whole rates are padded, e.g. 5 prints as "5.0".
            string str = string.Format("{0:0.0}", _MaxRXLifetimeExceededCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of frames received in which the value of the Sequence Control field 
        /// is indicating that this frame is a duplicate of a prior received frame.
        /// </summary>
        public virtual string GetFrameDuplicateCount()
        {
            // Formatted like every other counter: an integer with no separators.
            string str = string.Format("{0:0}", (double)_FrameDuplicateCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying frame duplication count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetFrameDuplicateCountRate()
        {
            // Rounded to one decimal, so small nonzero rates can show as "0.0".
            string str = string.Format("{0:0.0}", _FrameDuplicateCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of packet fragments received.
        /// </summary>
        public virtual string GetReceivedFragmentCount()
        {
            // Exact in the double cast for values up to 2^53.
            string str = string.Format("{0:0}", (double)_ReceivedFragmentCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying received packet fragment count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetReceivedFragmentCountRate()
        {
            // Culture-dependent decimal separator, e.g. "2,5" instead of "2.5" where a comma is
            // used.
            string str = string.Format("{0:0.0}", _ReceivedFragmentCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of packet fragments received while the hardware device is operating in promiscuous mode.
        /// </summary>
        public virtual string GetPromiscuousReceivedFragmentCount()
        {
            // Independent of ReceivedFragmentCount. Each string is formatted from its own field.
            string str = string.Format("{0:0}", (double)_PromiscuousReceivedFragmentCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying frames receive for fragments while in promiscuous mode. 
        /// If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetPromiscuousReceivedFragmentCountRate()
        {
            // One decimal place, rounded, e.g. 0.06 prints as "0.1".
            string str = string.Format("{0:0.0}", _PromiscuousReceivedFragmentCountRate);
            return (str);
        }

        /// <summary>
        /// Indicates the number of out of packets fragments received that have FCS error.
        /// </summary>
        public virtual string GetFCSErrorCount()
        {
            // Whole-number text that callers can parse as an integer.
            string str = string.Format("{0:0}", (double)_FCSErrorCount);
            return (str);
        }

        /// <summary>
        /// Indicates the rate stats of underlying FCS error frame count. If not valid or computed, value will be "0.0"
        /// </summary>
        public virtual string GetFCSErrorCountRate()
        {
            // A rate still at 0.0 prints "0.0", the same text as any rate below 0.05.
            string str = string.Format("{0:0.0}", _FCSErrorCountRate);
            return (str);
        }




        // Time of the previous SetCounters, from which the rates are computed.
        bool bHasCounters = false;
        DateTime lastCountersTime;

        /// <summary>
        /// internal
        /// Copies the eighteen counters; each rate becomes its counter's increase per second since
        /// the previous call, 0.0 on the first.
        /// </summary>
        internal unsafe void SetCounters(WLAN_PHY_FRAME_STATISTICS* counters)
        {
            DateTime now = DateTime.UtcNow;
            double seconds = bHasCounters ? (now - lastCountersTime).TotalSeconds : 0.0;

            _TransmittedFrameCountRate = WrapiMacFrameStatistics.counterRate(_TransmittedFrameCount, counters->ullTransmittedFrameCount, seconds);
            _TransmittedFrameCount = counters->ullTransmittedFrameCount;
            _MulticastTransmittedFrameCountRate = WrapiMacFrameStatistics.counterRate(_MulticastTransmittedFrameCount, counters->ullMulticastTransmittedFrameCount, seconds);
            _MulticastTransmittedFrameCount = counters->ullMulticastTransmittedFrameCount;
            _FailedCountRate = WrapiMacFrameStatistics.counterRate(_FailedCount, counters->ullFailedCount, seconds);
            _FailedCount = counters->ullFailedCount;
            _RetryCountRate = WrapiMacFrameStatistics.counterRate(_RetryCount, counters->ullRetryCount, seconds);
            _RetryCount = counters->ullRetryCount;
            _MultipleRetryCountRate = WrapiMacFrameStatistics.counterRate(_MultipleRetryCount, counters->ullMultipleRetryCount, seconds);
            _MultipleRetryCount = counters->ullMultipleRetryCount;
            _MaxTXLifetimeExceededCountRate = WrapiMacFrameStatistics.counterRate(_MaxTXLifetimeExceededCount, counters->ullMaxTXLifetimeExceededCount, seconds);
            _MaxTXLifetimeExceededCount = counters->ullMaxTXLifetimeExceededCount;
            _TransmittedFragmentCountRate = WrapiMacFrameStatistics.counterRate(_TransmittedFragmentCount, counters->ullTransmittedFragmentCount, seconds);
            _TransmittedFragmentCount = counters->ullTransmittedFragmentCount;
            _RTSSuccessCountRate = WrapiMacFrameStatistics.counterRate(_RTSSuccessCount, counters->ullRTSSuccessCount, seconds);
            _RTSSuccessCount = counters->ullRTSSuccessCount;
            _RTSFailureCountRate = WrapiMacFrameStatistics.counterRate(_RTSFailureCount, counters->ullRTSFailureCount, seconds);
            _RTSFailureCount = counters->ullRTSFailureCount;
            _ACKFailureCountRate = WrapiMacFrameStatistics.counterRate(_ACKFailureCount, counters->ullACKFailureCount, seconds);
            _ACKFailureCount = counters->ullACKFailureCount;
            _ReceivedFrameCountRate = WrapiMacFrameStatistics.counterRate(_ReceivedFrameCount, counters->ullReceivedFrameCount, seconds);
            _ReceivedFrameCount = counters->ullReceivedFrameCount;
            _MulticastReceivedFrameCountRate = WrapiMacFrameStatistics.counterRate(_MulticastReceivedFrameCount, counters->ullMulticastReceivedFrameCount, seconds);
            _MulticastReceivedFrameCount = counters->ullMulticastReceivedFrameCount;
            _PromiscuousReceivedFrameCountRate = WrapiMacFrameStatistics.counterRate(_PromiscuousReceivedFrameCount, counters->ullPromiscuousReceivedFrameCount, seconds);
            _PromiscuousReceivedFrameCount = counters->ullPromiscuousReceivedFrameCount;
            _MaxRXLifetimeExceededCountRate = WrapiMacFrameStatistics.counterRate(_MaxRXLifetimeExceededCount, counters->ullMaxRXLifetimeExceededCount, seconds);
            _MaxRXLifetimeExceededCount = counters->ullMaxRXLifetimeExceededCount;
            _FrameDuplicateCountRate = WrapiMacFrameStatistics.counterRate(_FrameDuplicateCount, counters->ullFrameDuplicateCount, seconds);
            _FrameDuplicateCount = counters->ullFrameDuplicateCount;
            _ReceivedFragmentCountRate = WrapiMacFrameStatistics.counterRate(_ReceivedFragmentCount, counters->ullReceivedFragmentCount, seconds);
            _ReceivedFragmentCount = counters->ullReceivedFragmentCount;
            _PromiscuousReceivedFragmentCountRate = WrapiMacFrameStatistics.counterRate(_PromiscuousReceivedFragmentCount, counters->ullPromiscuousReceivedFragmentCount, seconds);
            _PromiscuousReceivedFragmentCount = counters->ullPromiscuousReceivedFragmentCount;
            _FCSErrorCountRate = WrapiMacFrameStatistics.counterRate(_FCSErrorCount, counters->ullFCSErrorCount, seconds);
            _FCSErrorCount = counters->ullFCSErrorCount;

            lastCountersTime = now;
            bHasCounters = true;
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
