using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// The release file read by the Android version check: one version entry per platform.
    /// </summary>
    public class ProductionRespModel
    {
        [JsonProperty("productions")]
        public List<VersionModel> Productions { get; set; }
    }
}
