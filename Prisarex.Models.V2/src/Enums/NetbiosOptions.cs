/*
 * Three NetBIOS settings, numbered 0, 1 and 2 in the order declared.
 */
namespace Prisarex.Models.V2.Enums;

public enum NetbiosOptions
{
  EnableNetbiosViaDhcp,
  EnableNetbios,
  DisableNetbios
}
