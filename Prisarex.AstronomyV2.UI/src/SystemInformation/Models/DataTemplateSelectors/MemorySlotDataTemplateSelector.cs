/*
 * Picks the item template for a memory slot. A model with a non-empty Slot uses the filled-slot
 * template. The blank placeholders that GetMemSlotViews creates for unused slots have a null Slot,
 * so they get the empty template. Items that aren't MemorySlotModel, or containers that aren't
 * FrameworkElement, give null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models.DataTemplateSelectors
{
    public class MemorySlotDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate selectedTemplate = null;

            MemorySlotModel slot = item as MemorySlotModel;

            if (slot != null)
            {
                string key = !string.IsNullOrEmpty(slot.Slot) ? "DataTemplateMemorySlot" : "DataTemplateMemorySlotEmpty";
                FrameworkElement element = container as FrameworkElement;

                if (element != null)
                {
                    selectedTemplate = element.FindResource(key) as DataTemplate;
                }
            }

            return selectedTemplate;
        }
    }
}
