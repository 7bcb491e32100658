/*
 * Cancels one order group for a client. ToString yields "clientID=X&orderGroupID=Y" in that fixed
 * order, and a null value renders as empty.
 */
using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models.ReqModel
{
    public class CancelOrderReqModel : AbsReqModel
    {
        [JsonProperty("clientID")]
        public string ClientID { get; set; }
        [JsonProperty("orderGroupID")]
        public string OrderGroupID { get; set; }
        public CancelOrderReqModel()
        {
            Name = ModelName.CancelOrderReqModel;
        }
        public override string ToString()
        {
            return "clientID=" + ClientID + "&orderGroupID=" + OrderGroupID;
        }
    }
}
