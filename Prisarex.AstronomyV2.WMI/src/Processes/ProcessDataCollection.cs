/*
 * Queries Win32_Process with columns chosen by a ProcessDataConfig, either for all processes or
 * for a single process ID. The searcher is created without a query, and UpdateQuery runs after it
 * exists because the pid branch assigns Searcher.Query. Refresh passes Config with the searcher to
 * ProcessOperation.GetProcessData and replaces Data with the result.
 */
using System.Collections.Generic;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public sealed class ProcessDataCollection : WmiModelBase<ProcessDataInfo, ProcessDataConfig>
    {
        private int ProcessId { get; set; }

        public ProcessDataCollection(ManagementScope ms, ProcessDataConfig config, int pid = -1)
        {
            WmiClass = "Win32_Process";
            Config = config;
            ProcessId = pid;
            Data = new List<ProcessDataInfo>();
            Searcher = new ManagementObjectSearcher(ms, null);
            UpdateQuery();
        }

        public override void UpdateQuery()
        {
            // For a given pid, the config-built query gets WHERE ProcessId=<pid>, so pid 4321 ends
            // in "WHERE ProcessId=4321". With a null Config the current Query text is reused, and
            // a pid of -1 defers to the base query building.
            if (ProcessId != -1)
            {
                if (Config != null)
                {
                    Query = GeneralOperation.BuildWMIQueryFromConfig(Config, WmiClass);
                    Query += " WHERE ProcessId=" + ProcessId;
                }
                Searcher.Query = new WqlObjectQuery(Query);
            }
            else
                base.UpdateQuery();
        }

        public override void Refresh()
        {
            List<ProcessDataInfo> pdl = ProcessOperation.GetProcessData(Searcher, Config);
            Data = pdl;
        }
    }
}
