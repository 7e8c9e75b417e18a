/*
 * Encodes text as a square QR module matrix through ZXing, scales it to a pixel size, and draws it
 * as a GDI+ image, optionally with a centred logo. Encode(contents, options) maps the options onto
 * ZXing's, retries without a fixed version when the data does not fit, and copies the matrix into
 * QRCodeData. The sized Encode enlarges every module into a whole-number square and records the
 * target size and margin. DrawQRDataImage paints the modules into a bitmap, then either returns it
 * directly or places it on a background-filled composite of the recorded size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Curtain.Framework.GDI;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using Encoder = ZXing.QrCode.Internal.Encoder;
namespace Curtain.Framework.Barcode.QRCode
{
    /// <summary>
    /// 二维码助手
    /// </summary>
    public sealed class QRCodeHelper
    {
        /// <summary>
        /// Any value outside H, L, Q and M falls to the default branch and gets the highest level,
        /// H.
        /// </summary>
        static ErrorCorrectionLevel GetErrorCorrectionLevel(QRECLevel level)
        {
            switch (level)
            {
                default: return ErrorCorrectionLevel.H;
                case QRECLevel.H: return ErrorCorrectionLevel.H;
                case QRECLevel.L: return ErrorCorrectionLevel.L;
                case QRECLevel.Q: return ErrorCorrectionLevel.Q;
                case QRECLevel.M: return ErrorCorrectionLevel.M;
            }
        }
        /// <summary>
        /// 将二维码的版本转化为像素大小
        /// </summary>
        /// <param name="version">版本</param>
        /// <returns>像素大小</returns>
        public static int VersionToPixel(int version)
        {
            // Side length in modules of a QR symbol: 21 for version 1, growing by 4 per version,
            // so version 2 gives 25 and version 10 gives 57.
            return ((version - 1) * 4) + 21;
        }
        /// <summary>
        /// 编码
        /// <para>生成二维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="contents">编码内容</param>
        /// <param name="options">选项</param>
        /// <returns>二维码数据</returns>
        public static QRCodeData Encode(string contents, QRCodeEncodingOptions options = null)
        {
            if (options == null)
            {
                options = new QRCodeEncodingOptions();
            }
            // The requested version travels in the hints together with the character set, the ECI
            // flag and the error-correction level.
            var encodingOptions = new QrCodeEncodingOptions
            {
                DisableECI = options.DisableECI,
                CharacterSet = options.CharacterSet,
                ErrorCorrection = GetErrorCorrectionLevel(options.ECLevel),
                QrVersion = options.Version
            };
            ZXing.QrCode.Internal.QRCode code = null;
            try
            {
                // ZXing builds the full symbol here, including the chosen mask and the version
                // actually used, which the copy below records.
                code = Encoder.encode(contents, encodingOptions.ErrorCorrection, encodingOptions.Hints);
            }
            catch (ZXing.WriterException ex)
            {
                // Only a requested version that is too small is retried, with the version cleared
                // so the encoder picks one large enough. Any other WriterException leaves code
                // null, and the method returns null. A failure of the retry itself is not caught.
                if (ex.Message.Contains("Data too big for requested version"))
                {
                    encodingOptions.QrVersion = null;
                    code = Encoder.encode(contents, encodingOptions.ErrorCorrection, encodingOptions.Hints);
                }
            }
            if (code == null)
            {
                return null;
            }
            else
            {
                var m = code.Matrix;
                // The matrix is square, so its width is the symbol size in modules, such as 21 for
                // version 1.
                QRCodeData data = new QRCodeData(m.Width);
                data.Text = contents;
                data.MaskPattern = code.MaskPattern;
                data.Mode = code.Mode.Name.ToString();
                data.Version = code.Version.VersionNumber;
                // Options keeps the caller's options, or the defaults created above, not the ZXing
                // ones.
                data.Options = options;
                for (int y = 0; y < m.Height; y++)
                {
                    for (int x = 0; x < m.Width; x++)
                    {
                        // ZXing stores dark modules as 1, and those become true.
                        data[x, y] = m[x, y] == 1;
                    }
                }
                return data;
            }
        }
        /// <summary>
        /// 编码
        /// <para>生成二维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="contents">编码内容</param>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="margin">二维码与绘制图片边缘的间隙</param>
        /// <param name="oprions">选项</param>
        /// <returns>二维码数据</returns>
        public static QRCodeData Encode(string contents, int width, int height, BarcodeMargin margin, QRCodeEncodingOptions oprions = null)
        {
            QRCodeData data = Encode(contents, oprions);
            if (data == null)
            {
                return null;
            }
            return Encode(data, width, height, margin);
        }
        /// <summary>
        /// 编码
        /// <para>生成二维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="data">已编码的数据</param>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="margin">二维码与绘制图片边缘的间隙</param>
        /// <returns>二维码数据</returns>
        public static QRCodeData Encode(QRCodeData data, int width, int height, BarcodeMargin margin)
        {
            if (data == null)
            {
                return null;
            }
            else
            {
                int freeWidth = width - margin.Horizontal;
                int freeHeight = height - margin.Vertical;
                // The square symbol is scaled to fit the shorter free side; the leftover on the
                // longer side is centred when drawing.
                bool isWiderThanTall = freeWidth > freeHeight;

                int smallerSide = isWiderThanTall ? freeHeight : freeWidth;
                if (smallerSide < data.Size)
                {
                    // The exception names the limiting side and reports its full requested value,
                    // with the margin as the message.
                    throw new ArgumentOutOfRangeException(isWiderThanTall ? "barcode height" : "barcode width", (isWiderThanTall ? height : width), margin.ToString());
                }
                // An integer scale keeps modules square. Width 200, height 150, no margin and a
                // 25-module symbol give smallerSide 150, 6 pixels per module and a 150-pixel
                // square. With height 160 the square would still be 150, with 10 pixels left over.
                int pixelsPerDot = smallerSide / data.Size;

                QRCodeData newData = new QRCodeData(data.Size * pixelsPerDot);
                newData.Text = data.Text;
                newData.MaskPattern = data.MaskPattern;
                newData.Mode = data.Mode;
                newData.Version = data.Version;
                newData.Options = data.Options;
                // QRWidth and QRHeight keep the full requested image size, which the draw method
                // uses for the composite.
                newData.QRWidth = width;
                newData.QRHeight = height;
                newData.QRMargin = margin;
                //x,y 向右向下的轴，以左上角为原点(0,0)
                for (int y = 0; y < data.Size; y++)
                {
                    // point(dot坐标) means: (y,x) in dots  (data)
                    // point(x,y)      means: (x,y) in pixels (PictureBox_x)

                    int iOffsetY = y * pixelsPerDot;

                    for (int x = 0; x < data.Size; x++)
                    {
                        int iOffsetX = x * pixelsPerDot;

                        for (int k = iOffsetY; k < (iOffsetY + pixelsPerDot); k++)
                        {
                            for (int j = iOffsetX; j < (iOffsetX + pixelsPerDot); j++)
                            {
                                // Module (x, y) fills the square of side pixelsPerDot whose
                                // top-left pixel is (x*pixelsPerDot, y*pixelsPerDot).
                                newData[j, k] = data[x, y];
                            }
                        }
                    }
                }
                return newData;
            }
        }
        /// <summary>
        /// 绘制二维码图像
        /// </summary>
        /// <param name="data">二维码数据</param>
        /// <param name="options">绘制选项</param>
        /// <returns>二维码图像</returns>
        public static Image DrawQRDataImage(QRCodeData data, QRCodeDrawingOptions options)
        {
            Bitmap bitmap = null;
            if (options.DrawGraphics == null)
            {
                // The bitmap has one pixel per entry of data, so the drawn modules are as large as
                // the sized Encode made them.
                bitmap = new Bitmap(data.Size, data.Size);
            }
            else
            {
                bitmap = new Bitmap(data.Size, data.Size, options.DrawGraphics);
            }
            if (options.DpiX.HasValue && options.DpiY.HasValue)
            {
                bitmap.SetResolution(options.DpiX.Value, options.DpiY.Value);
            }
            try
            {
                var bmpd = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.WriteOnly,
                    PixelFormat.Format32bppArgb);
                try
                {
                    // At 32 bits per pixel the stride is exactly four bytes per column, so writing
                    // the rows back to back with a running offset matches the locked layout with
                    // no padding to skip.
                    var bmdBytes = new byte[bmpd.Stride * bmpd.Height];
                    int outputOffset = 0;
                    for (int y = 0; y < data.Size; y++)
                    {
                        for (int x = 0; x < data.Size; x++)
                        {
                            var col = GetColor(data[x, y], options);
                            bmdBytes[outputOffset++] = col.B;
                            bmdBytes[outputOffset++] = col.G;
                            bmdBytes[outputOffset++] = col.R;
                            //传入Format32bppArgb，一个像素四个字节
                            bmdBytes[outputOffset++] = col.A;
                        }
                    }
                    System.Runtime.InteropServices.Marshal.Copy(bmdBytes, 0, bmpd.Scan0, bmdBytes.Length);
                }
                finally
                {
                    bitmap.UnlockBits(bmpd);
                }
                // Direct mode returns the bare module bitmap whatever the recorded size and
                // margin. Otherwise the bitmap is returned only when it already fills the whole
                // image with no margin.
                if (options.ImageShowType == QRCodeImageShowType.Direct
                    || (data.QRMargin.All == 0
                    && data.QRHeight == bitmap.Height
                    && data.QRWidth == bitmap.Width))
                {
                    if (options.Logo != null)
                    {
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            g.PageUnit = GraphicsUnit.Pixel;
                            Rectangle rect = Rectangle.Empty;
                            rect.Size = options.LogoSize;
                            // The logo is centred on the bitmap it is drawn on.
                            rect.X = (bitmap.Width - options.LogoSize.Width) / 2;
                            rect.Y = (bitmap.Height - options.LogoSize.Height) / 2;
                            // When LogoBackColor is null or Transparent nothing is filled, so
                            // modules show through around a smaller logo.
                            if (options.LogoBackColor != null && options.LogoBackColor.Value != Color.Transparent)
                            {
                                using (SolidBrush brush = new SolidBrush(options.LogoBackColor.Value))
                                {
                                    g.FillRectangle(brush, rect);
                                }
                            }
                            // A logo bigger than LogoSize in either dimension is zoomed to fit. A
                            // smaller one is handed to ImageHelper.Show, anchored top-left in the
                            // logo box.
                            if (options.Logo.Size.Width > options.LogoSize.Width || options.Logo.Size.Height > options.LogoSize.Height)
                            {
                                ImageHelper.Zoom(options.Logo, g, rect, ImageHelper.ZoomType.Adaptive);
                            }
                            else
                            {
                                ImageHelper.Show(options.Logo, g, rect, ContentAlignment.TopLeft);
                            }
                        }
                    }
                    // The caller owns the returned bitmap.
                    return bitmap;
                }

                Bitmap composite = null;
                if (options.DrawGraphics != null)
                {
                    // The composite takes the recorded image size, with the options' Graphics and
                    // resolution applied as for the code bitmap.
                    composite = new Bitmap(data.QRWidth, data.QRHeight, options.DrawGraphics);
                }
                else
                {
                    composite = new Bitmap(data.QRWidth, data.QRHeight);
                }
                if (options.DpiX.HasValue && options.DpiY.HasValue)
                {
                    composite.SetResolution(options.DpiX.Value, options.DpiY.Value);
                }
                //创建真实图像
                using (Graphics g = Graphics.FromImage(composite))
                {
                    g.PageUnit = GraphicsUnit.Pixel;

                    // The margin and any leftover from centring are background.
                    g.Clear(options.BackColor);
                    //让QR图像居中
                    Rectangle codeRect = Rectangle.Empty;
                    int wMax = data.QRWidth - data.QRMargin.Horizontal;
                    int hMax = data.QRHeight - data.QRMargin.Vertical;
                    bool isWiderThanTall = wMax > hMax;
                    // The code box is a square of the shorter free side, centred along the longer
                    // one. QRWidth 220, QRHeight 170 and margins of 10 on every side give 200 by
                    // 150. The box is then 150 square at X = (200 - 150) / 2 + 10 = 35 and Y = 10.
                    int smallerSide = wMax > hMax ? hMax : wMax;
                    if (isWiderThanTall)
                    {
                        codeRect.X = ((wMax - hMax) / 2) + data.QRMargin.Left;
                        codeRect.Y = data.QRMargin.Top;
                        codeRect.Width = smallerSide;
                        codeRect.Height = smallerSide;
                    }
                    else
                    {
                        codeRect.X = data.QRMargin.Left;
                        codeRect.Y = ((hMax - wMax) / 2) + data.QRMargin.Top;
                        codeRect.Width = smallerSide;
                        codeRect.Height = smallerSide;
                    }
                    // Zoom mode scales the module bitmap into the box adaptively. Otherwise the
                    // bitmap goes to ImageHelper.Show, with centre alignment when the box and the
                    // bitmap differ in size and top-left alignment when they match.
                    if (options.ImageShowType == QRCodeImageShowType.Zoom)
                    {
                        ImageHelper.Zoom(bitmap, g, codeRect, ImageHelper.ZoomType.Adaptive);
                    }
                    else if (smallerSide != data.Size)
                    {
                        ImageHelper.Show(bitmap, g, codeRect, ContentAlignment.MiddleCenter);
                    }
                    else
                    {
                        ImageHelper.Show(bitmap, g, codeRect, ContentAlignment.TopLeft);
                    }
                    if (options.Logo != null)
                    {
                        Rectangle rect = Rectangle.Empty;
                        rect.Size = options.LogoSize;
                        // Here the logo is centred on the whole composite, margins included. It is
                        // drawn after the code, so it covers the modules beneath it.
                        rect.X = (data.QRWidth - options.LogoSize.Width) / 2;
                        rect.Y = (data.QRHeight - options.LogoSize.Height) / 2;
                        if (options.LogoBackColor != null && options.LogoBackColor.Value != Color.Transparent)
                        {
                            using (SolidBrush brush = new SolidBrush(options.LogoBackColor.Value))
                            {
                                g.FillRectangle(brush, rect);
                            }
                        }
                        if (options.Logo.Size.Width > options.LogoSize.Width || options.Logo.Size.Height > options.LogoSize.Height)
                        {
                            ImageHelper.Zoom(options.Logo, g, rect, ImageHelper.ZoomType.Adaptive);
                        }
                        else
                        {
                            ImageHelper.Show(options.Logo, g, rect, ContentAlignment.TopLeft);
                        }
                    }
                }
                // The code is copied, so its own bitmap is let go.
                bitmap.Dispose();
                return composite;
            }
            catch
            {
                // On failure the code bitmap is disposed here; on success it is returned, or
                // disposed once copied.
                bitmap.Dispose();
                throw;
            }
        }
        /// <summary>
        /// Dark modules take ForeColor and light ones take BackColor.
        /// </summary>
        static Color GetColor(bool hasData, QRCodeDrawingOptions options)
        {
            if (!hasData)
            {
                return options.BackColor;
            }
            else
            {
                return options.ForeColor;
            }
        }
    }
}
