/*
 * Request for one page of comments. ToString builds the query text from page and size.
 */
using Newtonsoft.Json;
using static DraveRix.Enums.String.ReqOrRespArgType;

namespace DraveRix.Models.ReqModel
{
    public class AllCommentReqModel : AbsReqModel
    {
        [JsonProperty("nid")]
        public string Nid { get; set; }
        [JsonProperty("page")]
        public int CommentPage { get; set; }
        [JsonProperty("size")]
        public int CommentSize { get; set; }
        public DraveRix.Enums.String.ReqOrRespArgType CommentType { get; set; }
        [JsonProperty("type")]
        public string MessageType { get; set; }

        public AllCommentReqModel()
        {
            Name = ModelName.AllCommentReqModel;
        }
        public override string ToString()
        {
            // Only TRADING_BS_INSTRUCTIONS adds the type key. Any other CommentType with page 2
            // and size 20 gives "page=2&size=20". Nid is serialized as "nid" but never appears in
            // this text.
            if (TRADING_BS_INSTRUCTIONS == CommentType)
            {
                return "type=" + MessageType + "&page=" + CommentPage + "&size=" + CommentSize;
            }
            else {
                return "page=" + CommentPage + "&size=" + CommentSize;
            }
        }
    }
}
