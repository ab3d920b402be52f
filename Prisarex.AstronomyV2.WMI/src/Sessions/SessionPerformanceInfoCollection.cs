/*
 * Builds one fixed WQL query over the session performance class, optionally limited to a single
 * Name, and keeps the searcher. Refresh replaces Data with a fresh list from
 * SessionsOperation.GetSessionPerformance.
 */
using System;
using System.Collections.Generic;
using System.Management;


namespace Prisarex.AstronomyV2.WMI.Sessions
{
    public class SessionPerformanceInfoCollection : WmiModelBase<SessionPerformanceInfo,object>
    {
        public string Name { get; set; }

        public SessionPerformanceInfoCollection(ManagementScope ms, string name = "")
        {
            WmiClass = "Win32_PerfRawData_TermService_TerminalServicesSession";
            Config = null;
            Name = name;
            Data = new List<SessionPerformanceInfo>();

            Query = "SELECT * FROM " + WmiClass;
            
            if (!String.IsNullOrEmpty(Name))
            {
                // Backslashes are doubled before quotes are escaped, keeping the name a single
                // literal.
                Query += " WHERE Name='" + Name.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }

            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            Data = SessionsOperation.GetSessionPerformance(Searcher);
        }
    }
}
