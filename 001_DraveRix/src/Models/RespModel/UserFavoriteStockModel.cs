using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// User favorite stock model.
    /// </summary>
    public class UserFavoriteStockModel
    {
        /// <summary>
        /// Gets or sets the stock I.
        /// </summary>
        /// <value>The stock I.</value>
        [JsonProperty("id")]
        public string StockID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the stock.
        /// </summary>
        /// <value>The type of the stock.</value>
        [JsonProperty("type")]
        public string StockType { get; set; }

        /// <summary>
        /// Gets or sets the market code.
        /// </summary>
        /// <value>The market code.</value>
        [JsonProperty("market")]
        public string MarketCode { get; set; }
    }
}
