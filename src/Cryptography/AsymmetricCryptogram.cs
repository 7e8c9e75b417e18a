using System.Security.Cryptography;
using Curtain.Framework.Helpers;

namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Provides methods for asymmetric cryptography.
    /// </summary>
    public static class AsymmetricCryptogram
    {
        #region Fields

        /// <summary>
        /// With no initializer, the default starts at the enum's zero value.
        /// </summary>
        private static AsymmetricCryptogramType _defaultCryptogramType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the default asymmetric cryptogram type.
        /// </summary>
        public static AsymmetricCryptogramType DefaultCryptogramType
        {
            get { return _defaultCryptogramType; }
            set { _defaultCryptogramType = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets private key and public key.
        /// </summary>
        /// <returns>Returns non-null string array. Contains 2 elements; The first is private key and the second is public key.</returns>
        public static string[] GetKeys()
        {
            return GetKeys(_defaultCryptogramType);
        }
   
        /// <summary>
        /// Gets private key and public key.
        /// </summary>
        /// <param name="type">The cryptography type used to generates the keys. </param>
        /// <returns>Returns non-null string array. Contains 2 elements; The first is private key and the second is public key.</returns>
        public static string[] GetKeys(AsymmetricCryptogramType type)
        {
            // keys[0] receives the private key and keys[1] the public key.
            string[] keys = new string[2];
            GetKeys(type, out keys[0], out keys[1]);
            return keys;
        }

        /// <summary>
        /// Gets private key and public key.
        /// </summary>
        /// <param name="privateKey">The returned private key.</param>
        /// <param name="publicKey">The returned public key.</param>
        public static void GetKeys(out string privateKey, out string publicKey)
        {
            GetKeys(_defaultCryptogramType, out privateKey, out publicKey);
        }

        /// <summary>
        /// Gets private key and public key.
        /// </summary>
        /// <param name="type">The cryptography type used to generates the keys. </param>
        /// <param name="privateKey">The returned private key.</param>
        /// <param name="publicKey">The returned public key.</param>
        public static void GetKeys(AsymmetricCryptogramType type, out string privateKey, out string publicKey)
        {
            AsymmetricAlgorithm al = null;
            try
            {
                // Each call creates a new key pair of the provider's default size.
                al = new RSACryptoServiceProvider();

                // true includes the private parameters in the XML. false exports only the public
                // ones, so only the second string is the public part.
                privateKey = al.ToXmlString(true);
                publicKey = al.ToXmlString(false);

            }
            finally
            {
                // Disposal runs even when the key export throws, and the exception then
                // propagates.
                if (al != null)
                {
                    al.Dispose();
                    al = null;
                }
            }
        }

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <param name="key">The public key.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value, string key)
        {
            return Encrypt(value, key, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <param name="publicKey">The public key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value, string publicKey, AsymmetricCryptogramType type)
        {
            // The Base64 output pairs with Decrypt(string, ...), which reverses Base64 and then
            // the byte conversion. Both sides must use the same ConvertHelper conversions.
            return ConvertHelper.ToBase64(Encrypt(ConvertHelper.ToBytes(value), publicKey, type));
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="publicKey">The public key.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, string publicKey)
        {
            return Encrypt(data, publicKey, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="publicKey">The public key.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, string publicKey, AsymmetricCryptogramType type)
        {
            AsymmetricAlgorithm al = null;
            byte[] result = null;
            try
            {
                // No support AES.
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                al = rsa;
                // Loads the key from XML as produced by GetKeys. A private-key XML also works
                // because it contains the public parameters. Malformed XML throws
                // CryptographicException.
                rsa.FromXmlString(publicKey);
                // false selects PKCS#1 v1.5 padding, which limits data to the key's byte length
                // minus 11. A 2048-bit key takes at most 256 - 11 = 245 bytes, and longer data
                // throws CryptographicException.
                result = rsa.Encrypt(data, false);
            }
            finally
            {
                if (al != null)
                {
                    al.Dispose();
                    al = null;
                }
            }

            return result;
        }

        /// <summary>
        ///  Decrypts the value. (The value will return an unicode string.)
        /// </summary>
        /// <param name="value">The value to be decrypted.</param>
        /// <param name="privateKey">The partivate key.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static string Decrypt(string value, string privateKey)
        {
            return Decrypt(value, privateKey, _defaultCryptogramType);
        }

        /// <summary>
        ///  Decrypts the value. (The value will return an unicode string.)
        /// </summary>
        /// <param name="value">The value to be decrypted.</param>
        /// <param name="privateKey">The partivate key.</param>
        /// <param name="type">The asymmetric cryptogram type.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static string Decrypt(string value, string privateKey, AsymmetricCryptogramType type)
        {
            // Expects the Base64 string produced by Encrypt(string, ...).
            return ConvertHelper.ToString(Decrypt(ConvertHelper.ToBytesFromBase64(value), privateKey, type));
        }

        /// <summary>
        /// Decrypts the data.
        /// </summary>
        /// <param name="data">the data.</param>
        /// <param name="privateKey">The partivate key.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static byte[] Decrypt(byte[] data, string privateKey)
        {
            return Decrypt(data, privateKey, _defaultCryptogramType);
        }

        /// <summary>
        /// Decrypts the data.
        /// </summary>
        /// <param name="data">the data.</param>
        /// <param name="privateKey">The partivate key.</param>
        /// <param name="type">The asymmetric cryptogram type.</param>
        /// <returns>The decrypted cryptogram.</returns>
        public static byte[] Decrypt(byte[] data, string privateKey, AsymmetricCryptogramType type)
        {
            AsymmetricAlgorithm al = null;
            byte[] result = null;
            try
            {
                // No support AES.
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                al = rsa;
                // Needs the XML containing the private parameters; the public-only string can't
                // decrypt.
                rsa.FromXmlString(privateKey);
                // The padding must match Encrypt (false, PKCS#1 v1.5). A wrong key or altered data
                // throws CryptographicException.
                result = rsa.Decrypt(data, false);
            }
            finally
            {
                if (al != null)
                {
                    al.Dispose();
                    al = null;
                }
            }

            return result;
        }
        #endregion
    }
}
