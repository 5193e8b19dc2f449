// Stand-in for the national scheme's decryption library: AES-256-CBC with a key made from the given
// key text (SHA-256) and the IV before the cipher text, in Base64. encryptToHiraEncryption makes the
// values that decryptFromHiraEncryption reads, for tests and sample data.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class clsCryption
{
    static Aes Create(string key)
    {
        var aes = Aes.Create();
        using (var sha = SHA256.Create())
        {
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }
        return aes;
    }

    public string encryptToHiraEncryption(string key, string value)
    {
        using (var aes = Create(key))
        using (var encryptor = aes.CreateEncryptor())
        {
            var plain = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
        }
    }

    /// <summary>
    /// folder is where the program runs; this stand-in keeps nothing there.
    /// </summary>
    public string decryptFromHiraEncryption(string key, string value, string folder)
    {
        var data = Convert.FromBase64String(value);
        using (var aes = Create(key))
        {
            aes.IV = data.Take(16).ToArray();
            using (var decryptor = aes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
