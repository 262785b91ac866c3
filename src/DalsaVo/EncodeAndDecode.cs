/*
 * Computes lowercase hex MD5 digests of text or bytes, wraps Base64 conversion, and round-trips
 * configuration strings. ConfigEncrypt turns the text into UTF-8 bytes, hands the whole buffer to
 * Encrypt on the shared static sc field and Base64-encodes the output. ConfigDecrypt runs those
 * steps in reverse order, so a value only decodes if it was produced the same way. Both config
 * methods use that single static instance, created when the class is first used.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Drawing.Imaging;

namespace DalsaVo
{
    /// <summary>
    /// 加密与解密操作类
    /// </summary>
    public static class EncodeAndDecode
    {
        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string createMD5(string str)
        {
            StringBuilder sb = new StringBuilder();
            MD5 md5 = MD5.Create();
            // The text is turned into bytes with Encoding.Default. This digest therefore equals
            // the byte[] overload's result only when that overload is given bytes in the same
            // encoding.
            byte[] bytArray = md5.ComputeHash(Encoding.Default.GetBytes(str));
            for (int i = 0; i < bytArray.Length; i++)
            {
                // The "x2" format writes each byte as two lowercase hex digits, so the 16-byte
                // digest becomes 32 characters; for example, byte 0x0A becomes "0a".
                sb.Append(bytArray[i].ToString("x2").PadLeft(2, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// MD5加密
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string createMD5(byte[] data)
        {
            StringBuilder sb = new StringBuilder();

            MD5 md5 = MD5.Create();
            byte[] bytArray = md5.ComputeHash(data);

            for (int i = 0; i < bytArray.Length; i++)
            {
                sb.Append(bytArray[i].ToString("x2").PadLeft(2, '0'));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 通用编码
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string uuencode(byte[] data)
        {
            // This is standard Base64: every 3 bytes become 4 characters. For example, 5 bytes
            // give 8 characters, ending in one '=' of padding.
            return Convert.ToBase64String(data, 0, data.Length);
        }

        /// <summary>
        /// 通用解码
        /// </summary>
        /// <param name="Str"></param>
        /// <returns></returns>
        public static byte[] uudecode(string Str)
        {
            // This throws FormatException when Str is not valid Base64, and ConfigDecrypt lets
            // that exception propagate.
            return Convert.FromBase64String(Str);
        }

        /// <summary>
        /// 配置文件解密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ConfigDecrypt(string input)
        {
            // Null, empty or whitespace-only input returns string.Empty instead of throwing, the
            // same as in ConfigEncrypt.
            if (string.IsNullOrWhiteSpace(input)) return string.Empty;
            var inputBytes = uudecode(input);
            var offset = inputBytes.Length;
            // The variable named offset actually holds the length, so the whole decoded buffer is
            // passed starting at index 0. The result is read as UTF-8 to match ConfigEncrypt.
            var outBytes = sc.Decrypt(inputBytes, 0, offset);
            return Encoding.UTF8.GetString(outBytes);
        }

        private static SecurityCode sc = new SecurityCode();
        private static byte[] DecryptByDES(byte[] inputBytes, byte[] key, byte[] iv)
        {
            var des = new DESCryptoServiceProvider();
            using (var memoryStream = new MemoryStream(inputBytes))
            {
                using (var decryptor = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    using (var reader = new StreamReader(decryptor))
                    {
                        string clearText = reader.ReadToEnd();
                        return Encoding.UTF8.GetBytes(clearText);
                    }
                }
            }
        }

        #region DES加密

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="inputBytes"></param>
        /// <param name="key"></param>
        /// <param name="IV"></param>
        /// <returns></returns>
        private static byte[] EncryptByDES(byte[] inputBytes, byte[] key, byte[] IV)
        {
            DES sEncrypt = new DESCryptoServiceProvider();
            sEncrypt.Key = key;
            sEncrypt.IV = IV;
            using (var memoryStream = new MemoryStream())
            {
                using (CryptoStream cStream = new CryptoStream(memoryStream, sEncrypt.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // Leaving this using block disposes cStream, which flushes the final padded
                    // block into memoryStream. ToArray must therefore run after the block ends, or
                    // the last block would be missing.
                    cStream.Write(inputBytes, 0, inputBytes.Length);
                }
                return memoryStream.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// 配置文件加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ConfigEncrypt(string input)
        {
            // Whitespace-only text is not encrypted. It comes back as empty, so decrypting the
            // result gives "" rather than the original whitespace.
            if(string.IsNullOrWhiteSpace(input))return string.Empty;
            var inputBytes = Encoding.UTF8.GetBytes(input);
            var offset = inputBytes.Length;
            var outBytes = sc.Encrypt(inputBytes, 0, offset);
            return Convert.ToBase64String(outBytes);
        }
    }
}
