/*
 * Turns WMI query results into plain process and thread records, and wraps WMI process methods for
 * owner lookup, priority change, debugger attach, launch and termination. The three readers walk
 * whatever ManagementObjectSearcher the caller built and create one record per returned object.
 * They copy a property only when its config flag is set (thread rows skip the flag check) and the
 * WMI value is not null, and they parse numbers from the value's ToString text. The action methods
 * build their own "SELECT * FROM Win32_Process" query from a process id and act on each match.
 * Exceptions are swallowed nearly everywhere, so callers see empty lists, empty strings or no
 * effect rather than errors.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    /// <summary>
    /// Holds no state; each call works only on the searcher or scope it is given, so calls share no
    /// data and need no particular order.
    /// </summary>
    public static class ProcessOperation
    {
        /// <summary>
        /// Process Data
        /// </summary>
        /// <param name="searcher"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public static List<ProcessDataInfo> GetProcessData(ManagementObjectSearcher searcher, ProcessDataConfig config)
        {
            // A row is added only after all of its fields are copied, so an exception partway
            // through an object drops that object and every later one, while earlier rows are
            // still returned. An empty result set gives an empty list, never null.
            var processData = new List<ProcessDataInfo>();

            // A null searcher throws inside this try and yields an empty list. A null config does
            // the same as soon as one object is returned.
            try
            {
                foreach (ManagementObject wmi in searcher.Get())
                {
                    var data = new ProcessDataInfo();

                    // The flag is tested first, so a disabled field never reads the WMI property
                    // at all.
                    if (config.CommandLine && wmi["CommandLine"] != null)
                        data.CommandLine = wmi["CommandLine"].ToString();

                    if (config.Description && wmi["Description"] != null)
                        data.Description = wmi["Description"].ToString();

                    if (config.ExecutablePath && wmi["ExecutablePath"] != null)
                        data.ExecutablePath = wmi["ExecutablePath"].ToString();

                    if (config.Handle && wmi["Handle"] != null)
                        data.Handle = wmi["Handle"].ToString();

                    if (config.KernelModeTime && wmi["KernelModeTime"] != null)
                    {
                        // The TryParse result is not checked. When the text is not a valid long, v
                        // comes back as 0 and 0 is stored, the same value as a field that was
                        // never read.
                        long.TryParse(wmi["KernelModeTime"].ToString(), out var v);
                        data.KernelModeTime = v;
                    }

                    if (config.MaximumWorkingSetSize && wmi["MaximumWorkingSetSize"] != null)
                    {
                        // int.TryParse gives 0 for text outside int range. For example, a value of
                        // 3000000000 stores 0 rather than wrapping around.
                        int.TryParse(wmi["MaximumWorkingSetSize"].ToString(), out var v);
                        data.MaximumWorkingSetSize = v;
                    }

                    if (config.MinimumWorkingSetSize && wmi["MinimumWorkingSetSize"] != null)
                    {
                        int.TryParse(wmi["MinimumWorkingSetSize"].ToString(), out var v);
                        data.MinimumWorkingSetSize = v;
                    }

                    if (config.Name && wmi["Name"] != null)
                        data.Name = wmi["Name"].ToString();

                    if (config.OtherOperationCount && wmi["OtherOperationCount"] != null)
                    {
                        long.TryParse(wmi["OtherOperationCount"].ToString(), out var v);
                        data.OtherOperationCount = v;
                    }

                    if (config.OtherTransferCount && wmi["OtherTransferCount"] != null)
                    {
                        long.TryParse(wmi["OtherTransferCount"].ToString(), out var v);
                        data.OtherTransferCount = v;
                    }

                    if (config.PageFaults && wmi["PageFaults"] != null)
                    {
                        int.TryParse(wmi["PageFaults"].ToString(), out var v);
                        data.PageFaults = v;
                    }

                    if (config.ParentProcessId && wmi["ParentProcessId"] != null)
                    {
                        int.TryParse(wmi["ParentProcessId"].ToString(), out var v);
                        data.ParentProcessId = v;
                    }

                    if (config.ProcessId && wmi["ProcessId"] != null)
                    {
                        int.TryParse(wmi["ProcessId"].ToString(), out var v);
                        data.ProcessId = v;
                    }

                    if (config.QuotaNonPagedPoolUsage && wmi["QuotaNonPagedPoolUsage"] != null)
                    {
                        int.TryParse(wmi["QuotaNonPagedPoolUsage"].ToString(), out var v);
                        data.QuotaNonPagedPoolUsage = v;
                    }

                    if (config.QuotaPeakNonPagedPoolUsage && wmi["QuotaPeakNonPagedPoolUsage"] != null)
                    {
                        int.TryParse(wmi["QuotaPeakNonPagedPoolUsage"].ToString(), out var v);
                        data.QuotaPeakNonPagedPoolUsage = v;
                    }

                    if (config.QuotaPagedPoolUsage && wmi["QuotaPagedPoolUsage"] != null)
                    {
                        int.TryParse(wmi["QuotaPagedPoolUsage"].ToString(), out var v);
                        data.QuotaPagedPoolUsage = v;
                    }

                    if (config.QuotaPeakPagedPoolUsage && wmi["QuotaPeakPagedPoolUsage"] != null)
                    {
                        int.TryParse(wmi["QuotaPeakPagedPoolUsage"].ToString(), out var v);
                        data.QuotaPeakPagedPoolUsage = v;
                    }

                    if (config.ReadOperationCount && wmi["ReadOperationCount"] != null)
                    {
                        long.TryParse(wmi["ReadOperationCount"].ToString(), out var v);
                        data.ReadOperationCount = v;
                    }

                    if (config.ReadTransferCount && wmi["ReadTransferCount"] != null)
                    {
                        long.TryParse(wmi["ReadTransferCount"].ToString(), out var v);
                        data.ReadTransferCount = v;
                    }

                    if (config.UserModeTime && wmi["UserModeTime"] != null)
                    {
                        long.TryParse(wmi["UserModeTime"].ToString(), out var v);
                        data.UserModeTime = v;
                    }

                    if (config.WriteOperationCount && wmi["WriteOperationCount"] != null)
                    {
                        long.TryParse(wmi["WriteOperationCount"].ToString(), out var v);
                        data.WriteOperationCount = v;
                    }

                    if (config.WriteTransferCount && wmi["WriteTransferCount"] != null)
                    {
                        long.TryParse(wmi["WriteTransferCount"].ToString(), out var v);
                        data.WriteTransferCount = v;
                    }

                    // Every enumerated object yields a row even when all flags are off, so the
                    // list length equals the number of objects read before any exception.
                    processData.Add(data);
                }
            }
            catch
            {
                //Swallow
            }

            return processData;
        }

        /// <summary>
        /// Process Perf Data
        /// </summary>
        /// <param name="searcher"></param>
        /// <param name="config"></param>
        /// <param name="winver"></param>
        /// <returns></returns>
        public static List<ProcessPerfDataInfo> GetProcessPerfData(ManagementObjectSearcher searcher, ProcessPerfDataConfig config, double winver)
        {
            // Uses the same flag-then-null-check-then-parse pattern as GetProcessData, driven by
            // ProcessPerfDataConfig. winver matters only for WorkingSetPrivate.
            var processData = new List<ProcessPerfDataInfo>();

            try
            {
                foreach (ManagementObject wmi in searcher.Get())
                {
                    var data = new ProcessPerfDataInfo();

                    // Counts parsed as int (handles, page faults, pool bytes, priority, threads)
                    // store 0 when their text is out of int range. Byte and I/O figures are parsed
                    // as long.
                    if (config.HandleCount && wmi["HandleCount"] != null)
                    {
                        int.TryParse(wmi["HandleCount"].ToString(), out var v);
                        data.HandleCount = v;
                    }

                    if (config.IODataBytesPerSec && wmi["IODataBytesPerSec"] != null)
                    {
                        long.TryParse(wmi["IODataBytesPerSec"].ToString(), out var v);
                        data.IODataBytesPerSec = v;
                    }

                    if (config.IODataOperationsPerSec && wmi["IODataOperationsPerSec"] != null)
                    {
                        long.TryParse(wmi["IODataOperationsPerSec"].ToString(), out var v);
                        data.IODataOperationsPerSec = v;
                    }

                    if (config.IOOtherBytesPerSec && wmi["IOOtherBytesPerSec"] != null)
                    {
                        long.TryParse(wmi["IOOtherBytesPerSec"].ToString(), out var v);
                        data.IOOtherBytesPerSec = v;
                    }

                    if (config.IOOtherOperationsPerSec && wmi["IOOtherOperationsPerSec"] != null)
                    {
                        long.TryParse(wmi["IOOtherOperationsPerSec"].ToString(), out var v);
                        data.IOOtherOperationsPerSec = v;
                    }

                    if (config.IOReadBytesPerSec && wmi["IOReadBytesPerSec"] != null)
                    {
                        long.TryParse(wmi["IOReadBytesPerSec"].ToString(), out var v);
                        data.IOReadBytesPerSec = v;
                    }

                    if (config.IOReadOperationsPerSec && wmi["IOReadOperationsPerSec"] != null)
                    {
                        long.TryParse(wmi["IOReadOperationsPerSec"].ToString(), out var v);
                        data.IOReadOperationsPerSec = v;
                    }

                    if (config.IOWriteBytesPerSec && wmi["IOWriteBytesPerSec"] != null)
                    {
                        long.TryParse(wmi["IOWriteBytesPerSec"].ToString(), out var v);
                        data.IOWriteBytesPerSec = v;
                    }

                    if (config.IOWriteOperationsPerSec && wmi["IOWriteOperationsPerSec"] != null)
                    {
                        long.TryParse(wmi["IOWriteOperationsPerSec"].ToString(), out var v);
                        data.IOWriteOperationsPerSec = v;
                    }

                    if (config.PageFaultsPerSec && wmi["PageFaultsPerSec"] != null)
                    {
                        int.TryParse(wmi["PageFaultsPerSec"].ToString(), out var v);
                        data.PageFaultsPerSec = v;
                    }

                    if (config.PageFileBytes && wmi["PageFileBytes"] != null)
                    {
                        long.TryParse(wmi["PageFileBytes"].ToString(), out var v);
                        data.PageFileBytes = v;
                    }

                    if (config.PageFileBytesPeak && wmi["PageFileBytesPeak"] != null)
                    {
                        long.TryParse(wmi["PageFileBytesPeak"].ToString(), out var v);
                        data.PageFileBytesPeak = v;
                    }

                    if (config.PoolNonpagedBytes && wmi["PoolNonpagedBytes"] != null)
                    {
                        int.TryParse(wmi["PoolNonpagedBytes"].ToString(), out var v);
                        data.PoolNonpagedBytes = v;
                    }

                    if (config.PoolPagedBytes && wmi["PoolPagedBytes"] != null)
                    {
                        int.TryParse(wmi["PoolPagedBytes"].ToString(), out var v);
                        data.PoolPagedBytes = v;
                    }

                    if (config.PriorityBase && wmi["PriorityBase"] != null)
                    {
                        int.TryParse(wmi["PriorityBase"].ToString(), out var v);
                        data.PriorityBase = v;
                    }

                    if (config.PrivateBytes && wmi["PrivateBytes"] != null)
                    {
                        int.TryParse(wmi["PrivateBytes"].ToString(), out var v);
                        data.PrivateBytes = v;
                    }

                    if (config.ThreadCount && wmi["ThreadCount"] != null)
                    {
                        int.TryParse(wmi["ThreadCount"].ToString(), out var v);
                        data.ThreadCount = v;
                    }

                    if (config.VirtualBytes && wmi["VirtualBytes"] != null)
                    {
                        long.TryParse(wmi["VirtualBytes"].ToString(), out var v);
                        data.VirtualBytes = v;
                    }

                    if (config.VirtualBytesPeak && wmi["VirtualBytesPeak"] != null)
                    {
                        long.TryParse(wmi["VirtualBytesPeak"].ToString(), out var v);
                        data.VirtualBytesPeak = v;
                    }

                    if (config.WorkingSet && wmi["WorkingSet"] != null)
                    {
                        long.TryParse(wmi["WorkingSet"].ToString(), out var v);
                        data.WorkingSet = v;
                    }

                    if (config.WorkingSetPeak && wmi["WorkingSetPeak"] != null)
                    {
                        long.TryParse(wmi["WorkingSetPeak"].ToString(), out var v);
                        data.WorkingSetPeak = v;
                    }

                    // WorkingSetPrivate is read only when winver is 6 or higher. For lower values
                    // it stays 0 even with the flag set, and the WMI property is never touched.
                    // For example, winver 5.1 skips the field and winver 6.1 reads it.
                    if (config.WorkingSetPrivate && winver >= 6d && wmi["WorkingSetPrivate"] != null)
                    {
                        long.TryParse(wmi["WorkingSetPrivate"].ToString(), out var v);
                        data.WorkingSetPrivate = v;
                    }

                    // IDProcess, Name, the Percent values and the timestamps fill the members
                    // inherited from ProcessInfoBase.
                    if (config.IDProcess && wmi["IDProcess"] != null)
                    {
                        int.TryParse(wmi["IDProcess"].ToString(), out var v);
                        data.IDProcess = v;
                    }

                    if (config.Name && wmi["Name"] != null)
                        data.Name = wmi["Name"].ToString();

                    // The Percent values are stored as the raw number WMI returns. Nothing here
                    // divides them by the timestamps or scales them to a percentage; callers must
                    // do that themselves.
                    if (config.PercentPrivilegedTime && wmi["PercentPrivilegedTime"] != null)
                    {
                        long.TryParse(wmi["PercentPrivilegedTime"].ToString(), out var v);
                        data.PercentPrivilegedTime = v;
                    }

                    if (config.PercentProcessorTime && wmi["PercentProcessorTime"] != null)
                    {
                        long.TryParse(wmi["PercentProcessorTime"].ToString(), out var v);
                        data.PercentProcessorTime = v;
                    }

                    if (config.PercentUserTime && wmi["PercentUserTime"] != null)
                    {
                        long.TryParse(wmi["PercentUserTime"].ToString(), out var v);
                        data.PercentUserTime = v;
                    }

                    if (config.ElapsedTime && wmi["ElapsedTime"] != null)
                    {
                        // ElapsedTime and both timestamps use ulong, so text with a minus sign
                        // parses to 0.
                        ulong.TryParse(wmi["ElapsedTime"].ToString(), out var v);
                        data.ElapsedTime = v;
                    }

                    if (config.Timestamp_Sys100NS && wmi["Timestamp_Sys100NS"] != null)
                    {
                        ulong.TryParse(wmi["Timestamp_Sys100NS"].ToString(), out var v);
                        data.TimestampSys100Ns = v;
                    }

                    if (config.Timestamp_Object && wmi["Timestamp_Object"] != null)
                    {
                        ulong.TryParse(wmi["Timestamp_Object"].ToString(), out var v);
                        data.TimestampObject = v;
                    }

                    processData.Add(data);
                }
            }
            catch
            {
                //Swallow
            }

            return processData;
        }

        /// <summary>
        /// Thread Data
        /// </summary>
        /// <param name="searcher"></param>
        /// <returns></returns>
        public static List<ThreadInfo> GetThreadData(ManagementObjectSearcher searcher)
        {
            // There is no config here: every listed property is copied whenever it is not null,
            // using the same rule that stores 0 when parsing fails.
            var threadData = new List<ThreadInfo>();

            // Any exception ends the enumeration, and the threads gathered so far are returned.
            try
            {
                foreach (ManagementObject wmi in searcher.Get())
                {
                    var data = new ThreadInfo();

                    if (wmi["Caption"] != null)
                        data.Caption = wmi["Caption"].ToString();

                    if (wmi["ContextSwitchesPerSec"] != null)
                    {
                        long.TryParse(wmi["ContextSwitchesPerSec"].ToString(), out var v);
                        data.ContextSwitchesPerSec = v;
                    }

                    if (wmi["IDThread"] != null)
                    {
                        // IDThread is parsed as long, while IDProcess below is parsed as int.
                        long.TryParse(wmi["IDThread"].ToString(), out var v);
                        data.IDThread = v;
                    }

                    if (wmi["PriorityBase"] != null)
                    {
                        int.TryParse(wmi["PriorityBase"].ToString(), out var v);
                        data.PriorityBase = v;
                    }

                    if (wmi["PriorityCurrent"] != null)
                    {
                        int.TryParse(wmi["PriorityCurrent"].ToString(), out var v);
                        data.PriorityCurrent = v;
                    }

                    if (wmi["StartAddress"] != null)
                    {
                        // StartAddress is kept as the decimal number parsed from the value's text.
                        // Text that is not a valid long stores 0.
                        long.TryParse(wmi["StartAddress"].ToString(), out var v);
                        data.StartAddress = v;
                    }

                    if (wmi["ThreadState"] != null)
                    {
                        // ThreadState and ThreadWaitReason keep WMI's numeric codes; no names are
                        // assigned to them here.
                        int.TryParse(wmi["ThreadState"].ToString(), out var v);
                        data.ThreadState = v;
                    }

                    if (wmi["ThreadWaitReason"] != null)
                    {
                        int.TryParse(wmi["ThreadWaitReason"].ToString(), out var v);
                        data.ThreadWaitReason = v;
                    }

                    if (wmi["IDProcess"] != null)
                    {
                        int.TryParse(wmi["IDProcess"].ToString(), out var v);
                        data.IDProcess = v;
                    }

                    if (wmi["Name"] != null)
                        data.Name = wmi["Name"].ToString();


                    if (wmi["Description"] != null)
                        data.Description = wmi["Description"].ToString();

                    if (wmi["PercentPrivilegedTime"] != null)
                    {
                        long.TryParse(wmi["PercentPrivilegedTime"].ToString(), out var v);
                        data.PercentPrivilegedTime = v;
                    }

                    if (wmi["PercentProcessorTime"] != null)
                    {
                        long.TryParse(wmi["PercentProcessorTime"].ToString(), out var v);
                        data.PercentProcessorTime = v;
                    }

                    if (wmi["PercentUserTime"] != null)
                    {
                        long.TryParse(wmi["PercentUserTime"].ToString(), out var v);
                        data.PercentUserTime = v;
                    }

                    if (wmi["ElapsedTime"] != null)
                    {
                        ulong.TryParse(wmi["ElapsedTime"].ToString(), out var v);
                        data.ElapsedTime = v;
                    }

                    if (wmi["Timestamp_Sys100NS"] != null)
                    {
                        ulong.TryParse(wmi["Timestamp_Sys100NS"].ToString(), out var v);
                        data.TimestampSys100Ns = v;
                    }

                    if (wmi["Timestamp_Object"] != null)
                    {
                        ulong.TryParse(wmi["Timestamp_Object"].ToString(), out var v);
                        data.TimestampObject = v;
                    }

                    threadData.Add(data);
                }
            }
            catch
            {
                //Swallow
            }

            return threadData;
        }

        /// <summary>
        /// Returns the process owner
        /// </summary>
        /// <param name="managementScope"></param>
        /// <param name="procId"></param>
        /// <returns></returns>
        public static string GetProcessOwner(ManagementScope managementScope, int procId)
        {
            // Starts empty, so a process id with no matching process returns an empty string.
            var ret = "";
            // procId is an int, so the concatenation can add only digits and possibly a leading
            // minus sign to the WQL text.
            var query = new WqlObjectQuery("SELECT * FROM Win32_Process WHERE ProcessId=" + procId);
            using (var searcher = new ManagementObjectSearcher(managementScope, query))
            using (var wmiCollection = searcher.Get())
            {
                // Exceptions from enumeration or from GetOwner are swallowed, and whatever ret
                // held last is returned.
                try
                {
                    foreach (ManagementObject wmi in wmiCollection)
                    {
                        // InvokeMethod with an object array copies the method's out parameters
                        // back into it in order. For GetOwner, slot 0 receives User and slot 1
                        // receives Domain; only slot 0 is used.
                        var owner = new object[2];
                        wmi.InvokeMethod("GetOwner", owner);
                        // Defaults to SYSTEM whenever GetOwner returned without a user name; a
                        // real name overwrites it. With several matching objects, the last one's
                        // result wins.
                        ret = "SYSTEM";
                        if (owner[0] != null)
                            ret = owner[0].ToString();
                    }
                }
                catch
                {
                    //Swallow
                }
            }

            return ret;
        }

        /// <summary>
        /// Sets the process priority
        /// </summary>
        /// <param name="managementScope"></param>
        /// <param name="id"></param>
        /// <param name="priority"></param>
        public static void SetProcessPriority(ManagementScope managementScope, int id, Enums.SetProcessPriority priority)
        {
            // Same single-id Win32_Process query as GetProcessOwner. Both the searcher and the
            // collection are disposed by the using blocks, even after a swallowed exception.
            var query = new WqlObjectQuery("SELECT * FROM Win32_Process WHERE ProcessId=" + id);
            using (var searcher = new ManagementObjectSearcher(managementScope, query))
            using (var wmiCollection = searcher.Get())
            {
                // The value returned by SetPriority is not read, so a refused change and a failure
                // both look the same to the caller: nothing is returned.
                try
                {
                    foreach (ManagementObject wmi in wmiCollection)
                    {
                        var methodParams = new object[1];
                        // The enum's numeric value is what SetPriority receives, so changing the
                        // numbers behind Enums.SetProcessPriority changes what WMI is asked to
                        // set.
                        methodParams[0] = Convert.ToInt32(priority);
                        wmi.InvokeMethod("SetPriority", methodParams);
                    }
                }
                catch
                {
                    //Swallow
                }
            }
        }

        /// <summary>
        /// Attaches a debugger to the process
        /// </summary>
        /// <param name="managementScope"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string AttachDebugger(ManagementScope managementScope, int id)
        {
            // Empty means either a zero return code or no matching process, and the caller cannot
            // tell those two cases apart.
            var resultMsg = "";
            var query = new WqlObjectQuery("SELECT * FROM Win32_Process WHERE ProcessId=" + id);
            // The searcher and the collection are disposed in the finally block below instead of
            // with using.
            var searcher = new ManagementObjectSearcher(managementScope, query);
            var wmiCollection = searcher.Get();
            try
            {
                foreach (ManagementObject wmi in wmiCollection)
                {
                    // InvokeMethod with null arguments returns the method's ReturnValue, which is
                    // converted here to an int code.
                    var res = Convert.ToInt32(wmi.InvokeMethod("AttachDebugger", null));
                    // Codes not listed leave resultMsg as it was. An unlisted non-zero code
                    // therefore also yields an empty string, and with several matches the last
                    // listed code wins.
                    switch (res)
                    {
                        case 0:
                            resultMsg = "";
                            break;
                        case 2:
                            resultMsg = "The user does not have access to the requested information.";
                            break;
                        case 3:
                            resultMsg = "The user does not have sufficient privilege.";
                            break;
                        case 8:
                            resultMsg = "Unknown failure.";
                            break;
                        case 9:
                            resultMsg = "The path specified does not exist.";
                            break;
                        case 21:
                            resultMsg = "The specified parameter is invalid.";
                            break;
                    }
                }
            }
            catch
            {
                //Swallow
            }
            finally
            {
                // Runs even when the loop threw and the exception was swallowed, so both WMI
                // objects are released on every path that reaches the try.
                wmiCollection.Dispose();
                searcher.Dispose();
            }

            return resultMsg;
        }

        /// <summary>
        /// Executes the executable found in the path provided
        /// </summary>
        /// <param name="managementScope"></param>
        /// <param name="exePath"></param>
        /// <param name="newWindow"></param>
        /// <returns></returns>
        public static string ExecuteProcess(ManagementScope managementScope, string exePath, bool newWindow)
        {
            // Empty means success, a null result or an unlisted return code. A non-empty value is
            // always one of the fixed messages below.
            var ret = "";
            try
            {
                // The Win32_Process class is bound to the given scope, so Create runs in that
                // scope's namespace.
                var classOptions = new ObjectGetOptions();
                var managementPath = new ManagementPath("Win32_Process");
                var processClass = new ManagementClass(managementScope, managementPath, classOptions);
                // ShowWindow 0 is the hide value, so the created process starts without a visible
                // window unless newWindow routes it through start.
                var startupClass = new ManagementClass("Win32_ProcessStartup");
                startupClass.Properties["ShowWindow"].Value = 0;

                // Add the input parameters.
                var inParams = processClass.GetMethodParameters("Create");
                // Passes the startup object as the ProcessStartupInformation input of Create,
                // alongside CommandLine.
                inParams["ProcessStartupInformation"] = startupClass;

                var path = exePath;
                // With newWindow the path runs through cmd's start command. For example,
                // notepad.exe becomes: cmd /c "start notepad.exe". Without it, exePath is the
                // whole command line.
                if (newWindow)
                    path = "cmd /c \"start " + exePath + "\"";
                inParams["CommandLine"] = path;

                // Execute the method
                var outParams = processClass.InvokeMethod("Create", inParams, null);
                // A null result leaves ret empty, which the caller reads the same as success.
                if (outParams != null)
                {
                    var res = Convert.ToInt32(outParams["ReturnValue"]);
                    // Known non-zero codes map to short messages. Any other code falls to the
                    // default and returns an empty string, the same as 0.
                    switch (res)
                    {
                        case 0:
                            ret = "";
                            break;
                        case 2:
                            ret = "Access Denied";
                            break;
                        case 3:
                            ret = "Insufficient Privilege";
                            break;
                        case 8:
                            ret = "Unknown failure";
                            break;
                        case 9:
                            ret = "Path Not Found";
                            break;
                        case 21:
                            ret = "Invalid Parameter";
                            break;
                        default:
                            ret = "";
                            break;
                    }
                }
            }
            catch
            {
                // Any exception, whether from binding the class, setting up parameters or calling
                // Create, replaces the result with this single message.
                ret = "The path provided resulted in an error!";
            }

            return ret;
        }

        /// <summary>
        /// Kills the process, or its children processes when grouped with children
        /// </summary>
        /// <param name="managementScope"></param>
        /// <param name="id"></param>
        /// <param name="grouping"></param>
        public static void KillProcesses(ManagementScope managementScope, int id, Enums.ProcessGrouping grouping)
        {
            // Id 0 is rejected up front, and nothing is queried or terminated for it.
            if (id == 0)
                return;

            // Without the WithChildren grouping, only the process whose ProcessId equals id is
            // terminated.
            var wmiQuery = "SELECT * FROM Win32_Process WHERE ProcessId=" + id;
            // With children, the query selects processes whose parent is id, so the process with
            // that id is not terminated here, only its descendants.
            if (grouping == Enums.ProcessGrouping.WithChildren)
                wmiQuery = "SELECT * FROM Win32_Process WHERE ParentProcessId=" + id;
            var query = new WqlObjectQuery(wmiQuery);
            var searcher = new ManagementObjectSearcher(managementScope, query);
            try
            {
                foreach (ManagementObject wmi in searcher.Get())
                {
                    // Terminate's return code. 0 is the only value that leads on to the next
                    // generation.
                    var res = Convert.ToInt32(wmi.InvokeMethod("Terminate", null));
                    if (res == 0 && grouping == Enums.ProcessGrouping.WithChildren)
                    {
                        // Recursion descends one generation per call. For id 100 with child 200
                        // and grandchild 300, the first call terminates 200, then a call for 200
                        // queries ParentProcessId=200 and terminates 300.
                        var pid = wmi["ProcessID"];
                        var path = wmi["ExecutablePath"];
                        // A child with a null or empty ExecutablePath is terminated, but its own
                        // children are not searched.
                        if (path != null && !string.IsNullOrEmpty(path.ToString()))
                            KillProcesses(managementScope, Convert.ToInt32(pid), grouping);
                    }
                }
            }
            catch
            {
                //Swallow
            }
            finally
            {
                // Runs even after a swallowed exception. Because each recursive call catches its
                // own errors, a failure deep in the tree stops only that level's remaining
                // siblings, and the outer loops carry on.
                searcher.Dispose();
            }
        }
    }
}
