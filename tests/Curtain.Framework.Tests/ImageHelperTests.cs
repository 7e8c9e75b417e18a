/*
 * Checks the GDI image helpers by drawing small bitmaps in known colours and reading single pixels
 * from the results. Quad gives four distinct pixels to track placement, Halves a red and blue
 * split to track which part of the source lands where, and Pixel compares colours as ARGB
 * integers. Assertions that shift by 24 read only the alpha byte, so 0 means a transparent pixel
 * where no source was drawn. Every image made here is disposed through using blocks.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Curtain.Framework.GDI;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class ImageHelperTests
    {
        /// <summary>
        /// Colours are compared as ToArgb integers because a Color read back by GetPixel does not
        /// equal a named colour such as Color.Red under Equals.
        /// </summary>
        static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb();

        /// <summary>A 2 x 2 image: red, lime / blue, yellow.</summary>
        static Bitmap Quad()
        {
            var bitmap = new Bitmap(2, 2);
            bitmap.SetPixel(0, 0, Color.Red);
            bitmap.SetPixel(1, 0, Color.Lime);
            bitmap.SetPixel(0, 1, Color.Blue);
            bitmap.SetPixel(1, 1, Color.Yellow);
            return bitmap;
        }

        /// <summary>A 100 x 50 image, red on the left half and blue on the right.</summary>
        static Bitmap Halves()
        {
            var bitmap = new Bitmap(100, 50);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 0, 0, 50, 50);
            }
            return bitmap;
        }

        static int Pixel(Image image, int x, int y)
        {
            // The cast requires every helper result read here to be a Bitmap.
            return ((Bitmap)image).GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void TileRepeatsTheImageFromTheAlignedEdge()
        {
            using (Bitmap quad = Quad())
            using (Image left = ImageHelper.Tile(quad, new Size(5, 5)))
            using (Image right = ImageHelper.Tile(quad, new Size(5, 5), ContentAlignment.BottomRight))
            {
                // From the top left the grid starts at 0, so x 2 is the first pixel of the second
                // tile, red, and (3, 3) is quad's (1, 1), yellow.
                Assert.Equal(Red, Pixel(left, 2, 0));
                Assert.Equal(Color.Yellow.ToArgb(), Pixel(left, 3, 3));
                // From the bottom right the grid starts one pixel early on both axes.
                Assert.Equal(Color.Yellow.ToArgb(), Pixel(right, 0, 0));
                // Two 2-pixel tiles leave one spare pixel in 5, so counted from the bottom right
                // the first whole tile begins at 1 and (1, 1) shows quad's red corner.
                Assert.Equal(Red, Pixel(right, 1, 1));
            }
        }

        [Fact]
        public void StretchFillsTheSize()
        {
            using (Bitmap halves = Halves())
            using (Image stretched = ImageHelper.Stretch(halves, new Size(40, 300)))
            {
                // Stretch ignores the aspect ratio: 100 x 50 becomes 40 x 300, so x 0 to 19 is red
                // and x 20 to 39 is blue at any height.
                Assert.Equal(new Size(40, 300), stretched.Size);
                Assert.Equal(Red, Pixel(stretched, 5, 290));
                Assert.Equal(Blue, Pixel(stretched, 35, 10));
            }
        }

        [Fact]
        public void ZoomKeepsTheRatioAndFitsOrFills()
        {
            using (Bitmap halves = Halves())
            {
                Size square = new Size(100, 100);
                using (Image adaptive = ImageHelper.Zoom(halves, square, ImageHelper.ZoomType.Adaptive))
                using (Image width = ImageHelper.Zoom(halves, square, ImageHelper.ZoomType.WidthRatio))
                using (Image filled = ImageHelper.Zoom(halves, square, ImageHelper.ZoomType.Filled))
                using (Image height = ImageHelper.Zoom(halves, square, ImageHelper.ZoomType.HeightRatio))
                using (Image same = ImageHelper.Zoom(halves, new Size(200, 100)))
                {
                    // Adaptive shows the whole image in a band across the middle.
                    Assert.Equal(0, Pixel(adaptive, 50, 10) >> 24);
                    // Fitting 100 x 50 into 100 x 100 keeps the scale at 1, so the image fills a
                    // 50-row band and row 10 stays transparent; its left side is red and its right
                    // side blue.
                    Assert.Equal(Red, Pixel(adaptive, 10, 50));
                    Assert.Equal(Blue, Pixel(adaptive, 90, 50));
                    // WidthRatio scales by 100 / 100 = 1 here, the same factor Adaptive picks, so
                    // row 10 is transparent in both.
                    Assert.Equal(Pixel(adaptive, 50, 10), Pixel(width, 50, 10));
                    // Filled covers the square with the middle half of the image.
                    Assert.Equal(Red, Pixel(filled, 10, 5));
                    // Filling scales by 100 / 50 = 2 to 200 x 100 and keeps the middle 100
                    // columns, source x 25 to 74, so the left edge is red and the right edge blue.
                    Assert.Equal(Blue, Pixel(filled, 90, 95));
                    // HeightRatio scales by 100 / 50 = 2, the factor Filled picks, so the two
                    // agree.
                    Assert.Equal(Pixel(filled, 10, 5), Pixel(height, 10, 5));
                    // 200 x 100 is exactly twice 100 x 50, so the default zoom leaves no band and
                    // x 190 is blue.
                    Assert.Equal(Blue, Pixel(same, 190, 5));
                }
            }
        }

        [Fact]
        public void ShowAndCutTakeAWindowAtTheImagesScale()
        {
            using (Bitmap halves = Halves())
            using (Bitmap quad = Quad())
            using (Image topRight = ImageHelper.Show(halves, new Size(40, 20), ContentAlignment.TopRight))
            using (Image centred = ImageHelper.Show(quad, new Size(10, 10), ContentAlignment.MiddleCenter))
            using (Image cut = ImageHelper.Cut(halves, new Rectangle(-20, 10, 50, 50)))
            {
                // Show does not rescale: a 40 x 20 window anchored top right covers source x 60 to
                // 99, all blue.
                Assert.Equal(Blue, Pixel(topRight, 0, 0));
                // The 2 x 2 quad centred in 10 x 10 starts at (10 - 2) / 2 = 4, so (4, 4) is red,
                // (5, 5) yellow, and (3, 3) lies outside it and stays transparent.
                Assert.Equal(Red, Pixel(centred, 4, 4));
                Assert.Equal(Color.Yellow.ToArgb(), Pixel(centred, 5, 5));
                Assert.Equal(0, Pixel(centred, 3, 3) >> 24);
                // Cut keeps the requested size even when the rectangle runs off the image.
                Assert.Equal(new Size(50, 50), cut.Size);
                // Output x 10 is source x -10, left of the image, so it is transparent.
                Assert.Equal(0, Pixel(cut, 10, 10) >> 24);
                // Output (25, 10) is source (5, 20), in the red half.
                Assert.Equal(Red, Pixel(cut, 25, 10));
                // Output y 45 is source y 55, below the 50-row image, so it is transparent.
                Assert.Equal(0, Pixel(cut, 25, 45) >> 24);
                // A rectangle wholly outside the image gives null instead of an empty picture.
                Assert.Null(ImageHelper.Cut(halves, new Rectangle(200, 0, 10, 10)));
            }
        }

        [Fact]
        public void ZipImageCompressesByQualityAndSize()
        {
            using (Bitmap halves = Halves())
            using (var jpeg = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(halves))
                {
                    g.DrawEllipse(Pens.Yellow, 10, 10, 70, 30);
                }
                halves.Save(jpeg, ImageFormat.Jpeg);
                using (Image image = Image.FromStream(jpeg))
                using (Stream low = ImageHelper.ZipImage(image, 5))
                using (Stream high = ImageHelper.ZipImage(image, 95))
                using (Stream small = ImageHelper.ZipImage(image, 95, new Size(50, 25)))
                {
                    // For the same JPEG source, quality 5 must give fewer bytes than quality 95.
                    Assert.True(low.Length < high.Length);
                    small.Position = 0;
                    using (Image back = Image.FromStream(small))
                    {
                        // Passing a size resizes as well as recompressing, and the output is still
                        // read as JPEG.
                        Assert.Equal(new Size(50, 25), back.Size);
                        Assert.Equal(ImageFormat.Jpeg, back.RawFormat);
                    }
                }
                // A bitmap made in memory has no encoder of its own format: it is saved as JPEG.
                using (Stream fromMemory = ImageHelper.ZipImage(halves, 50))
                {
                    fromMemory.Position = 0;
                    using (Image back = Image.FromStream(fromMemory))
                    {
                        Assert.Equal(ImageFormat.Jpeg, back.RawFormat);
                    }
                }
            }
        }

        [Fact]
        public void TransparencyIsMadeForBitmapsAndGifs()
        {
            using (Bitmap halves = Halves())
            {
                // With no colour given, the red of the left half is what becomes transparent,
                // while blue is left opaque.
                ImageHelper.MakeTransparent(halves);
                Assert.Equal(0, Pixel(halves, 10, 10) >> 24);
                Assert.Equal(Blue, Pixel(halves, 90, 10));
            }
            // libgdiplus keeps 5 bits a channel in a GIF's colour table, so white is stored as 248.
            Color grey = Color.FromArgb(248, 248, 248);
            using (var twoColours = new Bitmap(20, 20))
            {
                using (Graphics g = Graphics.FromImage(twoColours))
                {
                    g.Clear(grey);
                    g.FillRectangle(Brushes.Black, 0, 0, 10, 10);
                }
                using (Bitmap gif = ImageHelper.MakeTransparentGif(twoColours, grey))
                {
                    // Only the given grey turns transparent; the black square keeps full alpha.
                    Assert.Equal(0, Pixel(gif, 15, 15) >> 24);
                    Assert.Equal(Color.Black.ToArgb(), Pixel(gif, 5, 5));
                }
            }
        }

        [Fact]
        public void ZoomPixelEnlargesEachPixelToABlock()
        {
            using (Bitmap quad = Quad())
            using (Bitmap large = ImageHelper.ZoomPixel(quad, 3, 2))
            {
                // Scaling 2 x 2 by 3 across and 2 down gives 6 x 4, each source pixel becoming a 3
                // x 2 block.
                Assert.Equal(new Size(6, 4), large.Size);
                // (2, 1) falls in block (0, 0), red; (3, 0) in block (1, 0), lime; and (5, 3) in
                // block (1, 1), yellow.
                Assert.Equal(Red, Pixel(large, 2, 1));
                Assert.Equal(Color.Lime.ToArgb(), Pixel(large, 3, 0));
                Assert.Equal(Color.Yellow.ToArgb(), Pixel(large, 5, 3));
                // A zero factor returns the source itself, not a copy, so disposing that result
                // disposes the source.
                Assert.Same(quad, ImageHelper.ZoomPixel(quad, 0, 2));
            }
        }
    }
}
