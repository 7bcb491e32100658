/*
 * Queries a ranking board by period, page, size, order and competition; UserID is kept for
 * serialization under "id" but is not written into the query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 排行榜模型
    /// </summary>
    public class LadderReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// 区间，0（今日，1（7日内），30（30日，），31（当月）
        /// </summary>
        [JsonProperty("duration")]
        public string Duration { get; set; }

        /// <summary>
        /// 当前页，默认0
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }

        /// <summary>
        /// 每请求数据条数
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }

        /// <summary>
        /// 排行榜类型，默认利润排行榜
        /// </summary>
        [JsonProperty("order")]
        public string Order { get; set; }

        /// <summary>
        /// 比赛的ID
        /// </summary>
        [JsonProperty("event")]
        public string CompetitionID { get; set; }

        public LadderReqModel()
        {
            Name = ModelName.LadderReqModel;
        }

        public override string ToString()
        {
            // Page and Size are ints, so an unset model writes "page=0&size=0", and the
            // competition id goes out under the key "event". Example: Duration "1", Page 1, Size
            // 20, Order null and CompetitionID "5" give
            // "duration=1&page=1&size=20&order=&event=5".
            return "duration=" + Duration + "&page=" + Page + "&size=" + Size + "&order=" + Order + "&event=" + CompetitionID;
        }
    }
}
