using System;
using System.Collections.Generic;
using System.Text;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// Byte helpers of the hub link: the hex lines of the recorded hub traffic ("FD 01 0A ...",
    /// uppercase two-digit bytes separated by single spaces) and the frame parity, the XOR of the
    /// bytes it covers.
    /// </summary>
    public static class ByteUtils
    {
        public static string bytesToHexString(byte[] bytes, int start, int len)
        {
            StringBuilder builder = new StringBuilder(len * 3);
            for (int i = start; i < start + len; i++)
            {
                if (i > start)
                {
                    builder.Append(' ');
                }
                builder.Append(bytes[i].ToString("X2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reads pairs of hex digits; spaces between the bytes are skipped.
        /// </summary>
        public static byte[] hexStringToBytes(string hex)
        {
            string digits = hex.Replace(" ", string.Empty);
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(digits.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public static byte GetParity(List<byte> bytes, int start, int count)
        {
            return GetParity((IList<byte>)bytes, start, count);
        }

        public static byte GetParity(byte[] bytes, int count)
        {
            return GetParity((IList<byte>)bytes, 0, count);
        }

        private static byte GetParity(IList<byte> bytes, int start, int count)
        {
            byte parity = 0;
            for (int i = start; i < start + count; i++)
            {
                parity ^= bytes[i];
            }
            return parity;
        }
    }
}
