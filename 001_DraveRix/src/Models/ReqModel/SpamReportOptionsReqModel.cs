/*
 * Fetches the options offered when reporting spam; the query carries nothing but the language
 * value from LanguageCode.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 评论举报选项模型
    /// </summary>
    public class SpamReportOptionsReqModel : AbsReqModel
    {
        public SpamReportOptionsReqModel()
        {
            Name = ModelName.SpamReportOptionsReqModel;
        }

        public override string ToString()
        {
            return "language=" + LanguageCode;
        }
    }
}
