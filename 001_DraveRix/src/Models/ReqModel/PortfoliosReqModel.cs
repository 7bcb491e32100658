/*
 * Requests account portfolios for one market. The MarketID setter mirrors the market's Name into
 * mvMarketCode, and ToString combines that code, the current language code and SubID; UserID is
 * mapped to "id" for JSON but is not written to the query.
 */
using Newtonsoft.Json;
using DraveRix.Enums.Model;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 账户组合请求模型,该接口返回三个账户的组合，0-均三个账户，1-账户1，2-账户2，3-账户3
    /// </summary>
    public class PortfoliosReqModel : AbsReqModel
    {
        /// <summary>
        /// 市场标识符
        /// </summary>
        [JsonProperty("marketID")]
        private string mvMarketCode;

        private MarketID mvMarketID;

        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// 0-均三个账户，1-账户1，2-账户2，3-账户3
        /// </summary>
        [JsonProperty("sub_id")]
        public string SubID { get; set; }

        public MarketID MarketID
        {
            get { return mvMarketID; }
            set
            {
                mvMarketID = value;
                mvMarketCode = mvMarketID.Name;
            }
        }

        public PortfoliosReqModel()
        {
            Name = ModelName.PortfoliosReqModel;
        }

        public override string ToString()
        {
            // The language is looked up through ThemeUtils.GetCurrentLanguage() on every call, so
            // the text follows the language in effect when it is built, not when the model was
            // created.
            return "marketID=" + mvMarketCode + "&language=" + ThemeUtils.GetCurrentLanguage().Code + "&sub_id=" + SubID;
        }
    }
}
