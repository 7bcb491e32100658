/*
 * Response with no fields of its own; it only tags itself as AmendUserRespModel.
 */
namespace DraveRix.Models.RespModel
{
    public class AmendUserRespModel : AbsRespModel
    {
        public AmendUserRespModel()
        {
            Name = ModelName.AmendUserRespModel;
		}
	}
}
