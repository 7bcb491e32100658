/*
 * Same bare response shape, tagged as BindingValidateRespModel.
 */
namespace DraveRix.Models.RespModel
{
    public class BindingValidateRespModel : AbsRespModel
    {
        public BindingValidateRespModel()
        {
            Name = ModelName.BindingValidateRespModel;
		}
	}
}
