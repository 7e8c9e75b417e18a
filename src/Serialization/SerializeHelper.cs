/*
 * Serializes objects to streams, byte arrays and strings, and back, with DataContractSerializer,
 * DataContractJsonSerializer, XmlSerializer, BinaryFormatter and SoapFormatter. For each
 * serializer, the string methods call the byte-array methods, which wrap a MemoryStream and call
 * the stream methods, where the serializer does the work. Text results go through ConvertHelper's
 * UTF-8 conversion, except BinaryFormatter strings, which are Base64. Null values and null streams
 * write nothing, and null or empty input reads back as default(T). Serialize and Deserialize pick
 * a serializer from the static DefaultSerializationType, which every caller in the process shares.
 */
using Curtain.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;

namespace Curtain.Framework.Serialization
{
    /// <summary>
    /// 序列化助手
    /// </summary>
    public static class SerializeHelper
    {

        #region 数据契约（DataContractSerializer）

        
        /// <summary>
        /// 序列化数据（DataContractSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeDataContractString(object value,List<Type> knownTypes=null)
        {
            // A null value gives null bytes, and ConvertHelper.ToString turns null or empty bytes
            // into null, so the result is either null or the output decoded as UTF-8.
            return ConvertHelper.ToString(SerializeDataContract(value, knownTypes));
        }

        /// <summary>
        /// 序列化数据（DataContractSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SerializeDataContract(Object value, List<Type> knownTypes = null)
        {
            // The check is repeated here because the stream overload just returns, and without it
            // a null value would give an empty array instead of null.
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                SerializeDataContract(stream, value, knownTypes);
                // ToArray copies the whole buffer whatever the stream's position, so no rewind is
                // needed after writing.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 序列化数据（DataContractSerializer）
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SerializeDataContract(Stream stream, Object value, List<Type> knownTypes = null)
        {
            if (value == null || stream == null)
            {
                return;
            }

            // The contract comes from the runtime type of value, not from a declared type, and
            // knownTypes may be null; list here any types that appear in the graph only through
            // base-typed members.
            DataContractSerializer ser = new DataContractSerializer(value.GetType(), knownTypes);
            // Writes at the stream's current position.
            ser.WriteObject(stream, value);
        }

        /// <summary>
        /// 反序列化数据（DataContractSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeDataContract<T>(string data)
        {

            // The string is encoded as UTF-8 before parsing; a null string becomes null bytes and
            // so default(T).
            return DeserializeDataContract<T>(ConvertHelper.ToBytes(data));
        }

        /// <summary>
        /// 反序列化数据（DataContractSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T DeserializeDataContract<T>(byte[] bytes)
        {
            // Null or empty bytes give default(T) instead of a parser error on an empty document.
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            // A new MemoryStream starts at position 0, so the stream overload reads the whole
            // array.
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return DeserializeDataContract<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据（DataContractSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T DeserializeDataContract<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }
            // Built from typeof(T) alone, and the knownTypes accepted when writing have no
            // counterpart here, so T itself must describe every type the data contains.
            DataContractSerializer ser = new DataContractSerializer(typeof(T));
            // Reading starts at the stream's current position, so a stream that was just written
            // must be rewound first.
            return (T)ser.ReadObject(stream);
        }
        #endregion


        #region 数据契约，json（DataContractJsonSerializer）

        /// <summary>
        /// 序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeDataContractJsonString(object value)
        {
            // Same chain as the DataContract string form: a null value gives null, otherwise the
            // JSON decoded as UTF-8.
            return ConvertHelper.ToString(SerializeDataContractJson(value));
        }

        /// <summary>
        /// 序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SerializeDataContractJson(Object value)
        {
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                SerializeDataContractJson(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SerializeDataContractJson(Stream stream, Object value)
        {
            if (value == null || stream == null)
            {
                return;
            }

            // Uses the runtime type of value, like the DataContract overload, but there is no
            // knownTypes parameter.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(value.GetType());
            ser.WriteObject(stream, value);
        }

        /// <summary>
        /// 反序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T DeserializeDataContractJson<T>(string json)
        {

            // The JSON text is encoded as UTF-8 before reading; null gives default(T).
            return DeserializeDataContractJson<T>(ConvertHelper.ToBytes(json));
        }

        /// <summary>
        /// 反序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T DeserializeDataContractJson<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return DeserializeDataContractJson<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据（DataContractJsonSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T DeserializeDataContractJson<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            // Reads from the current position, so a stream that was just written must be rewound
            // first.
            return (T)ser.ReadObject(stream);
        }
        #endregion


        #region XMLSerializer序列化

        /// <summary>
        /// 序列化数据（XmlSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeXmlString(Object value)
        {
            // A null value gives null; otherwise the XmlSerializer output decoded as UTF-8.
            return ConvertHelper.ToString(SerializeXml(value));
        }

        /// <summary>
        /// 序列化数据（XmlSerializer）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SerializeXml(Object value)
        {
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                SerializeXml(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 序列化数据（XmlSerializer）
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SerializeXml(Stream stream, Object value)
        {
            if (value == null || stream == null)
            {
                return;
            }
            // Built from the runtime type of value; XmlSerializer needs a public type with a
            // public parameterless constructor and writes only public fields and properties.
            XmlSerializer ser = new XmlSerializer(value.GetType());
            ser.Serialize(stream, value);
        }

        /// <summary>
        /// 反序列化数据（XmlSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(string xml)
        {
            return DeserializeXml<T>(ConvertHelper.ToBytes(xml));
        }

        /// <summary>
        /// 反序列化数据（XmlSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return DeserializeXml<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据（XmlSerializer）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }

            // XmlSerializer throws InvalidOperationException when the root element does not match
            // what T maps to.
            XmlSerializer ser = new XmlSerializer(typeof(T));
            return (T)ser.Deserialize(stream);
        }
        #endregion


        #region 二进制序列化（BinaryFormatter）

        /// <summary>
        /// 序列化数据（BinaryFormatter）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeBinaryFormatterString(Object value)
        {
            // A null value, or empty output, gives null through ConvertHelper.ToBase64.
            return ConvertHelper.ToBase64(SerializeBinaryFormatter(value));
        }

        /// <summary>
        /// 序列化数据（BinaryFormatter）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SerializeBinaryFormatter(Object value)
        {
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                SerializeBinaryFormatter(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 序列化数据（BinaryFormatter）
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SerializeBinaryFormatter(Stream stream, Object value)
        {
            if (value == null || stream == null)
            {
                return;
            }
            // BinaryFormatter needs every type in the graph marked [Serializable], and records the
            // type names in the stream.
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, value);
        }

        /// <summary>
        /// 反序列化数据（BinaryFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeBinaryFormatter<T>(string data)
        {
            // Expects Base64 as made by SerializeBinaryFormatterString; any other text makes
            // Convert.FromBase64String throw FormatException, and null gives default(T).
            return DeserializeBinaryFormatter<T>(ConvertHelper.ToBytesFromBase64(data));
        }

        /// <summary>
        /// 反序列化数据（BinaryFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T DeserializeBinaryFormatter<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return DeserializeBinaryFormatter<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据（BinaryFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T DeserializeBinaryFormatter<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }

            BinaryFormatter bf = new BinaryFormatter();
            // The stream carries its own type, so the cast throws InvalidCastException when the
            // stored object is not a T.
            return (T)bf.Deserialize(stream);
        }
        #endregion



        #region Soap序列化
        /// <summary>
        /// 序列化数据（SoapFormatter）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeSoapFormatterString(Object value)
        {
            // SOAP output is XML text, so it goes through the UTF-8 conversion rather than Base64,
            // unlike the BinaryFormatter string form.
            return ConvertHelper.ToString(SerializeSoapFormatter(value));
        }

        /// <summary>
        /// 序列化数据（SoapFormatter）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SerializeSoapFormatter(Object value)
        {
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                SerializeSoapFormatter(stream, value);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 序列化数据（SoapFormatter）
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void SerializeSoapFormatter(Stream stream, Object value)
        {
            if (value == null || stream == null)
            {
                return;
            }
            // SoapFormatter also needs [Serializable] types and does not accept generic types.
            SoapFormatter sf = new SoapFormatter();
            sf.Serialize(stream, value);
        }

        /// <summary>
        /// 反序列化数据（SoapFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeSoapFormatter<T>(string data)
        {
            // Mirrors SerializeSoapFormatterString: the text is encoded as UTF-8 and then parsed.
            return DeserializeSoapFormatter<T>(ConvertHelper.ToBytes(data));
        }

        /// <summary>
        /// 反序列化数据（SoapFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T DeserializeSoapFormatter<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return DeserializeSoapFormatter<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据（SoapFormatter）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T DeserializeSoapFormatter<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }

            SoapFormatter sf = new SoapFormatter();
            // Reads from the current position, and the cast fails when the stored object is of
            // another type.
            return (T)sf.Deserialize(stream);
        }
        #endregion



        #region 序列化设置
        /// <summary>
        /// 默认序列化类型
        /// </summary>
        private static SerializationType _defaultSerializationType = SerializationType.BinaryFormatter;

        /// <summary>
        /// 默认序列化类型（默认为BinaryFormatter）
        /// </summary>
        public static SerializationType DefaultSerializationType
        {
            get
            {
                return _defaultSerializationType;
            }
            set
            {
                // One static value for the whole process and all its threads; data written under
                // one setting must be read under the same setting.
                _defaultSerializationType = value;
            }
        }

        /// <summary>
        /// 序列化数据
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SerializeString(Object value)
        {
            // Binary output is carried as Base64; the text formats stay text.
            if (_defaultSerializationType == SerializationType.BinaryFormatter)
            {
                return ConvertHelper.ToBase64(Serialize(value));
            }
            // The text formats are decoded as UTF-8; a null value or empty output gives null.
            return ConvertHelper.ToString(Serialize(value));
        }

        /// <summary>
        /// 序列化数据
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] Serialize(Object value)
        {
            // A null value returns null instead of an empty array.
            if (value == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(stream, value);
                return stream.ToArray();
            }

        }

        /// <summary>
        /// 序列化数据
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void Serialize(Stream stream, Object value)
        {
            if (value == null || stream == null)
            {
                return;
            }
            // The setting is read once per call; each case matches the format-specific methods,
            // except that DataContract gets no knownTypes.
            switch (_defaultSerializationType)
            {
                //默认数据契约方式
                case SerializationType.DataContract:
                    new DataContractSerializer(value.GetType()).WriteObject(stream, value);
                    break;

                //Json序列化方式
                case SerializationType.DataContractJson:
                    new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                    break;

                //Xml序列化
                case SerializationType.Xml:
                    new XmlSerializer(value.GetType()).Serialize(stream, value);
                    break;

                //通过BinaryFormatter的方式
                case SerializationType.BinaryFormatter:
                    new BinaryFormatter().Serialize(stream, value);
                    break;

                //Soap格式方式
                case SerializationType.SoapFormatter:
                    new SoapFormatter().Serialize(stream, value);
                    break;

                //默认
                default:
                    // A value outside the enumeration falls back to BinaryFormatter, as
                    // Deserialize does.
                    new BinaryFormatter().Serialize(stream, value);
                    break;
            }
        }

        /// <summary>
        /// 反序列化数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string data)
        {
            // Must pair with SerializeString under the same setting: for example, a string written
            // while the setting was Xml and read after a switch to BinaryFormatter is taken as
            // Base64, and the '<' characters make the decoding throw.
            if (_defaultSerializationType == SerializationType.BinaryFormatter)
            {
                return Deserialize<T>(ConvertHelper.ToBytesFromBase64(data));
            }
            return Deserialize<T>(ConvertHelper.ToBytes(data));
        }

        /// <summary>
        /// 反序列化数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static T Deserialize<T>(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return default(T);
            }

            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return Deserialize<T>(stream);
            }
        }

        /// <summary>
        /// 反序列化数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static T Deserialize<T>(Stream stream)
        {
            if (stream == null)
            {
                return default(T);
            }

            // Each case reads from the stream's current position and uses typeof(T), whereas
            // Serialize uses the runtime type of the value.
            switch (_defaultSerializationType)
            {
                //默认数据契约方式
                case SerializationType.DataContract:
                    return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);

                //Json序列化方式
                case SerializationType.DataContractJson:
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);

                //Xml序列化
                case SerializationType.Xml:
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);

                //通过BinaryFormatter的方式
                case SerializationType.BinaryFormatter:
                    return (T)new BinaryFormatter().Deserialize(stream);

                //Soap格式方式
                case SerializationType.SoapFormatter:
                    return (T)new SoapFormatter().Deserialize(stream);

                //默认
                default:
                    return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
        #endregion
    }
}
