using System;
using System.Security.Cryptography;
using System.Text;

public static class Md5
{
    /// <summary>
    /// The MD5 of the UTF-8 text as lowercase hex.
    /// </summary>
    public static string Md5Sum(string text)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
