/*
 * Carries an email sign-up: username, password, its confirmation and an optional promotion code,
 * joined with ConsumerID and ConsumerSecret into one query string. The model does not compare
 * Userpwd with Confirm; both are sent as given.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 注册邮箱模型
    /// </summary>
    public class RegisterReqModel : AbsReqModel
    {
        /// <summary>
        /// 邮箱账号
        /// </summary>
        [JsonProperty("username")]
        public string Username { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        [JsonProperty("userpwd")]
        public string Userpwd { get; set; }

        /// <summary>
        /// 确认密码
        /// </summary>
        [JsonProperty("userpwd_confirm")]
        public string Confirm { get; set; }

        /// <summary>
        /// 推广码
        /// </summary>
        [JsonProperty("promotion")]
        public string Promotion { get; set; }

        public RegisterReqModel()
        {
            Name = ModelName.RegisterReqModel;
        }

        public override string ToString()
        {
            // A missing promotion code still appears as "promotion=", between the password fields
            // and the consumer pair.
            return "username=" + Username + "&userpwd=" + Userpwd + "&userpwd_confirm=" + Confirm
                    + "&promotion=" + Promotion + "&consumer_id=" + ConsumerID + "&consumer_secret=" + ConsumerSecret;
        }
    }
}
