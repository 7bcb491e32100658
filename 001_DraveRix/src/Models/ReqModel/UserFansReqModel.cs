/*
 * Pages through a user's fan list. UserID maps to "id" for JSON, while ToString sends only page
 * and size; both are ints, so an unset model gives "page=0&size=0".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 用户粉丝列表
    /// </summary>
    public class UserFansReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string UserID { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("size")]
        public int Size { get; set; }

        public UserFansReqModel()
        {
            Name = ModelName.UserFansReqModel;
        }

        public override string ToString()
        {
            return "page=" + Page + "&size=" + Size;
        }
    }
}
