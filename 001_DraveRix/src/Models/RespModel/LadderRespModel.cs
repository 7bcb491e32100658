using System.Collections.Generic;
using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// A page of the competition ladder. LadderList is filled from Row by the service; Duration
    /// and CurrentOrder come from the request.
    /// </summary>
    public class LadderRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        public List<UserLadderModel> LadderList { get; set; }

        /// <summary>
        /// Time of the ranking, epoch milliseconds.
        /// </summary>
        [JsonProperty("last_time")]
        public string LastTime { get; set; }

        public ReqOrRespArgType Duration { get; set; }

        public ReqOrRespArgType CurrentOrder { get; set; }

        public LadderRespModel()
        {
            Name = ModelName.LadderRespModel;
        }
    }
}
