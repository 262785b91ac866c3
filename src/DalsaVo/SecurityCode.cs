using System.Security.Cryptography;
using System.Text;

namespace DalsaVo
{
    /// <summary>
    /// AES encryption whose key and IV are derived from SecretKey and Salt; decrypting with
    /// another key or salt throws.
    /// </summary>
    public class SecurityCode
    {
        /// <summary>
        /// The key that encrypts the settings file's values until a caller sets another.
        /// </summary>
        public SecurityCode()
        {
            SecretKey = "DalsaVo.Configuration";
            Salt = "DalsaVo.ConfigFileBase";
        }

        /// <summary>
        /// 密钥
        /// </summary>
        public string SecretKey { get; set; }

        /// <summary>
        /// 盐, at least 8 characters
        /// </summary>
        public string Salt { get; set; }

        public byte[] Encrypt(byte[] data, int offset, int count)
        {
            using (Aes aes = createAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, offset, count);
            }
        }

        public byte[] Decrypt(byte[] data, int offset, int count)
        {
            using (Aes aes = createAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, offset, count);
            }
        }

        private Aes createAes()
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(SecretKey, Encoding.UTF8.GetBytes(Salt), 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }
    }
}
