using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a like or favourite toggle: the item's new like count.
    /// </summary>
    public class LikeOrFavoriteRespModel : AbsRespModel
    {
        [JsonProperty("count")]
        public string LikeCount { get; set; }

        /// <summary>
        /// The flag that was toggled, set by the service from the request.
        /// </summary>
        public ReqOrRespArgType LikeOrFavoriteType { get; set; }

        public LikeOrFavoriteRespModel()
        {
            Name = ModelName.LikeOrFavoriteRespModel;
        }
    }
}
