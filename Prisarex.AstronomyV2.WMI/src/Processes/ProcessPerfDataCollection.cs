/*
 * Keeps a list of per-process performance rows for one scope, either for every process or for a
 * single process id, and reloads it from WMI on each Refresh. The constructor sets the class,
 * config and version, creates a searcher with no query, then calls UpdateQuery so the searcher has
 * a query before the first Refresh.
 */
using System.Management;
using System.Runtime.CompilerServices;

namespace Prisarex.AstronomyV2.WMI.Processes
{
    public sealed class ProcessPerfDataCollection : WmiModelBase<ProcessPerfDataInfo, ProcessPerfDataConfig>
    {
        private double Version { get; set; }
        private int ProcessId { get; set; }

        public ProcessPerfDataCollection(ManagementScope ms, ProcessPerfDataConfig config, double version, int pid = -1)
        {
            WmiClass = "Win32_PerfRawData_PerfProc_Process";
            Config = config;
            Version = version;
            ProcessId = pid;
            Data = new System.Collections.Generic.List<ProcessPerfDataInfo>();
            Searcher = new ManagementObjectSearcher(ms, null);
            UpdateQuery();
        }

        public override void UpdateQuery()
        {
            // -1 means no process filter. Any other value appends a filter: pid 42 gives " WHERE
            // IDProcess=42" after the query built from the config.
            if (ProcessId != -1)
            {
                // With a null Config, the existing Query text is reused and only reassigned to the
                // searcher.
                if (Config != null)
                {
                    Query = GeneralOperation.BuildWMIQueryFromConfig(Config, WmiClass);
                    Query += " WHERE IDProcess=" + ProcessId;
                }

                Searcher.Query = new WqlObjectQuery(Query);
            }
            else
                base.UpdateQuery();
        }

        public override void Refresh()
        {
            // Version is passed through as winver, which decides whether WorkingSetPrivate can be
            // filled.
            Data = ProcessOperation.GetProcessPerfData(Searcher, Config, Version);
        }
    }
}
