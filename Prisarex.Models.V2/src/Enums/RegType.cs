/*
 * Registry value kinds with explicit codes 1, 2, 3, 4 and 7; no member has the value 0.
 */
namespace Prisarex.Models.V2.Enums;

public enum RegType
{
  RegSz = 1,
  RegExpandSz = 2,
  RegBinary = 3,
  RegDword = 4,
  RegMultiSz = 7
}
