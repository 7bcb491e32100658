/*
 * Names a favorites list. ToString yields "name=" plus the name, so a null name gives "name=".
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class BookMarkReqModel : AbsReqModel
    {
        [JsonProperty("name")]
        public string FavoriteName { get; set; }
        public BookMarkReqModel()
        {
            Name = ModelName.BookMarkReqModel;
        }
        public override string ToString()
        {
            return "name=" + FavoriteName;
        }
    }
}
