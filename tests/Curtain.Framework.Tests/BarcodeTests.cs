/*
 * Checks the barcode helpers by drawing codes and reading them back with the ZXing reader. Code
 * 128 and QR codes are fitted to a size with margins, and sizes that leave too little room throw.
 * BarcodeMargin keeps All in step with its sides, and a QR version too small for the text is
 * raised. The three show types place the code at known pixels, and a logo lands in the centre.
 * Pixel checks rely on black modules drawn on a white background.
 */
using System;
using System.Drawing;
using Curtain.Framework.Barcode;
using Curtain.Framework.Barcode.OneD;
using Curtain.Framework.Barcode.QRCode;
using ZXing;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class BarcodeTests
    {
        /// <summary>
        /// Returns the decoded text, or null when the reader finds no code; the cast assumes the
        /// helpers hand back Bitmap images.
        /// </summary>
        static string Decode(Image image)
        {
            var result = new BarcodeReader().Decode((Bitmap)image);
            return result == null ? null : result.Text;
        }

        [Fact]
        public void Code128IsEncodedFittedAndDrawn()
        {
            OneDData data = OneDHelper.Encode("Curtain-128", 300, 80, new BarcodeMargin(10));
            Assert.Equal(300, data.CodeWidth);
            // Fitting scales the code by a whole number of pixels per module, so the fitted length
            // is a multiple of the unfitted length.
            Assert.Equal(0, data.Lenght % OneDHelper.Encode("Curtain-128").Lenght);
            var options = new OneDDrawingOptions { ShowText = true, TextMargin = 2 };
            using (Image captioned = OneDHelper.DrawOneDImage(data, options))
            using (Image plain = OneDHelper.DrawOneDImageOnGraphics(data, new OneDDrawingOptions()))
            {
                Assert.Equal(new Size(300, 80), captioned.Size);
                Assert.Equal("Curtain-128", Decode(captioned));
                Assert.Equal("Curtain-128", Decode(plain));
                // The margin is background; the code's first module is a bar.
                Bitmap bitmap = (Bitmap)plain;
                // Of the width of 300, 280 pixels stay free inside the two 10-pixel margins; the
                // bars are centred there, so they start half the leftover plus 10 in. Row 40
                // crosses the bars while row 5 lies in the top margin.
                int left = (280 - data.Lenght) / 2 + 10;
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(left - 1, 40).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(left, 40).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(left, 5).ToArgb());
            }
        }

        [Fact]
        public void Code128RejectsWhatCannotBeDrawn()
        {
            // An unknown format and null data give null instead of throwing.
            Assert.Null(OneDHelper.Encode("x", (OneDFormat)99));
            Assert.Null(OneDHelper.Encode((OneDData)null, 100, 100, BarcodeMargin.Empty));
            // A width of 60 and a height of 20 with two 10-pixel margins leave too little room,
            // and both throw ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => OneDHelper.Encode("Curtain-128", 60, 80, BarcodeMargin.Empty));
            Assert.Throws<ArgumentOutOfRangeException>(() => OneDHelper.Encode("Curtain-128", 300, 20, new BarcodeMargin(10)));
            // A height of 30 with margins of 5 leaves 20 pixels, not enough for the bars plus a
            // caption with a 20-pixel text margin, so both draw methods throw.
            OneDData low = OneDHelper.Encode("Curtain-128", 300, 30, new BarcodeMargin(5));
            var caption = new OneDDrawingOptions { ShowText = true, TextMargin = 20 };
            Assert.Throws<ArgumentOutOfRangeException>(() => OneDHelper.DrawOneDImage(low, caption));
            Assert.Throws<ArgumentOutOfRangeException>(() => OneDHelper.DrawOneDImageOnGraphics(low, caption));
        }

        [Fact]
        public void BarcodeMarginAllHoldsOnlyWhileTheSidesAgree()
        {
            // The four sides differ, so All reads -1; Size sums left and right, then top and
            // bottom: 1 + 3 = 4 and 2 + 4 = 6.
            var margin = new BarcodeMargin(1, 2, 3, 4);
            Assert.Equal(-1, margin.All);
            Assert.Equal(new Size(4, 6), margin.Size);
            // Setting All writes all four sides, and changing one side makes All -1 until the
            // sides agree again.
            margin.All = 5;
            Assert.Equal(new[] { 5, 5, 5, 5 }, new[] { margin.Left, margin.Top, margin.Right, margin.Bottom });
            margin.Left = 7;
            Assert.Equal(-1, margin.All);
            margin.Left = 5;
            Assert.Equal(5, margin.All);
            // A negative side is ignored and the old value stays, while a negative All given to
            // the constructor becomes 0.
            margin.Top = -3;
            Assert.Equal(5, margin.Top);
            Assert.Equal(0, new BarcodeMargin(-2).All);
        }

        [Fact]
        public void QRCodeIsEncodedFittedAndDrawn()
        {
            // Version 2 is asked for and kept; with 180 free pixels and 25 modules, each module
            // gets 7 pixels, so Size is 25 * 7 = 175.
            var options = new QRCodeEncodingOptions { ECLevel = QRECLevel.M, Version = 2, CharacterSet = "UTF-8" };
            QRCodeData data = QRCodeHelper.Encode("hello world", 200, 200, new BarcodeMargin(10), options);
            Assert.Equal(2, data.Version);
            Assert.Equal(QRCodeHelper.VersionToPixel(2) * 7, data.Size);
            using (Image image = QRCodeHelper.DrawQRDataImage(data, new QRCodeDrawingOptions()))
            {
                Assert.Equal(new Size(200, 200), image.Size);
                Assert.Equal("hello world", Decode(image));
            }
            // VersionToPixel gives the modules across a side, 21 for version 1 and 57 for version
            // 10, growing by 4 per version.
            Assert.Equal(21, QRCodeHelper.VersionToPixel(1));
            Assert.Equal(57, QRCodeHelper.VersionToPixel(10));
        }

        [Fact]
        public void QRCodeVersionTooSmallIsRetried()
        {
            // Sixty characters do not fit version 1 at level L, so the encoder retries with a
            // higher version and keeps the same options object.
            var options = new QRCodeEncodingOptions { ECLevel = QRECLevel.L, Version = 1 };
            string text = new string('q', 60);
            QRCodeData data = QRCodeHelper.Encode(text, options);
            Assert.True(data.Version > 1);
            Assert.Same(options, data.Options);
            // Encoding the data again with a size fits the already encoded code to 300 x 300.
            using (Image image = QRCodeHelper.DrawQRDataImage(QRCodeHelper.Encode(data, 300, 300, new BarcodeMargin(20)), new QRCodeDrawingOptions()))
            {
                Assert.Equal(text, Decode(image));
            }
            // Omitted options take the default EC level, and a height of 20 cannot hold even a
            // version 1 code.
            Assert.Equal(QRCodeEncodingOptions.Default_ECLevel, QRCodeHelper.Encode("x").Options.ECLevel);
            Assert.Throws<ArgumentOutOfRangeException>(() => QRCodeHelper.Encode("hello world", 200, 20, BarcodeMargin.Empty));
        }

        [Fact]
        public void QRCodeShowTypesPlaceTheCode()
        {
            // 21 modules fitted to 100 x 60 with a margin of 5: 2 pixels a module, a 42 px code.
            QRCodeData data = QRCodeHelper.Encode(QRCodeHelper.Encode("hi", new QRCodeEncodingOptions { ECLevel = QRECLevel.L }), 100, 60, new BarcodeMargin(5));
            Assert.Equal(42, data.Size);
            var direct = new QRCodeDrawingOptions { ImageShowType = QRCodeImageShowType.Direct };
            var zoom = new QRCodeDrawingOptions { ImageShowType = QRCodeImageShowType.Zoom };
            var center = new QRCodeDrawingOptions { ImageShowType = QRCodeImageShowType.Center };
            // Direct returns the bare 42 x 42 code, whose top-left module is black because a QR
            // finder pattern starts there.
            using (Bitmap d = (Bitmap)QRCodeHelper.DrawQRDataImage(data, direct))
            using (Bitmap z = (Bitmap)QRCodeHelper.DrawQRDataImage(data, zoom))
            using (Bitmap c = (Bitmap)QRCodeHelper.DrawQRDataImage(data, center))
            {
                Assert.Equal(new Size(42, 42), d.Size);
                Assert.Equal(Color.Black.ToArgb(), d.GetPixel(0, 0).ToArgb());
                // Zoom fills the 50 px free height, centred across: the code starts at x 25.
                Assert.Equal(new Size(100, 60), z.Size);
                // Column 24 lies left of the code and stays white, while rows 6 and 53 at column
                // 26 fall inside the top and bottom finder patterns.
                Assert.Equal(Color.White.ToArgb(), z.GetPixel(24, 30).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), z.GetPixel(26, 6).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), z.GetPixel(26, 53).ToArgb());
                // Center keeps the 42 px code and centres it in the 50 px square: it starts at (29, 9).
                Assert.Equal(new Size(100, 60), c.Size);
                // The 42-pixel code spans columns 29 to 70 and rows 9 to 50, so columns 28 and 71
                // and row 51 sit just outside it.
                Assert.Equal(Color.White.ToArgb(), c.GetPixel(28, 9).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), c.GetPixel(29, 9).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), c.GetPixel(70, 9).ToArgb());
                Assert.Equal(Color.White.ToArgb(), c.GetPixel(71, 9).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), c.GetPixel(29, 50).ToArgb());
                Assert.Equal(Color.White.ToArgb(), c.GetPixel(29, 51).ToArgb());
            }
        }

        [Fact]
        public void QRCodeLogoIsCentredOnTheCode()
        {
            // A 10 x 10 red logo must cover the image centre for both Direct and Zoom: pixels 4
            // from the middle are red, pixels 6 from it are not.
            using (var logo = new Bitmap(10, 10))
            {
                using (Graphics g = Graphics.FromImage(logo))
                {
                    g.Clear(Color.Red);
                }
                QRCodeData data = QRCodeHelper.Encode("hello world", 200, 200, new BarcodeMargin(30));
                foreach (var type in new[] { QRCodeImageShowType.Direct, QRCodeImageShowType.Zoom })
                {
                    var options = new QRCodeDrawingOptions { ImageShowType = type, Logo = logo, LogoSize = new Size(10, 10) };
                    using (Bitmap image = (Bitmap)QRCodeHelper.DrawQRDataImage(data, options))
                    {
                        int middle = image.Width / 2;
                        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(middle - 4, middle - 4).ToArgb());
                        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(middle + 4, middle + 4).ToArgb());
                        Assert.NotEqual(Color.Red.ToArgb(), image.GetPixel(middle + 6, middle + 6).ToArgb());
                    }
                }
            }
        }
    }
}
