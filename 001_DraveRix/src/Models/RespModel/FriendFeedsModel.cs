using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One feed item: a post (node_posts) or a trading instruction (trading_bs_instructions).
    /// Every field is a string; flags are Y/N and times epoch milliseconds.
    /// </summary>
    public class FriendFeedsModel
    {
        [JsonProperty("type")]
        public string FeedsType { get; set; }

        [JsonProperty("id")]
        public string CommentId { get; set; }

        [JsonProperty("datetime")]
        public string CreateDateTime { get; set; }

        [JsonProperty("customer_id")]
        public string CustomerId { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        [JsonProperty("nick")]
        public string Nick { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        /// <summary>
        /// One image URL, or empty.
        /// </summary>
        [JsonProperty("attaches")]
        public string Attaches { get; set; }

        [JsonProperty("comment_enable")]
        public string CommentEnable { get; set; }

        [JsonProperty("comments_count")]
        public string CommentsCount { get; set; }

        [JsonProperty("favorite_enable")]
        public string FavoriteEnable { get; set; }

        [JsonProperty("favorite")]
        public string Favorite { get; set; }

        [JsonProperty("favorite_counts")]
        public string FavoritCounts { get; set; }

        [JsonProperty("like_enable")]
        public string LikeEnable { get; set; }

        [JsonProperty("like")]
        public string Like { get; set; }

        [JsonProperty("dlike_counts")]
        public string DlikeCounts { get; set; }

        /// <summary>
        /// Y allows the item to be reported.
        /// </summary>
        [JsonProperty("ugc")]
        public string Ugc { get; set; }

        /// <summary>
        /// The raw_ fields are sent for trading instructions only; RawBS is B or S.
        /// </summary>
        [JsonProperty("raw_bs")]
        public string RawBS { get; set; }

        [JsonProperty("raw_internal_id")]
        public string RawInternalID { get; set; }

        [JsonProperty("raw_account_name")]
        public string RawAccountName { get; set; }

        [JsonProperty("raw_instrument_id")]
        public string RawInstrumentID { get; set; }

        [JsonProperty("raw_instrument_name")]
        public string RawInstrumentName { get; set; }
    }
}
