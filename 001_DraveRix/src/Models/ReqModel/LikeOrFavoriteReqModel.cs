/*
 * Toggles a like, report or favorite on a comment. ToString sends only the comment id and the
 * switch; LikeOrFavoriteName is not part of the query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    public class LikeOrFavoriteReqModel : AbsReqModel
    {
        /// <summary>
        /// like：点赞，report：报告，favorite：收藏
        /// </summary>
        [JsonProperty("name")]
        public string LikeOrFavoriteName { get; set; }

        /// <summary>
        /// 点赞时的评论ID
        /// </summary>
        [JsonProperty("id")]
        public string CommentID { get; set; }

        /// <summary>
        /// true 设置点赞/收藏/报告，false 取消点赞/收藏/报告
        /// </summary>
        [JsonProperty("switch")]
        public bool Switch { get; set; }

        public LikeOrFavoriteReqModel()
        {
            Name = ModelName.LikeOrFavoriteReqModel;
        }

        public override string ToString()
        {
            // The bool is mapped to "Y" or "N", e.g. Switch true with CommentID "42" gives
            // "id=42&switch=Y".
            return "id=" + CommentID + "&switch=" + (Switch ? "Y" : "N");
        }
    }
}
