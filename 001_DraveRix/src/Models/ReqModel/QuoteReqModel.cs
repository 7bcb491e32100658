/*
 * Requests a quote for one instrument in one market. Setting MarketID also fills mvMarketCode from
 * its Name, which is what JSON and ToString use; ShowDetail is passed through as the "1" or "0"
 * string the field expects.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 单只股票报价模型
    /// </summary>
    public class QuoteReqModel : AbsReqModel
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
        /// 字符串凭证
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// 是否需要返回头档买卖价量表，1：是 ，0：否
        /// </summary>
        [JsonProperty("showDetail")]
        public string ShowDetail { get; set; }

        public QuoteReqModel()
        {
            Name = ModelName.QuoteReqModel;
        }

        public override string ToString()
        {
            // The text starts with "&"; if MarketID was never set, mvMarketCode is null and the
            // text begins "&marketID=&language=".
            return "&marketID=" + mvMarketCode + "&language=" + Language.Name + "&instrumentID="
                    + InstrumentID + "&token=" + Token + "&showDetail=" + ShowDetail;
        }
    }
}
