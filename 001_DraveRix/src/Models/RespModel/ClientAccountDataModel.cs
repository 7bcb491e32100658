/*
 * One client account entry: the "id" key fills CustomerID, "nick_name" fills NickName and "avatar"
 * fills the avatar URI. ClientAccountInfoModel keeps a list of these.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class ClientAccountDataModel
    {
        /// <summary>
        /// 用戶ID
        /// </summary>
        [JsonProperty("id")]
        public string CustomerID { get; set; }
        /// <summary>
        /// 暱稱
        /// </summary>
        [JsonProperty("nick_name")]
        public string NickName { get; set; }
        /// <summary>
        /// 頭像URI
        /// </summary>
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
    }
}
