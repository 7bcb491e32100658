/*
 * One comment entry from a comment listing: author ID, nickname and avatar, body text, creation
 * time, like count and like flag, all kept as strings under their JSON keys.
 */
using System;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// CreateTime binds to "created" and IsDLike binds to "like", so these property names differ
    /// from their keys.
    /// </summary>
    public class AllCommentModel
    {
        /// <summary>
        /// Comment identifier, taken from the "cid" key.
        /// </summary>
        [JsonProperty("cid")]
        public String CID { get; set; }

        /// <summary>
        /// 評論帳號ID
        /// </summary>
        [JsonProperty("account_id")]
        public String AccountID { get; set; }

        /// <summary>
        /// 評論帳號暱稱
        /// </summary>
        [JsonProperty("account_nick")]
        public String AccountNick { get; set; }

        /// <summary>
        /// 評論帳號圖片URI
        /// </summary>
        [JsonProperty("account_avatar")]
        public String AccountAvatar { get; set; }

        /// <summary>
        /// 評論內容
        /// </summary>
        [JsonProperty("content")]
        public String Content { get; set; }

        /// <summary>
        /// 評論更新時間
        /// </summary>
        [JsonProperty("created")]
        public String CreateTime { get; set; }

        /// <summary>
        /// 目前喜歡總數/評論ID
        /// </summary>
        [JsonProperty("dlike_counts")]
        public String DlikeCounts { get; set; }

        /// <summary>
        /// notNull
        /// </summary>
        [JsonProperty("like")]
        public String IsDLike { get; set; }
    }
}
