/*
 * Message list response. The raw "rows" value lands untyped in Row and "count" arrives as a
 * string; CurrentType and MessagesList carry no JSON attribute.
 */
using DraveRix.Common;
using System.Collections.Generic;
using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    public class CommentLikeMessagesRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        public ReqOrRespArgType CurrentType{get;set;}

        [JsonProperty("count")]
        public string Count { get; set; }

        public List<CommentLikeMessagesModel> MessagesList { get; set; }

        public CommentLikeMessagesRespModel()
        {
            Name = ModelName.CommentLikeMessagesRespModel;
        }
    }
}
