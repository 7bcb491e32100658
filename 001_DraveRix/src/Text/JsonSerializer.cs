using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

namespace DraveRix.Text
{
    /// <summary>
    /// 序列化, 反序列化 支援型別
    /// </summary>
    public class JsonSerializer : IJsonSerializer, ITextSerializer
    {
        /// <summary>
        /// The known-type list is created on first use. Every Serialize and Deserialize passes it to
        /// the serializer.
        /// </summary>
        private Lazy<List<Type>> types = new Lazy<List<Type>>();
        
        public Format Format
        {
            get { return Format.Json; }
        }

        public void AddKnownType<T>()
        {
            types.Value.Add(typeof(T));
        }

        /// <summary>
        /// 序列化, 取得JSON格式字串
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="obj">物件實體</param>
        /// <returns>JSON formatted string</returns>
        public string Serialize<T>(T obj)
        {
            using (var ms = new MemoryStream())
            using (var sr = new StreamReader(ms))
            {
                // The runtime type of obj is used, not T, so a null obj throws here.
                new DataContractJsonSerializer(obj.GetType(), types.Value).WriteObject(ms, obj);
                // The position is rewound so the reader sees what was just written.
                ms.Position = 0;
                string jsonData = sr.ReadToEnd();

                // 將 JSON 日期格式轉為 yyyy-MM-dd HH:mm:ss
                string _jsonFormat = @"\\/Date\((\d+)\+\d+\)\\/";
                MatchEvaluator _matchEvaluator = new MatchEvaluator(ConvertJsonDateToDateString);
                // Every match in the whole text is replaced, including any inside ordinary string
                // values.
                jsonData = new Regex(_jsonFormat).Replace(jsonData, _matchEvaluator);

                return jsonData;
            }
        }

        /// <summary>
        /// 序列化, 取得JSON格式字串
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="obj">物件實體</param>
        /// <param name="stream">串流</param>
        public void Serialize<T>(T obj, Stream stream)
        {
            new DataContractJsonSerializer(obj.GetType(), types.Value).WriteObject(stream, obj);
        }

        /// <summary>
        /// 反序列化, 取得物件實體
        /// </summary>
        /// <typeparam name="T">物件類型</typeparam>
        /// <param name="data">JSON formatted string</param>
        /// <returns>物件實體</returns>
        public T Deserialize<T>(string data)
        {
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
            return new DataContractJsonSerializer(typeof(T), types.Value).ReadObject(stream) as T;
        }

        /// <summary>
        /// 反序列化, 取得物件實體
        /// </summary>
        /// <param name="data">JSON formatted string</param>
        /// <param name="type">型別</param>
        /// <returns>物件實體</returns>
        public object Deserialize(string data, Type type)
        {
            // 將 yyyy-MM-dd HH:mm:ss 轉為 JSON 日期格式
            string _dateTimeFormat = @"\d{4}-\d{2}-\d{2}\s\d{2}:\d{2}:\d{2}";
            MatchEvaluator _matchEvaluator = new MatchEvaluator(ConvertDateStringToJsonDate);
            // Any text of the form yyyy-MM-dd HH:mm:ss anywhere in the data is rewritten, even
            // inside string values. This is the reverse of Serialize.
            data = new Regex(_dateTimeFormat).Replace(data, _matchEvaluator);

            // The rewritten text is read as UTF-8 bytes.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            {
                return new DataContractJsonSerializer(type, types.Value).ReadObject(ms);
            }
        }

        // JSON 日期為 1970-01-01 起算的毫秒數, 轉為當地時間字串
        private static string ConvertJsonDateToDateString(Match m)
        {
            string result = string.Empty;
            DateTime dt = new DateTime(1970, 1, 1);
            // The milliseconds are counted from the 1970 epoch. For example, 0 becomes 1970-01-01
            // 00:00:00 before local conversion.
            dt = dt.AddMilliseconds(long.Parse(m.Groups[1].Value));
            // Because the DateTime kind is Unspecified, ToLocalTime treats it as UTC. In a UTC+8
            // zone, 0 becomes 1970-01-01 08:00:00.
            dt = dt.ToLocalTime();
            // The original offset digits are dropped, and only the local time string remains.
            result = dt.ToString("yyyy-MM-dd HH:mm:ss");
            return result;
        }

        // 日期字串轉為 1970-01-01 起算毫秒數的 JSON 日期
        private static string ConvertDateStringToJsonDate(Match m)
        {
            string result = string.Empty;
            // The parsed value has Unspecified kind, so ToUniversalTime treats it as local time.
            DateTime dt = DateTime.Parse(m.Groups[0].Value);
            dt = dt.ToUniversalTime();
            TimeSpan ts = dt - DateTime.Parse("1970-01-01");
            // The offset text is always +0800, whatever the local zone. For example, 1970-01-01
            // 08:00:00 in a UTC+8 zone gives \/Date(0+0800)\/.
            result = string.Format("\\/Date({0}+0800)\\/", ts.TotalMilliseconds);
            return result;
        }
    }
}
