using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 回复模型
    /// </summary>
    public class ReplyForCommentReqModel : AbsReqModel
    {
        /// <summary>
        /// 上层评论的ID
        /// </summary>
        [JsonProperty("cid")]
        public string Cid { get; set; }

        /// <summary>
        /// 标题，非必须
        /// </summary>
        [JsonProperty("title")]
        public string CommentTitle { get; set; }

        /// <summary>
        ///  正文
        /// </summary>
        [JsonProperty("body")]
        public string CommentBody { get; set; }

        public ReplyForCommentReqModel()
        {
            Name = ModelName.ReplyForCommentReqModel;
        }

        public override string ToString()
        {
            // Only title and body are sent; Cid is not part of the query. A null title becomes an
            // empty value. The body is escaped, so an "&" in the text stays in it.
            return "title=" + CommentTitle + "&body=" + Utils.Utility.UrlEncode(CommentBody);
        }
    }
}
