/*
 * Builds a chart query for one instrument. The MarketID setter copies the market's Name into
 * mvMarketCode for JSON and ToString, and the start date is optional: it is appended only when
 * StartDay holds visible text.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 报价参数模型
    /// </summary>
    public class QuoteChartReqModel : AbsReqModel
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
        /// 时间周期
        /// </summary>
        [JsonProperty("period")]
        public string Period { get; set; }

        /// <summary>
        /// 开始日期，新加坡时间，格式为YYYYMMDD
        /// </summary>
        [JsonProperty("start")]
        public string StartDay { get; set; }

        public QuoteChartReqModel()
        {
            Name = ModelName.QuoteChartReqModel;
        }

        public override string ToString()
        {
            // A StartDay that is null, empty or all spaces adds nothing; any other value becomes
            // "&start=" plus the value and is placed last.
            var startDay = string.IsNullOrWhiteSpace(StartDay) ? "" : "&start=" + StartDay;
            // The text begins with "&", and Period is always written, so a null Period still
            // leaves "period=" with no value.
            return "&marketID=" + mvMarketCode + "&language=" + Language.Name + "&instrumentID="
                    + InstrumentID + "&token=" + Token + "&period=" + Period + startDay;
        }
    }
}
