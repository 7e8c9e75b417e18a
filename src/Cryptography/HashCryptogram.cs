using System.Security.Cryptography;
using Curtain.Framework.Helpers;

namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Provides methods for hash cryptography.
    /// </summary>
    public static class HashCryptogram
    {
        /// <summary>
        /// Gets or set the default hash cryptogram type.
        /// </summary>
        public static HashCryptogramType DefaultCryptogramType
        {
            get { return _defaultCryptogramType; }
            set { _defaultCryptogramType = value; }
        }
        /// <summary>
        /// SHA1 is used when no type is passed.
        /// </summary>
        private static HashCryptogramType _defaultCryptogramType = HashCryptogramType.SHA1;

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value)
        {
            return Encrypt(value, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the value. (The value will convert an unicode string.)
        /// </summary>
        /// <param name="value">The value to be encrypted.</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static string Encrypt(string value, HashCryptogramType type)
        {
            // The digest bytes are formatted by ConvertHelper.ToXString, so equal input and type
            // always give equal output.
            return ConvertHelper.ToXString(Encrypt(ConvertHelper.ToBytes(value), type));
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data)
        {
            return Encrypt(data, _defaultCryptogramType);
        }

        /// <summary>
        /// Encrypts the data.
        /// </summary>
        /// <param name="data">The data</param>
        /// <param name="type">The cryptogram type.</param>
        /// <returns>The encrypted cryptogram.</returns>
        public static byte[] Encrypt(byte[] data, HashCryptogramType type)
        {
            HashAlgorithm cryptogram = null;
            try
            {
                cryptogram = GetAlgorithm(type);
                // Hashing is one-way and has no matching decrypt. Returning inside try still runs
                // the finally, which disposes the algorithm after the digest is made.
                return cryptogram.ComputeHash(data);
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
        /// Gets the encrypted algorithm.
        /// </summary>
        /// <param name="type">The encrypted type.</param>
        /// <returns>Algorithm.</returns>
        private static HashAlgorithm GetAlgorithm(HashCryptogramType type)
        {
            // Digest lengths are MD5 16 bytes, SHA1 20, SHA256 32, SHA384 48 and SHA512 64.
            switch (type)
            {
                case HashCryptogramType.MD5:
                    return MD5.Create();
                case HashCryptogramType.SHA1:
                    return SHA1.Create();
                case HashCryptogramType.SHA256:
                    return SHA256.Create();
                case HashCryptogramType.SHA384:
                    return SHA384.Create();
                case HashCryptogramType.SHA512:
                    return SHA512.Create();
            }
            // Any value not listed falls back to MD5.
            return MD5.Create();
        }
    }
}
