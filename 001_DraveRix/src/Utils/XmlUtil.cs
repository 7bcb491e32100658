/*
 * Converts between XML text and objects with XmlSerializer, reading through an XmlReader that
 * prohibits DTDs. The string overload of Deserialize turns any failure, such as bad XML, a DOCTYPE
 * or a wrong root, into default(T). The stream overload lets the same exceptions reach the caller.
 * Serialize writes into a memory stream and reads it back as text.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DraveRix.Utils
{
	public class XmlUtil
    {
        public static T Deserialize<T>(string xml)
        {
			try
			{
				using (StringReader stringReader = new StringReader(xml))
				using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
				{
					return (T)new XmlSerializer(typeof(T)).Deserialize(xmlReader);
				}
			}
			catch (Exception)
			{
				return default(T);
			}
        }
        public static T Deserialize<T>(Stream stream)
        {
            using (XmlReader xmlReader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(xmlReader);
            }
        }
        /// <summary>
        /// The serializer is built for T, not for obj's runtime type. The stream is rewound to
        /// position 0 before reading, because otherwise ReadToEnd would start at the end and return
        /// an empty string.
        /// </summary>
        public static string Serialize<T>(object obj)
        {
            Stream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            try
            {
                serializer.Serialize(stream, obj);
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            stream.Position = 0;
            var sr = new StreamReader(stream);
            var str = sr.ReadToEnd();
            sr.Dispose();
            stream.Dispose();
            return str;
        }


     
      
    }
         
}
