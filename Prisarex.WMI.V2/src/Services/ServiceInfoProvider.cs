/*
 * Builds the Win32_Service query before the base class runs it. The constructor stores the service
 * name in Id and then branches on grouping. None, and any unlisted value, select ten service
 * properties and may filter by display name. Antecedent and Dependent instead set a raw
 * association query on the service name and require that name. Update is called last, once the
 * query is in place.
 */
using System;
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Services;
using Prisarex.WMI.Framework.V2;
using System.Management;

namespace Prisarex.WMI.V2.Services
{
    /// <summary>
    /// This class is used to retrieve some service information.
    /// </summary>
    public sealed class ServiceInfoProvider : WmiPullModelBase<IServiceInfo, ServiceInfo>, IServiceInfoProvider
    {
        // Definitions needed for the concrete operations :
        // WmiClass
        // WmiQueryBuilder and the matching properties

        /// <summary>
        /// Constructor builds the object by defining the object values and mapping the names of the WMI query to the class properties.
        /// </summary>
        /// <param name="ms">The ManagementScope value to be used to look up information</param>
        /// <param name="name">The specific service to be looked up.</param>
        /// <param name="grouping">Option to narrow down the response results.</param>
        public ServiceInfoProvider(ManagementScope ms, string name = "", ServiceGrouping grouping = ServiceGrouping.None) : base(ms, true)
        {
            WmiClass = "Win32_Service";
            Id = name;
            switch (grouping)
            {
                // A null or empty name adds no clause, so every service is selected.
                case ServiceGrouping.None:
                    QueryBuilder = new WmiQueryBuilder<IServiceInfo>(WmiClass)
                        .AddProperty(a => a.AcceptPause)
                        .AddProperty(a => a.AcceptStop)
                        .AddProperty(a => a.Name)
                        .AddProperty(a => a.DisplayName)
                        .AddProperty(a => a.Description)
                        .AddProperty(a => a.ProcessId)
                        .AddProperty(a => a.StartMode)
                        .AddProperty(a => a.StartName)
                        .AddProperty(a => a.State)
                        .AddProperty(a => a.ServiceType);
                    if (!string.IsNullOrEmpty(Id))
                    {
                        // Backslashes are doubled before quotes are escaped, because in the other
                        // order the backslash added before each quote would be doubled too; for
                        // example, A'B\C becomes A\'B\\C inside the quotes.
                        QueryBuilder.AddClause("DisplayName='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                    }
                    break;
                // This branch and Dependent match on the service's Name key in the object path,
                // not on DisplayName as None does, and they set Query directly with no property
                // list.
                case ServiceGrouping.Antecedent:
                    if (!string.IsNullOrEmpty(Id))
                    {
                        // With Role=Antecedent the named service is the antecedent end of each
                        // Win32_DependentService link, so the results are the services on the
                        // other end, which depend on it.
                        Query = "Associators of {" + WmiClass + ".Name='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") +
                                "'} WHERE AssocClass=Win32_DependentService Role=Antecedent";
                    }
                    else
                    {
                        // An association query needs a concrete object path, so a missing name
                        // throws before Update runs.
                        throw new Exception("ServiceGrouping.Antecedent must be provided a service name.");
                    }
                    break;
                case ServiceGrouping.Dependent:
                    if (!string.IsNullOrEmpty(Id))
                    {
                        Query = "Associators of {" + WmiClass + ".Name='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") +
                                "'} WHERE AssocClass=Win32_DependentService Role=Dependent";
                    }
                    else
                    {
                        throw new Exception("ServiceGrouping.Dependent must be provided a service name.");
                    }
                    break;
                // Any grouping value not listed above falls back to the same query as None.
                default:
                    QueryBuilder = new WmiQueryBuilder<IServiceInfo>(WmiClass)
                        .AddProperty(a => a.AcceptPause)
                        .AddProperty(a => a.AcceptStop)
                        .AddProperty(a => a.Name)
                        .AddProperty(a => a.DisplayName)
                        .AddProperty(a => a.Description)
                        .AddProperty(a => a.ProcessId)
                        .AddProperty(a => a.StartMode)
                        .AddProperty(a => a.StartName)
                        .AddProperty(a => a.State)
                        .AddProperty(a => a.ServiceType);
                    if (!string.IsNullOrEmpty(Id))
                    {
                        QueryBuilder.AddClause("DisplayName='" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");
                    }
                    break;
            }
            // Reached only by branches that did not throw, after either QueryBuilder or Query has
            // been set.
            Update();
        }
    }
}
