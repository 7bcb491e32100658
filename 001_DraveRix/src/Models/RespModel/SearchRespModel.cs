/*
 * Splits a search reply into its client account part and its instrument part, read from the
 * "client_account" and "instrument" keys.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class SearchRespModel : AbsRespModel
    {
        [JsonProperty("client_account")]
        public ClientAccountInfoModel ClientAccountInfo;

        [JsonProperty("instrument")]
        public InstrumentInfoModel InstrumentInfo;

        public SearchRespModel()
        {
            Name = ModelName.SearchRespModel;
        }
    }
}
