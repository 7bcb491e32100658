using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Quote financial statusModel.
    /// </summary>
    public class QuoteFinancialStatusModel
    {
        /// <summary>
        /// Fixed Assets.
        /// </summary>
        [JsonProperty("FixedAssets")]
        public string FixedAssets { get; set; }

        /// <summary>
        /// Intangible Assets.
        /// </summary>
        [JsonProperty("IntangibleAssets")]
        public string IntangibleAssets { get; set; }

        /// <summary>
        /// Loans And Advances To Customers.
        /// </summary>
        [JsonProperty("LoansAndAdvancesToCustomers")]
        public string LoansAndAdvancesToCustomers { get; set; }

        /// <summary>
        /// Cash And Short Term Funds.
        /// </summary>
        [JsonProperty("CashAndShortTermFunds")]
        public string CashAndShortTermFunds { get; set; }

        /// <summary>
        /// Other Assets.
        /// </summary>
        [JsonProperty("OtherAssets")]
        public string OtherAssets { get; set; }

        /// <summary>
        /// Total Assets.
        /// </summary>
        [JsonProperty("TotalAssets")]
        public string TotalAssets { get; set; }

        /// <summary>
        /// Deposits From Customers.
        /// </summary>
        [JsonProperty("DepositsFromCustomers")]
        public string DepositsFromCustomers { get; set; }

        /// <summary>
        /// Derivatives Asset.
        /// </summary>
        [JsonProperty("DerivativesAsset")]
        public string DerivativesAsset { get; set; }

        /// <summary>
        /// Other Liabilities.
        /// </summary>
        [JsonProperty("OtherLiabilities")]
        public string OtherLiabilities { get; set; }

        /// <summary>
        /// Share Holders Equity.
        /// </summary>
        [JsonProperty("ShareHoldersEquity")]
        public string ShareHoldersEquity { get; set; }

    }
}
