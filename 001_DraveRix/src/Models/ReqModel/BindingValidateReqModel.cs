/*
 * Carries a verification code and a token for validating a binding.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class BindingValidateReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string UserID { get; set; }
        [JsonProperty("vc")]
        public string VerifyCode { get; set; }
        [JsonProperty("token")]
        public string VerifyToken { get; set; }
        public BindingValidateReqModel()
        {
            Name = ModelName.BindingValidateReqModel;
        }
        public override string ToString()
        {
            // Only vc and token go into the query text. UserID is sent only through JSON, under
            // the key "id".
            return "vc=" + VerifyCode + "&token=" + VerifyToken;
        }
    }
}
