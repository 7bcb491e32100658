/*
 * Lists the users someone follows; it sets only UserID and Name, and ToString is inherited.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 用户所关注的列表
    /// </summary>
    public class UserFollowsReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string UserID { get; set; }

        public UserFollowsReqModel()
        {
            Name = ModelName.UserFollowsReqModel;
        }
    }
}
