using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Instrument part of the search reply. Data is raw JSON that the service turns into
    /// InstrumentInfoList.
    /// </summary>
    public class InstrumentInfoModel
    {
        [JsonProperty("data")]
        public object data;

        public List<InstrumentDataModel> InstrumentInfoList { get; set; }
    }
}
