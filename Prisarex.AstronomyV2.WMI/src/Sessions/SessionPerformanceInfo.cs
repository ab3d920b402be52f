/*
 * Holds one instance of Win32_PerfRawData_TermService_TerminalServicesSession.
 * SessionsOperation.GetSessionPerformance copies each property from the WMI property of the same
 * name. The values are raw counter readings as WMI returns them, and nothing here turns them into
 * rates or percentages. Fields such as PageFaultsPerSec, PercentProcessorTime or the HitRatio
 * counters therefore need a second sample and TimestampSys100Ns before they mean what their names
 * say. Adding a counter needs both a property here and a matching copy step in
 * GetSessionPerformance.
 */
using System.Xml.Serialization;

namespace Prisarex.AstronomyV2.WMI.Sessions
{
    public class SessionPerformanceInfo
    {
        /// <summary>
        /// Counters are signed 64-bit, so a reading above long.MaxValue makes the copy in
        /// GetSessionPerformance throw instead of being stored.
        /// </summary>
        public long HandleCount { get; set; }
        public long InputAsyncFrameError { get; set; }
        public long InputAsyncOverflow { get; set; }
        public long InputAsyncOverrun { get; set; }
        public long InputAsyncParityError { get; set; }
        public long InputBytes { get; set; }
        public long InputCompressedBytes { get; set; }
        public long InputCompressFlushes { get; set; }
        public long InputCompressionRatio { get; set; }
        public long InputErrors { get; set; }
        public long InputTimeouts { get; set; }
        public long InputTransportErrors { get; set; }
        public long InputWaitForOutBuf { get; set; }
        public long InputWdBytes { get; set; }
        public long InputWdFrames { get; set; }
        /// <summary>
        /// The only text field, and the same value SessionPerformanceInfoCollection can filter on.
        /// </summary>
        public string Name { get; set; }
        public long OutputAsyncFrameError { get; set; }
        public long OutputAsyncOverflow { get; set; }
        public long OutputAsyncOverrun { get; set; }
        public long OutputAsyncParityError { get; set; }
        public long OutputBytes { get; set; }
        public long OutputCompressedBytes { get; set; }
        public long OutputCompressFlushes { get; set; }
        public long OutputCompressionRatio { get; set; }
        public long OutputErrors { get; set; }
        public long OutputFrames { get; set; }
        public long OutputTimeouts { get; set; }
        public long OutputTransportErrors { get; set; }
        public long OutputWaitForOutBuf { get; set; }
        public long OutputWdBytes { get; set; }
        public long OutputWdFrames { get; set; }
        public long PageFaultsPerSec { get; set; }
        public long PageFileBytes { get; set; }
        public long PageFileBytesPeak { get; set; }
        public long PercentPrivilegedTime { get; set; }
        public long PercentProcessorTime { get; set; }
        public long PercentUserTime { get; set; }
        public long PoolNonpagedBytes { get; set; }
        public long PoolPagedBytes { get; set; }
        public long PrivateBytes { get; set; }
        public long ProtocolBitmapCacheHitRatio { get; set; }
        public long ProtocolBitmapCacheHits { get; set; }
        public long ProtocolBrushCacheHitRatio { get; set; }
        public long ProtocolBrushCacheHits { get; set; }
        public long ProtocolBrushCacheReads { get; set; }
        public long ProtocolGlyphCacheHitRatio { get; set; }
        public long ProtocolGlyphCacheHits { get; set; }
        public long ProtocolGlyphCacheReads { get; set; }
        public long ProtocolSaveScreenBitmapCacheHitRatio { get; set; }
        public long ProtocolSaveScreenBitmapCacheHits { get; set; }
        public long ProtocolSaveScreenBitmapCacheReads { get; set; }
        public long ThreadCount { get; set; }
        public long TotalAsyncFrameError { get; set; }
        public long TotalAsyncOverflow { get; set; }
        public long TotalAsyncOverrun { get; set; }
        public long TotalAsyncParityError { get; set; }
        public long TotalBytes { get; set; }
        public long TotalCompressedBytes { get; set; }
        public long TotalCompressFlushes { get; set; }
        public long TotalCompressionRatio { get; set; }
        public long TotalErrors { get; set; }
        public long TotalFrames { get; set; }
        public long TotalProtocolCacheHitRatio { get; set; }
        public long TotalProtocolCacheHits { get; set; }
        public long TotalProtocolCacheReads { get; set; }
        public long TotalTimeouts { get; set; }
        public long TotalTransportErrors { get; set; }
        public long TotalWaitForOutBuf { get; set; }
        public long TotalWdBytes { get; set; }
        public long TotalWdFrames { get; set; }
        public long VirtualBytes { get; set; }
        public long VirtualBytesPeak { get; set; }
        public long WorkingSet { get; set; }
        public long WorkingSetPeak { get; set; }
        /// <summary>
        /// The only unsigned field, so the full 64-bit range of the sample time fits. It is counted
        /// in 100-nanosecond units and is the time base for differencing two readings.
        /// </summary>
        public ulong TimestampSys100Ns { get; set; }
    }
}
