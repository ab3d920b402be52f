using Prisarex.Models.V2.Hardware.Memory;
using Prisarex.WMI.Framework.V2;
using System;
using System.Management;
namespace Prisarex.WMI.V2.Hardware.Memory
{
    /// <summary>A memory information provider.</summary>
    /// <seealso cref="T:Prisarex.WMI.Framework.V2.WmiPullModelBase{Prisarex.Models.V2.Hardware.Memory.IMemoryInfo,Prisarex.Models.V2.Hardware.Memory.MemoryInfo}"/>
    public sealed class MemoryInfoProvider : WmiPullModelBase<IMemoryInfo, MemoryInfo>, IMemoryInfoProvider
    {
        #region Private Fields

        /// <summary>
        /// A second searcher for Win32_PhysicalMemory; the base Searcher covers only the memory
        /// array query.
        /// </summary>
        private readonly ManagementObjectSearcher _searcherPhyMemArray;

        #endregion

        #region Public Constructors

        /// <summary>Initializes a new instance of the MemoryInfoProvider class.</summary>
        public MemoryInfoProvider(ManagementScope ms)
            : base(ms, true)
        {
            //Set default wmi to query
            WmiClass = "Win32_PhysicalMemoryArray";

            //Override query; ClassName not create more sense in that case
            Query = "SELECT" + " MaxCapacity, MemoryDevices" + " FROM " + WmiClass;

            // This searcher is built from ms directly and uses its own fixed WQL, so the
            // QueryBuilder and Query settings never affect it.
            _searcherPhyMemArray = new ManagementObjectSearcher(ms, new WqlObjectQuery("SELECT BankLabel, Capacity, ConfiguredClockSpeed, ConfiguredVoltage, DeviceLocator, Manufacturer, PartNumber, Speed, Tag FROM Win32_PhysicalMemory"));

            //Set default updateType
            Update(UpdateType.Pull);
        }

        #endregion

        #region Public Methods

        /// <summary>Refreshes this object.</summary>
        public override void Refresh()
        {
            // Both searchers are merged into exactly one result, so Results always has length 1.
            Results = new IMemoryInfo[1] { HardwareOperation.GetMemoryInfo(Searcher, _searcherPhyMemArray) };
        }

        #endregion
    }
}
