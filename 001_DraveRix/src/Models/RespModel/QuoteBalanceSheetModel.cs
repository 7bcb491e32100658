/*
 * Maps the balance-sheet lines of a quote to properties by fixed JSON key. Each value is kept as
 * the raw string from the server, so parsing or formatting happens wherever the values are shown.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Quote balance sheet (showDetail BS). The first five lines are shown for banks only.
    /// </summary>
    public class QuoteBalanceSheetModel
    {
        /// <summary>
        /// Every JsonProperty name matches its property name, so renaming a property alone does not
        /// change the JSON key it reads.
        /// </summary>
        [JsonProperty("InterestIncome")]
        public string InterestIncome { get; set; }
        [JsonProperty("OtherOperatingIncome")]
        public string OtherOperatingIncome { get; set; }
        [JsonProperty("TotalOperExpenses")]
        public string TotalOperExpenses { get; set; }
        [JsonProperty("TotalImpairmentLossesAndProvisions")]
        public string TotalImpairmentLossesAndProvisions { get; set; }
        [JsonProperty("NetInsuranceClaimsIncurred")]
        public string NetInsuranceClaimsIncurred { get; set; }
        [JsonProperty("OperatingProfitLoss")]
        public string OperatingProfitLoss { get; set; }
        [JsonProperty("ExceptionalItems")]
        public string ExceptionalItems { get; set; }
        [JsonProperty("ProfitLossBeforeTaxation")]
        public string ProfitLossBeforeTaxation { get; set; }
        [JsonProperty("NetProfitLoss")]
        public string NetProfitLoss { get; set; }
    }
}
