/*
 * Maps one bookmark record from JSON, binding each property to the snake_case key named in its
 * attribute. Every field stays a string, including the counts and the enable and like flags.
 */
using DraveRix.Common;

using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models
{
    public class BookMarkModel
    {
        [JsonProperty("datetime")]
        public string CreateDateTime { get; set; }

        [JsonProperty("type")]
        public string BookMarkType { get; set; }

        /// <summary>
        /// The record's "id" key lands in CommentId, not in a property named after it.
        /// </summary>
        [JsonProperty("id")]
		public string CommentId { get; set; }

        [JsonProperty("comment_enable")]
		public string CommentEnable { get; set; }

        [JsonProperty("comments_count")]
		public string CommentsCount { get; set; }

        [JsonProperty("like_enable")]
		public string LikeEnable { get; set; }

        [JsonProperty("like")]
		public string Like { get; set; }

        /// <summary>
        /// Json.NET matches the attribute text, so the key must stay spelled exactly
        /// "dlike_counts".
        /// </summary>
        [JsonProperty("dlike_counts")]
		public string DlikeCounts { get; set; }

        [JsonProperty("customer_id")]
		public string CustomerId { get; set; }

        [JsonProperty("nick")]
		public string Nick { get; set; }

        [JsonProperty("avatar")]
		public string Avatar { get; set; }

        [JsonProperty("msg")]
		public string Msg { get; set; }

        [JsonProperty("summary")]
		public string Summary { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        public BookMarkModel()
        {
        }
    }
}
