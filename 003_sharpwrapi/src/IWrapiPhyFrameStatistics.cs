/*
 * Exposes the counters of one adapter PHY to script as eighteen counter-and-rate getter pairs, 36
 * methods in all, each returning text. The pairs follow the fields of WLAN_PHY_FRAME_STATISTICS in
 * order. The transmit-side counters come first, from transmitted frames to ACK failures, and the
 * receive-side ones follow, from received frames to FCS errors.
 */
using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// Frame counters of one PHY, each with its rate, as text.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("8F3A6D21-5B07-4C9E-A1D4-7E2F9B0C6A58")]
    public interface IWrapiPhyFrameStatistics
    {
        /// <summary>
        /// Transmit side: each counter getter is followed by its rate getter, and COM clients bound
        /// to the vtable depend on this declaration order.
        /// </summary>
        string GetTransmittedFrameCount();
        string GetTransmittedFrameCountRate();
        string GetMulticastTransmittedFrameCount();
        string GetMulticastTransmittedFrameCountRate();
        string GetFailedCount();
        string GetFailedCountRate();
        string GetRetryCount();
        string GetRetryCountRate();
        string GetMultipleRetryCount();
        string GetMultipleRetryCountRate();
        string GetMaxTXLifetimeExceededCount();
        string GetMaxTXLifetimeExceededCountRate();
        string GetTransmittedFragmentCount();
        string GetTransmittedFragmentCountRate();
        string GetRTSSuccessCount();
        string GetRTSSuccessCountRate();
        string GetRTSFailureCount();
        string GetRTSFailureCountRate();
        string GetACKFailureCount();
        string GetACKFailureCountRate();
        /// <summary>
        /// The receive side starts here, matching ullReceivedFrameCount in the native struct.
        /// </summary>
        string GetReceivedFrameCount();
        string GetReceivedFrameCountRate();
        string GetMulticastReceivedFrameCount();
        string GetMulticastReceivedFrameCountRate();
        string GetPromiscuousReceivedFrameCount();
        string GetPromiscuousReceivedFrameCountRate();
        string GetMaxRXLifetimeExceededCount();
        string GetMaxRXLifetimeExceededCountRate();
        string GetFrameDuplicateCount();
        string GetFrameDuplicateCountRate();
        string GetReceivedFragmentCount();
        string GetReceivedFragmentCountRate();
        string GetPromiscuousReceivedFragmentCount();
        string GetPromiscuousReceivedFragmentCountRate();
        string GetFCSErrorCount();
        string GetFCSErrorCountRate();
    }
}
