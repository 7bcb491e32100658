/*
 * News query that uses public fields instead of properties; ToString writes every one of them,
 * plus a language value from Language.Name.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 获取市场信息模型
    /// </summary>
    public class NewsReqModel : AbsReqModel
    {
        [JsonProperty("token")]
        public string Token;

        [JsonProperty("newsID")]
        public string NewsID;

        /// <summary>
        /// 当前页数，0代表第一页，缺省值0
        /// </summary>
        [JsonProperty("page")]
        public int Page;

        [JsonProperty("category")]
        public string Category;

        /// <summary>
        /// 资讯关联的市场号
        /// </summary>
        [JsonProperty("marketID")]
        public string MarketID;

        /// <summary>
        /// 资讯关联的某只股票的ID
        /// </summary>
        [JsonProperty("instrumentID")]
        public string InstrumentID;

        public NewsReqModel()
        {
            Name = ModelName.NewsReqModel;
        }

        public override string ToString()
        {
            // The text starts with "&", and Page, an int, defaults to 0, so a fresh model yields
            // "&marketID=&instrumentID=&token=&newsID=&page=0&language=" followed by Language.Name
            // and "&category=".
            return "&marketID=" + MarketID + "&instrumentID=" + InstrumentID + "&token=" + Token + "&newsID=" + NewsID + "&page=" + Page
                    + "&language=" + Language.Name + "&category=" + Category;
        }
    }
}
