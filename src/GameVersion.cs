public static class GameVersion
{
    /// <summary>The client version sent with reports.</summary>
    public static string Version = "1.5.2";

    public static string GetVersionNumber()
    {
        return Version;
    }
}
