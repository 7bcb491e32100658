/*
 * Carries one token for account binding. ToString sends "token=" followed by the value, appended
 * unchanged.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class BindingAccountReqModel : AbsReqModel
    {
        [JsonProperty("token")]
        public string token { get; set; }
        public BindingAccountReqModel()
        {
            Name = ModelName.BindingAccountReqModel;
        }
        public override string ToString()
        {
            return "token=" + token;
        }
    }
}
