namespace Prisarex.Weather.Logging;

/// <summary>
/// Event ids passed to the LoggerExtensions methods of the locations screen.
/// </summary>
public static class LogEvents
{
    public const int AddLocationNoSelection = 4301;
    public const int AddLocationNullList = 4302;
    public const int AddLocationAlreadyExists = 4303;
    public const int AddLocationSuccess = 4304;
    public const int AddLocationUiAdd = 4305;
    public const int SetCurrentLocationNull = 4311;
    public const int SetCurrentLocationSuccess = 4312;
    public const int SetCurrentLocationNullList = 4313;
    public const int SetCurrentLocationUiUpdate = 4314;
    public const int DeleteLocationValidationFail = 4321;
    public const int DeleteLocationNullList = 4322;
    public const int DeleteLocationNotFound = 4323;
    public const int DeleteLocationSuccess = 4324;
    public const int DeleteLocationUiRemove = 4325;
}
