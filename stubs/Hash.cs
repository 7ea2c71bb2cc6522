using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The login hash the engines send for a device password: the lower-case hex MD5 of its ASCII.
/// </summary>
internal static class Hash
{
    public static string Md5Hex(string password)
    {
        return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(password))).Replace("-", "").ToLower();
    }
}
