/*
 * Pins down the conversion helpers by example: amounts spelled in Chinese capital numerals, images
 * to bytes and Base64 and back, text to and from bytes and hex, streams to arrays, delimited text
 * to typed arrays, objects to JSON and back, and construction by reflection. Each test calls the
 * static helpers directly with fixed inputs and compares the results with literals, so no state
 * passes between tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Curtain.Framework.Helpers;
using Xunit;

namespace Curtain.Framework.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void AmountsAreWrittenInCapitalWords()
        {
            Assert.Equal("壹仟贰佰叁拾肆元伍角陆分整", ConvertHelper.GetAmoutInWords(1234.56m));
            Assert.Equal("负伍拾元叁角整", ConvertHelper.GetAmoutInWords(-50.3m));
            Assert.Equal("负壹拾贰元整", ConvertHelper.GetAmoutInWords(-12));
            // 1001 has zeros in the hundreds and tens, and they collapse into a single 零 between 仟
            // and 壹.
            Assert.Equal("壹仟零壹元整", ConvertHelper.GetAmoutInWords(1001L));
            // 100200.07 shows both zero rules: the empty digits below 萬 give one 零 before 贰佰, and
            // a zero jiao writes 零 before 柒分.
            Assert.Equal("壹拾萬零贰佰元零柒分整", ConvertHelper.GetAmoutInWords(100200.07));
            Assert.Equal("壹億零壹元整", ConvertHelper.GetAmoutInWords(100000001m));
            Assert.Equal("叁元伍角整", ConvertHelper.GetAmoutInWords(3.5f));
            // Zero still gets a unit and the closing 整, not an empty string.
            Assert.Equal("零元整", ConvertHelper.GetAmoutInWords(0));
        }

        [Fact]
        public void ImagesBytesBase64AndTextConvert()
        {
            using (var bitmap = new Bitmap(3, 2))
            {
                bitmap.SetPixel(2, 1, Color.Red);
                using (var png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    png.Position = 0;
                    using (Image image = Image.FromStream(png))
                    {
                        string base64 = ConvertHelper.ToBase64(image);
                        // The Base64 form must equal ToBytes run through Convert, so both helpers
                        // have to produce the same encoded image bytes.
                        Assert.Equal(Convert.ToBase64String(ConvertHelper.ToBytes(image)), base64);
                        using (var back = (Bitmap)ConvertHelper.ToImage(base64))
                        {
                            // Decoding restores the 3 x 2 size and the single red pixel at (2, 1),
                            // which the lossless PNG keeps exactly.
                            Assert.Equal(new Size(3, 2), back.Size);
                            Assert.Equal(Color.Red.ToArgb(), back.GetPixel(2, 1).ToArgb());
                        }
                    }
                }
            }
            // An empty byte array gives null instead of throwing.
            Assert.Null(ConvertHelper.ToImage(new byte[0]));

            Assert.Equal("5Zyw5Zu+", ConvertHelper.ToBase64("地图"));
            // ToString on a Base64 string decodes it with the same default encoding that ToBase64
            // used, so the two defaults must match.
            Assert.Equal("地图", ConvertHelper.ToString(ConvertHelper.ToBase64("地图")));
            Assert.Equal(new byte[] { 0x41 }, ConvertHelper.ToBytes("A", Encoding.ASCII));
            // In UTF-16 little-endian the bytes 0x41, 0 make the one character A.
            Assert.Equal("A", ConvertHelper.ToString(new byte[] { 0x41, 0 }, Encoding.Unicode));
            Assert.Null(ConvertHelper.ToString(new byte[0]));
            // Each byte becomes two upper-case hex digits with no separator: 0 gives 00, 255 gives
            // FF, 16 gives 10.
            Assert.Equal("00FF10", ConvertHelper.ToXString(new byte[] { 0, 255, 16 }));

            using (var stream = new MemoryStream(new byte[] { 1, 2, 3 }))
            {
                Assert.Equal(new byte[] { 1, 2, 3 }, ConvertHelper.ToBytes(stream));
                // The helper leaves the stream's position at 0 after reading it.
                Assert.Equal(0, stream.Position);
            }
            using (var written = new MemoryStream())
            {
                written.Write(new byte[] { 4, 5 }, 0, 2);
                // The written stream's position is at its end, 2, yet both bytes come back.
                Assert.Equal(new byte[] { 4, 5 }, ConvertHelper.ToBytes(written));
            }
        }

        [Fact]
        public void TextIsSplitIntoATypedArray()
        {
            Assert.Equal(new[] { 1, 2, 3 }, ArrayHelper.ToArray<int>("1,2,3", ','));
            Assert.Equal(new[] { 1.5, -2 }, ArrayHelper.ToArray<double>("1.5;-2", ';'));
            // Adjacent separators keep an empty string between them.
            Assert.Equal(new[] { "a", "", "b" }, ArrayHelper.ToArray("a||b", '|'));
            // Blank input gives null rather than an empty array.
            Assert.Null(ArrayHelper.ToArray<int>(" ", ','));
            // A field that cannot be converted throws FormatException instead of being skipped.
            Assert.Throws<FormatException>(() => ArrayHelper.ToArray<int>("1,x", ','));
        }

        public class Point
        {
            public int X { get; set; }
            public string Name { get; set; }
            public DateTime When { get; set; }
        }

        [Fact]
        public void ObjectsGoToJsonAndBack()
        {
            var point = new Point { X = 3, Name = "p", When = new DateTime(2020, 1, 2, 3, 4, 5) };
            string json = JsonHelper.FromObject(point);
            // Properties appear in declaration order, and DateTime is written as date, a space and
            // time to the second, with no T or zone.
            Assert.Equal("{\"X\":3,\"Name\":\"p\",\"When\":\"2020-01-02 03:04:05\"}", json);
            // The unknown Extra member is ignored instead of failing the read.
            Point back = JsonHelper.ToObject<Point>("{\"X\":3,\"Name\":\"p\",\"When\":\"2020-01-02 03:04:05\",\"Extra\":1}");
            Assert.Equal(point.When, back.When);
            Assert.Equal("p", back.Name);
            Assert.Null(JsonHelper.FromObject(null));
            // An empty JSON string gives null.
            Assert.Null(JsonHelper.ToObject<Point>(""));
        }

        [Fact]
        public void InstancesAreCreatedWithConstructorArguments()
        {
            Assert.Equal(new Version(1, 2), ObjectHelper.CreateInstance(typeof(Version), 1, 2));
            // The arguments select the StringBuilder constructor that takes a string and a
            // capacity.
            Assert.Equal("abc", ObjectHelper.CreateInstance<StringBuilder>("abc", 10).ToString());
            Assert.Equal(0, ObjectHelper.CreateInstance<StringBuilder>().Length);
            // No Version constructor takes three strings, so MissingMethodException reaches the
            // caller.
            Assert.Throws<MissingMethodException>(() => ObjectHelper.CreateInstance<Version>("x", "y", "z"));
        }
    }
}
