using System;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// A bulletin message. Read is "Y" or "N", and the timestamp is kept as a raw string.
    /// </summary>
    public class BulletinInfoMode
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        [JsonProperty("id")]
        public String BulletinID;

		/// <summary>
		/// 消息標題
		/// </summary>
		[JsonProperty("title")]
        public String Title;

        /// <summary>
        /// 消息內容
        /// </summary>
        [JsonProperty("body")]
        public String Body;
       
        /// <summary>
        /// Y/N 是否已讀
        /// </summary>
        [JsonProperty("read")]
        public String Read;

        /// <summary>
        /// 消息時間
        /// </summary>
        [JsonProperty("timestamp")]
        public String Timestamp;
    }
}
