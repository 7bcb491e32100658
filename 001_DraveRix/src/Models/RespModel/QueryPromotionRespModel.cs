namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of the promotion agreement query; the service stores the Y/N result text.
    /// </summary>
    public class QueryPromotionRespModel : AbsRespModel
    {
        public QueryPromotionRespModel()
        {
            Name = ModelName.QueryPromotionRespModel;
        }
    }
}
