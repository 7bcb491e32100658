/*
 * Resets a password with a verification code. ToString writes the code, the new password and its
 * confirmation in that order. The model does not compare the two passwords, and a null value
 * leaves its key empty, as in "code=&new_password=...".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 重置密码模型
    /// </summary>
    public class ResetPasswordReqModel : AbsReqModel
    {
        /// <summary>
        /// 验证码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 新代码
        /// </summary>
        [JsonProperty("new_password")]
        public string NewPassword { get; set; }

        /// <summary>
        /// 确认密码
        /// </summary>
        [JsonProperty("confirm_password")]
        public string ConfirmPassword { get; set; }

        public ResetPasswordReqModel()
        {
            Name = ModelName.ResetPasswordReqModel;
        }

        public override string ToString()
        {
            return "code=" + Code + "&new_password=" + NewPassword + "&confirm_password=" + ConfirmPassword;
        }
    }
}
