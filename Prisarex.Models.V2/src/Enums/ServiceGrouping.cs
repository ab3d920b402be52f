namespace Prisarex.Models.V2.Enums;

/// <summary>
/// All is zero and the default, so an unset grouping selects every service.
/// </summary>
public enum ServiceGrouping
{
  All,
  Dependent,
  Antecedent,
  // 021's name for All.
  None = All
}
