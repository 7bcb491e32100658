using Newtonsoft.Json;
using System.Collections.Generic;
using DraveRix.Enums.String;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// News reply of the quote server: a list of news under "List", or one news item's detail at
    /// the top level.
    /// </summary>
    public class NewsRespModel : AbsRespModel
    {
        /// <summary>
        /// Raw "List" value; the service turns it into NewsList.
        /// </summary>
        [JsonProperty("List")]
        public object NewsListObject;

        public List<NewsModel> NewsList { get; set; }

        /// <summary>
        /// The category of the request, set by the service.
        /// </summary>
        public ReqOrRespArgType CategoryType { get; set; }

        [JsonProperty("Headline")]
        public string Headline { get; set; }
        [JsonProperty("Source")]
        public string Source { get; set; }
        [JsonProperty("LastUpdate")]
        public string LastUpdate { get; set; }

        /// <summary>
        /// Detail paragraphs: HTML text, whole table blocks or image URLs.
        /// </summary>
        [JsonProperty("Content")]
        public List<string> Content { get; set; }

        public NewsRespModel()
        {
            Name = ModelName.NewsRespModel;
        }
    }
}
