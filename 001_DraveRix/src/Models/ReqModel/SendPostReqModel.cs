/*
 * Publishes a post of a given ContentType with a body and a title.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;
using DraveRix.Enums.String;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 发送信息模型
    /// </summary>
    public class SendPostReqModel : AbsReqModel
    {
        /// <summary>
        /// 短文信息：PERSONAL_POST
        /// </summary>
        [JsonProperty("type")]
        public string ContentType { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        [JsonProperty("body")]
        public string ContentBody { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [JsonProperty("title")]
        public string ContentTitle { get; set; }

        public SendPostReqModel()
        {
            Name = ModelName.SendPostReqModel;
        }

        public override string ToString()
        {
            // Only the body passes through Utils.Utility.UrlEncode; type and title are
            // concatenated as given, so the title goes out exactly as stored, and it comes last in
            // the text.
            return "type=" + ContentType + "&body=" + Utils.Utility.UrlEncode(ContentBody) + "&title=" + ContentTitle;
        }
    }
}
