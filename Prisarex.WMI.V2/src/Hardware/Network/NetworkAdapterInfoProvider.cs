/*
 * Queries Win32_NetworkAdapter for index, interface index, availability, MAC address, name,
 * connection ID and status, speed and status. NetEnabled and PhysicalAdapter are added when the OS
 * version is 6.0 or higher. An id other than -1 selects one adapter by InterfaceIndex. Otherwise
 * the query keeps only adapters with AdapterTypeID 0 and a non-null connection ID.
 */
using Prisarex.Models.V2.Enums;
using Prisarex.Models.V2.Hardware.Network;
using Prisarex.WMI.Framework.V2;
using System;
using System.Globalization;
using System.Linq;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Network
{
    /// <summary>A network adapter information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Network.INetworkAdapterInfo,Prisarex.Models.V2.Hardware.Network.NetworkAdapterInfo}"/>
    public sealed class NetworkAdapterInfoProvider : WmiPullModelBase<INetworkAdapterInfo, NetworkAdapterInfo>, INetworkAdapterInfoProvider
    {
        #region Public Constructors

        /// <summary>Initializes a new instance of the NetworkAdapterInfoProvider class.</summary>
        /// <param name="ms">  The management scope.</param>
        /// <param name="version">The OS version.</param>
        /// <param name="id">  The identifier.</param>
        public NetworkAdapterInfoProvider(ManagementScope ms, double version = 6.1, int id = -1)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_NetworkAdapter";

            //Id to filter by
            Id = id.ToString(CultureInfo.InvariantCulture);

            //Build default query
            QueryBuilder = new WmiQueryBuilder<INetworkAdapterInfo>(WmiClass)
                .AddProperty(a => a.Index, "Index")
                .AddProperty(a => a.InterfaceIndex, "InterfaceIndex")
                .AddProperty(a => a.Availability, "Availability")
                .AddProperty(a => a.MacAddress, "MACAddress")
                .AddProperty(a => a.Name, "Name")
                .AddProperty(a => a.NetConnectionId, "NetConnectionID")
                .AddProperty(a => a.NetConnectionStatus, "NetConnectionStatus")
                .AddProperty(a => a.Speed, "Speed")
                .AddProperty(a => a.Status, "Status");

            // The version is compared as a double, so the default 6.1 includes both properties,
            // while a value such as 5.1 leaves them unselected.
            if (version >= 6.0)//>= Vista
            {
                QueryBuilder
                    .AddProperty(a => a.NetEnabled, "NetEnabled")
                    .AddProperty(a => a.PhysicalAdapter, "PhysicalAdapter");
            }

            // The id is the invariant text of an int, and -1 is the only value that falls through
            // to the default filter.
            if (!Id.Equals("-1"))
            {
                // The match is on InterfaceIndex, not on the Index property that is also selected.
                QueryBuilder.AddClause("InterfaceIndex=" + Id);
            }
            else
            {
                // These clauses apply only when no id is given. A requested InterfaceIndex is
                // returned even if its adapter type is not 0 or it has no connection ID.
                QueryBuilder
                    .AddClause("(AdapterTypeID = 0)")
                    .AddClause("(NetConnectionID IS NOT NULL)");
            }

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion
    }
}
