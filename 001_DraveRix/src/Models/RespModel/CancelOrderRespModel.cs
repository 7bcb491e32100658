/*
 * Derives from OrderRespModel and adds nothing but its ModelName tag.
 */
namespace DraveRix.Models.RespModel
{
    public class CancelOrderRespModel : OrderRespModel
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CancelOrderRespModel()
        {
            Name = ModelName.CancelOrderRespModel;
        }
    }
}
