/*
 * Portfolio summary with profit and return figures, balances, trade counts and the most profitable
 * instrument, plus an untyped portfolio list.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// This class has no response base class, so it declares its own errorCode and errorMessage
    /// fields.
    /// </summary>
    public class WPortfolioRespModel
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// All money and percentage figures are strings, kept as sent; no arithmetic or rounding
        /// happens here.
        /// </summary>
        [JsonProperty("grossProfit")]
        public string GrossProfit { get; set; }
        /// <summary>
        /// The property is named DilyReturn, while its JSON key is "dailyReturn".
        /// </summary>
        [JsonProperty("dailyReturn")]
        public string DilyReturn { get; set; }
        [JsonProperty("monthlyReturn")]
        public string MonthlyReturn { get; set; }
        [JsonProperty("grossProfitPercentage")]
        public string GrossProfitPercentage { get; set; }
        [JsonProperty("dailyReturnPercentage")]
        public string DailyReturnPercentage { get; set; }
        [JsonProperty("monthlyReturnPercentage")]
        public string MonthlyReturnPercentage { get; set; }
        [JsonProperty("totalMarketValue")]
        public string TotalMarketValue { get; set; }
        [JsonProperty("withdrawableBalance")]
        public string WithdrawableBalance { get; set; }
        [JsonProperty("netEquity")]
        public string NetEquity { get; set; }
        /// <summary>
        /// The trade counts also arrive as text.
        /// </summary>
        [JsonProperty("numberOfTotalTrades")]
        public string NumberOfTotalTrades { get; set; }
        [JsonProperty("numberOfProfitableTrades")]
        public string NumberOfProfitableTrades { get; set; }
        [JsonProperty("mostProfitableInstrumentID")]
        public string MostProfitableInstrumentID { get; set; }
        [JsonProperty("mostProfitableInstrumentShortName")]
        public string MostProfitableInstrumentShortName { get; set; }
        [JsonProperty("mostProfitableInstrumentChineseShortName")]
        public string MostProfitableInstrumentChineseShortName { get; set; }
        /// <summary>
        /// The list is typed as object, so Json.NET leaves it as a raw token for callers to
        /// convert.
        /// </summary>
        [JsonProperty("portfolioList")]
        public object PortfolioListObj { get; set; }
    }
}
