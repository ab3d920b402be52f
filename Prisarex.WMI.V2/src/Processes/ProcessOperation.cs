/*
 * Static helpers that query or act on Win32_Process instances and their loaded modules through a
 * caller-supplied scope or searcher. They list modules, read a process owner, set priority, attach
 * a debugger, start a process and terminate a process or its children. Each helper wraps its WMI
 * work in a catch-all, so failures show only as an empty or partial result, a status string or
 * nothing at all. Methods that target one process select it by an id written into a WQL query, so
 * an id with no process behind it simply yields no records.
 */
using System.Management;
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Processes;

namespace Prisarex.WMI.V2.Processes;

/// <summary>
/// ProcessOperation
/// </summary>
public static class ProcessOperation
{
    #region Public Methods

    /// <summary>
    /// Gets the module information.
    /// </summary>
    /// <param name="searcher"></param>
    /// <returns>
    /// IEnumerable&lt;IModuleInfo&gt;
    /// </returns>
    public static IEnumerable<IModuleInfo> GetModuleData(ManagementObjectSearcher searcher)
    {
        // Results are gathered in a list and returned as an array. The catch sits outside the
        // loop, so a failure on one record ends the scan and returns the records already added.
        List<IModuleInfo> result = new();
        try
        {
            foreach (ManagementBaseObject queryObj in searcher.Get())
            {
                ModuleInfo item = new();

                string? antecedent = queryObj.GetPropertyValue("Antecedent")?.ToString();
                if (!string.IsNullOrEmpty(antecedent))
                {
                    // Only the text between the first and second '=' is kept. Quotes are stripped
                    // and doubled backslashes collapsed, so a reference ending
                    // ="C:\\Windows\\a.dll" yields C:\Windows\a.dll.
                    string[] parts = antecedent.Split('=');
                    if (parts.Length > 1) item.FilePath = parts[1].Replace("\"", "").Replace("\\\\", "\\");
                }

                string? dependent = queryObj.GetPropertyValue("Dependent")?.ToString();
                if (!string.IsNullOrEmpty(dependent))
                {
                    string[] parts = dependent.Split('=');
                    // The number after '=' becomes both Handle and ProcessId, so a reference
                    // ending ="1234" sets each to 1234. Text that is not an integer throws and
                    // ends the whole scan.
                    if (parts.Length > 1) item.Handle = item.ProcessId = Convert.ToInt32(parts[1].Replace("\"", ""));
                }

                object? baseAdd = queryObj.GetPropertyValue("BaseAddress");
                if (baseAdd != null)
                {
                    // A value that does not parse as ulong leaves add at 0, so BaseAddress is set
                    // to 0 rather than skipped.
                    ulong.TryParse(baseAdd.ToString(), out ulong add);
                    item.BaseAddress = add;
                }

                result.Add(item);
            }
        }
        catch
        {
            // ignored
        }

        return result.ToArray();
    }

    /// <summary>
    ///     Gets the process owner.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns></returns>
    public static string GetProcessOwner(ManagementScope ms, int id)
    {
        string result = "";

        WqlObjectQuery wmiquery = new($"SELECT * FROM Win32_Process WHERE ProcessId={id}");
        using ManagementObjectSearcher searcher = new(ms, wmiquery);
        try
        {
            foreach (ManagementObject record in searcher.Get())
            {
                // GetOwner has two out parameters, and InvokeMethod writes them back into this
                // array with the user name at index 0.
                object[] arguments = new object[2];

                record.InvokeMethod("GetOwner", arguments);

                // A null user name becomes SYSTEM. If no process matches, the loop never runs and
                // the empty string is returned.
                result = arguments[0]?.ToString() ?? "SYSTEM";
            }
        }
        catch
        {
            // no-op
        }

        return result;
    }

    /// <summary>
    ///     Sets the process priority.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="priority">The priority.</param>
    public static void SetProcessPriority(ManagementScope ms, int id, SetProcessPriority priority)
    {
        WqlObjectQuery wmiquery = new($"SELECT * FROM Win32_Process WHERE ProcessId={id}");
        using ManagementObjectSearcher searcher = new(ms, wmiquery);
        try
        {
            foreach (ManagementObject record in searcher.Get())
            {
                // The priority enum is turned into its integer value to form the single argument
                // of SetPriority.
                object?[] arguments = new object[] { Convert.ToInt32(priority) };

                record.InvokeMethod("SetPriority", arguments);
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    ///     Attaches the debugger.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns></returns>
    public static string AttachDebugger(ManagementScope ms, int id)
    {
        string result = "";

        WqlObjectQuery wmiquery = new($"SELECT * FROM Win32_Process WHERE ProcessId={id}");
        using ManagementObjectSearcher searcher = new(ms, wmiquery);
        try
        {
            foreach (ManagementObject mObj in searcher.Get().Cast<ManagementObject>())
            {
                uint rVal = Convert.ToUInt32(mObj.InvokeMethod("AttachDebugger", null));

                // Codes not listed leave result at its previous value. An unlisted code with no
                // earlier match therefore returns the empty string, the same as success (0).
                switch (rVal)
                {
                    case 0:
                        result = "";
                        break;
                    case 2:
                        result = "The user does not have access to the requested information.";
                        break;
                    case 3:
                        result = "The user does not have sufficient privilege.";
                        break;
                    case 8:
                        result = "Unknown failure.";
                        break;
                    case 9:
                        result = "The path specified does not exist.";
                        break;
                    case 21:
                        result = "The specified parameter is invalid.";
                        break;
                }
            }
        }
        catch
        {
            // ignored
        }

        return result;
    }

    /// <summary>
    ///     Executes the process.
    /// </summary>
    /// <param name="exePath">The exe path.</param>
    /// <returns></returns>
    public static string ExecuteProcess(ManagementScope ms, string exePath, bool newWindow = false)
    {
        string procResult = "";

        try
        {
            ObjectGetOptions objectGetOptions = new();
            ManagementPath managementPath = new("Win32_Process");

            ManagementClass processClass = new(ms, managementPath, objectGetOptions);

            // Obtain in-Parameters for the method
            ManagementClass startupClass = new("Win32_ProcessStartup");
            // ShowWindow 0 asks for the new process's window to be hidden. This startup object
            // goes to Create as ProcessStartupInformation.
            startupClass.Properties["ShowWindow"].Value = 0; //SW_HIDE

            ManagementBaseObject inParams = processClass.GetMethodParameters("Create");

            inParams["ProcessStartupInformation"] = startupClass;

            // With newWindow set, the path is wrapped, so notepad.exe becomes cmd /c "start
            // notepad.exe". Otherwise the path is the whole command line.
            inParams["CommandLine"] = newWindow ? "cmd /c \"start " + exePath + "\"" : exePath;
            ManagementBaseObject? outParams = processClass.InvokeMethod("Create", inParams, null);

            // The cases are Create's return codes (ReturnValue); 0 is success.
            if (outParams != null)
                switch (Convert.ToInt32(outParams["ReturnValue"]))
                {
                    case 0:
                        procResult = "ok";
                        break;

                    case 2:
                        procResult = "Access Denied";
                        break;

                    case 3:
                        procResult = "Insufficient Privilege";
                        break;

                    case 8:
                        procResult = "Unknown failure";
                        break;

                    case 9:
                        procResult = "Path Not Found";
                        break;

                    case 21:
                        procResult = "Invalid Parameter";
                        break;

                    // Return codes other than those listed are also reported as ok. A null
                    // outParams skips the switch and leaves the empty string.
                    default:
                        procResult = "ok";
                        break;
                }
        }
        catch
        {
            // Any exception while building or invoking Create becomes this fixed message, so the
            // underlying error is not returned.
            procResult = "The path provided resulted in an error!";
        }

        return procResult;
    }

    /// <summary>
    ///     Kills the processes.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="grouping">
    ///     The grouping. Single will kill the process with ID, GroupAndSubs will kill
    ///     all processes with ID as parent recursively.
    /// </param>
    public static void KillProcesses(ManagementScope ms, int id, ProcessGrouping grouping)
    {
        // An id of 0 returns before any query is built.
        if (id == 0) return;

        string wmiQueryString = $"SELECT * FROM Win32_Process WHERE ProcessId={id}";

        // GroupAndSubs selects the children of id instead of id itself, so that process is not in
        // this query. Each child that Terminate ends with code 0 then becomes the parent for the
        // next level.
        if (grouping == ProcessGrouping.GroupAndSubs)
            wmiQueryString = $"SELECT * FROM Win32_Process WHERE ParentProcessId={id}";

        using ManagementObjectSearcher searcher = new(ms, new WqlObjectQuery(wmiQueryString));
        try
        {
            // An exception on any record stops the loop, so later records at this level are not
            // terminated.
            foreach (ManagementBaseObject o in searcher.Get())
            {
                ManagementObject mo = (ManagementObject)o;
                uint rVal = Convert.ToUInt32(mo.InvokeMethod("Terminate", null));

                if (rVal == 0 && grouping == ProcessGrouping.GroupAndSubs)
                {
                    object? processId = mo["ProcessID"];
                    // Recursion happens only when Terminate returned 0 and ExecutablePath, read
                    // from the already fetched object, is non-empty. Children of a child that
                    // failed to terminate are left alone.
                    if (!string.IsNullOrEmpty(mo["ExecutablePath"]?.ToString()))
                        KillProcesses(ms, Convert.ToInt32(processId), grouping);
                }
            }
        }
        catch
        {
            // ignored
        }
        finally
        {
            searcher.Dispose();
        }
    }

    #endregion
}
