namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reset password resp model.
    /// </summary>
    public class ResetPasswordRespModel : AbsRespModel
    {
        /// <summary>
        /// Init Reset Password RespModel.
        /// </summary>
        public ResetPasswordRespModel()
        {
            // Only the name tag is set; the result is carried by the base response fields.
            Name = ModelName.ResetPasswordRespModel;
        }
    }
}
