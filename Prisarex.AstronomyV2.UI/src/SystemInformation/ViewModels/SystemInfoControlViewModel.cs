/*
 * Collects a machine's hardware and OS details through WMI collections bound to one
 * ManagementScope and writes them as display strings into a single SystemInfoModel.
 * ProcessDataAsync refreshes the collections and fills each field of CurrentView, putting
 * "{Unknown}" in place of empty values, then runs the Action passed as state. UpdateUI raises the
 * first-load notice once and the update notice on every call. The model object is reused, so each
 * refresh overwrites its fields in place.
 */
using System;
using System.Management;
using Prisarex.AstronomyV2.UI.Controls.Base.ViewModels;
using Prisarex.AstronomyV2.UI.Controls.SystemInformation.Controllers;
using Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI;
using Prisarex.AstronomyV2.WMI.Hardware;
using Prisarex.AstronomyV2.WMI.OperatingSystem;
using Prisarex.AstronomyV2.WMI.SystemInformation;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.ViewModels
{
    public class SystemInfoControlViewModel : TabContentControlViewModelBase<SystemInfoModel>
    {
        /// <summary>
        /// Each collection is built once in the constructor over the same ManagementScope.
        /// ProcessDataAsync refreshes the processor, system and memory ones and hands the four disk
        /// collections to SystemInfoController for the drive list.
        /// </summary>
        private readonly ProcessorInfoCollection _procInfoCollection;
        private readonly ComputerSystemInfoCollection _computerSysInfoCollection;
        private readonly MemoryInfoCollection _memInfoCollection;
        private readonly DiskDriveInfoCollection _diskDriveInfoCollection;
        private readonly DiskPartitionInfoCollection _diskPartInfoCollection;
        private readonly LogicalDiskInfoCollection _logDiskInfoCollection;
        private readonly LogicalDiskToPartitionInfoCollection _logDiskToPartInfoCollection;
        private SystemInfoModel _currentView;
        /// <summary>
        /// Replacing the object goes through SetValue, but ProcessDataAsync never replaces it; it
        /// only assigns the instance's properties.
        /// </summary>
        public SystemInfoModel CurrentView { get { return _currentView; } set { SetValue(() => CurrentView, ref _currentView, ref value); } }

        public SystemInfoControlViewModel(ManagementScope ms, OperatingSystemStaticInfo osstatic)
        {
            // MScope and OSstatic are set first because every collection below is built from them.
            // CurrentView starts as an empty model.
            MScope = ms;
            OSstatic = osstatic;
            CurrentView = new SystemInfoModel();
            // The processor and disk drive collections also read OSstatic.Version, so OSstatic
            // must be assigned before these lines run.
            _procInfoCollection = new ProcessorInfoCollection(MScope, OSstatic.Version);
            _computerSysInfoCollection = new ComputerSystemInfoCollection(MScope);
            _memInfoCollection = new MemoryInfoCollection(MScope);
            _diskDriveInfoCollection = new DiskDriveInfoCollection(MScope, OSstatic.Version, -1);
            _diskPartInfoCollection = new DiskPartitionInfoCollection(MScope, -1);
            _logDiskInfoCollection = new LogicalDiskInfoCollection(MScope, "");
            _logDiskToPartInfoCollection = new LogicalDiskToPartitionInfoCollection(MScope);
        }

        public override void UpdateUI(object state)
        {
            // The first-load notice is raised only once: the flag is cleared before
            // OnFirstLoadCompleted, so later calls skip this block.
            if (IsFirstLoad)
            {
                IsFirstLoad = false;
                OnFirstLoadCompleted(this, null);
            }
            // The base update and OnUpdated run on every call, first load or not.
            base.UpdateUI(null);
            OnUpdated(this, null);
        }

        /// <summary>
        /// state must be an Action. It is invoked at the end whether the refresh succeeded or not,
        /// because the catch swallows any exception from the block.
        /// </summary>
        public override void ProcessDataAsync(object state)
        {
            try
            {
                //refresh and fetch data
                _computerSysInfoCollection.Refresh();
                // Only the first entry of each collection is read. An empty collection throws here
                // and the catch ends the refresh, so CurrentView keeps its previous values for
                // every field not yet reached.
                var csdata = _computerSysInfoCollection.Data[0];

                _procInfoCollection.Refresh();
                var pdata = _procInfoCollection.Data[0];

                _memInfoCollection.Refresh();
                var mdata = _memInfoCollection.Data[0];

                // Stored globally as the first processor entry's LogicalProcessors times its
                // Count; for example, 8 and 2 give 16.
                App.GlobalVars.LogicalProcessorCount = pdata.LogicalProcessors * pdata.Count;
                              
                //Name
                CurrentView.Name = csdata.DnsHostName;
                // Each text field below follows this pattern: take the raw value, then use
                // "{Unknown}" when it is null or empty.
                if (string.IsNullOrEmpty(CurrentView.Name))
                {
                    CurrentView.Name = "{Unknown}";
                }

                //OS Version
                CurrentView.OSVersion = OSstatic.Caption;
                if (string.IsNullOrEmpty(CurrentView.OSVersion))
                {
                    CurrentView.OSVersion = "{Unknown}";
                }
                else
                {
                    // The text reads: the caption, then the full version in parentheses, then " -
                    // " and the service pack when one is set.
                    CurrentView.OSVersion += " (" + OSstatic.FullVersion + ")";
                    if (!string.IsNullOrEmpty(OSstatic.ServicePack))
                    {
                        CurrentView.OSVersion += " - " + OSstatic.ServicePack;
                    }
                }

                //Windows License
                CurrentView.WindowsLicense = SystemInfoOperation.GetLicensingInfo(MScope);

                //Windows Key
                CurrentView.WindowsKey = GeneralOperation.GetWindowsKey(App.GlobalVars.PreferredMachineName);

                //Domain
                CurrentView.Domain = csdata.Domain;
                if (string.IsNullOrEmpty(CurrentView.Domain))
                {
                    CurrentView.Domain = "{Unknown}";
                }

                //Domain Role
                CurrentView.DomainRole = SystemInfoOperation.GetDomainRole(csdata.DomainRole);
                if (string.IsNullOrEmpty(CurrentView.DomainRole))
                {
                    CurrentView.DomainRole = "{Unknown}";
                }

                //Install Date
                CurrentView.InstallDate = OSstatic.InstallDate.ToLongDateString() + ", " + OSstatic.InstallDate.ToLongTimeString();
                
                //System Type
                CurrentView.SystemType = csdata.SystemType;
                if (string.IsNullOrEmpty(CurrentView.SystemType))
                {
                    CurrentView.SystemType = "{Unknown}";
                }

                //Language
                CurrentView.Language = OSstatic.Language;
                if (string.IsNullOrEmpty(CurrentView.Language))
                {
                    CurrentView.Language = "{Unknown}";
                }

                //Manufacturer
                CurrentView.Manufacturer = csdata.Manufacturer;
                if (string.IsNullOrEmpty(CurrentView.Manufacturer))
                {
                    CurrentView.Manufacturer = "{Unknown}";
                }

                //Model
                CurrentView.Model = csdata.Model;
                if (string.IsNullOrEmpty(CurrentView.Model))
                {
                    CurrentView.Model = "{Unknown}";
                }

                //Processor Desc
                CurrentView.ProcessorDesc = StringHelper.RemoveExcessSpaces(pdata.Name);
                if (string.IsNullOrEmpty(CurrentView.ProcessorDesc))
                {
                    CurrentView.ProcessorDesc = "{Unknown}";
                }

                //Processor Speed
                CurrentView.ProcessorSpeed = HardwareOperation.GetProcessorSpeed(pdata.Speed);
                if (string.IsNullOrEmpty(CurrentView.ProcessorSpeed))
                {
                    CurrentView.ProcessorSpeed = "{Unknown}";
                }

                //Processor Count//
                CurrentView.ProcessorCount = HardwareOperation.GetProcessorCount(OSstatic.Version, pdata);
                if (string.IsNullOrEmpty(CurrentView.ProcessorCount))
                {
                    CurrentView.ProcessorCount = "{Unknown}";
                }

                //Processor Width
                CurrentView.ProcessorWidth = "x86-" + pdata.Architecture;
                if (string.IsNullOrEmpty(CurrentView.ProcessorWidth))
                {
                    CurrentView.ProcessorWidth = "{Unknown}";
                }

                //Total Memory
                string tm1 = StringHelper.FormatUnitValue(mdata.TotalMemory, Enums.Units.InMb, 1, App.GlobalVars.MaxBeforeDecimal, true);            
                // Total memory is formatted once with Enums.Units.InMb and once with InGb, with
                // the same other arguments. The two results are joined as the first followed by
                // the second in parentheses.
                string tm2 = StringHelper.FormatUnitValue(mdata.TotalMemory, Enums.Units.InGb, 1, App.GlobalVars.MaxBeforeDecimal, true);
                CurrentView.TotalMemory = tm1 + " (" + tm2 + ")";
                if (string.IsNullOrEmpty(CurrentView.TotalMemory))
                {
                    CurrentView.TotalMemory = "{Unknown}";
                }


                //Max Memory
                string mm1 = StringHelper.FormatUnitValue(mdata.MaximumMemory * 1024L, Enums.Units.InMb, 1, App.GlobalVars.MaxBeforeDecimal, true);
                // Maximum memory is multiplied by 1024 as a long before the same two formats,
                // while TotalMemory is passed unscaled.
                string mm2 = StringHelper.FormatUnitValue(mdata.MaximumMemory * 1024L, Enums.Units.InGb, 1, App.GlobalVars.MaxBeforeDecimal, true);
                CurrentView.MaxMemory = mm1 + " (" + mm2 + ")";
                if (string.IsNullOrEmpty(CurrentView.MaxMemory))
                {
                    CurrentView.MaxMemory = "{Unknown}";
                }

                //Memory Slots
                CurrentView.MemSlots = SystemInfoController.GetMemSlotViews(mdata.Slots, mdata.TotalSlots);

                //Disk Drives
                CurrentView.DiskDrives = SystemInfoController.GetDiskDriveViews(_diskDriveInfoCollection, _diskPartInfoCollection, _logDiskInfoCollection, _logDiskToPartInfoCollection);
            }
            catch
            {
                //do nothing
            }
            // Runs after the try block whether it completed or was cut short, so the caller's
            // continuation follows even a failed refresh.
            var myaction = state as Action;
            myaction();
        }
    }
}
