/*
 * Subscribes to a portfolio by account category. Only Category appears in the query text; UserID,
 * which has no JsonProperty attribute, is held on the object without being sent there.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 订阅 CREDIT CARD PORTFOLIO 模型
    /// </summary>
    public class PortfolioSubscriptionReqModel : AbsReqModel
    {
        /// <summary>
        /// 交易用户ID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 交易账户类别
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }

        public PortfolioSubscriptionReqModel()
        {
            Name = ModelName.PortfolioSubscriptionReqModel;
        }

        public override string ToString()
        {
            return "category=" + Category;
        }
    }
}
