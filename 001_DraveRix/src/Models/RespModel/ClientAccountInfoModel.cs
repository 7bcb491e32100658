/*
 * Paged client data: total and limit as strings, the raw "data" value as an untyped object, and a
 * typed list with no JSON key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class ClientAccountInfoModel
    {
        [JsonProperty("total")]
        public String Total;

        [JsonProperty("limit")]
        public String Limit;

        [JsonProperty("data")]
        public object Data;

        public List<ClientAccountDataModel> ClientAccountInfoList { get; set; }
    }
}
