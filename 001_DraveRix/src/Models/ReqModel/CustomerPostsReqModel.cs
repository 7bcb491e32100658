/*
 * Pages through a customer's posts, with optional embedded comments.
 */
using Newtonsoft.Json;

namespace DraveRix.Models.ReqModel
{
    public class CustomerPostsReqModel : AbsReqModel
    {
        [JsonProperty("id")]
        public string LoginID { get; set; }
        [JsonProperty("include_comments")]
        public string IncludeComments { get; set; }
        [JsonProperty("comments_default_per_page")]
        public string CommentsDefaultPerPage { get; set; }
        [JsonProperty("page")]
        public int Page { get; set; }
        [JsonProperty("size")]
        public int Size { get; set; }

        public CustomerPostsReqModel()
        {
            Name = ModelName.CustomerPostsReqModel;
        }
        public override string ToString()
        {
            // Page and Size are ints, so unset values render as 0, for example
            // "include_comments=1&comments_default_per_page=5&page=0&size=0". LoginID stays out of
            // the query text.
            return "include_comments=" + IncludeComments +
                "&comments_default_per_page=" + CommentsDefaultPerPage +
                "&page=" + Page +
                "&size=" + Size;
        }
    }
}
