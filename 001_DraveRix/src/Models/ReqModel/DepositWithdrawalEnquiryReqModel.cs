/*
 * Queries deposit or withdrawal records for a client. ToString yields the id and type keys in that
 * order, and null values render as empty.
 */
using Newtonsoft.Json;


namespace DraveRix.Models.ReqModel
{
    public class DepositWithdrawalEnquiryReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string ClientID { get; set; }
        [JsonProperty("type")]
        public string DepositWithdrawalType { get; set; }
        public DepositWithdrawalEnquiryReqModel()
        {
            Name = ModelName.DepositWithdrawalEnquiryReqModel;
        }
        public override string ToString()
        {
            return "id=" + ClientID + "&type=" + DepositWithdrawalType;
        }
    }
}
