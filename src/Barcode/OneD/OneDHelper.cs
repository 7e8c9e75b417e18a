/*
 * Turns text into a row of bar modules, scales that row to a target pixel size, and renders it as
 * a GDI+ image. Encode(contents, format) looks up a ZXing writer and wraps its bool output in
 * OneDData. Encode(data, width, height, margin) widens every module by a whole-number factor and
 * records the full image size and margin. The draw methods build a strip from one pixel row,
 * repeat that row down the bitmap, and, unless the strip already fills the image, place it with an
 * optional caption on a composite of the recorded size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Curtain.Framework.GDI;
using ZXing;
using ZXing.OneD;
namespace Curtain.Framework.Barcode.OneD
{
    /// <summary>
    /// 一维码助手
    /// </summary>
    public sealed class OneDHelper
    {
        /// <summary>
        /// Maps each supported format to a writer, and a format with no entry makes Encode return
        /// null. The static constructor fills it once and it is only read afterwards, so the one
        /// Code128Writer instance serves every call.
        /// </summary>
        private static readonly Dictionary<OneDFormat, OneDimensionalCodeWriter> formatMap = new Dictionary<OneDFormat, OneDimensionalCodeWriter>();
        static OneDHelper()
        {
            formatMap.Add(OneDFormat.CODE_128, new Code128Writer());
        }
        /// <summary>
        /// 编码
        /// <para>生成一维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="contents">编码内容</param>
        /// <param name="format">格式</param>
        /// <returns>一维码数据</returns>
        public static OneDData Encode(string contents, OneDFormat format = OneDFormat.CODE_128)
        {
            OneDimensionalCodeWriter writer = null;
            if (formatMap.ContainsKey(format))
            {
                writer = formatMap[format];
            }
            if (writer == null)
            {
                return null;
            }
            else
            {
                // The ZXing writer gives one bool per module, true for a bar.
                bool[] lines = writer.encode(contents);
                if (lines == null || lines.Length == 0)
                {
                    return null;
                }
                else
                {
                    // The result has one pixel per module, a CodeWidth equal to its length, and no
                    // margin; the sized overload widens it.
                    OneDData data = new OneDData(lines);
                    data.Text = contents;
                    return data;
                }
            }
        }
        /// <summary>
        /// 编码
        /// <para>生成一维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="contents">编码内容</param>
        /// <param name="width">最大宽度，小于0时为非受限型</param>
        /// <param name="height">最大高度，小于0时为非受限型</param>
        /// <param name="margin">一维码与绘制图片边缘的间隙</param>
        /// <param name="format">格式</param>
        /// <returns>一维码数据</returns>
        public static OneDData Encode(string contents, int width, int height, BarcodeMargin margin, OneDFormat format = OneDFormat.CODE_128)
        {
            OneDData data = Encode(contents, format);
            if (data == null)
            {
                return null;
            }
            return Encode(data, width, height, margin);
        }
        /// <summary>
        /// 编码
        /// <para>生成一维码数据</para>
        /// <para>失败返回null</para>
        /// </summary>
        /// <param name="data">已编码的数据</param>
        /// <param name="width">最大宽度</param>
        /// <param name="height">最大高度</param>
        /// <param name="margin">一维码与绘制图片边缘的间隙</param>
        /// <returns>一维码数据</returns>
        public static OneDData Encode(OneDData data, int width, int height, BarcodeMargin margin)
        {
            if (data == null)
            {
                return null;
            }
            else
            {
                // The margin is taken out of the requested size first. The bars must fit in what
                // is left at one pixel per module or more, or an exception names the side that
                // fails. Height only has to leave one free pixel, because bars are stretched
                // vertically at draw time rather than here.
                int freeWidth = width - margin.Horizontal;
                int freeHeight = height - margin.Vertical;
                if (freeHeight < 1)
                {
                    throw new ArgumentOutOfRangeException("barcode height", height, margin.ToString());
                }
                else if (freeWidth < data.Lenght)
                {
                    throw new ArgumentOutOfRangeException("barcode width", width, string.Format("data width is {0} {1}", data.Lenght, margin.ToString()));
                }
                else
                {
                    // An integer scale keeps every bar a whole number of pixels wide. For example,
                    // a 67-module row with width 220 and a horizontal margin of 10 leaves 210 free
                    // pixels. That gives 3 pixels per module, a 201-pixel row, and 9 spare columns
                    // that the draw methods centre around.
                    int pixelsPerDot = freeWidth / data.Lenght;
                    OneDData newData = new OneDData(data.Lenght * pixelsPerDot);
                    newData.Text = data.Text;
                    // CodeWidth and CodeHeight keep the full requested size, not the scaled row
                    // length, so the drawing code can see the spare space. AutoSize is off on the
                    // new object, so the margin assignment that follows is kept.
                    newData.CodeWidth = width;
                    newData.CodeHeight = height;
                    newData.CodeMargin = margin;
                    for (int i = 0; i < data.Lenght; i++)
                    {
                        int iOffsetX = i * pixelsPerDot;
                        // Module i fills pixels from i*pixelsPerDot up to, but not including,
                        // (i+1)*pixelsPerDot.
                        for (int j = iOffsetX; j < (iOffsetX + pixelsPerDot); j++)
                        {
                            newData[j] = data[i];
                        }
                    }
                    return newData;
                }
            }
        }
        /// <summary>
        /// 绘制一维码图像
        /// </summary>
        /// <param name="data">一维码数据</param>
        /// <param name="options">绘制选项</param>
        /// <returns>一维码图像</returns>
        public static Image DrawOneDImage(OneDData data, OneDDrawingOptions options)
        {
            // Bar height is what remains of CodeHeight after the vertical margin and, with
            // ShowText, after the caption. For example, height 50, vertical margin 0, TextMargin 2
            // and a 13-pixel font leave 35 pixels of bars.
            int mh = data.CodeHeight;
            mh -= data.CodeMargin.Vertical;
            if (options.ShowText)
            {
                mh = mh - options.TextMargin - options.TextFont.Height;
            }
            if (mh < 1)
            {
                throw new ArgumentOutOfRangeException("barcode options", "text margin is " + options.TextMargin + ", font height is " + options.TextFont.Height, "max height is " + data.CodeHeight + " " + data.CodeMargin.ToString());
            }
            else
            {
                Bitmap bitmap = null;
                if (options.DrawGraphics == null)
                {
                    // The strip has one bitmap column per entry in data, so bars are as wide as
                    // the sized Encode made them.
                    bitmap = new Bitmap(data.Lenght, mh);
                }
                else
                {
                    bitmap = new Bitmap(data.Lenght, mh, options.DrawGraphics);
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
                        // At 32 bits per pixel the stride is exactly four bytes per column, so
                        // this loop fills exactly the first row with one BGRA group per column, in
                        // the byte order the format stores.
                        var bmdBytes = new byte[bmpd.Stride * bmpd.Height];
                        int outputOffset = 0;
                        for (int x = 0; x < bmpd.Width; x++)
                        {
                            var col = GetColor(data[x], options);
                            bmdBytes[outputOffset++] = col.B;
                            bmdBytes[outputOffset++] = col.G;
                            bmdBytes[outputOffset++] = col.R;
                            //传入Format32bppArgb，一个像素四个字节
                            bmdBytes[outputOffset++] = col.A;
                        }
                        // Copy the bits to the rest of the image
                        for (int y = 1; y < bmpd.Height; y++)
                            Array.Copy(bmdBytes, 0, bmdBytes, y * bmpd.Stride, bmpd.Stride);

                        // Every row equals the first because bars run from top to bottom, so the
                        // buffer is complete and goes to the locked bits in one copy; UnlockBits
                        // in the finally then commits it.
                        Marshal.Copy(bmdBytes, 0, bmpd.Scan0, bmdBytes.Length);
                    }
                    finally
                    {
                        bitmap.UnlockBits(bmpd);
                    }
                    // The strip alone is returned only when nothing surrounds it: no margin, no
                    // caption height taken off, and no spare columns left by the scaling. The
                    // caller then owns the bitmap.
                    if (data.CodeMargin.All == 0 && data.CodeHeight == bitmap.Height && data.CodeWidth == bitmap.Width)
                    {
                        return bitmap;
                    }
                    Bitmap composite = null;
                    if (options.DrawGraphics != null)
                    {
                        // The composite has the full recorded size and, like the strip, uses the
                        // options' Graphics and resolution when they are given.
                        composite = new Bitmap(data.CodeWidth, data.CodeHeight, options.DrawGraphics);
                    }
                    else
                    {
                        composite = new Bitmap(data.CodeWidth, data.CodeHeight);
                    }
                    if (options.DpiX.HasValue && options.DpiY.HasValue)
                    {
                        composite.SetResolution(options.DpiX.Value, options.DpiY.Value);
                    }
                    //创建真实图像
                    using (Graphics g = Graphics.FromImage(composite))
                    {
                        // The margin, leftover columns and the caption's area are background.
                        g.Clear(options.BackColor);
                        int wMax = data.CodeWidth - data.CodeMargin.Horizontal;
                        // Centres the strip in the space between the margins. With CodeWidth 220,
                        // a horizontal margin of 10 split 5 and 5, and a 201-pixel strip, X is
                        // (210 - 201) / 2 + 5 = 9. Y is simply the top margin, because height was
                        // already fitted.
                        Rectangle codeRect = new Rectangle((wMax - bitmap.Width) / 2 + data.CodeMargin.Left, data.CodeMargin.Top, bitmap.Width, bitmap.Height);
                        g.PageUnit = GraphicsUnit.Pixel;
                        ImageHelper.Show(bitmap, g, codeRect, ContentAlignment.TopLeft);
                        if (options.ShowText)
                        {
                            // The caption spans the full width between the margins, starts
                            // TextMargin below the bars and is one font height tall; its text is
                            // centred both ways in that box.
                            Rectangle textRect = new Rectangle(data.CodeMargin.Left, codeRect.Bottom + options.TextMargin, wMax, options.TextFont.Height);
                            using (SolidBrush fb = new SolidBrush(options.ForeColor))
                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = StringAlignment.Center;
                                g.DrawString(data.Text, options.TextFont, fb, textRect, sf);
                            }
                        }
                    }
                    // The bars are copied, so their own bitmap is let go.
                    bitmap.Dispose();
                    return composite;
                }
                catch
                {
                    // Any failure disposes the strip before rethrowing; on success the strip is
                    // either returned or already disposed.
                    bitmap.Dispose();
                    throw;
                }
            }
        }
        /// <summary>
        /// 绘制一维码图像(采用逐行拷贝优化)
        /// </summary>
        /// <param name="data">一维码数据</param>
        /// <param name="options">绘制选项</param>
        /// <returns>一维码图像</returns>
        public static Image DrawOneDImageOnGraphics(OneDData data, OneDDrawingOptions options)
        {
            int mh = data.CodeHeight;
            mh -= data.CodeMargin.Vertical;
            if (options.ShowText)
            {
                mh = mh - options.TextMargin - options.TextFont.Height;
            }
            if (mh < 1)
            {
                throw new ArgumentOutOfRangeException("barcode options", "text margin is " + options.TextMargin + ", font height is " + options.TextFont.Height, "max height is " + data.CodeHeight + " " + data.CodeMargin.ToString());
            }
            else
            {
                Bitmap bitmap = null;
                if (options.DrawGraphics != null)
                {
                    bitmap = new Bitmap(data.Lenght, mh, options.DrawGraphics);
                }
                else
                {
                    bitmap = new Bitmap(data.Lenght, mh);
                }
                if (options.DpiX.HasValue && options.DpiY.HasValue)
                {
                    bitmap.SetResolution(options.DpiX.Value, options.DpiY.Value);
                }
                try
                {
                    var bmpd = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                        ImageLockMode.WriteOnly,
                        PixelFormat.Format24bppRgb);
                    try
                    {
                        // At 24 bits per pixel a row takes three bytes per column, and the stride
                        // is rounded up to a multiple of four. The padding bytes at the end of row
                        // 0 stay zero and are copied down with it.
                        var bmdBytes = new byte[bmpd.Stride * bmpd.Height];
                        int outputOffset = 0;
                        for (int x = 0; x < bmpd.Width; x++)
                        {
                            // Only blue, green and red are written, because the 24-bit layout has
                            // no alpha byte.
                            var col = GetColor(data[x], options);
                            bmdBytes[outputOffset++] = col.B;
                            bmdBytes[outputOffset++] = col.G;
                            bmdBytes[outputOffset++] = col.R;
                        }
                        // Copy the bits to the rest of the image
                        for (int y = 1; y < bmpd.Height; y++)
                            Array.Copy(bmdBytes, 0, bmdBytes, y * bmpd.Stride, bmpd.Stride);

                        Marshal.Copy(bmdBytes, 0, bmpd.Scan0, bmdBytes.Length);
                    }
                    finally
                    {
                        bitmap.UnlockBits(bmpd);
                    }
                    if (data.CodeMargin.All == 0 && data.CodeHeight == bitmap.Height && data.CodeWidth == bitmap.Width)
                    {
                        return bitmap;
                    }
                    // Placement and the caption follow the same rules as in DrawOneDImage.
                    Bitmap composite = null;
                    if (options.DrawGraphics != null)
                    {
                        composite = new Bitmap(data.CodeWidth, data.CodeHeight, options.DrawGraphics);
                    }
                    else
                    {
                        composite = new Bitmap(data.CodeWidth, data.CodeHeight);
                    }
                    if (options.DpiX.HasValue && options.DpiY.HasValue)
                    {
                        composite.SetResolution(options.DpiX.Value, options.DpiY.Value);
                    }
                    //创建真实图像
                    using (Graphics g = Graphics.FromImage(composite))
                    {
                        // The margin, leftover columns and the caption's area are background.
                        g.Clear(options.BackColor);
                        int wMax = data.CodeWidth - data.CodeMargin.Horizontal;
                        Rectangle codeRect = new Rectangle((wMax - bitmap.Width) / 2 + data.CodeMargin.Left, data.CodeMargin.Top, bitmap.Width, bitmap.Height);
                        g.PageUnit = GraphicsUnit.Pixel;
                        ImageHelper.Show(bitmap, g, codeRect, ContentAlignment.TopLeft);
                        if (options.ShowText)
                        {
                            Rectangle textRect = new Rectangle(data.CodeMargin.Left, codeRect.Bottom + options.TextMargin, wMax, options.TextFont.Height);
                            using (SolidBrush fb = new SolidBrush(options.ForeColor))
                            using (StringFormat sf = new StringFormat())
                            {
                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = StringAlignment.Center;
                                g.DrawString(data.Text, options.TextFont, fb, textRect, sf);
                            }
                        }
                    }
                    // The bars are copied, so their own bitmap is let go.
                    bitmap.Dispose();
                    return composite;
                }
                catch
                {
                    bitmap.Dispose();
                    throw;
                }
            }
        }
        /// <summary>
        /// True entries are bars and take ForeColor; false entries take BackColor.
        /// </summary>
        static Color GetColor(bool hasData, OneDDrawingOptions options)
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
