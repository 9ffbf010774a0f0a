/// <summary>
/// Report kinds, numbered from zero, so None is the default value.
/// </summary>
public enum eReportType
{
    None = 0,
    BeforeLogin = 1,
    AfterLogin = 2,
    ErrorLog = 3,
}
