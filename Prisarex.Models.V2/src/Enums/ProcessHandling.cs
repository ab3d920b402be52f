/*
 * Chooses between listing and killing processes; List is 0, the default.
 */
namespace Prisarex.Models.V2.Enums;

public enum ProcessHandling
{
  List,
  Kill
}
