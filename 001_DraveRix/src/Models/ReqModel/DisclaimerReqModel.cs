/*
 * Fetches disclaimer content for a language.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class DisclaimerReqModel : AbsReqModel
    {
        public string ServiceActionName { get; set; }
        public DisclaimerReqModel()
        {
            Name = ModelName.DisclaimerReqModel;
        }
        public override string ToString()
        {
            // Language must be set before this call. A null Language throws here, because the null
            // fallback exists only in the base setter.
            return "language=" + Language.Code;
        }
    }
}
