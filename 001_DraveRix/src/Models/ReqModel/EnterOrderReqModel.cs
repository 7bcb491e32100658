using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 发送订单模型
    /// </summary>
    public class EnterOrderReqModel : AbsReqModel
    {
        /// <summary>
        /// 买卖方向，1 <买入>，2 <卖出>
        /// </summary>
        [JsonProperty("BS")]
        public string BS { get; set; }

        /// <summary>
        /// 交易标的的标识符
        /// </summary>
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }

        /// <summary>
        /// 委托价格
        /// </summary>
        [JsonProperty("price")]
        public string Price { get; set; }

        /// <summary>
        /// 委托数量
        /// </summary>
        [JsonProperty("qty")]
        public string Qty { get; set; }

        /// <summary>
        /// Y <零股> ，N <非零股>
        /// </summary>
        [JsonProperty("isOddLot")]
        public string IsOddLot { get; set; }

        /// <summary>
        /// 交易类型，1 <限价> ，2 <市价>，4 <竞价>
        /// </summary>
        [JsonProperty("orderType")]
        public string OrderType { get; set; }

        public EnterOrderReqModel()
        {
            Name = ModelName.EnterOrderReqModel;
        }

        /// <summary>
        /// Builds the query string in a fixed field order, with each value sent exactly as set. For
        /// example, a limit buy gives
        /// BS=1&amp;instrumentID=X&amp;price=P&amp;qty=Q&amp;isOddLot=N&amp;orderType=1. Any
        /// property left null becomes an empty value, such as qty=.
        /// </summary>
        public override string ToString()
        {
            return "BS=" + BS + "&instrumentID=" + InstrumentID + "&price=" + Price + "&qty=" + Qty + "&isOddLot=" + IsOddLot + "&orderType=" + OrderType;
        }
    }
}
