/*
 * Switches the active broker account. The only parameter is InternalID, sent as "id", so a null
 * InternalID yields "id=" alone.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 切换券商账户接口模型
    /// </summary>
    public class TradingAccountSwitchReqModel : AbsReqModel
    {
        /// <summary>
        /// 需要切换的账户内部ID
        /// </summary>
        [JsonProperty("id")]
        public string InternalID { get; set; }

        public TradingAccountSwitchReqModel()
        {
            Name = ModelName.TradingAccountSwitchReqModel;
        }

        public override string ToString()
        {
            return "id=" + InternalID;
        }
    }
}
