/*
 * Builds the query that asks for a password-reset code: the email plus a language value read from
 * LanguageCode when ToString runs. A null Email gives "email=&language=…".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 忘记密码发出验证码请求模型
    /// </summary>
    public class ForgetPasswordReqModel : AbsReqModel
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }

        public ForgetPasswordReqModel()
        {
            Name = ModelName.ForgetPasswordReqModel;
        }

        public override string ToString()
        {
            return "email=" + Email + "&language=" + LanguageCode;
        }
    }
}
