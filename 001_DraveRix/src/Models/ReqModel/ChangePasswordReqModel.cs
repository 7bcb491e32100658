/*
 * Holds the fields for a password change and turns them into a form-style query string whose keys
 * match the JsonProperty names, so the model reads the same way as JSON or as query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 修改密码模型
    /// </summary>
    public class ChangePasswordReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// 旧密码
        /// </summary>
        [JsonProperty("original")]
        public string Original { get; set; }

        /// <summary>
        /// 新代码
        /// </summary>
        [JsonProperty("userpwd")]
        public string Userpwd { get; set; }

        /// <summary>
        /// 确认密码
        /// </summary>
        [JsonProperty("userpwd_confirm")]
        public string Confirm { get; set; }

        public ChangePasswordReqModel()
        {
            Name = ModelName.ChangePasswordReqModel;
        }

        public override string ToString()
        {
            // Values are joined as given with no escaping; a null property becomes an empty value,
            // e.g. a null Confirm ends the text with "userpwd_confirm=".
            return "id=" + UserID + "&original=" + Original + "&userpwd=" + Userpwd + "&userpwd_confirm=" + Confirm;
        }
    }
}
