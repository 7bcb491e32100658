using Newtonsoft.Json;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// One updated watchlist, in the shape of the request's data items: its name, title and
    /// comma-separated stock codes.
    /// </summary>
    public class FavoriteItemsStockModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("items")]
        public string FavoriteStockCodes { get; set; }
    }
}
