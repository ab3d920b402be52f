/*
 * Holds thread performance rows for one scope, filtered to a single thread id, a single process id
 * or neither, and reloads them on Refresh. The WQL text and the searcher are built once in the
 * constructor, with no UpdateQuery override and no config, so every thread property is read.
 */
using System.Management;
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public class ThreadInfoCollection : WmiModelBase<ThreadInfo, object>
    {
        private string ThreadId { get; set; }
        private string IdProcess { get; set; }

        public ThreadInfoCollection(ManagementScope ms, string threadId = "", string idProcess = "")
        {
            WmiClass = "Win32_PerfRawData_PerfProc_Thread";
            Config = null;
            IdProcess = idProcess;
            ThreadId = threadId;
            Data = new System.Collections.Generic.List<ThreadInfo>();

            Query = "SELECT * FROM " + WmiClass;
            // threadId wins when both are given, and with neither the query selects every thread.
            // Values are quoted: threadId 12 gives WHERE IDThread='12'.
            if (!string.IsNullOrEmpty(threadId))
                Query += " WHERE IDThread='" + EscapeWql(threadId) + "'";
            else if (!string.IsNullOrEmpty(idProcess))
                Query += " WHERE IDProcess='" + EscapeWql(idProcess) + "'";
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        private static string EscapeWql(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of a quote is not doubled again: a'b becomes a\'b, and a\b becomes a\\b.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        public override void Refresh()
        {
            Data = ProcessOperation.GetThreadData(Searcher);
        }
    }
}
