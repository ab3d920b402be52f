using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Sessions;

/// <summary>
/// Represents performance data for the session 
/// </summary>
[DataContract]
public class SessionPerformanceInfo : ISessionPerformanceInfo
{
    /// <inheritdoc cref="ISessionPerformanceInfo.HandleCount"/>
    [DataMember]
    public long HandleCount { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputAsyncFrameError"/>
    [DataMember]
    public long InputAsyncFrameError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputAsyncOverflow"/>
    [DataMember]
    public long InputAsyncOverflow { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputAsyncOverrun"/>
    [DataMember]
    public long InputAsyncOverrun { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputAsyncParityError"/>
    [DataMember]
    public long InputAsyncParityError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputBytes"/>
    [DataMember]
    public long InputBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputCompressedBytes"/>
    [DataMember]
    public long InputCompressedBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputCompressFlushes"/>
    [DataMember]
    public long InputCompressFlushes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputCompressionRatio"/>
    [DataMember]
    public long InputCompressionRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputErrors"/>
    [DataMember]
    public long InputErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputTimeouts"/>
    [DataMember]
    public long InputTimeouts { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputTransportErrors"/>
    [DataMember]
    public long InputTransportErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputWaitForOutBuf"/>
    [DataMember]
    public long InputWaitForOutBuf { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputWdBytes"/>
    [DataMember]
    public long InputWdBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.InputWdFrames"/>
    [DataMember]
    public long InputWdFrames { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.Name"/>
    [DataMember]
    public string? Name { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputAsyncFrameError"/>
    [DataMember]
    public long OutputAsyncFrameError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputAsyncOverflow"/>
    [DataMember]
    public long OutputAsyncOverflow { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputAsyncOverrun"/>
    [DataMember]
    public long OutputAsyncOverrun { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputAsyncParityError"/>
    [DataMember]
    public long OutputAsyncParityError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputBytes"/>
    [DataMember]
    public long OutputBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputCompressedBytes"/>
    [DataMember]
    public long OutputCompressedBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputCompressFlushes"/>
    [DataMember]
    public long OutputCompressFlushes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputCompressionRatio"/>
    [DataMember]
    public long OutputCompressionRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputErrors"/>
    [DataMember]
    public long OutputErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputFrames"/>
    [DataMember]
    public long OutputFrames { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputTimeouts"/>
    [DataMember]
    public long OutputTimeouts { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputTransportErrors"/>
    [DataMember]
    public long OutputTransportErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputWaitForOutBuf"/>
    [DataMember]
    public long OutputWaitForOutBuf { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputWdBytes"/>
    [DataMember]
    public long OutputWdBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.OutputWdFrames"/>
    [DataMember]
    public long OutputWdFrames { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PageFaultsPerSec"/>
    [DataMember]
    public long PageFaultsPerSec { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PageFileBytes"/>
    [DataMember]
    public long PageFileBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PageFileBytesPeak"/>
    [DataMember]
    public long PageFileBytesPeak { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PercentPrivilegedTime"/>
    [DataMember]
    public long PercentPrivilegedTime { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PercentProcessorTime"/>
    [DataMember]
    public long PercentProcessorTime { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PercentUserTime"/>
    [DataMember]
    public long PercentUserTime { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PoolNonpagedBytes"/>
    [DataMember]
    public long PoolNonpagedBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PoolPagedBytes"/>
    [DataMember]
    public long PoolPagedBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.PrivateBytes"/>
    [DataMember]
    public long PrivateBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolBitmapCacheHitRatio"/>
    [DataMember]
    public long ProtocolBitmapCacheHitRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolBitmapCacheHits"/>
    [DataMember]
    public long ProtocolBitmapCacheHits { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolBrushCacheHitRatio"/>
    [DataMember]
    public long ProtocolBrushCacheHitRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolBrushCacheHits"/>
    [DataMember]
    public long ProtocolBrushCacheHits { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolBrushCacheReads"/>
    [DataMember]
    public long ProtocolBrushCacheReads { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolGlyphCacheHitRatio"/>
    [DataMember]
    public long ProtocolGlyphCacheHitRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolGlyphCacheHits"/>
    [DataMember]
    public long ProtocolGlyphCacheHits { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolGlyphCacheReads"/>
    [DataMember]
    public long ProtocolGlyphCacheReads { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolSaveScreenBitmapCacheHitRatio"/>
    [DataMember]
    public long ProtocolSaveScreenBitmapCacheHitRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolSaveScreenBitmapCacheHits"/>
    [DataMember]
    public long ProtocolSaveScreenBitmapCacheHits { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ProtocolSaveScreenBitmapCacheReads"/>
    [DataMember]
    public long ProtocolSaveScreenBitmapCacheReads { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.ThreadCount"/>
    [DataMember]
    public long ThreadCount { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalAsyncFrameError"/>
    [DataMember]
    public long TotalAsyncFrameError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalAsyncOverflow"/>
    [DataMember]
    public long TotalAsyncOverflow { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalAsyncOverrun"/>
    [DataMember]
    public long TotalAsyncOverrun { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalAsyncParityError"/>
    [DataMember]
    public long TotalAsyncParityError { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalBytes"/>
    [DataMember]
    public long TotalBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalCompressedBytes"/>
    [DataMember]
    public long TotalCompressedBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalCompressFlushes"/>
    [DataMember]
    public long TotalCompressFlushes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalCompressionRatio"/>
    [DataMember]
    public long TotalCompressionRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalErrors"/>
    [DataMember]
    public long TotalErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalFrames"/>
    [DataMember]
    public long TotalFrames { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalProtocolCacheHitRatio"/>
    [DataMember]
    public long TotalProtocolCacheHitRatio { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalProtocolCacheHits"/>
    [DataMember]
    public long TotalProtocolCacheHits { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalProtocolCacheReads"/>
    [DataMember]
    public long TotalProtocolCacheReads { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalTimeouts"/>
    [DataMember]
    public long TotalTimeouts { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalTransportErrors"/>
    [DataMember]
    public long TotalTransportErrors { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalWaitForOutBuf"/>
    [DataMember]
    public long TotalWaitForOutBuf { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalWdBytes"/>
    [DataMember]
    public long TotalWdBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TotalWdFrames"/>
    [DataMember]
    public long TotalWdFrames { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.VirtualBytes"/>
    [DataMember]
    public long VirtualBytes { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.VirtualBytesPeak"/>
    [DataMember]
    public long VirtualBytesPeak { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.WorkingSet"/>
    [DataMember]
    public long WorkingSet { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.WorkingSetPeak"/>
    [DataMember]
    public long WorkingSetPeak { get; set; }

    /// <inheritdoc cref="ISessionPerformanceInfo.TimestampSys100Ns"/>
    [DataMember]
    public ulong TimestampSys100Ns { get; set; }
}
