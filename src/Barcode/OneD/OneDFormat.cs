namespace Curtain.Framework.Barcode.OneD
{
    /// <summary>
    /// 一维码格式
    /// </summary>
    public enum OneDFormat
    {
        /// <summary>
        /// Code 128
        /// </summary>
        CODE_128
    }
}
