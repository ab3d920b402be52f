/*
 * Size units for kilobytes, megabytes and gigabytes, numbered 0 to 2 in that order.
 */
namespace Prisarex.Models.V2.Enums;

public enum Units
{
  InKb,
  InMb,
  InGb
}
