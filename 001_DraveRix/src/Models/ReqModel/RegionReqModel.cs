/*
 * Asks for country and region codes; the only parameter is the language, taken from LanguageCode
 * when ToString runs.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 国家地区代码模型
    /// </summary>
    public class RegionReqModel : AbsReqModel
    {
        public RegionReqModel()
        {
            Name = ModelName.RegionReqModel;
        }

        public override string ToString()
        {
            return "language=" + LanguageCode;
        }
    }
}
