/*
 * Performance counters for one session, named by Name. They cover process-style memory, handle,
 * thread and CPU figures, plus Input, Output and Total traffic counters for the session's
 * protocol. These include compression, async line errors, timeouts and protocol cache hits. Every
 * counter is a long except the unsigned TimestampSys100Ns.
 */
namespace Prisarex.Models.V2.Sessions;

public interface ISessionPerformanceInfo
{
  long HandleCount { get; set; }
  long InputAsyncFrameError { get; set; }
  long InputAsyncOverflow { get; set; }
  long InputAsyncOverrun { get; set; }
  long InputAsyncParityError { get; set; }
  long InputBytes { get; set; }
  long InputCompressedBytes { get; set; }
  long InputCompressFlushes { get; set; }
  /// <summary>
  /// Compression ratios are stored as long, so no fractional part is kept.
  /// </summary>
  long InputCompressionRatio { get; set; }
  long InputErrors { get; set; }
  long InputTimeouts { get; set; }
  long InputTransportErrors { get; set; }
  long InputWaitForOutBuf { get; set; }
  long InputWdBytes { get; set; }
  long InputWdFrames { get; set; }
  string Name { get; set; }
  long OutputAsyncFrameError { get; set; }
  long OutputAsyncOverflow { get; set; }
  long OutputAsyncOverrun { get; set; }
  long OutputAsyncParityError { get; set; }
  long OutputBytes { get; set; }
  long OutputCompressedBytes { get; set; }
  long OutputCompressFlushes { get; set; }
  long OutputCompressionRatio { get; set; }
  long OutputErrors { get; set; }
  long OutputFrames { get; set; }
  long OutputTimeouts { get; set; }
  long OutputTransportErrors { get; set; }
  long OutputWaitForOutBuf { get; set; }
  long OutputWdBytes { get; set; }
  long OutputWdFrames { get; set; }
  long PageFaultsPerSec { get; set; }
  long PageFileBytes { get; set; }
  long PageFileBytesPeak { get; set; }
  long PercentPrivilegedTime { get; set; }
  long PercentProcessorTime { get; set; }
  long PercentUserTime { get; set; }
  long PoolNonpagedBytes { get; set; }
  long PoolPagedBytes { get; set; }
  long PrivateBytes { get; set; }
  /// <summary>
  /// Each protocol cache records hits and a hit ratio: bitmap, brush, glyph and save-screen bitmap.
  /// All of them except bitmap also record reads.
  /// </summary>
  long ProtocolBitmapCacheHitRatio { get; set; }
  long ProtocolBitmapCacheHits { get; set; }
  long ProtocolBrushCacheHitRatio { get; set; }
  long ProtocolBrushCacheHits { get; set; }
  long ProtocolBrushCacheReads { get; set; }
  long ProtocolGlyphCacheHitRatio { get; set; }
  long ProtocolGlyphCacheHits { get; set; }
  long ProtocolGlyphCacheReads { get; set; }
  long ProtocolSaveScreenBitmapCacheHitRatio { get; set; }
  long ProtocolSaveScreenBitmapCacheHits { get; set; }
  long ProtocolSaveScreenBitmapCacheReads { get; set; }
  long ThreadCount { get; set; }
  /// <summary>
  /// Total counters sit beside the Input and Output members with the same suffix; for example,
  /// TotalBytes sits beside InputBytes and OutputBytes.
  /// </summary>
  long TotalAsyncFrameError { get; set; }
  long TotalAsyncOverflow { get; set; }
  long TotalAsyncOverrun { get; set; }
  long TotalAsyncParityError { get; set; }
  long TotalBytes { get; set; }
  long TotalCompressedBytes { get; set; }
  long TotalCompressFlushes { get; set; }
  long TotalCompressionRatio { get; set; }
  long TotalErrors { get; set; }
  long TotalFrames { get; set; }
  long TotalProtocolCacheHitRatio { get; set; }
  long TotalProtocolCacheHits { get; set; }
  long TotalProtocolCacheReads { get; set; }
  long TotalTimeouts { get; set; }
  long TotalTransportErrors { get; set; }
  long TotalWaitForOutBuf { get; set; }
  long TotalWdBytes { get; set; }
  long TotalWdFrames { get; set; }
  long VirtualBytes { get; set; }
  long VirtualBytesPeak { get; set; }
  long WorkingSet { get; set; }
  long WorkingSetPeak { get; set; }
  /// <summary>
  /// The one unsigned 64-bit member, counted in 100-nanosecond units like the timestamps on the
  /// other counter types.
  /// </summary>
  ulong TimestampSys100Ns { get; set; }
}
