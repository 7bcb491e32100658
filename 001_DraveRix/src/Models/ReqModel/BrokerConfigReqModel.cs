/*
 * Requests one broker's configuration by ID. ToString yields "broker_id=" followed by the ID,
 * appended unchanged.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class BrokerConfigReqModel : AbsReqModel
    {
        [JsonProperty("broker_id")]
        public string BrokerID { get; set; }
        public BrokerConfigReqModel()
        {
            Name = ModelName.BrokerConfigReqModel;
        }
        public override string ToString()
        {
            return "broker_id=" + BrokerID;
        }
    }
}
