using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using DraveRix.Text;

namespace DraveRix.Text
{
    /// <summary>
    /// 序列化, 反序列化 支援型別
    /// </summary>
    public class XmlSerializer : IXmlSerializer, ITextSerializer
    {
        public Format Format
        {
            get { return Format.Xml; }
        }

        /// <summary>
        /// 序列化, 取得XML格式字串
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="obj">物件實體</param>
        /// <returns>XML formatted string</returns>
        public string Serialize<T>(T obj)
        {
            using (var ms = new MemoryStream())
            using (var sr = new StreamReader(ms))
            {
                // The runtime type of obj is used, so a null obj throws.
                new DataContractSerializer(obj.GetType()).WriteObject(ms, obj);
                // The position is rewound to read back the XML just written. The StreamReader
                // detects the encoding from the output.
                ms.Position = 0;
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// 序列化, 寫入XML至串流
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="obj">物件實體</param>
        /// <param name="stream">串流</param>
        public void Serialize<T>(T obj, Stream stream)
        {
            new DataContractSerializer(obj.GetType()).WriteObject(stream, obj);
        }

        /// <summary>
        /// 反序列化, 取得物件實體
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="data">XML formatted string</param>
        /// <returns>物件實體</returns>
        public T Deserialize<T>(string data)
        {
            // The cast throws if the XML describes a type that does not fit T.
            return (T)Deserialize(data, typeof(T));
        }

        /// <summary>
        /// 反序列化, 取得指定的泛型物件實體
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="stream">串流</param>
        /// <returns>物件實體</returns>
        public T Deserialize<T>(Stream stream) where T : class
        {
            // Unlike the string overload, this returns null rather than throwing when the result
            // is not a T.
            return new DataContractSerializer(typeof(T)).ReadObject(stream) as T;
        }

        /// <summary>
        /// 反序列化, 取得物件實體
        /// </summary>
        /// <param name="data">XML formatted string</param>
        /// <param name="type">型別</param>
        /// <returns>物件實體</returns>
        public object Deserialize(string data, Type type)
        {
            // The XmlReader is disposed when deserialization finishes, and the data string is read
            // only once.
            using (var reader = XmlReader.Create(new StringReader(data)))
            {
                return new DataContractSerializer(type).ReadObject(reader);
            }
        }
    }
}
