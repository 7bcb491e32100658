/*
 * Signs up for a promotion: ToString writes PromotionID as "id" and IsAgree as "agree", both
 * strings passed through unchanged, so a null IsAgree gives "agree=" with no value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 签到接口模型
    /// </summary>
    public class SignPromotionReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string PromotionID { get; set; }

        /// <summary>
        /// 是否同意网站相关规定要求
        /// </summary>
        [JsonProperty("agree")]
        public string IsAgree { get; set; }

        public SignPromotionReqModel()
        {
            Name = ModelName.SignPromotionReqModel;
        }

        public override string ToString()
        {
            return "id=" + PromotionID + "&agree=" + IsAgree;
        }
    }
}
