using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// UserLadderModel.
    /// </summary>
    public class UserLadderModel : AbsRespModel
    {
        // Is subscribed.
        [JsonProperty("subscribe")]
        public string mvSubscribe;

        /// <summary>
        /// Gets or sets the user I.
        /// </summary>
        /// <value>The user I.</value>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// Gets or sets the name of the nick.
        /// </summary>
        /// <value>The name of the nick.</value>
        [JsonProperty("nick")]
        public string NickName { get; set; }

        /// <summary>
        /// Gets or sets the rank.
        /// </summary>
        /// <value>The rank.</value>
        [JsonProperty("rank")]
        public string Rank { get; set; }

        /// <summary>
        /// Gets or sets the avatar.
        /// </summary>
        /// <value>The avatar.</value>
        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// Gets a value indicating whether the user is subscribed.
        /// </summary>
        /// <value><c>true</c> if subscribed; otherwise, <c>false</c>.</value>
        public bool Subscribe => "Y".Equals(mvSubscribe) || "T".Equals(mvSubscribe);

        /// <summary>
        /// Gets or sets the gross profit.
        /// </summary>
        /// <value>The gross profit.</value>
        [JsonProperty("gross_profit")]
        public string Gross { get; set; }

        /// <summary>
        /// Gets or sets the trades.
        /// </summary>
        /// <value>The trades.</value>
        [JsonProperty("trades")]
        public string Trades { get; set; }

        /// <summary>
        /// Gets or sets the fans.
        /// </summary>
        /// <value>The fans.</value>
        [JsonProperty("fans")]
        public string Fans { get; set; }

        /// <summary>
        /// Gets or sets the account open date.
        /// </summary>
        /// <value>The account open date.</value>
        [JsonProperty("acc_open_date")]
        public string AccOpenDate { get; set; }

        /// <summary>
        /// Gets or sets the broker URL.
        /// </summary>
        /// <value>The broker URL.</value>
        [JsonProperty("broker")]
        public string BrokerUrl { get; set; }

        /// <summary>
        /// Gets or sets the sub I.
        /// </summary>
        /// <value>The sub I.</value>
        [JsonProperty("sub_id")]
        public string SubID { get; set; }

        /// <summary>
        /// Gets or sets the name of the sub.
        /// </summary>
        /// <value>The name of the sub.</value>
        [JsonProperty("sub_name")]
        public string SubName { get; set; }
    }
}
