/*
 * Plain record for one service, filled property by property from Win32_Service by
 * ServiceOperation.GetServices; properties it skips keep their defaults of false, 0 or null.
 */
namespace Prisarex.AstronomyV2.WMI.Services
{
    public class ServiceInfo
    {
        public bool AcceptPause { get; set; }
        public bool AcceptStop { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public int ProcessId { get; set; }
        public string StartMode { get; set; }
        public string StartName { get; set; }
        public string State { get; set; }
        public string ServiceType { get; set; }
    }
}
