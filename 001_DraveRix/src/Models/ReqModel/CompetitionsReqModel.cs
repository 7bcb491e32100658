/*
 * Lists competitions. ToString sends the base class's consumer ID and secret as query text, while
 * LoginID goes only into JSON.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class CompetitionsReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string LoginID { get; set; }
        public CompetitionsReqModel()
        {
            Name = ModelName.CompetitionsReqModel;
        }
        public override string ToString()
        {
            return "consumer_id=" + ConsumerID +
                "&consumer_secret=" + ConsumerSecret;
        }
    }
}
