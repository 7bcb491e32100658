using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One post of a user. CreatedDate is epoch milliseconds; flags are Y/N.
    /// </summary>
    public class CustomerPostsModel
    {
        [JsonProperty("nid")]
        public string Nid { get; set; }

        [JsonProperty("created")]
        public string CreatedDate { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        /// <summary>
        /// One image URL, or empty.
        /// </summary>
        [JsonProperty("attaches")]
        public string Attaches { get; set; }

        [JsonProperty("like")]
        public string IsLike { get; set; }

        [JsonProperty("dlike_counts")]
        public string DlikeCounts { get; set; }

        [JsonProperty("comments_count")]
        public string CommentsCount { get; set; }

        [JsonProperty("favorite")]
        public string Favorite { get; set; }
    }
}
