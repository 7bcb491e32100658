/*
 * Email and SMS verification flags, held as strings, so callers compare text rather than booleans.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class VerifyInfoMode
    {
        [JsonProperty("email_verified")]
        public string IsEmailVerified { get; set; }
        [JsonProperty("sms_verified")]
        public string IsSmsVerified { get; set; }
    }
}
