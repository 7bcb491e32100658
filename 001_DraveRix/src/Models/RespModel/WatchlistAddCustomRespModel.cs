/*
 * Response to adding a custom watchlist. It has no fields beyond its base, and the constructor
 * sets Name.
 */
namespace DraveRix.Models.RespModel
{
    public class WatchlistAddCustomRespModel : AbsRespModel
    {
        public WatchlistAddCustomRespModel()
        {
            Name = ModelName.WatchlistAddCustomRespModel;
        }
    }
}
