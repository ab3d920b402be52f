/*
 * Turns hardware records from the WMI hardware layer into display models for a system-information
 * view. Memory slots are placed into an array of fixed length by the slot number parsed from each
 * tag, and any gaps become blank models. For disks, GetDiskDriveViews first calls GetAllDisks,
 * which refreshes four collections and links each drive to its partitions and each partition to
 * its logical disk. It then formats sizes, usage and a purpose text for every partition and picks
 * an icon Style for each through GetDiskTypeIcon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Prisarex.AstronomyV2.UI.Controls.SystemInformation.Models;
using Prisarex.AstronomyV2.UI.Helpers;
using Prisarex.AstronomyV2.WMI.Hardware;

namespace Prisarex.AstronomyV2.UI.Controls.SystemInformation.Controllers
{
    public static class SystemInfoController
    {
        /// <summary>
        /// Builds one model per physical slot, totalSlots long, in slot order. The slot number is
        /// the last space-separated word of Tag: a tag ending in " 2" gives index 2 and Slot "02".
        /// Each parsed index must be below totalSlots or the array store throws, and a last word
        /// that isn't a number makes Convert.ToInt32 throw. Neither case is caught here. If two
        /// records share an index, the later one wins.
        /// </summary>
        public static List<MemorySlotModel> GetMemSlotViews(List<MemorySlotInfo> slots, int totalSlots)
        {
            MemorySlotModel[] memSlots = new MemorySlotModel[totalSlots];

            for (int i = 0; i < slots.Count; i++)
            {
                MemorySlotInfo slot = slots[i];

                string[] tagParts = slot.Tag.Split(' ');
                int index = Convert.ToInt32(tagParts[tagParts.Length - 1].Trim());

                string capacity = StringHelper.FormatUnitValue(slot.Capacity, Enums.Units.InMb, 1, App.GlobalVars.MaxBeforeDecimal, true);

                MemorySlotModel slotView = new MemorySlotModel
                {
                    Slot = index.ToString().PadLeft(2, '0'),
                    Label = slot.SocketLabel,
                    Capacity = capacity.Replace(",", ""),
                    Speed = slot.Speed + " MHz"
                };

                memSlots[index] = slotView;
            }

            // Slots with no record are still null here. They are replaced by a blank model whose
            // Slot is null, and MemorySlotDataTemplateSelector relies on that to choose the
            // empty-slot template.
            List<MemorySlotModel> finalView = memSlots.Select(t => t ?? new MemorySlotModel()).ToList();

            return finalView;
        }

        /// <summary>
        /// Builds one view per drive, each with its partition list. Each drive runs in its own try
        /// block and each partition in a nested one, so a record that throws is left out and the
        /// rest still appear.
        /// </summary>
        public static List<DiskDriveModel> GetDiskDriveViews(DiskDriveInfoCollection ddInfoColl, DiskPartitionInfoCollection dpInfoColl, LogicalDiskInfoCollection ldInfoColl, LogicalDiskToPartitionInfoCollection ld2PInfoColl)
        {
            List<DiskDriveModel> driveViews = new List<DiskDriveModel>();

            List<DiskDriveInfo> disks = GetAllDisks(ddInfoColl, dpInfoColl, ldInfoColl, ld2PInfoColl);

            for (int i = 0; i < disks.Count; i++)
            {
                try
                {
                    DiskDriveModel driveView = new DiskDriveModel();
                    DiskDriveInfo diskDriveInfo = disks[i];

                    driveView.DriveNumber = "Drive #" + diskDriveInfo.Index.ToString() + ":";
                    driveView.Availability = StringHelper.ConvertPascalCaseToSentence(diskDriveInfo.Availability.ToString());
                    driveView.InterfaceType = diskDriveInfo.InterfaceType;
                    driveView.MediaType = diskDriveInfo.MediaType;
                    driveView.Model = diskDriveInfo.Model;

                    if (!string.IsNullOrEmpty(diskDriveInfo.SerialNumber))
                    {
                        driveView.SerialNumber = StringHelper.RemoveExcessSpaces(diskDriveInfo.SerialNumber);
                    }
                    else
                    {
                        driveView.SerialNumber = "{Unavailable}";
                    }

                    driveView.Size = StringHelper.FormatUnitValue(diskDriveInfo.Size, Enums.Units.InGb, 1, 1000000000.0, true);

                    // The drive is added before its partitions are built. Once it gets this far it
                    // stays in the result, even if one of its partitions throws later.
                    driveViews.Add(driveView);

                    driveView.Partitions = new List<DiskPartitionModel>();

                    for (int j = 0; j < diskDriveInfo.Partitions.Count; j++)
                    {
                        try
                        {
                            DiskPartitionInfo removableDisk = diskDriveInfo.Partitions[j];
                            DiskPartitionModel partitionView = new DiskPartitionModel();

                            LogicalDiskInfo logicalDisk = removableDisk.AssociatedLogicalDisk;
                            string purpose = "";
                            // Name keeps this fallback unless a linked logical disk has a
                            // non-empty Name. Purpose collects parts joined with ", ".
                            string name = "System Reserved";

                            partitionView.PartitionType = removableDisk.Type;
                            partitionView.IsBootable = removableDisk.Bootable;

                            if (removableDisk.Bootable)
                            {
                                purpose = "Boot partition";
                            }

                            if (logicalDisk != null)
                            {
                                partitionView.FreeSpace = StringHelper.FormatUnitValue(logicalDisk.FreeSpace, Enums.Units.InGb, 1, 1000000000.0, true);
                                partitionView.Size = StringHelper.FormatUnitValue(logicalDisk.Size, Enums.Units.InGb, 1, 1000000000.0, true);
                                // Share of the logical disk in use: Size 500 and FreeSpace 125
                                // give 100 * 375 / 500 = 75.
                                partitionView.PercentUsed = 100d * (logicalDisk.Size - logicalDisk.FreeSpace) / logicalDisk.Size;
                                // The percentage is applied to the partition's own Size to get the
                                // used amount shown first in SpaceUsed.
                                double upercentUsed = (removableDisk.Size * (partitionView.PercentUsed / 100));
                                // Reads as "used / size (percent)". The percent has at most two
                                // decimals, so 75.333 prints as "75.33".
                                partitionView.SpaceUsed = StringHelper.FormatUnitValue(upercentUsed, Enums.Units.InGb, 1, 1000000000.0, true) + " / " + partitionView.Size + " (" + partitionView.PercentUsed.ToString("0.##") + "%)";

                                if (!string.IsNullOrEmpty(logicalDisk.FileSystem))
                                {
                                    if (!string.IsNullOrEmpty(purpose))
                                    {
                                        purpose += ", ";
                                    }
                                    purpose += logicalDisk.FileSystem + " partition";
                                }

                                // Name "C:" with VolumeName "Windows" becomes "C: {Windows}". An
                                // empty VolumeName leaves just "C:".
                                if (!string.IsNullOrEmpty(logicalDisk.Name))
                                {
                                    name = logicalDisk.Name;

                                    if (!string.IsNullOrEmpty(logicalDisk.VolumeName))
                                    {
                                        name = name + " {" + logicalDisk.VolumeName + "}";
                                    }
                                }

                                partitionView.PartIcon = GetDiskTypeIcon(Enums.DriveTypes.Disk);
                            }
                            else
                            {
                                // With no linked logical disk, the partition is shown in MB as
                                // fully used with zero free space. It also gets "System" in its
                                // purpose and the gear icon.
                                partitionView.FreeSpace = StringHelper.FormatUnitValue(0d, Enums.Units.InMb, 1, 1000000000.0, true);
                                partitionView.Size = StringHelper.FormatUnitValue(removableDisk.Size, Enums.Units.InMb, 1, 1000000000.0, true);
                                partitionView.PercentUsed = 100;
                                double percentUsed = (removableDisk.Size * (partitionView.PercentUsed / 100));
                                partitionView.SpaceUsed = StringHelper.FormatUnitValue(percentUsed, Enums.Units.InMb, 1, 1000000000.0, true) + " / " + partitionView.Size + " (" + partitionView.PercentUsed + "%)";
                                if (!string.IsNullOrEmpty(purpose))
                                {
                                    purpose += ", ";
                                }
                                purpose += "System";

                                partitionView.PartIcon = GetDiskTypeIcon(Enums.DriveTypes.System);
                            }

                            if (!string.IsNullOrEmpty(purpose))
                            {
                                purpose += ", ";
                            }
                            // Purpose always ends with the partition kind. A bootable primary NTFS
                            // partition gives "Boot partition, NTFS partition, Primary Partition",
                            // and an unlinked, non-bootable extended one gives "System, Extended
                            // Partition".
                            purpose += removableDisk.PrimaryPartition ? "Primary Partition" : "Extended Partition";

                            partitionView.Purpose = purpose;
                            partitionView.Name = name;

                            driveView.Partitions.Add(partitionView);
                        }
                        catch { }
                    }
                }
                catch { }
            }

            return driveViews;
        }

        /// <summary>
        /// Refreshes each collection before reading its Data, then joins the results in place. Each
        /// drive's Partitions becomes the partitions whose DiskIndex equals its Index. A partition
        /// whose DeviceID occurs, by ordinal case-sensitive substring match, in a link's Antecedent
        /// gets the logical disk whose DeviceID equals that link's Dependent. Only the first
        /// matching link is used. Partitions with no link, or with no matching logical disk, keep
        /// their AssociatedLogicalDisk as it was.
        /// </summary>
        public static List<DiskDriveInfo> GetAllDisks(DiskDriveInfoCollection ddInfoColl, DiskPartitionInfoCollection dpInfoColl, LogicalDiskInfoCollection ldInfoColl, LogicalDiskToPartitionInfoCollection ld2PInfoColl)
        {
            ddInfoColl.Refresh();
            List<DiskDriveInfo> diskDrives = ddInfoColl.Data;

            dpInfoColl.Refresh();
            List<DiskPartitionInfo> diskPartitions = dpInfoColl.Data;

            ldInfoColl.Refresh();
            List<LogicalDiskInfo> logicalDisks = ldInfoColl.Data;

            ld2PInfoColl.Refresh();
            List<LogicalDiskToPartitionInfo> ld2PartUnions = ld2PInfoColl.Data;

            foreach (DiskDriveInfo curDrive in diskDrives)
            {
                List<DiskPartitionInfo> removableDisks = diskPartitions.Where(p => p.DiskIndex == curDrive.Index).ToList();

                foreach (DiskPartitionInfo part in removableDisks)
                {
                    LogicalDiskToPartitionInfo logicalDiskUnion = ld2PartUnions.FirstOrDefault(p => !(p.Antecedent.IndexOf(part.DeviceID, StringComparison.Ordinal) == -1));
                    string logicalDiskID = logicalDiskUnion != null ? logicalDiskUnion.Dependent : "";

                    if (!string.IsNullOrEmpty(logicalDiskID))
                    {
                        LogicalDiskInfo logicalDisk = logicalDisks.FirstOrDefault(p => p.DeviceID == logicalDiskID);

                        if (logicalDisk != null)
                        {
                            part.AssociatedLogicalDisk = logicalDisk;
                        }
                    }
                }

                curDrive.Partitions = removableDisks;
            }

            return diskDrives;
        }

        /// <summary>
        /// Maps a drive type to an icon Style from application resources. CdRom, System and Disk
        /// each have their own key, and any other value keeps the blank icon. Application.Current
        /// must be set, and FindResource throws if a key is missing.
        /// </summary>
        public static Style GetDiskTypeIcon(Enums.DriveTypes type)
        {
            Application currApp = Application.Current;
            Style newIcon = currApp.FindResource("MedIcons_Blank") as Style;

            switch (type)
            {
                case Enums.DriveTypes.CdRom:
                    newIcon = currApp.FindResource("MedIcons_Disk") as Style;
                    break;
                case Enums.DriveTypes.System:
                    newIcon = currApp.FindResource("MedIcons_Gear") as Style;
                    break;
                case Enums.DriveTypes.Disk:
                    newIcon = currApp.FindResource("MedIcons_HardDisk") as Style;
                    break;
            }

            return newIcon;
        }
    }
}
