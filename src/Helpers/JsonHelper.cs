/*
 * Wraps Newtonsoft.Json with one settings object, built once in the static constructor and shared
 * by both methods, to turn objects into compact JSON and back.
 */
using System;
using Newtonsoft.Json;

namespace Curtain.Framework.Helpers
{
    /// <summary>
    /// JSON助手
    /// </summary>
    public static class JsonHelper
    {
        private static JsonSerializerSettings _jsonSettings;

        static JsonHelper()
        {
            _jsonSettings = new JsonSerializerSettings();
            // The same pattern is used for writing and reading dates; with F specifiers, zero
            // fraction digits are left out.
            _jsonSettings.DateFormatString = "yyyy-MM-dd HH:mm:ss.FFFFFFF";
            _jsonSettings.MissingMemberHandling = MissingMemberHandling.Ignore;
            // A reference cycle is left out of the output instead of throwing during
            // serialization.
            _jsonSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        }


        /// <summary>
        /// 对象转为Json字符串
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns></returns>
        public static String FromObject(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            // A null object returns null, not the text "null".
            return JsonConvert.SerializeObject(obj, Formatting.None, _jsonSettings);
        }

        /// <summary>
        /// JSON字符串转为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T ToObject<T>(string json)
        {
            // Null, empty or whitespace input returns default(T) without calling the parser.
            if (String.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(json, _jsonSettings);
        }
    }
}
