namespace Prisarex.Models.V2.Enums;

/// <summary>
/// Values follow declaration order from zero, so an unset action means Start.
/// </summary>
public enum ServiceActions
{
  Start,
  Stop,
  Pause,
  Resume,
  // 021's names, the Win32_Service methods they invoke.
  StartService = Start,
  StopService = Stop,
  PauseService = Pause,
  ResumeService = Resume
}
