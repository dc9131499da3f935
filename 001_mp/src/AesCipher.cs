/*
 * Encrypts strings to base64 text and decrypts them back with AES, using one key and IV kept in
 * static fields that both methods read. Text goes in as UTF-16 bytes and comes out decoded the
 * same way, so Decrypt expects input made by Encrypt. Both methods return null on any failure
 * instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Essentials;

internal class AesCipher
{
    /// <summary>
    /// Both methods read this key and IV; changing either makes earlier ciphertext undecryptable.
    /// </summary>
    static private byte[] _encryptionKey = new byte[32];
    static private byte[] _encryptionKeyIV = new byte[16];
    static public string Decrypt(string cipherText)
    {
        try
        {
            // Turns spaces back into '+', a base64 character that becomes a space after URL form
            // decoding; without this, FromBase64String fails and the method returns null.
            cipherText = cipherText.Replace(' ', '+');
            var buffer = Convert.FromBase64String(cipherText);

            using (var aesManaged = Aes.Create())
            {
                aesManaged.Key = _encryptionKey;
                aesManaged.IV = _encryptionKeyIV;

                using (var memoryStream = new MemoryStream())
                using (var cryptoStream = new CryptoStream(memoryStream, aesManaged.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(buffer, 0, buffer.Length);
                    // Closing flushes the final block and strips padding; reading the stream
                    // before this would lose the last bytes.
                    cryptoStream.Close();
                    return Encoding.Unicode.GetString(memoryStream.ToArray());
                }
            }

        }
        catch
        {
        }
        // Reached only after a swallowed exception, such as malformed base64, bad padding or a
        // null argument.
        return null;
    }

    static public string Encrypt(string plainText)
    {
        try
        {
            var cipherText = "";
            // UTF-16 little-endian bytes, matching the decoding in Decrypt.
            var buffer = Encoding.Unicode.GetBytes(plainText);

            using (var aesManaged = Aes.Create())
            {
                aesManaged.Key = _encryptionKey;
                aesManaged.IV = _encryptionKeyIV;

                using (var memoryStream = new MemoryStream())
                using (var cryptoStream = new CryptoStream(memoryStream, aesManaged.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(buffer, 0, buffer.Length);
                    cryptoStream.Close();
                    cipherText = Convert.ToBase64String(memoryStream.ToArray());
                    return cipherText;
                }
            }

        }
        catch
        {
        }
        return null;
    }
}
