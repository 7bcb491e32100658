/*
 * Asks for a verification code to bind a mobile number or email. The query holds BindingType and
 * BindingValue, while UserID maps to "id" for JSON only and is not in the query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 获取绑定账户验证码接口模型
    /// </summary>
    public class ObtainBindingVerifyCodeReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// 绑定类型：mobile（手机号码），email（邮箱）
        /// </summary>
        [JsonProperty("type")]
        public string BindingType { get; set; }

        /// <summary>
        /// 手机号码或邮箱
        /// </summary>
        [JsonProperty("value")]
        public string BindingValue { get; set; }

        public ObtainBindingVerifyCodeReqModel()
        {
            Name = ModelName.ObtainBindingVerifyCodeReqModel;
        }

        public override string ToString()
        {
            // A null BindingValue still writes its key, e.g. BindingType "mobile" gives
            // "type=mobile&value=".
            return "type=" + BindingType + "&value=" + BindingValue;
        }
    }
}
