/*
 * Holds one memory slot's display text as produced by GetMemSlotViews: a two-digit slot number,
 * the socket label, the capacity and the speed with its " MHz" suffix.
 */
using Prisarex.Extensions.MVVM.Models;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models
{
    public class MemorySlotModel : ModelBase
    {
        private string _slot;
        private string _label;
        private string _capacity;
        private string _speed;

        /// <summary>
        /// Stays null on the blank models made for unused slots, and that is how
        /// MemorySlotDataTemplateSelector tells them apart.
        /// </summary>
        public string Slot
        {
            get { return _slot; }
            set { SetValue("Slot", ref _slot, ref value); }
        }

        public string Label
        {
            get { return _label; }
            set { SetValue("Label", ref _label, ref value); }
        }

        public string Capacity
        {
            get { return _capacity; }
            set { SetValue("Capacity", ref _capacity, ref value); }
        }

        public string Speed
        {
            get { return _speed; }
            set { SetValue("Speed", ref _speed, ref value); }
        }
    }
}
