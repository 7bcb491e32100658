using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One trading account. Every flag here, such as IsDefault, is a raw string from the server and
    /// is not parsed.
    /// </summary>
    public class TradingAccountModel
    {
        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        [JsonProperty("sequence")]
        public string Sequence { get; set; }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
		[JsonProperty("display_name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the internal I.
        /// </summary>
        /// <value>The internal I.</value>
		[JsonProperty("internal_id")]
        public string InternalID { get; set; }

        /// <summary>
        /// Gets or sets the is default.
        /// </summary>
        /// <value>The is default.</value>
		[JsonProperty("is_default")]
        public string IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the trading state.
        /// </summary>
        /// <value>The trading state.</value>
		[JsonProperty("state")]
        public string TradingState { get; set; }

        /// <summary>
        /// Gets or sets the account details.
        /// </summary>
        /// <value>The account details.</value>
		[JsonProperty("account_details")]
        public AccountDetailsModel AccountDetails { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
		[JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the account config.
        /// </summary>
        /// <value>The account config.</value>
		[JsonProperty("account_config")]
        public AccountConfigModel AccountConfig { get; set; }
    }
}
