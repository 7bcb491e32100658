/*
 * Full quote response. It inherits the price fields of StockQuoteRespModel and adds basic
 * information, balance sheet, financial status and financial ratio sections. Each section is a
 * nested object read from the JSON key of the same name.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class QuoteRespModel : StockQuoteRespModel
    {
        [JsonProperty("BasicInformation")]
        public QuoteBasicInformationModel BasicInformation { get; set; }
        [JsonProperty("BalanceSheet")]
        public QuoteBalanceSheetModel BalanceSheet { get; set; }
        [JsonProperty("FinancialStatus")]
        public QuoteFinancialStatusModel FinancialStatus { get; set; }
        [JsonProperty("FinancialRatio")]
        public QuoteFinancialRatioModel FinancialRatio { get; set; }

        public QuoteRespModel()
        {
            Name = ModelName.QuoteRespModel;
        }
    }
}
