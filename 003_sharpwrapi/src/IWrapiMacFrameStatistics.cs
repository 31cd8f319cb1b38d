/*
 * Exposes the unicast or multicast MAC counters of one adapter to script as twelve
 * counter-and-rate getter pairs, 24 methods in all, each returning text. The pairs run in the same
 * order as the fields of WLAN_MAC_FRAME_STATISTICS, so a new pair belongs at the position of its
 * matching field.
 */
using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    /// <summary>
    /// MAC frame counters of one kind (unicast or multicast), each with its rate, as text.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("6C1E2B47-3D95-4F0A-9E61-2A8B5C7D3E14")]
    public interface IWrapiMacFrameStatistics
    {
        /// <summary>
        /// Each count getter is followed by its rate getter, and COM clients bound to the vtable
        /// depend on this declaration order, so inserting or reordering methods moves every later
        /// slot.
        /// </summary>
        string GetTransmittedFrameCount();
        string GetTransmittedFrameCountRate();
        string GetReceivedFrameCount();
        string GetReceivedFrameCountRate();
        string GetWEPExcludedCount();
        string GetWEPExcludedCountRate();
        string GetTKIPLocalMICFailures();
        string GetTKIPLocalMICFailuresRate();
        string GetTKIPReplays();
        string GetTKIPReplaysRate();
        string GetTKIPICVErrorCount();
        string GetTKIPICVErrorCountRate();
        string GetCCMPReplays();
        string GetCCMPReplaysRate();
        string GetCCMPDecryptErrors();
        string GetCCMPDecryptErrorsRate();
        string GetWEPUndecryptableCount();
        string GetWEPUndecryptableCountRate();
        string GetWEPICVErrorCount();
        string GetWEPICVErrorCountRate();
        string GetDecryptSuccessCount();
        string GetDecryptSuccessCountRate();
        string GetDecryptFailureCount();
        string GetDecryptFailureCountRate();
    }
}
