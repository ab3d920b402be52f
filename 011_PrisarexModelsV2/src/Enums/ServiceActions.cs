namespace Prisarex.Models.V2.Enums;

/// <summary>
/// Values follow declaration order from zero, so an unset action means Start.
/// </summary>
public enum ServiceActions
{
  Start,
  Stop,
  Pause,
  Resume
}
