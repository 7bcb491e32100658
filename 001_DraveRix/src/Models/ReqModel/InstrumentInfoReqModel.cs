/*
 * Requests basic instrument information. The MarketID setter keeps mvMarketCode equal to the
 * market's Name, and that code is the only thing ToString sends. StockCode is carried under
 * "stock_id" for serialization but is absent from the query text.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 证券基本信息模型
    /// </summary>
    public class InstrumentInfoReqModel : AbsReqModel
    {
        /// <summary>
        /// 市场标识符
        /// </summary>
        [JsonProperty("marketID")]
        private string mvMarketCode;

        private MarketID mvMarketID;

        /// <summary>
        /// 交易标的股票代码。该请求同多个股票代码。脚本多个之间以“,”分隔。支持SGX或HK的市场代码的股票代码
        /// </summary>
        [JsonProperty("stock_id")]
        public string StockCode { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        public MarketID MarketID
        {
            get { return mvMarketID; }
            set
            {
                mvMarketID = value;
                // mvMarketCode is written only here, so once MarketID is set the two stay in step.
                mvMarketCode = mvMarketID.Name;
            }
        }

        public InstrumentInfoReqModel()
        {
            Name = ModelName.InstrumentInfoReqModel;
        }

        public override string ToString()
        {
            return "marketID=" + mvMarketCode;
        }
    }
}
