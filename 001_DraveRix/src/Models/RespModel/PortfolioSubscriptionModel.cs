/*
 * One entry of the subscription list, mapped by Json.NET from snake_case keys; the account fields
 * describe the owner and the sub fields the followed sub-account.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One subscribed portfolio: its owner and its sub-account.
    /// </summary>
    public class PortfolioSubscriptionModel
    {
        [JsonProperty("account_id")]
        public string AccountID { get; set; }

        [JsonProperty("nick")]
        public string NickName { get; set; }

        [JsonProperty("account_avatar")]
        public string AccountAvatar { get; set; }

        [JsonProperty("sub_id")]
        public string SubID { get; set; }

        [JsonProperty("sub_name")]
        public string SubName { get; set; }
    }
}
