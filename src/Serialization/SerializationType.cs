namespace Curtain.Framework.Serialization
{
    /// <summary>
    /// 序列化类型
    /// </summary>
    public enum SerializationType
    {
        /// <summary>
        /// DataContractSerializer
        /// </summary>
        DataContract,
        /// <summary>
        /// DataContractJsonSerializer
        /// </summary>
        DataContractJson,
        /// <summary>
        /// XmlSerializer
        /// </summary>
        Xml,
        /// <summary>
        /// BinaryFormatter
        /// </summary>
        BinaryFormatter,
        /// <summary>
        /// SoapFormatter
        /// </summary>
        SoapFormatter
    }
}
