using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One instrument found by the search. MarketID is a MarketID name, ProductType a ProductType
    /// string value.
    /// </summary>
    public class InstrumentDataModel
    {
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }
        [JsonProperty("instrumentName")]
        public string InstrumentName { get; set; }
        [JsonProperty("marketID")]
        public string MarketID { get; set; }
        [JsonProperty("productType")]
        public string ProductType { get; set; }
    }
}
