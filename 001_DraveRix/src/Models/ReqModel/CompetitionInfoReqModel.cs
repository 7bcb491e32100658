/*
 * Looks up one competition. Its ID travels only through JSON as "id", because ToString returns an
 * empty string.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class CompetitionInfoReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string CompetitionID { get; set; }
        public CompetitionInfoReqModel()
        {
            Name = ModelName.CompetitionInfoReqModel;
        }
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
