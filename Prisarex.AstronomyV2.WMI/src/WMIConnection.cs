/*
 * Pairs a WMI management scope with a text field for messages.
 */
using System.Management;

namespace Prisarex.AstronomyV2.WMI
{
    public class WMIConnection
    {
        public ManagementScope Manage { get; set; }
        public string Messages { get; set; }
    }
}
