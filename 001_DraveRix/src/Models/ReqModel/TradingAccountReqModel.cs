/*
 * Queries trading account information for one category. ToString writes category, include_details
 * and the user id under the key "uuid", with keys matching the JsonProperty names; IncludeDetails
 * is a string passed through unchanged.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 查询交易账户信息模型
    /// </summary>
    public class TradingAccountReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户账户分类
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// 是否需要回传账户详细
        /// </summary>
        [JsonProperty("include_details")]
        public string IncludeDetails { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("uuid")]
        public string UserID { get; set; }

        public TradingAccountReqModel()
        {
            Name = ModelName.TradingAccountReqModel;
        }

        public override string ToString()
        {
            return "category=" + Category + "&include_details=" + IncludeDetails + "&uuid=" + UserID;
        }
    }
}
