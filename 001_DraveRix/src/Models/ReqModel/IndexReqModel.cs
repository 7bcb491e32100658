/*
 * Builds an index quote query. Setting MarketID stores the value and copies its Name into the
 * private mvMarketCode, which is what both JSON (as "marketID") and ToString use.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 指数的报价参数模型
    /// </summary>
    public class IndexReqModel : AbsReqModel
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
                // Until MarketID is assigned, mvMarketCode stays null and ToString writes
                // "marketID=" with no value.
                mvMarketCode = mvMarketID.Name;
            }
        }

        /// <summary>
        /// 指数ID
        /// </summary>
        [JsonProperty("indexID")]
        public string IndexID { get; set; }

        /// <summary>
        /// 字符串凭证
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        public IndexReqModel()
        {
            Name = ModelName.IndexReqModel;
        }

        public override string ToString()
        {
            // The text opens with "&multi=1", a fixed flag that is not taken from any property.
            return "&multi=1&marketID=" + mvMarketCode + "&language=" + Language.Name + "&indexID="
                    + IndexID + "&token=" + Token;
        }
    }
}
