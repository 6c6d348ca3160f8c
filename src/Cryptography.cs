using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES for the save file: a fresh IV goes before the cipher text, and both are stored as Base64.
/// </summary>
public static class Cryptography
{
    private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Islands save data"));

    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            byte[] result = new byte[aes.IV.Length + data.Length];
            aes.IV.CopyTo(result, 0);
            data.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }
    }

    public static string Decrypt(string text)
    {
        byte[] data = Convert.FromBase64String(text);
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
        }
    }
}
