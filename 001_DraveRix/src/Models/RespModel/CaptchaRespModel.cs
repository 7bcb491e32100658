/*
 * Bare response with no fields of its own, tagged CaptchaRespModel.
 */
namespace DraveRix.Models.RespModel
{
    public class CaptchaRespModel : AbsRespModel
    {
        public CaptchaRespModel()
        {
            Name = ModelName.CaptchaRespModel;		
        }
    }
}
