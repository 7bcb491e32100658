/*
 * Response to deleting a custom watchlist. It has no fields beyond its base, and the constructor
 * sets Name.
 */
namespace DraveRix.Models.RespModel
{
    public class WatchlistDeleteCustomRespModel : AbsRespModel
    {
        public WatchlistDeleteCustomRespModel()
        {
            Name = ModelName.WatchlistDeleteCustomRespModel;
        }
    }
}
