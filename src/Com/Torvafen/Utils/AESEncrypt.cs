using System.Collections.Generic;
using System.Security.Cryptography;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// Firmware encryption for the upload to the hub: AES with the hub's 16-byte certificate as the
    /// key, block by block (ECB), the last block filled with zeros; the hub is told the plain size
    /// (Cmd_UseFlashBuffer), so the padding needs no marker of its own.
    /// </summary>
    public static class AESEncrypt
    {
        public static byte[] Encrypt(byte[] data, List<byte> key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key.ToArray();
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.Zeros;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
