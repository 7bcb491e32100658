/*
 * Posts a comment on a node, with the title and encoded body as query text.
 */
using Newtonsoft.Json;
using System;
using static DraveRix.Enums.String.ReqOrRespArgType;

namespace DraveRix.Models.ReqModel
{
    public class CommentForPostReqModel : AbsReqModel
    {
        [JsonProperty("nid")]
        public string Nid { get; set; }
        [JsonProperty("title")]
        public string CommentTitle { get; set; }
        [JsonProperty("body")]
        public string CommentBody { get; set; }
        /// <summary>
        /// A plain field, not a property, with no JSON key of its own. Its only role here is to
        /// choose the ToString branch.
        /// </summary>
        public DraveRix.Enums.String.ReqOrRespArgType CommentType;
        [JsonProperty("type")]
        public string MessageType { get; set; }

        public CommentForPostReqModel()
        {
            Name = ModelName.CommentForPostReqModel;
        }
        public override string ToString()
        {
            // Only TRADING_BS_INSTRUCTIONS appends the type key. Nid never enters the query text,
            // and the title is appended without encoding.
            if (TRADING_BS_INSTRUCTIONS == CommentType )
            {
                // The body is escaped, so an "&" in the text stays in it.
                return "title=" + CommentTitle + "&body=" + Utils.Utility.UrlEncode(CommentBody) + "&type=" + MessageType;
            }
            else {
                return "title=" + CommentTitle + "&body=" + Utils.Utility.UrlEncode(CommentBody);
            }
        }
    }
}
