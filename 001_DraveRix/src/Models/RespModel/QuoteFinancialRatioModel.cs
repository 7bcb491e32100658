using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// QuoteFinancialRatioModel.
    /// </summary>
    public class QuoteFinancialRatioModel
    {
        /// <summary>
        /// Capital Adequacy Ratio.
        /// </summary>
        [JsonProperty("CapitalAdequacyRatio")]
        public string CapitalAdequacyRatio { get; set; }

        /// <summary>
        /// Cost To Income.
        /// </summary>
        [JsonProperty("CostToIncome")]
        public string CostToIncome { get; set; }

        /// <summary>
        /// Loans Growth.
        /// </summary>
        [JsonProperty("LoansGrowth")]
        public string LoansGrowth { get; set; }

        /// <summary>
        /// Deposits Growth.
        /// </summary>
        [JsonProperty("DepositsGrowth")]
        public string DepositsGrowth { get; set; }

        /// <summary>
        /// Liquid Fund Deposits.
        /// </summary>
        [JsonProperty("LiquidFundDeposits")]
        public string LiquidFundDeposits { get; set; }

        /// <summary>
        /// Average Liquidity Ratio.
        /// </summary>
        [JsonProperty("AverageLiquidityRatio")]
        public string AverageLiquidityRatio { get; set; }

        /// <summary>
        /// Loans Over Deposits.
        /// </summary>
        [JsonProperty("LoansOverDeposits")]
        public string LoansOverDeposits { get; set; }

        /// <summary>
        /// Loans Over Total Equity.
        /// </summary>
        [JsonProperty("LoansOverTotalEquity")]
        public string LoansOverTotalEquity { get; set; }

        /// <summary>
        /// Loans Over Total Assets.
        /// </summary>
        [JsonProperty("LoansOverTotalAssets")]
        public string LoansOverTotalAssets { get; set; }

        /// <summary>
        /// Deposits Over Total Equity.
        /// </summary>
        [JsonProperty("DepositsOverTotalEquity")]
        public string DepositsOverTotalEquity { get; set; }

        /// <summary>
        /// Deposits Over Total Assets.
        /// </summary>
        [JsonProperty("DepositsOverTotalAssets")]
        public string DepositsOverTotalAssets { get; set; }

        /// <summary>
        /// Return On Average Loans.
        /// </summary>
        [JsonProperty("ReturnOnAverageLoans")]
        public string ReturnOnAverageLoans { get; set; }

        /// <summary>
        /// Return On Average Deposits.
        /// </summary>
        [JsonProperty("ReturnOnAverageDeposits")]
        public string ReturnOnAverageDeposits { get; set; }

        /// <summary>
        /// Return On Equity.
        /// </summary>
        [JsonProperty("ReturnOnEquity")]
        public string ReturnOnEquity { get; set; }

        /// <summary>
        /// Return On Total Assets.
        /// </summary>
        [JsonProperty("ReturnOnTotalAssets")]
        public string ReturnOnTotalAssets { get; set; }

        /// <summary>
        /// Dividend Payout.
        /// </summary>
        [JsonProperty("DividendPayout")]
        public string DividendPayout { get; set; }

        /// <summary>
        /// Highest PE Of Fin Year.
        /// </summary>
        [JsonProperty("HighestPEinFinYear")]
        public string HighestPEinFinYear { get; set; }

        /// <summary>
        /// Lowest PE Of Fin Year.
        /// </summary>
        [JsonProperty("LowestPEinFinYear")]
        public string LowestPEinFinYear { get; set; }

        /// <summary>
        /// Highest Yield Of Fin Year.
        /// </summary>
        [JsonProperty("HighestYieldinFinYear")]
        public string HighestYieldinFinYear { get; set; }

        /// <summary>
        /// Lowest Yield Of Fin Year.
        /// </summary>
        [JsonProperty("LowestYieldinFinYear")]
        public string LowestYieldinFinYear { get; set; }
    }
}
