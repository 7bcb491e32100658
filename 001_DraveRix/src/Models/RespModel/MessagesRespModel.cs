using System.Collections.Generic;
using Newtonsoft.Json;
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Trading instruction or filled messages of a sub-account. MessagesList is filled from Row by
    /// the service.
    /// </summary>
    public class MessagesRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        public List<MessagesModel> MessagesList { get; set; }

        /// <summary>
        /// The message type of the request, so the caller knows which tab this reply fills.
        /// </summary>
        public ReqOrRespArgType CurrentType { get; set; }

        public MessagesRespModel()
        {
            Name = ModelName.MessagesRespModel;
        }
    }
}
