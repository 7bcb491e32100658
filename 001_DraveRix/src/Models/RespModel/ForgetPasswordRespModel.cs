namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a forgotten-password request; only the envelope is read.
    /// </summary>
    public class ForgetPasswordRespModel : AbsRespModel
    {
        public ForgetPasswordRespModel()
        {
            Name = ModelName.ForgetPasswordRespModel;
        }
    }
}
