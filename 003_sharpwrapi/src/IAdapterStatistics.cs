/*
 * Declares a dual COM interface that exposes an adapter's unicast and multicast MAC counters and
 * its PHY counters, selected by position.
 */
using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("4EAE6597-F083-40e4-8FD6-2497639BAB01")]
    public interface IAdapterStatistics
    {
        IWrapiMacFrameStatistics GetMacUcastCounters();
        IWrapiMacFrameStatistics GetMacMcastCounters();

        UInt32 NumberOfPhy { get; }
        /// <summary>
        /// idx runs from 0 to NumberOfPhy minus 1.
        /// </summary>
        IWrapiPhyFrameStatistics GetPhyCounters(UInt32 idx);
    }
}
