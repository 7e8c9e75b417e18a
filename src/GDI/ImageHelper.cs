/*
 * Draws one image into a target bitmap or Graphics by tiling, stretching, proportional zooming,
 * cropping or aligned placement, and also re-encodes images at a chosen quality, marks a GIF color
 * as transparent and enlarges pixel art. Most drawing modes come as a chain of overloads: the Size
 * form creates a new Bitmap, the Image form clips the rectangle to the target and opens a Graphics
 * on it, and the Graphics form does the drawing. Before drawing, the Graphics is switched to
 * high-quality settings through SetGraphicsHighQuality, and those settings stay on the caller's
 * Graphics afterwards.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;

namespace Curtain.Framework.GDI
{
    /// <summary>图片处理静态类
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>设置高质量绘图
        /// </summary>
        /// <param name="graphics"></param>
        public static void SetGraphicsHighQuality(Graphics graphics)
        {
            // 将CompositingQuality属性设置为HighQuality 
            // 将InterpolationMode属性设置为HighQualityBicubic以确保生成最佳质量的图像。 
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            // SourceOver blends the source over what is already on the target, so transparent
            // pixels in the drawn image leave the background visible instead of erasing it.
            graphics.CompositingMode = CompositingMode.SourceOver;
        }

        #region 平铺
        /// <summary>获取平铺图形
        /// </summary>
        /// <param name="image"></param>
        /// <param name="size"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        public static Image Tile(Image image, Size size, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            // The new bitmap is owned by the caller, who must dispose it; the whole bitmap is the
            // tiling area.
            Image result = new Bitmap(size.Width, size.Height);
            Tile(image, result, null, alignment);
            return result;
        }
        /// <summary>平铺图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="targetImage"></param>
        /// <param name="rectangle"></param>
        /// <param name="alignment"></param>
        public static void Tile(Image image, Image targetImage, Rectangle? rectangle = null, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            // A null rectangle means the whole target image is the drawing area.
            if (rectangle == null)
            {
                rectangle = new Rectangle(0, 0, targetImage.Width, targetImage.Height);
            }
            else
            {
                // A given rectangle is clipped to the target bounds, so alignment is worked out
                // against the clipped area. For example, (-10,-10,50,50) on a 100x100 target
                // becomes (0,0,40,40). If nothing overlaps, nothing is drawn.
                rectangle = Rectangle.Intersect((Rectangle)rectangle, new Rectangle(0, 0, targetImage.Width, targetImage.Height));
                if (((Rectangle)rectangle).IsEmpty)
                    return;
            }
            // The Graphics is made for this call only and is disposed as soon as the drawing is
            // done.
            using (Graphics graphics = Graphics.FromImage(targetImage))
            {
                Tile(image, graphics, (Rectangle)rectangle, alignment);
            }
        }
        /// <summary>平铺图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="graphics"></param>
        /// <param name="rectangle"></param>
        /// <param name="alignment"></param>
        public static void Tile(Image image, Graphics graphics, Rectangle rectangle, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            // The brush repeats the whole source image. Because its origin is at (0,0) of the
            // temporary bitmap, tile edges are moved by making that bitmap larger and copying from
            // an offset, not by shifting the brush.
            using (TextureBrush brush = new TextureBrush(image))
            {
                // The quality settings change the caller's Graphics and are not restored when this
                // method returns.
                SetGraphicsHighQuality(graphics);

                brush.WrapMode = WrapMode.Tile;
                // Every branch below leaves the offsets at zero or below, so the temporary bitmap
                // only ever grows to the left or top. The absolute value of each offset is where
                // the copy later starts.
                int offsetX = 0;
                int offsetY = 0;
                switch (alignment)
                {
                    case ContentAlignment.TopCenter:
                        offsetX = GetCenter(image.Width, rectangle.Width);
                        break;
                    case ContentAlignment.TopRight:
                        // Right alignment: with a 250-wide area and a 100-wide tile, 250 % 100 -
                        // 100 = -50. The grid is laid over 300 pixels and read from x=50, so a
                        // tile edge falls exactly on the right edge. When the width is an exact
                        // multiple, the offset is -100, which lines up just as well.
                        offsetX = rectangle.Width % image.Width - image.Width;
                        break;
                    case ContentAlignment.MiddleLeft:
                        offsetY = GetCenter(image.Height, rectangle.Height);
                        break;
                    case ContentAlignment.MiddleCenter:
                        offsetX = GetCenter(image.Width, rectangle.Width);
                        offsetY = GetCenter(image.Height, rectangle.Height);
                        break;
                    case ContentAlignment.MiddleRight:
                        offsetX = rectangle.Width % image.Width - image.Width;
                        offsetY = GetCenter(image.Height, rectangle.Height);
                        break;
                    case ContentAlignment.BottomLeft:
                        // This is the same rule as the right-alignment case, applied vertically,
                        // so a tile edge meets the bottom of the area.
                        offsetY = rectangle.Height % image.Height - image.Height;
                        break;
                    case ContentAlignment.BottomCenter:
                        offsetX = GetCenter(image.Width, rectangle.Width);
                        offsetY = rectangle.Height % image.Height - image.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        offsetX = rectangle.Width % image.Width - image.Width;
                        offsetY = rectangle.Height % image.Height - image.Height;
                        break;
                }
                // The temporary area is the target size plus the amount the tile grid is pulled
                // back. For example, a -50 horizontal offset on a 250-wide rectangle gives a
                // 300-wide bitmap.
                var inRect = new Rectangle(0, 0, offsetX < 0 ? rectangle.Width - offsetX : rectangle.Width, offsetY < 0 ? rectangle.Height - offsetY : rectangle.Height);
                using (Bitmap temp = new Bitmap(inRect.Width, inRect.Height))
                {
                    using (Graphics graph = Graphics.FromImage(temp))
                    {
                        SetGraphicsHighQuality(graph);
                        // Filling from (0,0) puts a tile corner at the origin of the temporary
                        // bitmap. The alignment comes only from which part of it is copied out.
                        graph.FillRectangle(brush, inRect);

                        // The copied window has the target rectangle's size and starts at the
                        // pulled-back amount, which cuts away the partial tiles on the leading
                        // side.
                        var outRect = new Rectangle(Math.Abs(offsetX), Math.Abs(offsetY), rectangle.Width, rectangle.Height);
                        // Only the outRect part of the temporary bitmap is drawn, with its
                        // top-left corner placed at the rectangle's position on the caller's
                        // Graphics.
                        graphics.DrawImage(temp, rectangle.X, rectangle.Y, outRect, GraphicsUnit.Pixel);
                    }
                }
            }
        }
        /// <summary>
        /// Gives the zero-or-negative start offset that centers one tile in a span. With tile 100
        /// and span 250, the difference 150 gives 75 % 100 - 100 = -25, so tiles begin at -25, 75
        /// and 175, and the 75..175 tile sits in the middle. With span 60, the result is -40 / 2 =
        /// -20, which shows the middle 60 pixels of a single tile. Equal sizes give 0.
        /// </summary>
        private static int GetCenter(int tile, int span)
        {
            int result = span - tile;
            if (result > 0)
                return result / 2 % tile - tile;
            else if (result < 0)
                return result / 2;
            else
                return 0;
        }
        #endregion

        #region 拉伸
        /// <summary>拉伸图片至新建图片
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="size">目标大小</param>
        /// <returns>对应左上角位置的图片</returns>
        public static Image Stretch(Image image, Size size)
        {
            // The image is scaled to the exact size given, without keeping its aspect ratio. The
            // caller owns the new bitmap.
            Image result = new Bitmap(size.Width, size.Height);
            Stretch(image, result, null);
            return result;
        }
        /// <summary>将图片拉伸至目标图像
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="targetImage">被拉伸至的图片</param>
        /// <param name="rectangle">定位矩形，若为空则代表填充整个图片</param>
        public static void Stretch(Image image, Image targetImage, Rectangle? rectangle = null)
        {
            if (rectangle == null)
            {
                rectangle = new Rectangle(0, 0, targetImage.Width, targetImage.Height);
            }
            else
            {
                // Clipping works as it does for tiling: the area is cut to the target bounds, and
                // if nothing is left the method returns without drawing.
                rectangle = Rectangle.Intersect((Rectangle)rectangle, new Rectangle(0, 0, targetImage.Width, targetImage.Height));
                if (((Rectangle)rectangle).IsEmpty)
                    return;
            }
            using (Graphics graphics = Graphics.FromImage(targetImage))
            {
                Stretch(image, graphics, (Rectangle)rectangle);
            }
        }
        /// <summary>拉伸图片至目标图像
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="graphics">被拉伸至的图片对应的画板</param>
        /// <param name="rectangle">定位矩形</param>
        public static void Stretch(Image image, Graphics graphics, Rectangle rectangle)
        {
            SetGraphicsHighQuality(graphics);
            // The image is scaled to fill the rectangle on both axes, so the aspect ratio is not
            // kept.
            graphics.DrawImage(image, rectangle);
        }

        /// <summary>
        /// Scales the image so its width matches the rectangle. If the scaled height is too tall,
        /// the middle band of the source is cropped to fill the rectangle; otherwise the whole
        /// image is centered vertically with empty space above and below.
        /// </summary>
        private static void ZoomWidth(Image image, Graphics graphics, Rectangle rectangle)
        {
            // The ratio is kept as a decimal to avoid floating-point error. Pixel sizes made from
            // it are truncated toward zero by the int casts.
            decimal ratio = (decimal)rectangle.Width / image.Width;
            int height = (int)(image.Height * ratio);
            Rectangle inRect = new Rectangle(0, 0, rectangle.Width, height);
            SetGraphicsHighQuality(graphics);

            // Crop case example: a 100x200 image in a 100x100 rectangle gives a ratio of 1 and a
            // height of 200. The source band is then (0,50,100,100), which is stretched over the
            // whole rectangle.
            if (height > rectangle.Height)
            {
                inRect.Width = image.Width;
                inRect.Height = (int)(rectangle.Height / ratio);
                inRect.Y = (image.Height - inRect.Height) / 2;
                graphics.DrawImage(image, rectangle, inRect, GraphicsUnit.Pixel);
            }
            else
            {
                // Fit case example: a 200x100 image in a 100x100 rectangle at (0,0) gives a ratio
                // of 0.5 and a height of 50, so it is drawn at (0,25,100,50).
                inRect.X = rectangle.X;
                inRect.Y = rectangle.Y + (rectangle.Height - height) / 2;
                graphics.DrawImage(image, inRect);
            }
        }
        /// <summary>
        /// This is ZoomWidth with the axes swapped: the height matches the rectangle, and the width
        /// is either cropped around the center or centered with side margins.
        /// </summary>
        private static void ZoomHeight(Image image, Graphics graphics, Rectangle rectangle)
        {
            decimal ratio = (decimal)rectangle.Height / image.Height;
            int width = (int)(image.Width * ratio);
            Rectangle inRect = new Rectangle(0, 0, width, rectangle.Height);
            SetGraphicsHighQuality(graphics);

            if (width > rectangle.Width)
            {
                inRect.Height = image.Height;
                inRect.Width = (int)(rectangle.Width / ratio);
                inRect.X = (image.Width - inRect.Width) / 2;
                graphics.DrawImage(image, rectangle, inRect, GraphicsUnit.Pixel);
            }
            else
            {
                inRect.X = rectangle.X + (rectangle.Width - width) / 2;
                inRect.Y = rectangle.Y;
                graphics.DrawImage(image, inRect);
            }
        }
        #endregion

        #region 等比例填充
        /// <summary>等比例变换缩放图片大小
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="type">填充方式，自适应、铺满中裁剪或全部填充图形</param>
        /// <param name="size">目标大小</param>
        /// <returns>缩放后的图片</returns>
        public static Image Zoom(Image image, Size size, ZoomType type = ZoomType.Adaptive)
        {
            // The caller owns the new bitmap. With the default Adaptive type, the whole image is
            // fitted inside it with blank margins on one axis.
            Image result = new Bitmap(size.Width, size.Height);
            Zoom(image, result, null, type);
            return result;
        }
        /// <summary>缩放填充图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="targetImage"></param>
        /// <param name="rectangle"></param>
        /// <param name="type"></param>
        public static void Zoom(Image image, Image targetImage, Rectangle? rectangle = null, ZoomType type = ZoomType.Adaptive)
        {
            if (rectangle == null)
            {
                rectangle = new Rectangle(0, 0, targetImage.Width, targetImage.Height);
            }
            else
            {
                // Clipping works as it does for tiling; an empty overlap returns without drawing.
                rectangle = Rectangle.Intersect((Rectangle)rectangle, new Rectangle(0, 0, targetImage.Width, targetImage.Height));
                if (((Rectangle)rectangle).IsEmpty)
                    return;
            }
            using (Graphics graphics = Graphics.FromImage(targetImage))
            {
                Zoom(image, graphics, (Rectangle)rectangle, type);
            }
        }
        /// <summary>绘制拉伸后局中的图片
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="graphics"></param>
        /// <param name="rectangle"></param>
        /// <param name="type"></param>
        public static void Zoom(Image image, Graphics graphics, Rectangle rectangle, ZoomType type = ZoomType.Adaptive)
        {
            switch (type)
            {
                case ZoomType.WidthRatio:
                    ZoomWidth(image, graphics, rectangle);
                    break;
                case ZoomType.HeightRatio:
                    ZoomHeight(image, graphics, rectangle);
                    break;
                default:
                    // The two ratios show which axis limits the fit. The default branch also takes
                    // any type value other than WidthRatio and HeightRatio, and treats it as
                    // Adaptive unless it is Filled.
                    decimal heightRatio = (decimal)rectangle.Height / image.Height;
                    decimal widthRatio = (decimal)rectangle.Width / image.Width;
                    if (heightRatio != widthRatio)//比例相同则等比例缩放
                    {
                        // Adaptive uses the smaller ratio so the whole image fits, and Filled uses
                        // the larger ratio so the rectangle is covered and cropped. For example,
                        // with a 200x100 image in 100x100, the width ratio is 0.5 and the height
                        // ratio is 1. Adaptive calls ZoomWidth and draws 100x50 centered, while
                        // Filled calls ZoomHeight and crops the middle 100x100 of the source.
                        if ((widthRatio > heightRatio) == (type == ZoomType.Filled))
                        {
                            ZoomWidth(image, graphics, rectangle);
                        }
                        else
                        {
                            ZoomHeight(image, graphics, rectangle);
                        }
                    }
                    else
                        graphics.DrawImage(image, rectangle);
                    break;
            }
        }
        /// <summary>图片填充模式
        /// </summary>
        public enum ZoomType
        {
            /// <summary>自适应
            /// </summary>
            Adaptive = 1,
            /// <summary>铺满中裁剪
            /// </summary>
            Filled = 2,
            /// <summary>只变换宽度为目标图片大小
            /// </summary>
            WidthRatio = 3,
            /// <summary>只变换高度为目标图片大小
            /// </summary>
            HeightRatio = 4
        }
        #endregion
        #region 裁剪填充
        /// <summary>以背景的矩形为限，裁切图形，若全部超出限制矩形则返回null
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="rectangle">裁剪矩形位置和大小</param>
        /// <returns>裁剪后的图片，若全部超出裁剪矩形则返回null</returns>
        public static Image Cut(Image image, Rectangle rectangle)
        {
            // The requested rectangle may extend past the image. Only its overlap with the image
            // bounds is read from the source.
            Rectangle bgRect = new Rectangle(0, 0, image.Width, image.Height);
            Rectangle inRect = Rectangle.Intersect(rectangle, bgRect);

            // A rectangle that lies completely outside the image returns null rather than an empty
            // bitmap.
            if (inRect.IsEmpty)
                return null;
            // The result keeps the full requested size, not the overlap size, so parts outside the
            // source stay undrawn.
            Bitmap result = new Bitmap(rectangle.Width, rectangle.Height);
            try
            {
                using (Graphics graphics = Graphics.FromImage(result))
                {
                    SetGraphicsHighQuality(graphics);
                    // A negative X or Y moves the copied pixels right or down by that amount. For
                    // example, a 100x50 rectangle at (-20,0) on a 60x60 image copies (0,0,60,50)
                    // to (20,0).
                    graphics.DrawImage(image, rectangle.X < 0 ? -rectangle.X : 0, rectangle.Y < 0 ? -rectangle.Y : 0, inRect, GraphicsUnit.Pixel);
                }
                return result;
            }
            catch
            {
                // If drawing throws, the bitmap is disposed before the exception goes on, so no
                // half-built result is left undisposed.
                result.Dispose();
                throw;
            }
        }
        #endregion
        #region 展示填充
        /// <summary>根据给定的矩形，直接截取原始图片
        /// </summary>
        /// <param name="image">原图</param>
        /// <param name="size">目标大小</param>
        /// <param name="alignment">原图所在左上角最初位置</param>
        /// <returns>截取的图片</returns>
        public static Image Show(Image image, Size size, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            // The caller owns the new bitmap; the source is copied at its own scale and never
            // resized.
            Image result = new Bitmap(size.Width, size.Height);
            Show(image, result, null, alignment);
            return result;
        }
        /// <summary>根据图片大小，直接截取目标图片大小的原始图片
        /// </summary>
        /// <param name="image">原图</param>
        /// <param name="targetImage">目标图</param>
        /// <param name="rectangle">定位矩形，若为空则代表填充整个图片</param>
        /// <param name="alignment">原图所在被填充图片的对应左上角位置</param>
        public static void Show(Image image, Image targetImage, Rectangle? rectangle = null, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            if (rectangle == null)
            {
                rectangle = new Rectangle(0, 0, targetImage.Width, targetImage.Height);
            }
            else
            {
                // Clipping works as it does for tiling; an empty overlap returns without drawing.
                rectangle = Rectangle.Intersect((Rectangle)rectangle, new Rectangle(0, 0, targetImage.Width, targetImage.Height));
                if (((Rectangle)rectangle).IsEmpty)
                    return;
            }
            using (Graphics graphics = Graphics.FromImage(targetImage))
            {
                Show(image, graphics, (Rectangle)rectangle, alignment);
            }
        }
        /// <summary>根据给定的矩形，直接截取原始图片
        /// </summary>
        /// <param name="image">原图</param>
        /// <param name="graphics">目标画图</param>
        /// <param name="rectangle">定位矩形</param>
        /// <param name="alignment">原图所在被填充图片的对应左上角位置</param>
        public static void Show(Image image, Graphics graphics, Rectangle rectangle, ContentAlignment alignment = ContentAlignment.TopLeft)
        {
            Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);
            // A source window the size of the destination is placed inside the image according to
            // the alignment, so no scaling takes place. TopLeft and any value not listed below
            // keep the window at (0,0).
            Rectangle sourceRect = new Rectangle(0, 0, rectangle.Width, rectangle.Height);
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                    sourceRect.X = (image.Width - sourceRect.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                    sourceRect.X = image.Width - sourceRect.Width;
                    break;
                case ContentAlignment.MiddleLeft:
                    sourceRect.Y = (image.Height - sourceRect.Height) / 2;
                    break;
                case ContentAlignment.MiddleCenter:
                    sourceRect.X = (image.Width - sourceRect.Width) / 2;
                    sourceRect.Y = (image.Height - sourceRect.Height) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    sourceRect.X = image.Width - sourceRect.Width;
                    sourceRect.Y = (image.Height - sourceRect.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                    sourceRect.Y = image.Height - sourceRect.Height;
                    break;
                case ContentAlignment.BottomCenter:
                    sourceRect.X = (image.Width - sourceRect.Width) / 2;
                    sourceRect.Y = image.Height - sourceRect.Height;
                    break;
                case ContentAlignment.BottomRight:
                    sourceRect.X = image.Width - sourceRect.Width;
                    sourceRect.Y = image.Height - sourceRect.Height;
                    break;
            }
            // A negative window position means the image is smaller than the destination on that
            // axis, so the destination is moved the other way. For example, a 100-wide image in a
            // 160-wide rectangle with MiddleCenter gives X = -30, which draws the image 30 pixels
            // in. TopRight gives -60, which puts the image against the right edge.
            if (sourceRect.X < 0)
                rectangle.X -= sourceRect.X;
            if (sourceRect.Y < 0)
                rectangle.Y -= sourceRect.Y;
            // Clipping the window to the image keeps it inside the source after the negative
            // offsets have been moved onto the destination. The rectangle is a struct parameter,
            // so those shifts never reach the caller.
            sourceRect = Rectangle.Intersect(imageRect, sourceRect);

            SetGraphicsHighQuality(graphics);
            graphics.DrawImage(image, rectangle.X, rectangle.Y, sourceRect, GraphicsUnit.Pixel);
        }
        #endregion

        #region 压缩
        /// <summary>按质量压缩图片，可同时变换大小
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="quality">质量倍数，最小1，最大100</param>
        /// <param name="size">目标大小</param>
        /// <returns>压缩后的图片流</returns>
        public static Stream ZipImage(Image image, long quality, Size? size = null)
        {
            // Without a size, the image is encoded at its current size and no resized copy is
            // made.
            var changeSize = true;
            if (size == null)
            {
                changeSize = false;
                size = image.Size;
            }
            Image img = image;
            Bitmap resized = null;
            try
            {
                if (changeSize)
                {
                    resized = new Bitmap(size.Value.Width, size.Value.Height);
                    // The resized copy is filled by Stretch, so a new size that changes the aspect
                    // ratio distorts the image.
                    ImageHelper.Stretch(image, resized);
                    img = resized;
                }
                using (var eps = new EncoderParameters(1))
                {
                    // The quality value is passed as a long to the encoder's Quality parameter.
                    using (var ep = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality))
                    {
                        eps.Param[0] = ep;
                        // The encoder follows the source image's RawFormat, even when a resized
                        // copy is the one saved. An image whose format has no encoder, such as a
                        // bitmap made in memory, is saved as JPEG.
                        System.Drawing.Imaging.ImageCodecInfo ici = GetEncoderInfo(image.RawFormat) ?? GetEncoderInfo(ImageFormat.Jpeg);
                        // The caller owns the returned stream. After Save its position is at the
                        // end of the written data, so a reader has to seek to the start first.
                        var ms = new MemoryStream();
                        img.Save(ms, ici, eps);
                        return ms;
                    }
                }
            }
            finally
            {
                // The resized copy is only needed while saving. Since the encoded bytes are
                // already in the stream, disposing it here does not affect the result.
                if (resized != null)
                    resized.Dispose();
            }
        }
		/// <summary>
		/// Searches the installed GDI+ encoders for one whose FormatID equals the format's Guid,
		/// and returns the first match or null.
		/// </summary>
		private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(ImageFormat format)
		{
			System.Drawing.Imaging.ImageCodecInfo[] encoders;
			encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			for (int i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].FormatID == format.Guid)
				{
                    return encoders[i];
				}
			}
            return null;
		}
        #endregion

        #region 透明
        /// <summary>绘制的图形透明
        /// </summary>
        /// <param name="graphics"></param>
        public static void MakeTransparent(Graphics graphics)
        {
            // Clear overwrites every pixel in the current clip with transparent color instead of
            // blending over it.
            graphics.Clear(Color.Transparent);
        }
        /// <summary>图片转为透明图
        /// </summary>
        /// <param name="image"></param>
        public static void MakeTransparent(Bitmap image)
        {
            // The bitmap is changed in place and nothing new is allocated.
            image.MakeTransparent();
        }
        /// <summary>图片转为GIF透明底图
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Bitmap MakeTransparentGif(Bitmap bitmap, Color color)
        {
            byte r = color.R, g = color.G, b = color.B;

            // The bitmap is first encoded as GIF so that its palette and blocks can be edited as
            // raw bytes.
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Gif);
            // The output stream starts with the input length as its capacity and grows if an
            // extension block is inserted.
            MemoryStream outMs = new MemoryStream((int)ms.Length);

            int count = 0;
            byte[] buf = new byte[256];
            byte search = 0;

            ms.Seek(0, SeekOrigin.Begin);
            // The first 13 bytes are the GIF header and logical screen descriptor. Any input not
            // starting with "GIF" returns null.
            count = ms.Read(buf, 0, 13);
            if (buf[0] != 'G' || buf[1] != 'I' || buf[2] != 'F')
                return null;
            outMs.Write(buf, 0, 13);

            int globalClr = 0;
            // Byte 10 is the packed field. Bit 0x80 marks a global color table, and its low 3 bits
            // n give 2^(n+1) entries, all of which are scanned. Without a matching entry the
            // transparent index stays 0.
            if ((buf[10] & 0x80) > 0)
            {
                globalClr = 1 << ((buf[10] & 0x07) + 1);
            }
            int tableSize = globalClr;
            while (globalClr > 0)
            {
                ms.Read(buf, 0, 3);
                if (buf[0] == r && buf[1] == g && buf[2] == b)
                    search = (byte)(tableSize - globalClr);
                outMs.Write(buf, 0, 3);

                globalClr--;
            }

            // Each pass handles one top-level block. Extension blocks (introducer 0x21) are copied
            // with possible edits, and the loop stops at the first block that is not an extension.
            bool hasGCExt = false, hasTransparency = false;
            while (true)
            {
                ms.Read(buf, 0, 1);
                // An image with no Graphic Control Extension before it, as libgdiplus writes,
                // gets one that carries the transparent index.
                if (buf[0] == 0x2C && !hasTransparency)
                    outMs.Write(new byte[] { 0x21, 0xF9, 0x04, 0x01, 0x00, 0x00, search, 0x00 }, 0, 8);
                outMs.Write(buf, 0, 1);

                // By this point the ending byte, normally the image descriptor, has already been
                // written. The rest of the file is copied unchanged below.
                if (buf[0] != 0x21)
                    break;

                ms.Read(buf, 0, 1);
                outMs.Write(buf, 0, 1);

                // The label after the introducer tells whether this extension is a Graphic Control
                // Extension, the only kind edited.
                hasGCExt = (buf[0] == 0xF9);

                while (true)
                {
                    // Extension data comes in sub-blocks, each led by a length byte. A length of
                    // zero ends the extension.
                    ms.Read(buf, 0, 1);
                    outMs.Write(buf, 0, 1);

                    if (buf[0] == 0x00)
                        break;

                    count = buf[0];
                    // A sub-block that is cut short ends the whole conversion with null.
                    if (ms.Read(buf, 0, count) != count)
                        return null;

                    // A four-byte sub-block inside a Graphic Control Extension is its data. The
                    // low bit of its first byte turns transparency on, and byte 3 holds the
                    // transparent color index.
                    if (hasGCExt && count == 4)
                    {
                        //Graphic Control Extention block
                        buf[0] |= 0x01;
                        buf[3] = search;
                        // Recording the transparency stops a second control extension from being
                        // inserted before the image descriptor.
                        hasTransparency = true;
                    }

                    outMs.Write(buf, 0, count);
                }
            }

            // Everything after the first image descriptor, including image data and later frames,
            // is copied byte by byte until the input is used up.
            do
            {
                count = ms.Read(buf, 0, 1);
                outMs.Write(buf, 0, 1);
            }
            while (count > 0);

            // Only the input stream is closed. The output stream stays open because the returned
            // bitmap reads from it.
            ms.Close();
            outMs.Flush();

            // The Bitmap is decoded from outMs, from its start. GDI+ needs that stream to stay
            // open for the life of the bitmap.
            outMs.Seek(0, SeekOrigin.Begin);
            return new Bitmap(outMs);
        }
        /// <summary>图片切换像素比例放大，适用于像素图绘制
        /// </summary>
        /// <param name="image">图片</param>
        /// <param name="ratioWidth">横向放大比例 </param>
        /// <param name="ratioHeight">纵向放大比例 </param> 
        /// <returns></returns>
        public static Bitmap ZoomPixel(Bitmap image, int ratioWidth, int ratioHeight)
        {
            // A null image or a ratio below 1 returns the same instance that was passed in. The
            // caller must then not dispose the source and the result as if they were two separate
            // bitmaps.
            if (image == null || ratioWidth < 1 || ratioHeight < 1)
                return image;
            // Each source pixel becomes a ratioWidth by ratioHeight block. For example, a 2x1
            // image with ratios 3 and 2 gives a 6x2 result.
            Bitmap result = new Bitmap(image.Width * ratioWidth, image.Height * ratioHeight);

            System.Drawing.Imaging.BitmapData imgData = null;
            System.Drawing.Imaging.BitmapData bitmapData = null;

            try
            {
                // Both bitmaps are locked as 32-bit ARGB, so each pixel is exactly four bytes
                // whatever the source format, and the copy loop can work in whole pixels.
                imgData = image.LockBits(
                    new Rectangle(0, 0, image.Width, image.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb
                );

                bitmapData = result.LockBits(
                    new Rectangle(0, 0, result.Width, result.Height),
                    System.Drawing.Imaging.ImageLockMode.WriteOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb
                );

                // The source buffer includes the stride, so rows are found through imgData.Stride
                // and not through the width.
                byte[] bytes = new byte[imgData.Stride * imgData.Height];
                System.Runtime.InteropServices.Marshal.Copy(imgData.Scan0, bytes, 0, bytes.Length);

                byte[] newBytes = new byte[bitmapData.Stride * bitmapData.Height];

                // Each source row is written ratioHeight times, and in each row every pixel is
                // repeated ratioWidth times. j only ever moves forward, which matches the output
                // rows because a 32-bit row needs no padding.
                for (int j = 0, i = 0; i < image.Height; i++)
                {
                    for (int x = 0; x < ratioHeight; x++)
                    {
                        for (int i1 = 0; i1 < image.Width; i1++)
                        {
                            for (int x1 = 0; x1 < ratioWidth; x1++)
                            {
                                // k is worked out again for each repeat, so the same four bytes
                                // are copied each time. The channel order does not matter because
                                // whole pixels are copied.
                                int k = i * imgData.Stride + i1 * 4;

                                newBytes[j++] = bytes[k++];
                                newBytes[j++] = bytes[k++];
                                newBytes[j++] = bytes[k++];
                                newBytes[j++] = bytes[k++];
                            }
                        }
                    }
                }
                // The whole enlarged buffer is written back in one copy while the result is still
                // locked.
                System.Runtime.InteropServices.Marshal.Copy(newBytes, 0, bitmapData.Scan0, newBytes.Length);
            }
            finally
            {
                // Each lock is released only if it was taken, so a failure while locking the
                // result still unlocks the source.
                if (imgData != null)
                    image.UnlockBits(imgData);
                if (bitmapData != null)
                    result.UnlockBits(bitmapData);
            }
            return result;
        }
        #endregion
    }
}
