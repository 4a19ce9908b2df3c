/*
 * Turns text into Base64 ciphertext and back with Rijndael in CBC mode. A key is derived from a
 * passphrase, and the caller supplies the IV. EncryptString and DecryptString derive the key the
 * same way. A string therefore only decrypts with the same passphrase and IV it was encrypted
 * with.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public static class Crypto
{
    // encryption key size
    private const int keysize = 256;

    /// <summary>
    /// encrypt string
    /// </summary>
    public static string EncryptString(string plainText, string passPhrase, byte[] iV)
    {
        byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        // With no salt, the same passphrase always derives the same 32 bytes, so the decrypt side
        // can rebuild the key from the passphrase alone.
        byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
        // RijndaelManaged defaults to a 128-bit block, so the IV passed in must be 16 bytes for
        // CreateEncryptor to accept it.
        var encryptor = symmetricKey.CreateEncryptor(keyBytes, iV);

        using (var memoryStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // Writes the padded last block; without this call ToArray would return the
                // ciphertext minus its final block.
                cryptoStream.FlushFinalBlock();
                byte[] cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                // Ciphertext is binary, so it is Base64-encoded to travel as a string;
                // DecryptString expects exactly this form.
                return Convert.ToBase64String(cipherTextBytes);
            }
        }
    }

    /// <summary>
    /// decrypt string
    /// </summary>
    public static string DecryptString(string cipherText, string passPhrase, byte[] iV)
    {
        // Throws FormatException if the input is not Base64, for example plain JSON handed in
        // while encryption is expected.
        byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
        byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
        var symmetricKey = new RijndaelManaged() { Mode = CipherMode.CBC };
        var decryptor = symmetricKey.CreateDecryptor(keyBytes, iV);
        using (var memoryStream = new MemoryStream(cipherTextBytes))
        {
            using (var cryptoStream = new CryptoStream(memoryStream, decryptor,
            CryptoStreamMode.Read))
            {
                // Padded ciphertext is never shorter than its plaintext, so a buffer of the
                // ciphertext length always fits the result.
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                // With throwOnEndOfStream false, this returns how many bytes were really decrypted
                // once padding is stripped; only that many are decoded below.
                int decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
                memoryStream.Close();
                cryptoStream.Close();
                return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            }
        }
    }
}
