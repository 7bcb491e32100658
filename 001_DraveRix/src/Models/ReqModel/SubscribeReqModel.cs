/*
 * Follows or unfollows a user. IsSubscribe records which, but the query text is the same either
 * way: only "follow_id=" with FollowID, leaving UserID, Type and IsSubscribe out of it.
 */
using Newtonsoft.Json;
using System;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 订阅和取消订阅 请求模型
    /// </summary>
    public class SubscribeReqModel : AbsReqModel
    {
        /// <summary>
        /// 当前用户ID
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// 被取消或订阅的用户ID
        /// </summary>
        [JsonProperty("follow_id")]
        public string FollowID { get; set; }

        /// <summary>
        /// 订阅类型
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// 是否为订阅
        /// </summary>
        public bool IsSubscribe { get; set; }

        public SubscribeReqModel()
        {
            Name = ModelName.SubscribeReqModel;
        }

        public override string ToString()
        {
            return "follow_id=" + FollowID;
        }
    }
}
