/*
 * Describes a feed query with filters, a time window and a page size. ToString emits the filters,
 * the before and after bounds and the size. LoginID and CommunityTabName stay on the object and
 * are not part of the query.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Enums.String;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 朋友圈数据模型
    /// </summary>
    public class FriendFeedReqModel : AbsReqModel
    {
        /// <summary>
        /// "用户ID"
        /// </summary>
        [JsonProperty("id")]
        public string LoginID { get; set; }

        /// <summary>
        /// include=库存或关注者， my=我的关注，
        /// </summary>
        [JsonProperty("user_object")]
        public string UserObject { get; set; }

        /// <summary>
        /// include=请求库存或关注者| exclude=不请求库存或关注者
        /// </summary>
        [JsonProperty("include_user_id")]
        public string IncludeUserID { get; set; }

        /// <summary>
        /// include=系统库存，market=市场信息/exchange=合作交易所
        /// </summary>
        [JsonProperty("include_feeds")]
        public string IncludeFeeds { get; set; }

        /// <summary>
        /// 获取早于给定时间戳
        /// </summary>
        [JsonProperty("before")]
        public string BeforeTime { get; set; }

        /// <summary>
        /// 获取晚于给定时间戳
        /// </summary>
        [JsonProperty("after")]
        public string AfterTime { get; set; }

        /// <summary>
        /// 1至100间的正整数，0或缺省将使用缺省值10
        /// </summary>
        [JsonProperty("size")]
        public int Size { get; set; }

        /// <summary>
        /// 社区页签的名称
        /// </summary>
        public string CommunityTabName;

        public FriendFeedReqModel()
        {
            Name = ModelName.FriendFeedReqModel;
        }

        public override string ToString()
        {
            // Empty time bounds still appear as "before=&after=", and Size, an int, is written
            // even when unset, as "size=0". Example: UserObject "my", Size 20 and everything else
            // null gives "user_object=my&include_user_id=&include_feeds=&before=&after=&size=20".
            return "user_object=" + UserObject + "&include_user_id=" + IncludeUserID + "&include_feeds=" + IncludeFeeds +
                    "&before=" + BeforeTime + "&after=" + AfterTime + "&size=" + Size;
        }
    }
}
