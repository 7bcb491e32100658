using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Order resp model.
    /// </summary>
    public class OrderRespModel : AbsRespModel
    {
        // Is success.
        [JsonProperty("isSuccess")]
        public string mvSuccess;

        /// <summary>
        /// Gets a value indicating whether this <see cref="T:DraveRix.Models.RespModel.OrderRespModel"/> order is success.
        /// </summary>
        /// <value><c>true</c> if order is success; otherwise, <c>false</c>.</value>
        public bool OrderIsSuccess => "Y".Equals(mvSuccess);

        /// <summary>
        /// The error fields are read when OrderIsSuccess is false; success means only an exact "Y"
        /// in isSuccess.
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }

        [JsonProperty("messageID")]
        public string MessageID { get; set; }

        [JsonProperty("holdAmount")]
        public string HoldAmount { get; set; }

        /// <summary>
        /// "reasonsList" is kept as an untyped object; ReasonsList below has no JsonProperty and is
        /// filled by code outside this class.
        /// </summary>
        [JsonProperty("reasonsList")]
        public object ReasonsObject { get; set; }

        // Reasons Lsit.
        public List<ReasonsModel> ReasonsList { get; set; }
    }
}
