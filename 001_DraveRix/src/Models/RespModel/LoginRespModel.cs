/*
 * Response to a login. It holds the session ID and name, a token, and nested objects for
 * verification state, the default sub-trading account, a bulletin and the default broker, each
 * mapped from its JSON key.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class LoginRespModel : AbsRespModel
    {
        [JsonProperty("sessid")]
        public string SessionID { get; set; }
        [JsonProperty("session_name")]
        public string SessionName { get; set; }
        [JsonProperty("token")]
        public string Token { get; set; }
        /// <summary>
        /// VerifyInfoMode holds its two flags as strings, not booleans.
        /// </summary>
        [JsonProperty("ver_info")]
        public VerifyInfoMode VerifyInfo { get; set; }
        [JsonProperty("default_sub_trading_acc")]
        public SubTradingAccMode SubTradingAcc { get; set; }
        [JsonProperty("bulletin")]
        public BulletinInfoMode BulletinInfo { get; set; }
        [JsonProperty("default_broker")]
        public BrokerInfoMode BrokerInfo { get; set; }
        public LoginRespModel()
        {
            Name = ModelName.LoginRespModel;
        }
    }
}
