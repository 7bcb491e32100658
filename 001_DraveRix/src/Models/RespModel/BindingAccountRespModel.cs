/*
 * Response with no fields beyond the base; it only sets its ModelName.
 */
namespace DraveRix.Models.RespModel
{
    public class BindingAccountRespModel : AbsRespModel
    {
        public BindingAccountRespModel()
        {
            Name = ModelName.BindingAccountRespModel;
		}
	}
}
