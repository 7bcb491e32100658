using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Sub trading account model.
    /// </summary>
    public class SubTradingAccMode
    {
        /// <summary>
        /// Gets or sets the client I.
        /// </summary>
        /// <value>The client I.</value>
		[JsonProperty("client_id")]
        public string ClientID { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
		[JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the internal I.
        /// </summary>
        /// <value>The internal I.</value>
		[JsonProperty("internal_id")]
        public string InternalID { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
		[JsonProperty("display_name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the trading state.
        /// </summary>
        /// <value>The trading state.</value>
		[JsonProperty("state")]
        public string TradingState { get; set; }

        /// <summary>
        /// Gets or sets the account config.
        /// </summary>
        /// <value>The account config.</value>
		[JsonProperty("account_config")]
        public AccountConfigModel AccountConfig { get; set; }
    }
}
