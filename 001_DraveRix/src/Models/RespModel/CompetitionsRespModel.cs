using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Competition list reply. CompetitionsList is filled from Row by the service.
    /// </summary>
    public class CompetitionsRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        public List<CompetitionsModel> CompetitionsList { get; set; }

        public CompetitionsRespModel()
        {
            Name = ModelName.CompetitionsRespModel;
        }
    }
}
