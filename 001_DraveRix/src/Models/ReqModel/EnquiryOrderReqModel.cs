/*
 * Searches orders by market, instrument, order group, date range and status.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class EnquiryOrderReqModel : AbsReqModel
    {
        [JsonProperty("marketID")]
        public string MarketID { get; set; }
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }
        [JsonProperty("orderGroupID")]
        public string OrderGroupID { get; set; }
        [JsonProperty("startDate")]
        public string StartDate { get; set; }
        [JsonProperty("endDate")]
        public string EndDate { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        public EnquiryOrderReqModel()
        {
            Name = ModelName.EnquiryOrderReqModel;
        }
        public override string ToString()
        {
            // All six keys are always present, so a null field still appears as an empty value
            // such as "status=". The dates are passed on exactly as the caller set them.
            return "marketID=" + MarketID + "&instrumentID=" + InstrumentID + "&orderGroupID=" + OrderGroupID +
                   "&startDate=" + StartDate + "&endDate=" + EndDate + "&status=" + Status;
        }
    }
}
