/*
 * Request to add a custom watchlist; ToString builds query text starting with "&" and escapes only
 * Title, so "My list" becomes "My%20list" and a null Title becomes empty.
 */
namespace DraveRix.Models.ReqModel
{
    public class WatchlistAddCustomReqModel : AbsReqModel
    {

        public string UserID { get; set; }
        public string Token { get; set; }
        public string Template { get; set; }
        public string Title { get; set; }

        public WatchlistAddCustomReqModel()
        {
            Name = ModelName.WatchlistAddCustomReqModel;
        }

        public override string ToString()
        {
            return "&language=" + Language.Name + "&template=" + Template + "&title=" + System.Uri.EscapeDataString(Title ?? "") + "&token=" + Token + "&id=" + UserID;
        }
    }
}
