namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a password change; only the envelope is read.
    /// </summary>
    public class ChangePasswordRespModel : AbsRespModel
    {
        public ChangePasswordRespModel()
        {
            Name = ModelName.ChangePasswordRespModel;
        }
    }
}
