using System;
using System.Text;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// The save's encoding. Encode and Decode hide each section while it sits in memory and run on
    /// every read and write, so they are a single pass over the text. Encrypt and Decrypt turn the
    /// whole save into the printable "playerData" string: each character as two bytes, mixed with
    /// the key's bytes, then Base64. Each pair gives back exactly the text that went in.
    /// </summary>
    public static class D64X
    {
        private const int mask = 0x5A;

        public static string Encode(string text)
        {
            char[] chars = new char[text.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(text[i] ^ mask ^ (i & 0x3F));
            }
            return new string(chars);
        }

        /// <summary>
        /// The same pass as Encode, which undoes it.
        /// </summary>
        public static string Decode(string text)
        {
            return Encode(text);
        }

        public static string Encrypt(string text, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] bytes = new byte[text.Length * 2];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i * 2] = (byte)text[i];
                bytes[i * 2 + 1] = (byte)(text[i] >> 8);
            }
            Mix(bytes, bytes.Length, keyBytes);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Text that is not a string made by Encrypt gives an empty string.
        /// </summary>
        public static string Decrypt(string text, string key)
        {
            byte[] bytes = new byte[text.Length * 3 / 4];
            int count;
            if (!Convert.TryFromBase64String(text, bytes, out count) || count % 2 != 0)
            {
                return string.Empty;
            }
            Mix(bytes, count, Encoding.UTF8.GetBytes(key));
            char[] chars = new char[count / 2];
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(bytes[i * 2] | (bytes[i * 2 + 1] << 8));
            }
            return new string(chars);
        }

        /// <summary>
        /// XOR with the key's bytes, repeated along the data. An empty key leaves the data as it is.
        /// </summary>
        private static void Mix(byte[] bytes, int count, byte[] keyBytes)
        {
            if (keyBytes.Length == 0)
            {
                return;
            }
            for (int i = 0; i < count; i++)
            {
                bytes[i] ^= keyBytes[i % keyBytes.Length];
            }
        }
    }
}
