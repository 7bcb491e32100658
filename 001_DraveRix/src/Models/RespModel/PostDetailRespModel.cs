using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One post. PostTime is epoch milliseconds; PostDLikesList is filled from PostDlikes by the
    /// service.
    /// </summary>
    public class PostDetailRespModel : AbsRespModel
    {
        [JsonProperty("nid")]
        public string PostId { get; set; }

        [JsonProperty("created")]
        public string PostTime { get; set; }

        [JsonProperty("body")]
        public string PostBody { get; set; }

        /// <summary>
        /// One image URL, or empty.
        /// </summary>
        [JsonProperty("attaches")]
        public string PostAttaches { get; set; }

        [JsonProperty("dlikes")]
        public object PostDlikes;

        public List<PostDLikesModel> PostDLikesList { get; set; }

        public PostDetailRespModel()
        {
            Name = ModelName.PostDetailRespModel;
        }
    }
}
