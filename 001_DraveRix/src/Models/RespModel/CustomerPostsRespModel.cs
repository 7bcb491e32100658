using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// A page of a user's posts. CustomerPostsList is filled from Row by the service.
    /// </summary>
    public class CustomerPostsRespModel : AbsRespModel
    {
        [JsonProperty("rows")]
        public object Row;

        public List<CustomerPostsModel> CustomerPostsList { get; set; }

        public CustomerPostsRespModel()
        {
            Name = ModelName.CustomerPostsRespModel;
        }
    }
}
