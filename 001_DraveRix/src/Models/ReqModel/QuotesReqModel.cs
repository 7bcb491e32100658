/*
 * Requests quotes, possibly several, for one market. The MarketID setter keeps mvMarketCode in
 * step with the market's Name for both JSON and the query text.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 报价参数模型
    /// </summary>
    public class QuotesReqModel : AbsReqModel
    {
        /// <summary>
        /// 市场标识符
        /// </summary>
        [JsonProperty("marketID")]
        private string mvMarketCode;

        private MarketID mvMarketID;

        public MarketID MarketID
        {
            get { return mvMarketID; }
            set
            {
                mvMarketID = value;
                mvMarketCode = mvMarketID.Name;
            }
        }
        /// <summary>
        /// 交易标的的标识符
        /// </summary>
        [JsonProperty("instrumentID")]
        public string InstrumentID { get; set; }

        /// <summary>
        /// 是否需回传多个报价（1/0）
        /// </summary>
        [JsonProperty("multi")]
        public string Multi { get; set; }

        /// <summary>
        /// 字符串凭证
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        public QuotesReqModel()
        {
            Name = ModelName.QuotesReqModel;
        }

        public override string ToString()
        {
            // ToString always writes "multi=1" as a literal. The Multi property is serialized
            // under "multi", but its value is not read here, so setting Multi to "0" does not
            // change the query text.
            return "&multi=1&marketID=" + mvMarketCode + "&language=" + Language.Name + "&instrumentID="
                    + InstrumentID + "&token=" + Token;
        }
    }
}
