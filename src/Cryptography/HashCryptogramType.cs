namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Hash cryptogram types.
    /// </summary>
    public enum HashCryptogramType
    {
        /// <summary>
        /// MD5.
        /// </summary>
        MD5,
        /// <summary>
        /// SHA1.
        /// </summary>
        SHA1,
        /// <summary>
        /// SHA256.
        /// </summary>
        SHA256,
        /// <summary>
        /// SHA384.
        /// </summary>
        SHA384,
        /// <summary>
        /// SHA512.
        /// </summary>
        SHA512
    }
}
