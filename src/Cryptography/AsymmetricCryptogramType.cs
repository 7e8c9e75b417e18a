namespace Curtain.Framework.Cryptography
{
    /// <summary>
    /// Asymmetric cryptogram types.
    /// </summary>
    public enum AsymmetricCryptogramType
    {
        /// <summary>
        /// RSA.
        /// </summary>
        RSA
    }
}
