/*
 * Mirrors the Native Wifi, 802.11 and critical-section structures as managed layouts, which the
 * library reads through pointers into buffers that the Wlan functions return. It also names the
 * error codes, interface states, flags, opcodes and BSS types that the library passes or compares.
 * Lists are walked by taking the address of the inline first entry and incrementing the pointer,
 * so each entry struct's size must equal the native stride. A field added, dropped or resized
 * would misread every entry after the first. Fixed buffers keep the arrays inline, so sizeof gives
 * the full native size.
 */
using System;
using System.Runtime.InteropServices;

namespace sharpwrapi
{
    #region native_structures
    // Native layouts that the library reads, as wlanapi.h, windot11.h and winnt.h declare them.
    // Lists end in a variable-length array; its first entry follows the header at offset 8.

    /// <summary>
    /// The 16-byte GUID layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct _GUID
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        /// <summary>
        /// These are eight inline bytes; WrapiAdapter reinterprets a pointer to this struct as
        /// System.Guid, which relies on both being 16 bytes with the same field order.
        /// </summary>
        public fixed byte Data4[8];
    }

    /// <summary>
    /// The 40 bytes of a critical section. Here LockSemaphore holds the handle of the managed lock
    /// that NativeHelpers.InitializeCriticalSection binds to it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct _RTL_CRITICAL_SECTION
    {
        /// <summary>
        /// Size = 40 keeps the struct at 40 bytes even where pointers are 4 bytes wide and the
        /// fields alone would take 24.
        /// </summary>
        public IntPtr DebugInfo;
        public int LockCount;
        public int RecursionCount;
        public IntPtr OwningThread;
        public IntPtr LockSemaphore;
        public UIntPtr SpinCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct DOT11_SSID
    {
        /// <summary>
        /// This is the number of valid bytes in ucSSID; WrapiNetwork decodes only that many, and
        /// findAvailableNetwork compares at most 32 of them.
        /// </summary>
        public uint uSSIDLength;
        public fixed byte ucSSID[32];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct WLAN_INTERFACE_INFO
    {
        public _GUID InterfaceGuid;
        /// <summary>
        /// Null-terminated text in an inline buffer; new string(char*) in WrapiAdapter reads up to
        /// the first null.
        /// </summary>
        public fixed char strInterfaceDescription[256];
        public int isState;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_INTERFACE_INFO_LIST
    {
        public uint dwNumberOfItems;
        public uint dwIndex;
        public WLAN_INTERFACE_INFO InterfaceInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct WLAN_AVAILABLE_NETWORK
    {
        public fixed char strProfileName[256];
        public DOT11_SSID dot11Ssid;
        public int dot11BssType;
        public uint uNumberOfBssids;
        public int bNetworkConnectable;
        public uint wlanNotConnectableReason;
        public uint uNumberOfPhyTypes;
        /// <summary>
        /// There is room for eight PHY types, and uNumberOfPhyTypes tells how many are filled.
        /// </summary>
        public fixed int dot11PhyTypes[8];
        public int bMorePhyTypes;
        public uint wlanSignalQuality;
        public int bSecurityEnabled;
        public int dot11DefaultAuthAlgorithm;
        public int dot11DefaultCipherAlgorithm;
        /// <summary>
        /// WrapiNetwork tests the WLAN_AVAILABLE_NETWORK_CONNECTED bit here.
        /// </summary>
        public uint dwFlags;
        public uint dwReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_AVAILABLE_NETWORK_LIST
    {
        public uint dwNumberOfItems;
        public uint dwIndex;
        public WLAN_AVAILABLE_NETWORK Network;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct WLAN_RATE_SET
    {
        public uint uRateSetLength;
        public fixed ushort usRateSet[126];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct WLAN_BSS_ENTRY
    {
        public DOT11_SSID dot11Ssid;
        public uint uPhyId;
        /// <summary>
        /// Six BSSID bytes, which WrapiNetwork formats as colon-separated hex pairs.
        /// </summary>
        public fixed byte dot11Bssid[6];
        public int dot11BssType;
        public int dot11BssPhyType;
        /// <summary>
        /// Signal strength in dBm, copied unchanged into WrapiNetwork.RSSI.
        /// </summary>
        public int lRssi;
        public uint uLinkQuality;
        public byte bInRegDomain;
        public ushort usBeaconPeriod;
        public ulong ullTimestamp;
        public ulong ullHostTimestamp;
        public ushort usCapabilityInformation;
        /// <summary>
        /// In kHz.
        /// </summary>
        public uint ulChCenterFrequency;
        public WLAN_RATE_SET wlanRateSet;
        public uint ulIeOffset;
        public uint ulIeSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_BSS_LIST
    {
        public uint dwTotalSize;
        public uint dwNumberOfItems;
        /// <summary>
        /// This is the first entry; readNetworkList starts here and advances dwNumberOfItems times.
        /// </summary>
        public WLAN_BSS_ENTRY wlanBssEntries;
    }

    /// <summary>
    /// In the order of WrapiMacFrameStatistics' counters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_MAC_FRAME_STATISTICS
    {
        public ulong ullTransmittedFrameCount;
        public ulong ullReceivedFrameCount;
        public ulong ullWEPExcludedCount;
        public ulong ullTKIPLocalMICFailures;
        public ulong ullTKIPReplays;
        public ulong ullTKIPICVErrorCount;
        public ulong ullCCMPReplays;
        public ulong ullCCMPDecryptErrors;
        public ulong ullWEPUndecryptableCount;
        public ulong ullWEPICVErrorCount;
        public ulong ullDecryptSuccessCount;
        public ulong ullDecryptFailureCount;
    }

    /// <summary>
    /// Eighteen counters in the order of WrapiPhyFrameStatistics' counters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_PHY_FRAME_STATISTICS
    {
        public ulong ullTransmittedFrameCount;
        public ulong ullMulticastTransmittedFrameCount;
        public ulong ullFailedCount;
        public ulong ullRetryCount;
        public ulong ullMultipleRetryCount;
        public ulong ullMaxTXLifetimeExceededCount;
        public ulong ullTransmittedFragmentCount;
        public ulong ullRTSSuccessCount;
        public ulong ullRTSFailureCount;
        public ulong ullACKFailureCount;
        public ulong ullReceivedFrameCount;
        public ulong ullMulticastReceivedFrameCount;
        public ulong ullPromiscuousReceivedFrameCount;
        public ulong ullMaxRXLifetimeExceededCount;
        public ulong ullFrameDuplicateCount;
        public ulong ullReceivedFragmentCount;
        public ulong ullPromiscuousReceivedFragmentCount;
        public ulong ullFCSErrorCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct WLAN_STATISTICS
    {
        public ulong ullFourWayHandshakeFailures;
        public ulong ullTKIPCounterMeasuresInvoked;
        public ulong ullReserved;
        /// <summary>
        /// Two blocks of the same layout, unicast then multicast, are passed by address to
        /// SetMacUcastCounters and SetMacMcastCounters.
        /// </summary>
        public WLAN_MAC_FRAME_STATISTICS MacUcastCounters;
        public WLAN_MAC_FRAME_STATISTICS MacMcastCounters;
        public uint dwNumberOfPhys;
        /// <summary>
        /// Only the first of the dwNumberOfPhys PHY entries is declared here, and the poll hands
        /// the whole WLAN_STATISTICS pointer to SetPhyCounters rather than this field's address.
        /// </summary>
        public WLAN_PHY_FRAME_STATISTICS PhyCounters;
    }
    #endregion

    #region native_constants
    /// <summary>
    /// The poll compares results only with ERROR_SUCCESS, and a query that returns anything else
    /// leaves that poll's data unread.
    /// </summary>
    internal static class WlanConst
    {
        internal const uint ERROR_SUCCESS = 0;
        internal const uint ERROR_INVALID_HANDLE = 6;
        internal const uint ERROR_INVALID_PARAMETER = 87;
        internal const uint ERROR_NOT_FOUND = 1168;
        internal const uint ERROR_INVALID_STATE = 5023;
        internal const uint WLAN_CLIENT_VERSION = 2;

        /// <summary>
        /// Values of WLAN_INTERFACE_INFO.isState.
        /// </summary>
        internal const int wlan_interface_state_connected = 1;
        internal const int wlan_interface_state_disconnected = 4;
        internal const uint WLAN_AVAILABLE_NETWORK_CONNECTED = 1;

        /// <summary>
        /// Opcodes for WlanQueryInterface: the RSSI result is read as one int and the statistics
        /// result as WLAN_STATISTICS.
        /// </summary>
        internal const int wlan_intf_opcode_statistics = 0x10000101;
        internal const int wlan_intf_opcode_rssi = 0x10000102;

        /// <summary>
        /// readNetworkList asks for dot11_BSS_type_any; bssTypeName names the first two types and
        /// gives "Any" for everything else.
        /// </summary>
        internal const int dot11_BSS_type_infrastructure = 1;
        internal const int dot11_BSS_type_independent = 2;
        internal const int dot11_BSS_type_any = 3;
    }
    #endregion
}
