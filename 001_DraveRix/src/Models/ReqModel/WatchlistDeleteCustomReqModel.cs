/*
 * Request to delete a custom watchlist; its query text carries only template and id, e.g. Template
 * "2" and UserID "u1" give "template=2&id=u1".
 */
namespace DraveRix.Models.ReqModel
{
    public class WatchlistDeleteCustomReqModel : AbsReqModel
    {

        public string UserID { get; set; }
        public string Token { get; set; }
        public string Template { get; set; }
        public string Title { get; set; }
        public string WatchlistName { get; set; }

        public WatchlistDeleteCustomReqModel()
        {
            Name = ModelName.WatchlistDeleteCustomReqModel;
        }

        public override string ToString()
        {
            return "template=" + Template + "&id=" + UserID;
        }
    }
}
