using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a verification code request; the token is sent back with the typed code.
    /// </summary>
    public class ObtainBindingVerifyCodeRespModel : AbsRespModel
    {
        [JsonProperty("token")]
        public string VerifyToken { get; set; }

        public ObtainBindingVerifyCodeRespModel()
        {
            Name = ModelName.ObtainBindingVerifyCodeRespModel;
        }
    }
}
