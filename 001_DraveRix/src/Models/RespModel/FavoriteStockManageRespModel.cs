namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of saving the old favourites list; the service stores the result text.
    /// </summary>
    public class FavoriteStockManageRespModel : AbsRespModel
    {
        public FavoriteStockManageRespModel()
        {
            Name = ModelName.FavoriteStockManageRespModel;
        }
    }
}
