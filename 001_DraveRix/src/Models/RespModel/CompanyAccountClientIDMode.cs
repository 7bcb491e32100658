/*
 * Holds a single client ID read from the "client_id" key.
 */
using System;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class CompanyAccountClientIDMode
    {
        [JsonProperty("client_id")]
        public String ClientID { get; set; }
    }
}
