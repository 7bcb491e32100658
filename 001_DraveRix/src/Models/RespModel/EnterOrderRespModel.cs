using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Order entry reply, read from "enterOrderResp". FeesList is filled from FeesObject by the
    /// service.
    /// </summary>
    public class EnterOrderRespModel : OrderRespModel
    {
        [JsonProperty("feesList")]
        public object FeesObject { get; set; }

        public List<FeesModel> FeesList { get; set; }

        public EnterOrderRespModel()
        {
            Name = ModelName.EnterOrderRespModel;
        }
    }
}
