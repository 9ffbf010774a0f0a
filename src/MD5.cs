/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 32 hex digits with BitConverter's dashes
 * removed, in lowercase unless asked otherwise. A null string throws in GetBytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class MD5
{
    public static string Encryption(string src, bool lowercase = true)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] srcbytes = Encoding.GetEncoding("UTF-8").GetBytes(src);
        byte[] hashbytes = md5.ComputeHash(srcbytes);
        md5.Clear();
        string hash = BitConverter.ToString(hashbytes);

        hash = hash.Replace("-", "");
        if (lowercase)
        {
            hash = hash.ToLower();
        }

        return hash;
    }

    public static string Decrypt(string src)
    {
        return null;
    }
}
