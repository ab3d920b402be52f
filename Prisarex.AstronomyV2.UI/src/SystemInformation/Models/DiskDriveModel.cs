/*
 * Holds one physical drive's details as ready-to-show text, plus its partition views, as built by
 * SystemInfoController.GetDiskDriveViews. Each setter passes its backing field by reference to the
 * inherited SetValue, along with a name string spelled the same as the property. A rename has to
 * change both the property and that string.
 */
using System.Collections.Generic;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models
{
    public class DiskDriveModel : ModelBase
    {
        private string _driveNumber;
        private string _availability;
        private string _size;
        private string _model;
        private string _interfaceType;
        private string _mediaType;
        private string _serialNumber;

        private List<DiskPartitionModel> _partitions;

        public string DriveNumber
        {
            get { return _driveNumber; }
            set { SetValue("DriveNumber", ref _driveNumber, ref value); }
        }

        public string Availability
        {
            get { return _availability; }
            set { SetValue("Availability", ref _availability, ref value); }
        }

        public string Size
        {
            get { return _size; }
            set { SetValue("Size", ref _size, ref value); }
        }

        public string Model
        {
            get { return _model; }
            set { SetValue("Model", ref _model, ref value); }
        }

        public string InterfaceType
        {
            get { return _interfaceType; }
            set { SetValue("InterfaceType", ref _interfaceType, ref value); }
        }

        public string MediaType
        {
            get { return _mediaType; }
            set { SetValue("MediaType", ref _mediaType, ref value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetValue("SerialNumber", ref _serialNumber, ref value); }
        }

        /// <summary>
        /// Null on a new model. GetDiskDriveViews sets it to an empty list right after adding the
        /// drive, then adds partition views to that same list, so those additions do not pass
        /// through this setter.
        /// </summary>
        public List<DiskPartitionModel> Partitions
        {
            get { return _partitions; }
            set { SetValue("Partitions", ref _partitions, ref value); }
        }
    }
}
