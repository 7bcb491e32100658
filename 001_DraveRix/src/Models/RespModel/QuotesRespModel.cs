using Newtonsoft.Json;
using System.Collections.Generic;
using DraveRix.Enums.Model;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// QuotesRespModel.
    /// </summary>
    public class QuotesRespModel : MarketRespModel
    {
        /// <summary>
        /// List of quoteModel.
        /// </summary>
        [JsonProperty("List")]
        public List<QuoteRespModel> Quotes { get; set; }

        /// <summary>
        /// Gets or sets the req market I.
        /// </summary>
        /// <value>The req market I.</value>
        public MarketID ReqMarketID { get; set; }

        /// <summary>
        /// Init QuotesRespModel.
        /// </summary>
        public QuotesRespModel()
        {
            // Tags the reply so handlers can route it to the quotes list.
            Name = ModelName.QuotesRespModel;
        }
    }
}
