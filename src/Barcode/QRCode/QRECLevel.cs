namespace Curtain.Framework.Barcode.QRCode
{
    /// <summary>
    /// 二维码纠错级别
    /// </summary>
    public enum QRECLevel
    {
        /// <summary>
        /// About 7% of the code can be restored.
        /// </summary>
        L,
        /// <summary>
        /// About 15% of the code can be restored.
        /// </summary>
        M,
        /// <summary>
        /// About 25% of the code can be restored.
        /// </summary>
        Q,
        /// <summary>
        /// About 30% of the code can be restored.
        /// </summary>
        H
    }
}
