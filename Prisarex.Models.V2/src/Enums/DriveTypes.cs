/*
 * Lists drive kinds as fixed integer codes from 0 to 6. Each member carries a Display description
 * that can serve as its readable label.
 */
using System.ComponentModel.DataAnnotations;

namespace Prisarex.Models.V2.Enums;

public enum DriveTypes
{
  /// <summary>
  /// Zero is the default for the type, so an unset DriveTypes field reads as Unknown.
  /// </summary>
  [Display(Description = "Unknown")]
  Unknown = 0,
  
  [Display(Description = "No Root Directory")]
  NoRootDirectory = 1,
  
  [Display(Description = "Removable Disk")]
  RemovableDisk = 2,
  
  [Display(Description = "Local Disk")]
  LocalDisk = 3,
  
  [Display(Description = "Network Drive")]
  NetworkDrive = 4,
  
  [Display(Description = "Compact Disc")]
  CompactDisc = 5,
  
  [Display(Description = "RAM Disk")]
  RamDisk = 6
}
