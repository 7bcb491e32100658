/*
 * Switches the user's language: the query pairs UserID as "id" with the language value
 * LanguageCode holds at the moment ToString runs.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 切换语言。
    /// </summary>
    public class LanguageReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        [JsonProperty("id")]
        public string UserID { get; set; }

        public LanguageReqModel()
        {
            Name = ModelName.LanguageReqModel;
        }

        public override string ToString()
        {
            return "id=" + UserID + "&language=" + LanguageCode;
        }
    }
}
