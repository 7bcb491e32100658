/*
 * Captcha request that carries only a success flag. It keeps the base class's ToString.
 */
namespace DraveRix.Models.ReqModel
{
    public class CaptchaReqModel : AbsReqModel
    {
        public bool IsSuccess
        {
            get;
            set;
        }
        public CaptchaReqModel()
        {
            Name = ModelName.CaptchaReqModel;
        }
    }
}
