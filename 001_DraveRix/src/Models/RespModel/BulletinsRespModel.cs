/*
 * Bulletin list response. The raw "rows" value goes untyped into Row, and BulletinList has no JSON
 * key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    public class BulletinsRespModel : AbsRespModel
    {
        public List<BulletinInfoMode> BulletinList { get; set; }

        [JsonProperty("rows")]
        public object Row;

        public BulletinsRespModel()
        {
			Name = ModelName.BulletinsRespModel;
        }
    }
}
