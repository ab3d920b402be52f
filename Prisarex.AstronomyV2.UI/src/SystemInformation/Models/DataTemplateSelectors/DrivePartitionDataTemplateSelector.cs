/*
 * Picks the item template for a partition in a drive list. Bootable partitions get the bootable
 * template and all others the standard one, both looked up by key through the container's
 * resources. It returns null when the item isn't a DiskPartitionModel or the container isn't a
 * FrameworkElement, and FindResource throws if the key can't be found.
 */
using System.Windows;
using System.Windows.Controls;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models.DataTemplateSelectors
{
    public class DrivePartitionDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate selectedTemplate = null;

            DiskPartitionModel partition = item as DiskPartitionModel;

            if (partition != null)
            {
                string key = partition.IsBootable ? "DataTemplateDrivePartBootable" : "DataTemplateDrivePartStandard";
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
