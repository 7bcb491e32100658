/*
 * Keeps a trading account active. ToString returns an empty string, so this model contributes no
 * query parameters, and UserID is only mapped to "id" for JSON.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 交易账户保持活动接口模型
    /// </summary>
    public class RenewTradingStatusReqModel : AbsReqModel
    {
        /// <summary>
        /// 交易用户ID
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        public RenewTradingStatusReqModel()
        {
            Name = ModelName.RenewTradingStatusReqModel;
        }

        public override string ToString()
        {
            return "";
        }
    }
}
