using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Watchlist collections reply. The lists are an array result, parsed by the service into
    /// FavoriteStockList.
    /// </summary>
    public class FavoriteStockRespModel : AbsRespModel
    {
        public List<WatchlistsModel> FavoriteStockList { get; set; }

        public FavoriteStockRespModel()
        {
            Name = ModelName.FavoriteStockRespModel;
        }
    }
}
