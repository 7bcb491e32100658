/*
 * Response holding one instrument's reference data: currency, market, spread table code, lot size
 * and short names. It is read from JSON through the JsonProperty names.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class InstrumentInfoRespModel : OrderRespModel
    {
        [JsonProperty("currencyID")]
        public string CurrencyID { get; set; }
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }
        [JsonProperty("marketID")]
        public string MarketID { get; set; }
        [JsonProperty("spreadTableCode")]
        public string SpreadTableCode { get; set; }
        /// <summary>
        /// Lot size arrives as text, so it must be parsed before any arithmetic.
        /// </summary>
        [JsonProperty("lotsize")]
        public string Lotsize { get; set; }
        [JsonProperty("shortName")]
        public string ShortName { get; set; }
        [JsonProperty("chineseShortName")]
        public string ChineseShortName { get; set; }

        public InstrumentInfoRespModel()
        {
            Name = ModelName.InstrumentInfoRespModel;
        }
    }
}
