using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One competition. State is pending, held or complete; Order is asc, desc or empty; times are
    /// epoch milliseconds, and an empty one means the competition has no end; flags are Y/N.
    /// </summary>
    public class CompetitionsModel
    {
        [JsonProperty("game_id")]
        public string GameID { get; set; }

        /// <summary>
        /// Image URL.
        /// </summary>
        [JsonProperty("poster")]
        public string Poster { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("start_time")]
        public string StartTime { get; set; }

        [JsonProperty("end_time")]
        public string EndTime { get; set; }

        [JsonProperty("participated")]
        public string Participated { get; set; }

        [JsonProperty("is_support_register")]
        public string IsSupportRegister { get; set; }
    }
}
