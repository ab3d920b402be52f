/*
 * Turns each instance returned by a session performance searcher into a SessionPerformanceInfo,
 * one property at a time. The caller supplies and owns the searcher, normally the one
 * SessionPerformanceInfoCollection built, and gets back a new list on every call. Most counters
 * are copied by name through a null check and a conversion to long. The exceptions are Name,
 * copied as text, and TimestampSys100Ns, copied as an unsigned 64-bit number. Any exception ends
 * the loop, and the instances gathered so far are returned.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Sessions
{
    /// <summary>
    /// Only static members; nothing is kept between calls.
    /// </summary>
    public class SessionsOperation
    {
        /// <summary>
        /// Never returns null; on an empty result set or an immediate failure the list is empty.
        /// </summary>
        public static List<SessionPerformanceInfo> GetSessionPerformance(ManagementObjectSearcher searcher)
        {
            List<SessionPerformanceInfo> result = new List<SessionPerformanceInfo>();

            try
            {
                // Get() runs the query again on each call, so every Refresh reads new counter
                // values. A property name the class does not define makes the indexer below throw,
                // which ends the loop through the catch.
                foreach (ManagementBaseObject session in searcher.Get())
                {
                    // A fresh object per instance; fields that are not copied stay 0 or null.
                    SessionPerformanceInfo data = new SessionPerformanceInfo();

                    // The null check keeps the default 0. Convert.ToInt64 accepts the boxed
                    // unsigned types WMI uses for raw counters, but a UInt64 above long.MaxValue
                    // throws OverflowException.
                    if (session["HandleCount"] != null)
                        data.HandleCount = Convert.ToInt64(session["HandleCount"]);

                    if (session["InputAsyncFrameError"] != null)
                        data.InputAsyncFrameError = Convert.ToInt64(session["InputAsyncFrameError"]);

                    if (session["InputAsyncOverflow"] != null)
                        data.InputAsyncOverflow = Convert.ToInt64(session["InputAsyncOverflow"]);

                    if (session["InputAsyncOverrun"] != null)
                        data.InputAsyncOverrun = Convert.ToInt64(session["InputAsyncOverrun"]);

                    if (session["InputAsyncParityError"] != null)
                        data.InputAsyncParityError = Convert.ToInt64(session["InputAsyncParityError"]);

                    if (session["InputBytes"] != null)
                        data.InputBytes = Convert.ToInt64(session["InputBytes"]);

                    if (session["InputCompressedBytes"] != null)
                        data.InputCompressedBytes = Convert.ToInt64(session["InputCompressedBytes"]);

                    if (session["InputCompressFlushes"] != null)
                        data.InputCompressFlushes = Convert.ToInt64(session["InputCompressFlushes"]);

                    // Ratio counters are stored as the raw number WMI reports; no division by a
                    // base counter happens here.
                    if (session["InputCompressionRatio"] != null)
                        data.InputCompressionRatio = Convert.ToInt64(session["InputCompressionRatio"]);

                    if (session["InputErrors"] != null)
                        data.InputErrors = Convert.ToInt64(session["InputErrors"]);

                    if (session["InputTimeouts"] != null)
                        data.InputTimeouts = Convert.ToInt64(session["InputTimeouts"]);

                    if (session["InputTransportErrors"] != null)
                        data.InputTransportErrors = Convert.ToInt64(session["InputTransportErrors"]);

                    if (session["InputWaitForOutBuf"] != null)
                        data.InputWaitForOutBuf = Convert.ToInt64(session["InputWaitForOutBuf"]);

                    if (session["InputWdBytes"] != null)
                        data.InputWdBytes = Convert.ToInt64(session["InputWdBytes"]);

                    if (session["InputWdFrames"] != null)
                        data.InputWdFrames = Convert.ToInt64(session["InputWdFrames"]);

                    // ToString keeps the name exactly as WMI reports it, and this is the key
                    // SessionPerformanceInfoCollection filters on.
                    if (session["Name"] != null)
                        data.Name = session["Name"].ToString();

                    if (session["OutputAsyncFrameError"] != null)
                        data.OutputAsyncFrameError = Convert.ToInt64(session["OutputAsyncFrameError"]);

                    if (session["OutputAsyncOverflow"] != null)
                        data.OutputAsyncOverflow = Convert.ToInt64(session["OutputAsyncOverflow"]);

                    if (session["OutputAsyncOverrun"] != null)
                        data.OutputAsyncOverrun = Convert.ToInt64(session["OutputAsyncOverrun"]);

                    if (session["OutputAsyncParityError"] != null)
                        data.OutputAsyncParityError = Convert.ToInt64(session["OutputAsyncParityError"]);

                    if (session["OutputBytes"] != null)
                        data.OutputBytes = Convert.ToInt64(session["OutputBytes"]);

                    if (session["OutputCompressedBytes"] != null)
                        data.OutputCompressedBytes = Convert.ToInt64(session["OutputCompressedBytes"]);

                    if (session["OutputCompressFlushes"] != null)
                        data.OutputCompressFlushes = Convert.ToInt64(session["OutputCompressFlushes"]);

                    if (session["OutputCompressionRatio"] != null)
                        data.OutputCompressionRatio = Convert.ToInt64(session["OutputCompressionRatio"]);

                    if (session["OutputErrors"] != null)
                        data.OutputErrors = Convert.ToInt64(session["OutputErrors"]);

                    if (session["OutputFrames"] != null)
                        data.OutputFrames = Convert.ToInt64(session["OutputFrames"]);

                    if (session["OutputTimeouts"] != null)
                        data.OutputTimeouts = Convert.ToInt64(session["OutputTimeouts"]);

                    if (session["OutputTransportErrors"] != null)
                        data.OutputTransportErrors = Convert.ToInt64(session["OutputTransportErrors"]);

                    if (session["OutputWaitForOutBuf"] != null)
                        data.OutputWaitForOutBuf = Convert.ToInt64(session["OutputWaitForOutBuf"]);
     
                    if (session["OutputWdBytes"] != null)
                        data.OutputWdBytes = Convert.ToInt64(session["OutputWdBytes"]);

                    if (session["OutputWdFrames"] != null)
                        data.OutputWdFrames = Convert.ToInt64(session["OutputWdFrames"]);

                    // Stored as a raw count, not a per-second rate; a rate needs two samples and
                    // their timestamps.
                    if (session["PageFaultsPerSec"] != null)
                        data.PageFaultsPerSec = Convert.ToInt64(session["PageFaultsPerSec"]);

                    if (session["PageFileBytes"] != null)
                        data.PageFileBytes = Convert.ToInt64(session["PageFileBytes"]);

                    if (session["PageFileBytesPeak"] != null)
                        data.PageFileBytesPeak = Convert.ToInt64(session["PageFileBytesPeak"]);

                    // The percent counters are raw time readings as well, not values already
                    // scaled to 0 to 100.
                    if (session["PercentPrivilegedTime"] != null)
                        data.PercentPrivilegedTime = Convert.ToInt64(session["PercentPrivilegedTime"]);

                    if (session["PercentProcessorTime"] != null)
                        data.PercentProcessorTime = Convert.ToInt64(session["PercentProcessorTime"]);

                    if (session["PercentUserTime"] != null)
                        data.PercentUserTime = Convert.ToInt64(session["PercentUserTime"]);

                    if (session["PoolNonpagedBytes"] != null)
                        data.PoolNonpagedBytes = Convert.ToInt64(session["PoolNonpagedBytes"]);

                    if (session["PoolPagedBytes"] != null)
                        data.PoolPagedBytes = Convert.ToInt64(session["PoolPagedBytes"]);

                    if (session["PrivateBytes"] != null)
                        data.PrivateBytes = Convert.ToInt64(session["PrivateBytes"]);

                    if (session["ProtocolBitmapCacheHitRatio"] != null)
                        data.ProtocolBitmapCacheHitRatio = Convert.ToInt64(session["ProtocolBitmapCacheHitRatio"]);

                    if (session["ProtocolBitmapCacheHits"] != null)
                        data.ProtocolBitmapCacheHits = Convert.ToInt64(session["ProtocolBitmapCacheHits"]);

                    if (session["ProtocolBrushCacheHitRatio"] != null)
                        data.ProtocolBrushCacheHitRatio = Convert.ToInt64(session["ProtocolBrushCacheHitRatio"]);

                    if (session["ProtocolBrushCacheHits"] != null)
                        data.ProtocolBrushCacheHits = Convert.ToInt64(session["ProtocolBrushCacheHits"]);

                    if (session["ProtocolBrushCacheReads"] != null)
                        data.ProtocolBrushCacheReads = Convert.ToInt64(session["ProtocolBrushCacheReads"]);

                    if (session["ProtocolGlyphCacheHitRatio"] != null)
                        data.ProtocolGlyphCacheHitRatio = Convert.ToInt64(session["ProtocolGlyphCacheHitRatio"]);

                    if (session["ProtocolGlyphCacheHits"] != null)
                        data.ProtocolGlyphCacheHits = Convert.ToInt64(session["ProtocolGlyphCacheHits"]);

                    if (session["ProtocolGlyphCacheReads"] != null)
                        data.ProtocolGlyphCacheReads = Convert.ToInt64(session["ProtocolGlyphCacheReads"]);

                    if (session["ProtocolSaveScreenBitmapCacheHitRatio"] != null)
                        data.ProtocolSaveScreenBitmapCacheHitRatio = Convert.ToInt64(session["ProtocolSaveScreenBitmapCacheHitRatio"]);

                    if (session["ProtocolSaveScreenBitmapCacheHits"] != null)
                        data.ProtocolSaveScreenBitmapCacheHits = Convert.ToInt64(session["ProtocolSaveScreenBitmapCacheHits"]);

                    if (session["ProtocolSaveScreenBitmapCacheReads"] != null)
                        data.ProtocolSaveScreenBitmapCacheReads = Convert.ToInt64(session["ProtocolSaveScreenBitmapCacheReads"]);

                    if (session["ThreadCount"] != null)
                        data.ThreadCount = Convert.ToInt64(session["ThreadCount"]);

                    if (session["TotalAsyncFrameError"] != null)
                        data.TotalAsyncFrameError = Convert.ToInt64(session["TotalAsyncFrameError"]);

                    if (session["TotalAsyncOverflow"] != null)
                        data.TotalAsyncOverflow = Convert.ToInt64(session["TotalAsyncOverflow"]);

                    if (session["TotalAsyncOverrun"] != null)
                        data.TotalAsyncOverrun = Convert.ToInt64(session["TotalAsyncOverrun"]);

                    if (session["TotalAsyncParityError"] != null)
                        data.TotalAsyncParityError = Convert.ToInt64(session["TotalAsyncParityError"]);

                    // Total counters are copied as separate WMI readings; nothing here checks them
                    // against the Input and Output fields.
                    if (session["TotalBytes"] != null)
                        data.TotalBytes = Convert.ToInt64(session["TotalBytes"]);

                    if (session["TotalCompressedBytes"] != null)
                        data.TotalCompressedBytes = Convert.ToInt64(session["TotalCompressedBytes"]);

                    if (session["TotalCompressFlushes"] != null)
                        data.TotalCompressFlushes = Convert.ToInt64(session["TotalCompressFlushes"]);

                    if (session["TotalCompressionRatio"] != null)
                        data.TotalCompressionRatio = Convert.ToInt64(session["TotalCompressionRatio"]);

                    if (session["TotalErrors"] != null)
                        data.TotalErrors = Convert.ToInt64(session["TotalErrors"]);

                    if (session["TotalFrames"] != null)
                        data.TotalFrames = Convert.ToInt64(session["TotalFrames"]);

                    if (session["TotalProtocolCacheHitRatio"] != null)
                        data.TotalProtocolCacheHitRatio = Convert.ToInt64(session["TotalProtocolCacheHitRatio"]);

                    if (session["TotalProtocolCacheHits"] != null)
                        data.TotalProtocolCacheHits = Convert.ToInt64(session["TotalProtocolCacheHits"]);

                    if (session["TotalProtocolCacheReads"] != null)
                        data.TotalProtocolCacheReads = Convert.ToInt64(session["TotalProtocolCacheReads"]);

                    if (session["TotalTimeouts"] != null)
                        data.TotalTimeouts = Convert.ToInt64(session["TotalTimeouts"]);

                    if (session["TotalTransportErrors"] != null)
                        data.TotalTransportErrors = Convert.ToInt64(session["TotalTransportErrors"]);

                    if (session["TotalWaitForOutBuf"] != null)
                        data.TotalWaitForOutBuf = Convert.ToInt64(session["TotalWaitForOutBuf"]);

                    if (session["TotalWdBytes"] != null)
                        data.TotalWdBytes = Convert.ToInt64(session["TotalWdBytes"]);

                    if (session["TotalWdFrames"] != null)
                        data.TotalWdFrames = Convert.ToInt64(session["TotalWdFrames"]);

                    if (session["VirtualBytes"] != null)
                        data.VirtualBytes = Convert.ToInt64(session["VirtualBytes"]);

                    if (session["VirtualBytesPeak"] != null)
                        data.VirtualBytesPeak = Convert.ToInt64(session["VirtualBytesPeak"]);

                    if (session["WorkingSet"] != null)
                        data.WorkingSet = Convert.ToInt64(session["WorkingSet"]);

                    if (session["WorkingSetPeak"] != null)
                        data.WorkingSetPeak = Convert.ToInt64(session["WorkingSetPeak"]);

                    // Converted to ulong rather than long, so a timestamp above long.MaxValue is
                    // stored instead of overflowing.
                    if (session["TimestampSys100Ns"] != null)
                        data.TimestampSys100Ns = Convert.ToUInt64(session["TimestampSys100Ns"]);

                    // Added only after every property is copied, so an exception partway through
                    // an instance drops that whole instance.
                    result.Add(data);
                }
            }
            catch 
            {
            }

            // After a swallowed exception, instances enumerated earlier are still returned and
            // later ones are lost, with no signal to the caller.
            return result;
        }
    }
}
