using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Trading account switch resp model.
    /// </summary>
    public class TradingAccountSwitchRespModel : AbsRespModel
    {
        /// <summary>
        /// Account I.
        /// </summary>
		[JsonProperty("internal_id")]
		public string InternalID;

        /// <summary>
        /// Account DisplayName.
        /// </summary>
		[JsonProperty("display_name")]
		public string DisplayName;

        /// <summary>
        /// Account Category.
        /// </summary>
		[JsonProperty("category")]
		public string Category;

        /// <summary>
        /// Broker I.
        /// </summary>
		[JsonProperty("broker_id")]
		public string BrokerID;

        /// <summary>
        /// Account config.
        /// </summary>
		[JsonProperty("account_config")]
        public AccountConfigModel AccountConfig { get; set; }

        /// <summary>
        /// Trading state.
        /// </summary>
		[JsonProperty("state")]
        public string TradingState { get; set; }

        /// <summary>
        /// Init Trading Account Switch Resp Model.
        /// </summary>
		public TradingAccountSwitchRespModel()
        {
            // Tags the reply for a switched account; the account id fields are public fields, not
            // properties.
            Name = ModelName.TradingAccountSwitchRespModel;
        }
    }
}
