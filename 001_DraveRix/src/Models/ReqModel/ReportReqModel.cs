/*
 * Reports a node, comment or user: ToString writes the content type, its id, the chosen option
 * value and the extra text in that order, with keys matching the JsonProperty names.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 评论举报模型
    /// </summary>
    public class ReportReqModel : AbsReqModel
    {
        /// <summary>
        /// 被举报内容的类型，node（新闻、股票），comment（评论），user（用户）
        /// </summary>
        [JsonProperty("type")]
        public string ReportType { get; set; }

        /// <summary>
        /// 内容ID，nid（news ID），cid（comment ID)，uid（user ID)
        /// </summary>
        [JsonProperty("id")]
        public string ContentId { get; set; }

        /// <summary>
        /// 选择的反击垃圾邮件速度，这接收问卷回答的选项ID。
        /// </summary>
        [JsonProperty("spam_value")]
        public string SpamValue { get; set; }

        /// <summary>
        /// 额外描述，选项有none，比如当sparm_value=0时，sparm_text="none"。
        /// 否则是other（sparm_text要求输入非空白文字）
        /// </summary>
        [JsonProperty("spam_text")]
        public string SpamText { get; set; }

        public ReportReqModel()
        {
            Name = ModelName.ReportReqModel;
        }

        public override string ToString()
        {
            // SpamText is sent as given with no check against SpamValue, e.g. SpamValue "0" and
            // SpamText "none" give "...&spam_value=0&spam_text=none".
            return "type=" + ReportType + "&id=" + ContentId + "&spam_value=" + SpamValue + "&spam_text=" + SpamText;
        }
    }
}
