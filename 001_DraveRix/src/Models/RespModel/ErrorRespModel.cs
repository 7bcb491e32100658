using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// The error list of a warning (ST201) result, read by AbsService.ExtractBy.
    /// </summary>
    public class ErrorRespModel
    {
        [JsonProperty("errorList")]
        public List<ErrorModel> ErrorList { get; set; }

        /// <summary>
        /// One error of the list.
        /// </summary>
        public class ErrorModel
        {
            [JsonProperty("errorCode")]
            public string ErrorCode { get; set; }

            [JsonProperty("errorMsg")]
            public string ErrorMsg { get; set; }
        }
    }
}
