/*
 * Builds a WQL query over Win32_Service once, at construction, and keeps the resulting searcher.
 * The query can be narrowed to one service, or to the services linked to it through
 * Win32_DependentService. Refresh reruns that searcher through ServiceOperation.GetServices and
 * replaces Data with a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Prisarex.AstronomyV2.WMI.Services
{
    public class ServiceInfoCollection : WMI.WmiModelBase<ServiceInfo,object>
    {
        string ServiceName { get; set; }
        Enums.ServiceGrouping Grouping { get; set; }

        public ServiceInfoCollection(ManagementScope ms, string name = "", Enums.ServiceGrouping grouping = Enums.ServiceGrouping.All)
        {
            WmiClass = "Win32_Service";
            Config = null;
            ServiceName = name;
            Grouping = grouping;
            Data = new List<ServiceInfo>();

            Query = "SELECT AcceptPause, AcceptStop, DisplayName, Description, ProcessId, StartMode, StartName, State, ServiceType FROM " + WmiClass;

            //Build the criteria if there is any
            if (!String.IsNullOrEmpty(ServiceName))
            { 
                // Backslashes are doubled before quotes are escaped; the other order would double
                // the backslash added for a quote. O'Neil\Svc becomes O\'Neil\\Svc.
                string escapedName = ServiceName.Replace("\\", "\\\\").Replace("'", "\\'");
                switch(grouping)
                {
	                case Enums.ServiceGrouping.All:
                        // For All, the name is compared against DisplayName.
                        Query+= " WHERE DisplayName='" + escapedName + "'";
		                break;
                    case Enums.ServiceGrouping.Antecedent:
                        // ASSOCIATORS OF replaces the SELECT, so its property list no longer
                        // applies, and the name is matched against the key property Name rather
                        // than DisplayName.
                        Query="Associators of {" + WmiClass + ".Name=\'" + escapedName + "\'} WHERE AssocClass=Win32_DependentService Role=Antecedent" ;
                        break;
                   case Enums.ServiceGrouping.Dependent:
                        Query="Associators of {" + WmiClass + ".Name=\'" + escapedName +"\'} WHERE AssocClass=Win32_DependentService Role=Dependent";
                        break;
                }
            }

            // The query is fixed here, so every Refresh runs this same query.
            Searcher = new ManagementObjectSearcher(ms, new WqlObjectQuery(Query));
        }

        public override void Refresh()
        {
            Data = ServiceOperation.GetServices(Searcher);
        }
    }
}
