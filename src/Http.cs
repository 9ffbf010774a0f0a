public static class Http
{
    /// <summary>Lowercase hex MD5 of the text (names the cache files).</summary>
    public static string MD5(string _src)
    {
        return global::MD5.Encryption(_src);
    }
}
