/*
 * Response that adds a comment ID, read from "cid", to the base fields.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class CommentForPostRespModel : AbsRespModel
    {
        [JsonProperty("cid")]
        public string CommentID { get; set; }

        public CommentForPostRespModel()
        {
            Name = ModelName.CommentForPostRespModel;
        }
    }
}
