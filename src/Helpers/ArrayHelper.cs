/*
 * Builds typed arrays, either from a params list that is returned as passed or by splitting a
 * delimited string and converting each piece with Convert.ChangeType. Both string overloads return
 * null for null, empty or whitespace-only input instead of an empty array.
 */
using System;

namespace Curtain.Framework.Helpers
{
    /// <summary>
    /// 数组助手
    /// </summary>
    public static class ArrayHelper
    {
        /// <summary>
        /// 转换为数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T[] ToArray<T>(params T[] values)
        {
            // The params array itself is returned, so a caller passing an existing array gets that
            // same array back rather than a copy.
            return values;
        }
        
        /// <summary>
        /// 转换为数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">待转换的字符串</param>
        /// <param name="separator">分隔符</param>
        /// <returns></returns>
        /// <remarks>如提供的字符串为“1,2,3,4,5”，分割符为","，则返回数组{1,2,3,4,5}</remarks>
        public static T[] ToArray<T>(String value, Char separator)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            else { 
                String[] arrs = value.Split(separator);
                T[] results = new T[arrs.Length];
                for (int i = 0; i < arrs.Length; i++)
                {
                    // Each piece goes to Convert.ChangeType as it stands, so "1,,2" gives an empty
                    // middle piece, which cannot become an int and throws FormatException.
                    results[i] = (T)Convert.ChangeType(arrs[i], typeof(T));
                }
                return results;
            }
        }

        /// <summary>
        /// 转换为数组
        /// </summary>
        /// <param name="value">待转换的字符串</param>
        /// <param name="separator">分隔符</param>
        /// <returns></returns>
        public static String[] ToArray(String value, Char separator)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            else
            {
                // Split keeps empty entries, so "a,,b" gives three elements with an empty middle
                // one.
                return value.Split(separator);
            }
        }
    }
}
