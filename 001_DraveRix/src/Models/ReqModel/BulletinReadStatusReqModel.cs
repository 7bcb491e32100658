/*
 * Sets the read status of one bulletin.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class BulletinReadStatusReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string BulletinID { get; set; }
        [JsonProperty("read")]
        public string Read { get; set; }
        public BulletinReadStatusReqModel()
        {
            Name = ModelName.BulletinReadStatusReqModel;
        }
        public override string ToString()
        {
            // Only the read flag goes into the query text. BulletinID travels only through JSON,
            // under the key "id".
            return "read=" + Read;
        }
    }
}
