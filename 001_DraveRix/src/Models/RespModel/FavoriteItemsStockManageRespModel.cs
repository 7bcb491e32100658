using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a watchlist edit. The updated lists are an array result, parsed by the service
    /// into FavoriteStockList on success.
    /// </summary>
    public class FavoriteItemsStockManageRespModel : AbsRespModel
    {
        public List<FavoriteItemsStockModel> FavoriteStockList { get; set; }

        public FavoriteItemsStockManageRespModel()
        {
            Name = ModelName.FavoriteItemsStockManageRespModel;
        }
    }
}
