/*
 * Holds one partition's display values as filled in by GetDiskDriveViews: name, size and usage
 * text, a purpose string, an icon Style and the bootable flag. Each setter hands the field by
 * reference and the property's name to the inherited SetValue.
 */
using System.Windows;
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models
{
    public class DiskPartitionModel : ModelBase
    {
        private string _name;
        private string _freeSpace;
        private string _size;
        private double _percentUsed;
        private string _spaceUsed;
        private Style _partIcon;
        private string _partitionType;
        private string _purpose;
        private bool _isBootable;

        public string Name
        {
            get { return _name; }
            set { SetValue("Name", ref _name, ref value); }
        }

        public string FreeSpace
        {
            get { return _freeSpace; }
            set { SetValue("FreeSpace", ref _freeSpace, ref value); }
        }

        public string Size
        {
            get { return _size; }
            set { SetValue("Size", ref _size, ref value); }
        }

        /// <summary>
        /// Kept as a number next to the SpaceUsed text. Partitions without a linked logical disk
        /// are set to exactly 100.
        /// </summary>
        public double PercentUsed
        {
            get { return _percentUsed; }
            set { SetValue("PercentUsed", ref _percentUsed, ref value); }
        }

        public string SpaceUsed
        {
            get { return _spaceUsed; }
            set { SetValue("SpaceUsed", ref _spaceUsed, ref value); }
        }

        /// <summary>
        /// A Style rather than an image, taken from GetDiskTypeIcon. Linked partitions get the
        /// hard-disk style and unlinked ones the gear style.
        /// </summary>
        public Style PartIcon
        {
            get { return _partIcon; }
            set { SetValue("PartIcon", ref _partIcon, ref value); }
        }

        public string PartitionType
        {
            get { return _partitionType; }
            set { SetValue("PartitionType", ref _partitionType, ref value); }
        }

        public string Purpose
        {
            get { return _purpose; }
            set { SetValue("Purpose", ref _purpose, ref value); }
        }

        /// <summary>
        /// DrivePartitionDataTemplateSelector reads this to choose between the bootable and
        /// standard templates.
        /// </summary>
        public bool IsBootable
        {
            get { return _isBootable; }
            set { SetValue("IsBootable", ref _isBootable, ref value); }
        }
    }
}
