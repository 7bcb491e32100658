/*
 * Requests a post's detail. CommentType picks the shape of the query, and ToString never reads Nid
 * or ViewsMode.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Enums.String;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 帖子详情模型
    /// </summary>
    public class PostDetailReqModel : AbsReqModel
    {
        /// <summary>
        /// 那种类型帖子详情，动态：MOMENTS， 买卖通知详情：TRADING_BS_INSTRUCTIONS， 观点帖子：COMMENTARY， 信托账户观点：CREDIT_CARD_COMMENTARY
        /// </summary>
        public ReqOrRespArgType CommentType { get; set; }

        /// <summary>
        /// 节点ID
        /// </summary>
        [JsonProperty("nid")]
        public string Nid { get; set; }

        /// <summary>
        /// 返回数据类型
        /// </summary>
        [JsonProperty("views_mode")]
        public string ViewsMode { get; set; }

        /// <summary>
        /// 如果值存在，则返回指定条数的最热点赞列表
        /// </summary>
        [JsonProperty("include_likes")]
        public string IncludeLikes { get; set; }

        /// <summary>
        /// 类型名
        /// </summary>
        [JsonProperty("type")]
        public string MessageType { get; set; }

        public PostDetailReqModel()
        {
            Name = ModelName.PostDetailReqModel;
        }

        public override string ToString()
        {
            // Only TRADING_BS_INSTRUCTIONS takes the short form of type plus language; every other
            // CommentType goes to the teaser form below.
            if (ReqOrRespArgType.TRADING_BS_INSTRUCTIONS == CommentType)
            {
                return "type=" + MessageType + "&language=" + ThemeUtils.GetCurrentLanguage().Code;
            }

            // views_mode is written as the literal "teaser" whatever ViewsMode holds, and a null
            // IncludeLikes leaves "include_likes=" empty. The language code is read from
            // ThemeUtils.GetCurrentLanguage() at call time.
            return "views_mode=teaser&language=" + ThemeUtils.GetCurrentLanguage().Code + "&include_likes=" + IncludeLikes;
        }
    }
}
