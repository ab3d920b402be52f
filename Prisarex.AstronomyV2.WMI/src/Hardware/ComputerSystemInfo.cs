namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// Holds the computer's identity (Win32_ComputerSystem). DomainRole is the raw code;
    /// SystemInfoOperation.GetDomainRole turns it into text.
    /// </summary>
    public class ComputerSystemInfo
    {
        public string DnsHostName { get; set; }

        public string Domain { get; set; }

        public int DomainRole { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string SystemType { get; set; }
    }
}
