namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Symmetric cryptogram types.
    /// </summary>
    public enum SymmetricCryptogramType
    {
        /// <summary>
        /// DES.
        /// </summary>
        DES,
        /// <summary>
        /// TripleDES.
        /// </summary>
        TripleDES,
        /// <summary>
        /// Aes.
        /// </summary>
        Aes,
        /// <summary>
        /// Rijndael.
        /// </summary>
        Rijndael
    }
}
