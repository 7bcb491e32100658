/*
 * Maps a trading-status renewal reply's snake_case JSON keys, such as client_id, internal_id and
 * broker_id, onto account fields.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class RenewTradingStatusRespModel : AbsRespModel
    {
        [JsonProperty("client_id")]
        public string ClientID { get; set; }

        [JsonProperty("acc_open_date")]
        public string AccOpenDate { get; set; }

        [JsonProperty("internal_id")]
        public string InternalID { get; set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("broker_id")]
        public string BrokerID { get; set; }

        /// <summary>
        /// The model name is set when the object is built, before any JSON values are read into it.
        /// </summary>
        public RenewTradingStatusRespModel()
        {
            Name = ModelName.RenewTradingStatusRespModel;
        }
    }
}
