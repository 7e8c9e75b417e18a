/*
 * Carries the settings for rendering a QR code image: colors, an optional logo with its size and
 * background, an optional target Graphics, optional DPI values and how the image is fitted.
 */
using System;
using System.Drawing;

namespace Curtain.Framework.Barcode.QRCode
{
    [Serializable]
    public class QRCodeDrawingOptions
    {
        /// <summary>
        /// Defaults to black modules on white with Zoom fitting; the nullable members start unset.
        /// </summary>
        public QRCodeDrawingOptions()
        {
            this.BackColor = Color.White;
            this.ForeColor = Color.Black;
            this.ImageShowType = QRCodeImageShowType.Zoom;
        }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Image Logo { get; set; }
        public Size LogoSize { get; set; }
        public Color? LogoBackColor { get; set; }
        public Graphics DrawGraphics { get; set; }
        public float? DpiX { get; set; }
        public float? DpiY { get; set; }
        public QRCodeImageShowType ImageShowType { get; set; }
    }
}
