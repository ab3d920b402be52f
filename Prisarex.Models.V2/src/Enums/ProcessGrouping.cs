namespace Prisarex.Models.V2.Enums;

/// <summary>
/// Single is zero and the default, so an unset grouping lists only the process itself.
/// </summary>
public enum ProcessGrouping
{
  Single,
  WithChildren,
  // 021's name for WithChildren.
  GroupAndSubs = WithChildren
}
