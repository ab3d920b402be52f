/*
 * Provider for Win32_VideoController that maps adapter memory and DAC type, current resolution,
 * colour depth, refresh rates, scan mode and driver details onto IVideoDriverInfo through a
 * WmiQueryBuilder. It calls the base Update once the mapping is complete.
 */
using Prisarex.Models.V2.Hardware.Video;
using Prisarex.WMI.Framework.V2;

namespace Prisarex.WMI.V2.Hardware.Video;

public sealed class VideoDriverInfoProvider : WmiPullModelBase<IVideoDriverInfo, VideoDriverInfo>, IVideoDriverInfoProvider
{
    public VideoDriverInfoProvider(System.Management.ManagementScope ms) : base(ms, true)
    {
        WmiClass = "Win32_VideoController";
        // Each AddProperty pairs a model property with the WMI property named beside it. The
        // Current* fields describe the active display mode, while DriverDate, DriverVersion, the
        // Inf fields and InstalledDisplayDrivers describe the installed driver.
        QueryBuilder = new WmiQueryBuilder<IVideoDriverInfo>(WmiClass).
            AddProperty(a => a.AdapterDacType, "AdapterDACType").
            AddProperty(a => a.AdapterRam, "AdapterRAM").
            AddProperty(a => a.CurrentBitsPerPixel, "CurrentBitsPerPixel").
            AddProperty(a => a.CurrentHorizontalResolution, "CurrentHorizontalResolution").
            AddProperty(a => a.CurrentNumberOfColors, "CurrentNumberOfColors").
            AddProperty(a => a.CurrentRefreshRate, "CurrentRefreshRate").
            AddProperty(a => a.CurrentScanMode, "CurrentScanMode").
            AddProperty(a => a.CurrentVerticalResolution, "CurrentVerticalResolution").
            AddProperty(a => a.DeviceId, "DeviceID").
            AddProperty(a => a.DriverDate, "DriverDate").
            AddProperty(a => a.DriverVersion, "DriverVersion").
            AddProperty(a => a.InfFilename, "InfFilename").
            AddProperty(a => a.InfSection, "InfSection").
            AddProperty(a => a.InstalledDisplayDrivers, "InstalledDisplayDrivers").
            AddProperty(a => a.MaxRefreshRate, "MaxRefreshRate").
            AddProperty(a => a.MinRefreshRate, "MinRefreshRate").
            AddProperty(a => a.Name, "Name");

        Update(2);
    }
}
