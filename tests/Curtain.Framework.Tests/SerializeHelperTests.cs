/*
 * Round-trips one sample object through every serializer the helper offers, as bytes, streams and
 * strings, and checks the default format used by the untyped Serialize and Deserialize calls. The
 * Chinese name checks that non-ASCII text survives each encoding. DefaultSerializationType is
 * static state shared by all tests, so the test that changes it restores it in a finally block.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Curtain.Framework.Serialization;
using Xunit;

namespace Curtain.Framework.Tests
{
    /// <summary>
    /// Item carries both Serializable and DataContract so that the formatter-based and the
    /// contract-based serializers can all handle it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Item
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    public class SerializeHelperTests
    {
        static readonly Item Sample = new Item { Id = 7, Name = "窗帘" };

        static void AssertSample(Item item)
        {
            Assert.Equal(7, item.Id);
            Assert.Equal("窗帘", item.Name);
        }

        [Fact]
        public void EachFormatRoundTripsBytesStreamsAndText()
        {
            AssertSample(SerializeHelper.DeserializeDataContract<Item>(SerializeHelper.SerializeDataContract(Sample)));
            AssertSample(SerializeHelper.DeserializeDataContract<Item>(SerializeHelper.SerializeDataContractString(Sample)));
            AssertSample(SerializeHelper.DeserializeDataContractJson<Item>(SerializeHelper.SerializeDataContractJson(Sample)));
            // The JSON string keeps 窗帘 as literal characters, not as escapes.
            Assert.Equal("{\"Id\":7,\"Name\":\"窗帘\"}", SerializeHelper.SerializeDataContractJsonString(Sample));
            AssertSample(SerializeHelper.DeserializeDataContractJson<Item>("{\"Id\":7,\"Name\":\"窗帘\"}"));
            AssertSample(SerializeHelper.DeserializeXml<Item>(SerializeHelper.SerializeXml(Sample)));
            // XmlSerializer writes each property as an element named after it.
            Assert.Contains("<Name>窗帘</Name>", SerializeHelper.SerializeXmlString(Sample));
            AssertSample(SerializeHelper.DeserializeXml<Item>(SerializeHelper.SerializeXmlString(Sample)));
            AssertSample(SerializeHelper.DeserializeBinaryFormatter<Item>(SerializeHelper.SerializeBinaryFormatter(Sample)));
            // The binary string form goes back through DeserializeBinaryFormatter, which also
            // accepts a string.
            AssertSample(SerializeHelper.DeserializeBinaryFormatter<Item>(SerializeHelper.SerializeBinaryFormatterString(Sample)));
            AssertSample(SerializeHelper.DeserializeSoapFormatter<Item>(SerializeHelper.SerializeSoapFormatter(Sample)));
            AssertSample(SerializeHelper.DeserializeSoapFormatter<Item>(SerializeHelper.SerializeSoapFormatterString(Sample)));

            using (var stream = new MemoryStream())
            {
                // The stream overloads write to and read from a stream the caller owns, so it has
                // to be rewound between them.
                SerializeHelper.SerializeSoapFormatter(stream, Sample);
                stream.Position = 0;
                AssertSample(SerializeHelper.DeserializeSoapFormatter<Item>(stream));
            }
            // A null object and an empty or null source give null instead of throwing.
            Assert.Null(SerializeHelper.SerializeXml(null));
            Assert.Null(SerializeHelper.DeserializeDataContract<Item>(new byte[0]));
            Assert.Null(SerializeHelper.DeserializeBinaryFormatter<Item>((Stream)null));
        }

        [Fact]
        public void DefaultTypeChoosesTheFormat()
        {
            // BinaryFormatter is the starting default, and the finally block puts it back.
            Assert.Equal(SerializationType.BinaryFormatter, SerializeHelper.DefaultSerializationType);
            try
            {
                // Every enum value is tried, so a newly added format becomes part of this round
                // trip.
                foreach (SerializationType type in Enum.GetValues(typeof(SerializationType)))
                {
                    SerializeHelper.DefaultSerializationType = type;
                    string text = SerializeHelper.SerializeString(Sample);
                    AssertSample(SerializeHelper.Deserialize<Item>(text));
                    AssertSample(SerializeHelper.Deserialize<Item>(SerializeHelper.Serialize(Sample)));
                    if (type == SerializationType.BinaryFormatter)
                    {
                        Assert.Equal(SerializeHelper.SerializeBinaryFormatterString(Sample), text);
                    }
                    else if (type != SerializationType.DataContractJson)
                    {
                        // SOAP text is recognised by its envelope, and DataContract and XML text
                        // by the name closing its element.
                        Assert.Contains(type == SerializationType.SoapFormatter ? "SOAP-ENV:Envelope" : "窗帘</", text);
                    }
                    else
                    {
                        Assert.Equal(SerializeHelper.SerializeDataContractJsonString(Sample), text);
                    }
                }
            }
            finally
            {
                SerializeHelper.DefaultSerializationType = SerializationType.BinaryFormatter;
            }
        }
    }
}
