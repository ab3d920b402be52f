/*
 * Holds the data for the whole system-information view. Text fields cover the machine, OS,
 * processor and memory. Two lists hold memory-slot and disk-drive views, and their element types
 * match what SystemInfoController's GetMemSlotViews and GetDiskDriveViews return. Each property
 * writes its backing field through the inherited SetValue, passing the property's name as a
 * string. The constructor sets both lists to empty ones, so neither is null when the model is
 * created.
 */
using System.Collections.Generic;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models
{
    public class SystemInfoModel : ModelBase
    {
        private string _name;
        private string _osVersion;
        private string _windowsLicense;
        private string _windowsKey;
        private string _domain;
        private string _domainRole;
        private string _installDate;
        private string _manufacturer;
        private string _model;
        private string _systemType;
        private string _language;
        private string _processorDesc;
        private string _processorSpeed;
        private string _processorCount;
        private string _processorWidth;
        private string _totalMemory;
        private string _maxMemory;
        private List<MemorySlotModel> _memSlots;
        /// <summary>
        /// The constructor assigns this field again. Constructors run after field initializers, so
        /// the constructor's list is the one the model starts with.
        /// </summary>
        private List<DiskDriveModel> _diskDrives = new List<DiskDriveModel>();

        public string Name
        {
            get { return _name; }
            set { SetValue("Name", ref _name, ref value); }
        }

        public string OSVersion
        {
            get { return _osVersion; }
            set { SetValue("OSVersion", ref _osVersion, ref value); }
        }

        public string WindowsLicense
        {
            get { return _windowsLicense; }
            set { SetValue("WindowsLicense", ref _windowsLicense, ref value); }
        }

        public string WindowsKey
        {
            get { return _windowsKey; }
            set { SetValue("WindowsKey", ref _windowsKey, ref value); }
        }

        public string Domain
        {
            get { return _domain; }
            set { SetValue("Domain", ref _domain, ref value); }
        }

        public string DomainRole
        {
            get { return _domainRole; }
            set { SetValue("DomainRole", ref _domainRole, ref value); }
        }

        public string InstallDate
        {
            get { return _installDate; }
            set { SetValue("InstallDate", ref _installDate, ref value); }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set { SetValue("Manufacturer", ref _manufacturer, ref value); }
        }

        public string Model
        {
            get { return _model; }
            set { SetValue("Model", ref _model, ref value); }
        }

        public string SystemType
        {
            get { return _systemType; }
            set { SetValue("SystemType", ref _systemType, ref value); }
        }

        public string Language
        {
            get { return _language; }
            set { SetValue("Language", ref _language, ref value); }
        }

        public string ProcessorDesc
        {
            get { return _processorDesc; }
            set { SetValue("ProcessorDesc", ref _processorDesc, ref value); }
        }

        public string ProcessorSpeed
        {
            get { return _processorSpeed; }
            set { SetValue("ProcessorSpeed", ref _processorSpeed, ref value); }
        }

        public string ProcessorCount
        {
            get { return _processorCount; }
            set { SetValue("ProcessorCount", ref _processorCount, ref value); }
        }

        public string ProcessorWidth
        {
            get { return _processorWidth; }
            set { SetValue("ProcessorWidth", ref _processorWidth, ref value); }
        }

        /// <summary>
        /// Memory totals are stored as text like the other fields, so any unit formatting must be
        /// done before assignment.
        /// </summary>
        public string TotalMemory
        {
            get { return _totalMemory; }
            set { SetValue("TotalMemory", ref _totalMemory, ref value); }
        }

        public string MaxMemory
        {
            get { return _maxMemory; }
            set { SetValue("MaxMemory", ref _maxMemory, ref value); }
        }

        /// <summary>
        /// When filled from GetMemSlotViews, it holds one entry per slot with blanks included. Its
        /// Count is then the slot count, not the number of installed modules.
        /// </summary>
        public List<MemorySlotModel> MemSlots
        {
            get { return _memSlots; }
            set { SetValue("MemSlots", ref _memSlots, ref value); }
        }

        /// <summary>
        /// Replacing the whole list goes through SetValue, but adding items to the current list
        /// never calls this setter.
        /// </summary>
        public List<DiskDriveModel> DiskDrives
        {
            get { return _diskDrives; }
            set { SetValue("DiskDrives", ref _diskDrives, ref value); }
        }

        /// <summary>
        /// Starts both lists empty, so code that reads MemSlots or DiskDrives before they are
        /// assigned gets an empty list rather than null.
        /// </summary>
        public SystemInfoModel()
        {
            _memSlots = new List<MemorySlotModel>();
            _diskDrives = new List<DiskDriveModel>();
        }
    }
}
