using System.Text;

public static class SecurityUtil
{
    /// <summary>The answer is JSON in UTF-8: no cipher.</summary>
    public static string Decode(byte[] _data)
    {
        return _data == null ? null : Encoding.UTF8.GetString(_data);
    }
}
