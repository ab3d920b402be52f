/*
 * Holds one logical disk's identifier, name, description and sizes as text. Each property writes
 * its field through the inherited SetValue under its own name. FreeSpace and Size are strings, so
 * any unit formatting must happen before they are assigned, as the controller does for partition
 * views.
 */
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models
{
    public class LogicalDiskModel : ModelBase
    {
        private string _deviceId;
        private string _name;
        private string _description;
        private string _freeSpace;
        private string _size;

        public string DeviceID
        {
            get { return _deviceId; }
            set { SetValue("DeviceID", ref _deviceId, ref value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetValue("Name", ref _name, ref value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetValue("Description", ref _description, ref value); }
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
    }
}
