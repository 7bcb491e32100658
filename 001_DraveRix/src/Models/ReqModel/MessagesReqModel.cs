/*
 * Pages through messages of one Type; the query adds sub_id only for the two instruction types,
 * and LoginID never goes into it.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Enums.String;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 朋友圈Widget数据模型
    /// </summary>
    public class MessagesReqModel : AbsReqModel
    {
        /// <summary>
        /// "用户ID"
        /// </summary>
        [JsonProperty("id")]
        public string LoginID { get; set; }

        /// <summary>
        /// self=个人推送，system=系统新闻，exchange=合作交易所新闻（对应HOME页面）
        ///　TRADING_BS_INSTRUCTIONS：我的提醒
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }
        /// <summary>
        /// 当前页
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }
        /// <summary>
        /// 每页取数量
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        [JsonProperty("sub_id")]
        public string SubID { get; set; }

        public MessagesReqModel()
        {
            Name = ModelName.MessagesReqModel;
        }

        public override string ToString()
        {
            // Type is compared with the string values of TRADING_BS_INSTRUCTIONS and
            // FILLED_INSTRUCTIONS using case-sensitive Equals; a null Type matches neither and
            // falls through to the short form.
            if (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS.GetStringValue().Equals(Type)
                || ReqOrRespArgType.FILLED_INSTRUCTIONS.GetStringValue().Equals(Type))
            {
                return "type=" + Type + "&page=" + Page + "&size=" + Size + "&sub_id=" + SubID;
            }
            // Example: Type "system", Page 0 and Size 10 give "type=system&page=0&size=10", and
            // SubID is dropped even if set.
            return "type=" + Type + "&page=" + Page + "&size=" + Size;
        }
    }
}
