using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// A user's profile. Counts and flags are strings as sent; Subscribe is "Y" when the session
    /// user follows this user.
    /// </summary>
    public class GetUserRespModel : AbsRespModel
    {
        [JsonProperty("nick")]
        public string NickName { get; set; }

        /// <summary>
        /// Absolute image URL.
        /// </summary>
        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        [JsonProperty("desc")]
        public string Desc { get; set; }

        [JsonProperty("birth")]
        public string Birth { get; set; }

        /// <summary>
        /// S, M or F, as sent back by the amend request.
        /// </summary>
        [JsonProperty("gender")]
        public string GenderCode { get; set; }

        /// <summary>
        /// Region id from the region list.
        /// </summary>
        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("follows_count")]
        public string FollowsCount { get; set; }

        [JsonProperty("fans_count")]
        public string FansCount { get; set; }

        [JsonProperty("watchlist_count")]
        public string WatchlistCount { get; set; }

        [JsonProperty("post_count")]
        public string PostCount { get; set; }

        [JsonProperty("subscribe")]
        public string Subscribe { get; set; }

        public GetUserRespModel()
        {
            Name = ModelName.GetUserRespModel;
        }
    }
}
