using System.Security.Cryptography;
using Curtain.Framework.Helpers;

namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Provides methods for symmetric cryptography.
    /// </summary>
    public static class SymmetricCryptogram
    {
        #region Fields

        /// <summary>
        /// With no initializer, the default starts at the enum's zero value.
        /// </summary>
        private static SymmetricCryptogramType _defaultCryptogramType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the default symmetric cryptogram type.
        /// </summary>
        public static SymmetricCryptogramType DefaultCryptogramType
        {
            get { return _defaultCryptogramType; }
            set { _defaultCryptogramType = value; }
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <param name="key">The key.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value, string key)
        {
            return Encrypt(value, key, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <param name="key">The key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value, string key, SymmetricCryptogramType type)
        {
            byte[] data = ConvertHelper.ToBytes(value);
            byte[] k = ConvertHelper.ToBytes(key);
            // The same key bytes serve as both key and IV. Each is resized on its own, e.g. for
            // Aes to a 32-byte key and a 16-byte IV.
            return ConvertHelper.ToBase64(Encrypt(data, k, k, type));
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="key">The key.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            return Encrypt(data, key, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="key">The key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, byte[] key, SymmetricCryptogramType type)
        {
            // The key doubles as the IV.
            return Encrypt(data, key, key, type);
        }

        /// <summary>
        /// Encrypts the data with a key and a initialization vector. 
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="key">The key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv, SymmetricCryptogramType type)
        {
            SymmetricAlgorithm cryptogram = null;
            try
            {
                cryptogram = GetAlgorithm(type);
                // The key is sized to the KeySize bits of the new algorithm: DES 8 bytes,
                // TripleDES 24, Aes and Rijndael 32.
                byte[] K = ReSizeKey(key, cryptogram);
                // The IV must match the block size: DES and TripleDES 8 bytes, Aes and Rijndael
                // 16.
                byte[] V = ReSizeBytes(iv, cryptogram.BlockSize);

                byte[] result = null;
                using (ICryptoTransform i = cryptogram.CreateEncryptor(K, V))
                {
                    // Uses the algorithm's default mode and padding (CBC with PKCS7), so output
                    // grows to the next whole block; 20 bytes under Aes give 32. Decrypt must
                    // derive the key and IV the same way.
                    result = i.TransformFinalBlock(data, 0, data.Length);
                }
                return result;
            }
            finally
            {
                if (cryptogram != null)
                {
                    cryptogram.Dispose();
                    cryptogram = null;
                }
            }
        }

        /// <summary>
        /// Resizes bytes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="length">The length.</param>
        /// <returns>Sized bytes.</returns>
        private static byte[] ReLengthBytes(byte[] value, int length)
        {
            // Shorter input is zero-padded. Longer input is folded in by XOR, wrapping around:
            // length 4 from 1,2,3,4,5 gives 4,2,3,4 (1 XOR 5 = 4). Empty input gives all zeros.
            byte[] bytes = new byte[length];

            if (value.Length <= length)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    bytes[i] = value[i];
                }
            }
            else
            {
                int j = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    bytes[j++] ^= value[i];
                    if (j >= bytes.Length)
                    {
                        j = 0;
                    }
                }
            }
            return bytes;
        }
        /// <summary>
        /// Resizes bytes.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="size">The length.</param>
        /// <returns>Sized bytes.</returns>
        private static byte[] ReSizeBytes(byte[] value, int size)
        {
            // size is in bits, so 128 gives 16 bytes.
            return ReLengthBytes(value, size / 8);
        }

        /// <summary>
        /// Resizes a key to the algorithm's key size.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="cryptogram">The algorithm.</param>
        /// <returns>Sized key.</returns>
        private static byte[] ReSizeKey(byte[] key, SymmetricAlgorithm cryptogram)
        {
            byte[] sized = ReSizeBytes(key, cryptogram.KeySize);
            // A TripleDES key of eight bytes or fewer leaves two equal zero parts, which TripleDES
            // refuses as weak; such a key is taken through SHA256 instead.
            if (cryptogram is TripleDES && TripleDES.IsWeakKey(sized))
            {
                // SHA256 gives 32 bytes, folded to TripleDES's 24 by XORing the last 8 into the
                // first 8. The original key bytes are hashed, not the sized ones.
                return ReSizeBytes(HashCryptogram.Encrypt(key, HashCryptogramType.SHA256), cryptogram.KeySize);
            }
            return sized;
        }

        /// <summary>
        /// Gets the encrypted algorithm.
        /// </summary>
        /// <param name="type">The encrypted type.</param>
        /// <returns>Algorithm.</returns>
        private static SymmetricAlgorithm GetAlgorithm(SymmetricCryptogramType type)
        {
            switch (type)
            {
                case SymmetricCryptogramType.DES:
                    return DES.Create();
                case SymmetricCryptogramType.TripleDES:
                    return TripleDES.Create();
                case SymmetricCryptogramType.Aes:
                    return Aes.Create();
                case SymmetricCryptogramType.Rijndael:
                    return Rijndael.Create();
            }
            // Any value not listed falls back to Rijndael.
            return Rijndael.Create();
        }

        /// <summary>
        ///  Decrypts the value. (The value will return an unicode string.)
        /// </summary>
        /// <param name="value">The value to be decrypted.</param>
        /// <param name="key">The key.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static string Decrypt(string value, string key)
        {
            return Decrypt(value, key, _defaultCryptogramType);
        }

        /// <summary>
        ///  Decrypts the value. (The value will return an unicode string.)
        /// </summary>
        /// <param name="value">The value to be decrypted.</param>
        /// <param name="key">The key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static string Decrypt(string value, string key, SymmetricCryptogramType type)
        {
            // Expects Base64 from Encrypt(string, ...).
            byte[] data = ConvertHelper.ToBytesFromBase64(value);
            byte[] k = ConvertHelper.ToBytes(key);
            // The key bytes must come from the same conversion as in Encrypt(string, ...), or a
            // different key is derived.
            return ConvertHelper.ToString(Decrypt(data, k, k, type));
        }

        /// <summary>
        /// Decrypts the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="key">The key.</param>
        /// <returns>The decrypted data.</returns>
        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            return Decrypt(data, key, _defaultCryptogramType);
        }

        /// <summary>
        /// Decrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="key">The key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The decrypted data.</returns>
        public static byte[] Decrypt(byte[] data, byte[] key, SymmetricCryptogramType type)
        {
            return Decrypt(data, key, key, type);
        }

        /// <summary>
        /// Decrypts the data with a key and a initialization vector. 
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="key">The key.</param>
        /// <param name="iv">The initialization vector.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv, SymmetricCryptogramType type)
        {
            SymmetricAlgorithm cryptogram = null;
            try
            {
                cryptogram = GetAlgorithm(type);
                byte[] K = ReSizeKey(key, cryptogram);
                // The IV is derived the same way as in Encrypt.
                byte[] V = ReSizeBytes(iv, cryptogram.BlockSize);

                byte[] result = null;
                using (ICryptoTransform i = cryptogram.CreateDecryptor(K, V))
                {
                    // A key or IV that differs from the one used for encryption, or altered data,
                    // usually fails the padding check and throws CryptographicException.
                    result = i.TransformFinalBlock(data, 0, data.Length);
                }
                return result;
            }
            finally
            {
                if (cryptogram != null)
                {
                    cryptogram.Dispose();
                    cryptogram = null;
                }
            }
        }

        #endregion
    }
}
