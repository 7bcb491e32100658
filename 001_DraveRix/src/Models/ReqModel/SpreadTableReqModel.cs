/*
 * Requests a price spread table by its code. ToString sends only "spreadTableCode=" with
 * SpreadTableCode; ClientID is mapped to "client_id" for JSON but left out of the query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 更新价格阶梯表请求模型
    /// </summary>
    public class SpreadTableReqModel : AbsReqModel
    {
        /// <summary>
        /// 经纪商的个人账户/ID
        /// </summary>
        [JsonProperty("client_id")]
        public string ClientID { get; set; }

        /// <summary>
        /// 价格阶梯表的唯一标识码
        /// </summary>
        [JsonProperty("spreadTableCode")]
        public string SpreadTableCode { get; set; }

        public SpreadTableReqModel()
        {
            Name = ModelName.SpreadTableReqModel;
        }

        public override string ToString()
        {
            return "spreadTableCode=" + SpreadTableCode;
        }
    }
}
