using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// UserFansModel.
    /// </summary>
    public class UserFanModel
    {
        /// <summary>
        /// Of UserInfo.
        /// </summary>
        /// <value>The user I.</value>
        [JsonProperty("id")]
        public string UserID { get; set; }

        /// <summary>
        /// Of UserInfo.
        /// </summary>
        /// <value>The name of the nick.</value>
        [JsonProperty("nick")]
        public string NickName { get; set; }

        /// <summary>
        /// Of UserInfo.
        /// </summary>
        /// <value>The desc.</value>
        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// Of UserInfo.
        /// </summary>
        /// <value>The avatar.</value>
        [JsonProperty("avatar")]
        public string Avatar { get; set; }
    }
}
