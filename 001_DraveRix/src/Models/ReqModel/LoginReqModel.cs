/*
 * Login request: JsonProperty sets the serialized field names, and ToString renders the same
 * fields plus the inherited language and consumer values as an unescaped query string, with null
 * values written as empty text.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
	public class LoginReqModel : AbsReqModel
	{
		[JsonProperty("username")]
		public string Username { get; set; }

		[JsonProperty("userpwd")]
		public string Userpwd { get; set; }

		[JsonProperty("device")]
		public string Device { get; set; }

        [JsonProperty("deviceID")]
        public string DeviceID { get; set; }

        public LoginReqModel() {
			Name = ModelName.LoginReqModel;
		}

		override public string ToString() {
			return "username=" + Username + "&userpwd=" + Userpwd + "&device=" + Device + "&deviceID=" + DeviceID + "&language=" + LanguageCode + "&consumer_id=" + ConsumerID + "&consumer_secret=" + ConsumerSecret;
		}
	}
}
