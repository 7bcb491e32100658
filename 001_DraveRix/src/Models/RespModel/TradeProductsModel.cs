using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Trade products model.
    /// </summary>
	public class TradeProductsModel
    {
        /// <summary>
        /// Gets or sets the blacklist.
        /// </summary>
        /// <value>The blacklist.</value>
		[JsonProperty("blacklist")]
		public string Blacklist { get; set; }

        /// <summary>
        /// Gets or sets the exchange.
        /// </summary>
        /// <value>The exchange.</value>
		[JsonProperty("exchange")]
		public string Exchange { get; set; }

        /// <summary>
        /// Gets or sets the whitelist.
        /// </summary>
        /// <value>The whitelist.</value>
		[JsonProperty("whitelist")]
		public string Whitelist { get; set; }
    }
}
