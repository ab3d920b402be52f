/*
 * Collects Remote Desktop session data for a machine from two sources: a Cassia connection to the
 * machine's terminal server that lists its sessions, and a WMI searcher built by the caller that
 * returns per-session performance counters. Each method builds a fresh list, adds one record per
 * source object and returns it. Neither method keeps state between calls, so they can be called in
 * any order. Both swallow every exception, so a failure part way through returns the records
 * collected so far, and a failure before the first record returns an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Principal;
using Cassia;


namespace Prisarex.AstronomyV2.WMI.Sessions
{
    /// <summary>
    /// Holds only static methods; nothing is stored on an instance.
    /// </summary>
    public class SessionsOperation
    {
        /// <summary>
        /// Lists the sessions on the machine named by machine and copies the Cassia session fields
        /// into SessionInfo records. It keeps only sessions that have a connect time or whose
        /// window station is named rdp-tcp in any letter case.
        /// </summary>
        public static List<SessionInfo> GetSessions(ManagementScope managementScope, string machine)
        {
            // Created before the try so that the catch path still returns a list, which is never
            // null.
            List<SessionInfo> sessions = new List<SessionInfo>();
            try
            {
                // A new manager is created on every call and nothing is cached, so each call opens
                // and closes its own server connection.
                TerminalServicesManager managerTS = new TerminalServicesManager();
                // The using block disposes the server even when opening, listing or copying a
                // session throws, before the outer catch swallows the exception.
                using (ITerminalServer server = managerTS.GetRemoteServer(machine))
                {
                    // The server is opened before any session is read.
                    server.Open();
                    System.Collections.Generic.IList<ITerminalServicesSession> listessions = server.GetSessions();
                    // A null list is handled like an empty one, and the method then returns an
                    // empty list.
                    if (listessions != null)
                    {
                        foreach (ITerminalServicesSession session in listessions)
                        {
                            // system sessions || non-RDP sessions, not include
                            if (session.ConnectTime == null && session.WindowStationName.ToLower() != "rdp-tcp")
                            {
                                // Examples: a session with no connect time on station "Console" is
                                // skipped. One with no connect time on "RDP-Tcp" is kept, because
                                // the name is lowered before the compare. Any session that has a
                                // connect time is kept whatever its station. If ConnectTime is
                                // null and WindowStationName is also null, ToLower throws, and the
                                // outer catch ends the whole loop with the sessions added so far.
                                continue;
                            }
                            // ConnectionState is stored as the name of its enum member, not as a
                            // number. The other initializer fields are copied unchanged.
                            SessionInfo si = new SessionInfo()
                            {
                                ClientName = session.ClientName,
                                ConnectionState = session.ConnectionState.ToString(),
                                ConnectTime = session.ConnectTime,
                                DomainName = session.DomainName,
                                IdleTime = session.IdleTime,
                                LastInputTime = session.LastInputTime,
                                SessionId = session.SessionId,
                            };
                            // UserAccount is converted to text only when present, so a session
                            // without an account leaves SessionInfo.UserAccount unset.
                            if (session.UserAccount != null)
                            {
                                si.UserAccount = session.UserAccount.ToString();
                            }
                            // UserName and WindowStationName are copied as they are, null
                            // included.
                            si.UserName = session.UserName;
                            si.WindowStationName = session.WindowStationName;

                            // Kept sessions are added in the order the server listed them.
                            sessions.Add(si);
                        }

                    }
                    // Close runs only on the success path. If anything above throws, the using
                    // block's disposal releases the server instead.
                    server.Close();
                    server.Dispose();
                }
            }
            catch
            {
            }
            // An empty list here means either that no session passed the filter or that something
            // failed before the first one was added.
            return sessions;
        }

        /// <summary>
        /// Turns each object the searcher returns into one SessionPerformanceInfo, copying the
        /// named counters one at a time. The searcher's query decides which objects and properties
        /// come back. Every property read below must be present in those results, because the
        /// ManagementBaseObject indexer throws for a name that is not there, and the catch then
        /// ends the loop with the records built so far.
        /// </summary>
        public static List<SessionPerformanceInfo> GetSessionPerformance(ManagementObjectSearcher searcher)
        {
            List<SessionPerformanceInfo> result = new List<SessionPerformanceInfo>();
            try
            {
                // searcher.Get() runs the query on each call, so repeated calls with the same
                // searcher return fresh counter values.
                foreach (ManagementBaseObject wmiObject in searcher.Get())
                {
                    // A new record is created for each WMI object, so no value carries over from
                    // one object to the next.
                    SessionPerformanceInfo res = new SessionPerformanceInfo();
                    // Each property is copied only when it is non-null, so a counter that WMI
                    // returns as null leaves the record's field unset instead of writing zero.
                    if (wmiObject["HandleCount"] != null)
                    {
                        // Convert.ToInt64 widens smaller integer types. An unsigned 64-bit value
                        // above Int64.MaxValue throws OverflowException, which ends collection
                        // with the records built so far.
                        res.HandleCount = Convert.ToInt64(wmiObject["HandleCount"]);
                    }
                    if (wmiObject["InputAsyncFrameError"] != null)
                    {
                        res.InputAsyncFrameError = Convert.ToInt64(wmiObject["InputAsyncFrameError"]);
                    }
                    if (wmiObject["InputAsyncOverflow"] != null)
                    {
                        res.InputAsyncOverflow = Convert.ToInt64(wmiObject["InputAsyncOverflow"]);
                    }
                    if (wmiObject["InputAsyncOverrun"] != null)
                    {
                        res.InputAsyncOverrun = Convert.ToInt64(wmiObject["InputAsyncOverrun"]);
                    }
                    if (wmiObject["InputAsyncParityError"] != null)
                    {
                        res.InputAsyncParityError = Convert.ToInt64(wmiObject["InputAsyncParityError"]);
                    }
                    if (wmiObject["InputBytes"] != null)
                    {
                        res.InputBytes = Convert.ToInt64(wmiObject["InputBytes"]);
                    }
                    if (wmiObject["InputCompressedBytes"] != null)
                    {
                        res.InputCompressedBytes = Convert.ToInt64(wmiObject["InputCompressedBytes"]);
                    }
                    if (wmiObject["InputCompressFlushes"] != null)
                    {
                        res.InputCompressFlushes = Convert.ToInt64(wmiObject["InputCompressFlushes"]);
                    }
                    if (wmiObject["InputCompressionRatio"] != null)
                    {
                        // Ratio values also go through Convert.ToInt64, so any fractional part is
                        // rounded to the nearest whole number, with halves going to the even
                        // neighbour: 2.5 becomes 2 and 3.5 becomes 4.
                        res.InputCompressionRatio = Convert.ToInt64(wmiObject["InputCompressionRatio"]);
                    }
                    if (wmiObject["InputErrors"] != null)
                    {
                        res.InputErrors = Convert.ToInt64(wmiObject["InputErrors"]);
                    }
                    if (wmiObject["InputTimeouts"] != null)
                    {
                        res.InputTimeouts = Convert.ToInt64(wmiObject["InputTimeouts"]);
                    }
                    if (wmiObject["InputTransportErrors"] != null)
                    {
                        res.InputTransportErrors = Convert.ToInt64(wmiObject["InputTransportErrors"]);
                    }
                    if (wmiObject["InputWaitForOutBuf"] != null)
                    {
                        res.InputWaitForOutBuf = Convert.ToInt64(wmiObject["InputWaitForOutBuf"]);
                    }
                    if (wmiObject["InputWdBytes"] != null)
                    {
                        res.InputWdBytes = Convert.ToInt64(wmiObject["InputWdBytes"]);
                    }
                    if (wmiObject["InputWdFrames"] != null)
                    {
                        res.InputWdFrames = Convert.ToInt64(wmiObject["InputWdFrames"]);
                    }
                    if (wmiObject["Name"] != null)
                    {
                        // Name is the only property kept as text; every other field in the record
                        // is numeric.
                        res.Name = wmiObject["Name"].ToString();
                    }
                    if (wmiObject["OutputAsyncFrameError"] != null)
                    {
                        res.OutputAsyncFrameError = Convert.ToInt64(wmiObject["OutputAsyncFrameError"]);
                    }
                    if (wmiObject["OutputAsyncOverflow"] != null)
                    {
                        res.OutputAsyncOverflow = Convert.ToInt64(wmiObject["OutputAsyncOverflow"]);
                    }
                    if (wmiObject["OutputAsyncOverrun"] != null)
                    {
                        res.OutputAsyncOverrun = Convert.ToInt64(wmiObject["OutputAsyncOverrun"]);
                    }
                    if (wmiObject["OutputAsyncParityError"] != null)
                    {
                        res.OutputAsyncParityError = Convert.ToInt64(wmiObject["OutputAsyncParityError"]);
                    }
                    if (wmiObject["OutputBytes"] != null)
                    {
                        res.OutputBytes = Convert.ToInt64(wmiObject["OutputBytes"]);
                    }
                    if (wmiObject["OutputCompressedBytes"] != null)
                    {
                        res.OutputCompressedBytes = Convert.ToInt64(wmiObject["OutputCompressedBytes"]);
                    }
                    if (wmiObject["OutputCompressFlushes"] != null)
                    {
                        res.OutputCompressFlushes = Convert.ToInt64(wmiObject["OutputCompressFlushes"]);
                    }
                    if (wmiObject["OutputCompressionRatio"] != null)
                    {
                        res.OutputCompressionRatio = Convert.ToInt64(wmiObject["OutputCompressionRatio"]);
                    }
                    if (wmiObject["OutputErrors"] != null)
                    {
                        res.OutputErrors = Convert.ToInt64(wmiObject["OutputErrors"]);
                    }
                    if (wmiObject["OutputFrames"] != null)
                    {
                        res.OutputFrames = Convert.ToInt64(wmiObject["OutputFrames"]);
                    }
                    if (wmiObject["OutputTimeouts"] != null)
                    {
                        res.OutputTimeouts = Convert.ToInt64(wmiObject["OutputTimeouts"]);
                    }
                    if (wmiObject["OutputTransportErrors"] != null)
                    {
                        res.OutputTransportErrors = Convert.ToInt64(wmiObject["OutputTransportErrors"]);
                    }
                    if (wmiObject["OutputWaitForOutBuf"] != null)
                    {
                        res.OutputWaitForOutBuf = Convert.ToInt64(wmiObject["OutputWaitForOutBuf"]);
                    }
                    if (wmiObject["OutputWdBytes"] != null)
                    {
                        res.OutputWdBytes = Convert.ToInt64(wmiObject["OutputWdBytes"]);
                    }
                    if (wmiObject["OutputWdFrames"] != null)
                    {
                        res.OutputWdFrames = Convert.ToInt64(wmiObject["OutputWdFrames"]);
                    }
                    if (wmiObject["PageFaultsPerSec"] != null)
                    {
                        res.PageFaultsPerSec = Convert.ToInt64(wmiObject["PageFaultsPerSec"]);
                    }
                    if (wmiObject["PageFileBytes"] != null)
                    {
                        res.PageFileBytes = Convert.ToInt64(wmiObject["PageFileBytes"]);
                    }
                    if (wmiObject["PageFileBytesPeak"] != null)
                    {
                        res.PageFileBytesPeak = Convert.ToInt64(wmiObject["PageFileBytesPeak"]);
                    }
                    if (wmiObject["PercentPrivilegedTime"] != null)
                    {
                        // Percent counters are stored as the raw integer WMI returns, with no
                        // scaling applied here.
                        res.PercentPrivilegedTime = Convert.ToInt64(wmiObject["PercentPrivilegedTime"]);
                    }
                    if (wmiObject["PercentProcessorTime"] != null)
                    {
                        res.PercentProcessorTime = Convert.ToInt64(wmiObject["PercentProcessorTime"]);
                    }
                    if (wmiObject["PercentUserTime"] != null)
                    {
                        res.PercentUserTime = Convert.ToInt64(wmiObject["PercentUserTime"]);
                    }
                    if (wmiObject["PoolNonpagedBytes"] != null)
                    {
                        res.PoolNonpagedBytes = Convert.ToInt64(wmiObject["PoolNonpagedBytes"]);
                    }
                    if (wmiObject["PoolPagedBytes"] != null)
                    {
                        res.PoolPagedBytes = Convert.ToInt64(wmiObject["PoolPagedBytes"]);
                    }
                    if (wmiObject["PrivateBytes"] != null)
                    {
                        res.PrivateBytes = Convert.ToInt64(wmiObject["PrivateBytes"]);
                    }
                    if (wmiObject["ProtocolBitmapCacheHitRatio"] != null)
                    {
                        res.ProtocolBitmapCacheHitRatio = Convert.ToInt64(wmiObject["ProtocolBitmapCacheHitRatio"]);
                    }
                    if (wmiObject["ProtocolBitmapCacheHits"] != null)
                    {
                        res.ProtocolBitmapCacheHits = Convert.ToInt64(wmiObject["ProtocolBitmapCacheHits"]);
                    }
                    if (wmiObject["ProtocolBrushCacheHitRatio"] != null)
                    {
                        res.ProtocolBrushCacheHitRatio = Convert.ToInt64(wmiObject["ProtocolBrushCacheHitRatio"]);
                    }
                    if (wmiObject["ProtocolBrushCacheHits"] != null)
                    {
                        res.ProtocolBrushCacheHits = Convert.ToInt64(wmiObject["ProtocolBrushCacheHits"]);
                    }
                    if (wmiObject["ProtocolBrushCacheReads"] != null)
                    {
                        res.ProtocolBrushCacheReads = Convert.ToInt64(wmiObject["ProtocolBrushCacheReads"]);
                    }
                    if (wmiObject["ProtocolGlyphCacheHitRatio"] != null)
                    {
                        res.ProtocolGlyphCacheHitRatio = Convert.ToInt64(wmiObject["ProtocolGlyphCacheHitRatio"]);
                    }
                    if (wmiObject["ProtocolGlyphCacheHits"] != null)
                    {
                        res.ProtocolGlyphCacheHits = Convert.ToInt64(wmiObject["ProtocolGlyphCacheHits"]);
                    }
                    if (wmiObject["ProtocolGlyphCacheReads"] != null)
                    {
                        res.ProtocolGlyphCacheReads = Convert.ToInt64(wmiObject["ProtocolGlyphCacheReads"]);
                    }
                    if (wmiObject["ProtocolSaveScreenBitmapCacheHitRatio"] != null)
                    {
                        res.ProtocolSaveScreenBitmapCacheHitRatio = Convert.ToInt64(wmiObject["ProtocolSaveScreenBitmapCacheHitRatio"]);
                    }
                    if (wmiObject["ProtocolSaveScreenBitmapCacheHits"] != null)
                    {
                        res.ProtocolSaveScreenBitmapCacheHits = Convert.ToInt64(wmiObject["ProtocolSaveScreenBitmapCacheHits"]);
                    }
                    if (wmiObject["ProtocolSaveScreenBitmapCacheReads"] != null)
                    {
                        res.ProtocolSaveScreenBitmapCacheReads = Convert.ToInt64(wmiObject["ProtocolSaveScreenBitmapCacheReads"]);
                    }
                    if (wmiObject["ThreadCount"] != null)
                    {
                        res.ThreadCount = Convert.ToInt64(wmiObject["ThreadCount"]);
                    }
                    // Total counters are read from WMI as given, not summed from the Input and
                    // Output values above.
                    if(wmiObject["TotalAsyncFrameError"] != null)
                    {
                        res.TotalAsyncFrameError = Convert.ToInt64(wmiObject["TotalAsyncFrameError"]);
                    }
                    if (wmiObject["TotalAsyncOverflow"] != null)
                    {
                        res.TotalAsyncOverflow = Convert.ToInt64(wmiObject["TotalAsyncOverflow"]);
                    }
                    if (wmiObject["TotalAsyncOverrun"] != null)
                    {
                        res.TotalAsyncOverrun = Convert.ToInt64(wmiObject["TotalAsyncOverrun"]);
                    }
                    if (wmiObject["TotalAsyncParityError"] != null)
                    {
                        res.TotalAsyncParityError = Convert.ToInt64(wmiObject["TotalAsyncParityError"]);
                    }
                    if (wmiObject["TotalBytes"] != null)
                    {
                        res.TotalBytes = Convert.ToInt64(wmiObject["TotalBytes"]);
                    }
                    if (wmiObject["TotalCompressedBytes"] != null)
                    {
                        res.TotalCompressedBytes = Convert.ToInt64(wmiObject["TotalCompressedBytes"]);
                    }
                    if (wmiObject["TotalCompressFlushes"] != null)
                    {
                        res.TotalCompressFlushes = Convert.ToInt64(wmiObject["TotalCompressFlushes"]);
                    }
                    if (wmiObject["TotalCompressionRatio"] != null)
                    {
                        res.TotalCompressionRatio = Convert.ToInt64(wmiObject["TotalCompressionRatio"]);
                    }
                    if (wmiObject["TotalErrors"] != null)
	                {
                        res.TotalErrors = Convert.ToInt64(wmiObject["TotalErrors"]);
	                }
                    if (wmiObject["TotalFrames"] != null)
                    {
                        res.TotalFrames = Convert.ToInt64(wmiObject["TotalFrames"]);
                    }
                    if (wmiObject["TotalProtocolCacheHitRatio"] != null)
                    {
                        res.TotalProtocolCacheHitRatio = Convert.ToInt64(wmiObject["TotalProtocolCacheHitRatio"]);
                    }
                    if (wmiObject["TotalProtocolCacheHits"] != null)
                    {
                        res.TotalProtocolCacheHits = Convert.ToInt64(wmiObject["TotalProtocolCacheHits"]);
                    }
                    if (wmiObject["TotalProtocolCacheReads"] != null)
                    {
                        res.TotalProtocolCacheReads = Convert.ToInt64(wmiObject["TotalProtocolCacheReads"]);
                    }
                    if (wmiObject["TotalTimeouts"] != null)
                    {
                        res.TotalTimeouts = Convert.ToInt64(wmiObject["TotalTimeouts"]);
                    }
                    if (wmiObject["TotalProtocolCacheHitRatio"] != null)
                    {
                        res.TotalProtocolCacheHitRatio = Convert.ToInt64(wmiObject["TotalProtocolCacheHitRatio"]);
                    }
                    if (wmiObject["TotalTransportErrors"] != null)
                    {
                        res.TotalTransportErrors = Convert.ToInt64(wmiObject["TotalTransportErrors"]);
                    }
                    if (wmiObject["TotalWaitForOutBuf"] != null)
                    {
                        res.TotalWaitForOutBuf = Convert.ToInt64(wmiObject["TotalWaitForOutBuf"]);
                    }
                    if (wmiObject["TotalWdBytes"] != null)
                    {
                        res.TotalWdBytes = Convert.ToInt64(wmiObject["TotalWdBytes"]);
                    }
                    if (wmiObject["TotalWdFrames"] != null)
                    {
                        res.TotalWdFrames = Convert.ToInt64(wmiObject["TotalWdFrames"]);
                    }
                    if (wmiObject["VirtualBytes"] != null)
                    {
                        res.VirtualBytes = Convert.ToInt64(wmiObject["VirtualBytes"]);
                    }
                    if (wmiObject["VirtualBytesPeak"] != null)
                    {
                        res.VirtualBytesPeak = Convert.ToInt64(wmiObject["VirtualBytesPeak"]);
                    }
                    if (wmiObject["WorkingSet"] != null)
                    {
                        res.WorkingSet = Convert.ToInt64(wmiObject["WorkingSet"]);
                    }
                    if (wmiObject["WorkingSetPeak"] != null)
                    {
                        res.WorkingSetPeak = Convert.ToInt64(wmiObject["WorkingSetPeak"]);
                    }
                    if (wmiObject["Timestamp_Sys100NS"] != null)
                    {
                        // Only the timestamp goes through Convert.ToUInt64 into an unsigned field,
                        // so it accepts the full unsigned 64-bit range that the Int64 fields above
                        // cannot hold.
                        res.TimestampSys100Ns = Convert.ToUInt64(wmiObject["Timestamp_Sys100NS"]);
                    }
                    // Every returned object yields a record, even one whose properties were all
                    // null.
                    result.Add(res);
                }
            }
            catch
            {
            }
            // Records keep the order in which the searcher returned the objects.
            return result;
        }
    }
}
