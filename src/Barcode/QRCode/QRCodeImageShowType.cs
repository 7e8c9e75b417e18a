namespace Curtain.Framework.Barcode.QRCode
{
    /// <summary>
    /// 二维码图像显示方式
    /// </summary>
    public enum QRCodeImageShowType
    {
        /// <summary>
        /// The code is zoomed to fill the free area.
        /// </summary>
        Zoom,
        /// <summary>
        /// The bare code bitmap is returned, without margin.
        /// </summary>
        Direct,
        /// <summary>
        /// The code is shown unscaled, centred in the free area.
        /// </summary>
        Center
    }
}
