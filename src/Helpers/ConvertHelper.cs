using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace Curtain.Framework.Helpers
{
    /// <summary>
    /// 转换助手（应用程序中经常用到的一些转换，如Image,byte[],Base64 String）
    /// </summary>
    public static class ConvertHelper
    {
        #region 获取金额大写
        /// <summary>
        /// In this custom format '#' and '0' are digit placeholders. The letters are copied as
        /// literals and later mapped through the lookup table in the private overload. The two '0'
        /// after the point keep exactly two fractional digits.
        /// </summary>
        private const string AMOUTTOWORDSFORMAT = "#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A";

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetAmoutInWords(Decimal value)
        {
            // A negative value is formatted with a leading '-', which the pattern below strips.
            // The sign is passed on separately and added back afterwards.
            return GetAmoutInWords(value.ToString(AMOUTTOWORDSFORMAT), value < 0);
        }

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetAmoutInWords(double value)
        {
            // double and float go through the same format, so they are also rounded to two
            // fractional digits.
            return GetAmoutInWords(value.ToString(AMOUTTOWORDSFORMAT), value < 0);
        }

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetAmoutInWords(float value)
        {
            return GetAmoutInWords(value.ToString(AMOUTTOWORDSFORMAT), value < 0);
        }

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetAmoutInWords(long value)
        {
            return GetAmoutInWords(value.ToString(AMOUTTOWORDSFORMAT), value < 0);
        }

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String GetAmoutInWords(int value)
        {
            return GetAmoutInWords(value.ToString(AMOUTTOWORDSFORMAT), value < 0);
        }

        /// <summary>
        /// 获取金额的大写
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static String GetAmoutInWords(string value, bool hasNegative)
        {
            // This strips the sign and the leading zeros and letters. A zero run among digits and
            // A-E letters stays as one zero only when a nonzero digit follows. Before an F-L
            // letter, the point or the end, the run is dropped. An F-L letter followed by zeros is
            // kept, and so is a single zero if a nonzero digit comes later.
            value = Regex.Replace(value,
                @"((?<=^-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))",
                "${b}${z}"
                );

            // Zero leaves nothing after the replace above, and is written as zero yuan.
            if (value.Length == 0)
            {
                value = "0.";
            }

            if (hasNegative)
            {
                // The '-' is added back here so that it maps to the first table entry.
                value = "-" + value;
            }

            // Each character indexes the table by its offset from '-', so '-' maps to the first
            // entry. Every character left in value must fall inside the table, or the lookup
            // throws. The closing character is appended in every case.
            return Regex.Replace(value, ".", m => "负元空零壹贰叁肆伍陆柒捌玖空空空空空空空分角拾佰仟萬億兆京垓秭穰"[m.Value[0] - '-'].ToString())
                + "整";

        }
        #endregion


        #region Image转byte[]
        /// <summary>
        /// Image转byte[]
        /// </summary>
        /// <param name="image">Image</param>
        /// <returns>byte[]</returns>
        public static byte[] ToBytes(Image image)
        {
            if (image == null)
            {
                return null;
            }
            // The stream is disposed once the bytes are copied out. The image itself is left to
            // the caller.
            using (MemoryStream stream = new MemoryStream())
            {
                // A bitmap made in memory has no encoder of its own format, so it is saved as PNG.
                image.Save(stream, image.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : image.RawFormat);
                return stream.ToArray();
            }

        }
        #endregion


        #region Stream转byte[]
        /// <summary>
        /// Stream转byte[]
        /// </summary>
        /// <param name="stream">Stream</param>
        /// <returns>byte[]</returns>
        public static byte[] ToBytes(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            // The whole stream is read from its start; a read may return fewer bytes than asked.
            byte[] bytes = new byte[stream.Length];
            // The stream must support Length and Seek. Reading always starts at position 0,
            // whatever the current position is.
            stream.Seek(0, SeekOrigin.Begin);
            int offset = 0, count;
            // The loop also stops if the stream ends before Length bytes. The rest of the array
            // then stays zero.
            while ((count = stream.Read(bytes, offset, bytes.Length - offset)) > 0)
            {
                offset += count;
            }

            //设置当前流的位置为流的开始
            stream.Seek(0, SeekOrigin.Begin);
            return bytes;
        }
        #endregion


        #region Base64 String转byte[]
        /// <summary>
        /// Base64 String转byte[]
        /// </summary>
        /// <param name="base64">Base64 字符串</param>
        /// <returns>byte[]</returns>
        /// <remarks></remarks>
        public static byte[] ToBytesFromBase64(string base64)
        {
            if (base64 == null)
            {
                return null;
            }
            else
            {
                // Only null maps to null. An empty string gives an empty array, and malformed
                // Base64 throws FormatException.
                return Convert.FromBase64String(base64);
            }
        }
        #endregion

        #region String转byte[]
        /// <summary>
        /// string转byte[],默认UTF8编码
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>byte[]</returns>
        public static byte[] ToBytes(String value)
        {
            if (value == null)
            {
                return null;
            }
            return ToBytes(value, Encoding.UTF8);
        }

        /// <summary>
        /// string转byte[]
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="encode">编码器</param>
        /// <returns>byte[]</returns>
        public static byte[] ToBytes(String value, Encoding encode)
        {
            if (value == null || encode == null)
            {
                return null;
            }
            return encode.GetBytes(value);
        }
        #endregion


        #region btye[]转Image
        /// <summary>
        /// byte[]转Image
        /// </summary>
        /// <param name="bytes">byte[]</param>
        /// <returns>Image</returns>
        public static Image ToImage(byte[] bytes)
        {
            // Null or empty input gives null. The stream below is not disposed, because GDI+ keeps
            // reading from it for the image's whole lifetime.
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }

            //读取图像资源--使用MemoryStream类
            MemoryStream stream = new MemoryStream(bytes);
            //创建图像对象，并读取内存图像
            return Image.FromStream(stream);
        }
        #endregion


        #region Base64 String转Image
        /// <summary>
        /// Base64 String转Image
        /// </summary>
        /// <param name="base64">Base64 字符串</param>
        /// <returns>Image</returns>
        public static Image ToImage(string base64)
        {
            // Empty Base64 decodes to no bytes and so gives null. Invalid Base64 throws.
            return ToImage(ToBytesFromBase64(base64));
        }
        #endregion


        #region Image转Base64 String
        /// <summary>
        /// Image转Base64 String
        /// </summary>
        /// <param name="image">Image</param>
        /// <returns>Base64 String</returns>
        public static String ToBase64(Image image)
        {
            // A null image gives null.
            return ToBase64(ToBytes(image));
        }
        #endregion


        #region byte[]转Base64 String
        /// <summary>
        /// byte[]转Base64 String
        /// </summary>
        /// <param name="bytes">byte[]</param>
        /// <returns>Base64 String</returns>
        public static string ToBase64(byte[] bytes)
        {
            // An empty array gives null, not an empty string, so ToBase64("") is null too.
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            return Convert.ToBase64String(bytes);
        }
        #endregion


        #region String转Base64 String
        /// <summary>
        /// String转Base64 String
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>Base64 String</returns>
        public static String ToBase64(String value)
        {
            return ToBase64(ToBytes(value));
        }
        #endregion


        #region Base64 String转String
        /// <summary>
        /// Base64 String转String
        /// </summary>
        /// <param name="base64">Base64 字符串</param>
        /// <returns>String</returns>
        public static string ToString(string base64)
        {
            // The text is Base64-decoded, then read as UTF-8.
            return ToString(ToBytesFromBase64(base64));
        }
        #endregion


        #region byte[]转String
        /// <summary>
        /// byte[]转String，默认UTF8编码解析
        /// </summary>
        /// <param name="bytes">byte[]</param>
        /// <returns>String</returns>
        public static String ToString(byte[] bytes)
        {
            // Empty input gives null, not an empty string.
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            return ToString(bytes, Encoding.UTF8);
        }

        /// <summary>
        /// byte[]转String
        /// </summary>
        /// <param name="bytes">byte[]</param>
        /// <param name="encode">编码器</param>
        /// <returns>String</returns>
        public static String ToString(byte[] bytes, Encoding encode)
        {
            if (bytes == null || bytes.Length == 0 || encode == null)
            {
                return null;
            }
            return encode.GetString(bytes);
        }
        #endregion

        /// <summary>
        /// 将byte[]转为16进制String
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <returns></returns>
        public static String ToXString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }
            // Hex digits are uppercase with no separators: {0x0A, 0x1B} gives "0A1B".
            return BitConverter.ToString(bytes)?.Replace("-", "");
        }
    }
}
