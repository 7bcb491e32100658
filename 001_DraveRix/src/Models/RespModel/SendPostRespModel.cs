using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Send post resp model.
    /// </summary>
    public class SendPostRespModel : AbsRespModel
    {
        /// <summary>
        /// Of Post NodeId.
        /// </summary>
        [JsonProperty("nid")]
        public string NodeId { get; set; }

        /// <summary>
        /// Init Send Post RespModel.
        /// </summary>
        public SendPostRespModel()
        {
            // Tags the reply; the new post's id arrives under the JSON key "nid".
            Name = ModelName.SendPostRespModel;
        }
    }
}
