namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Register device resp model.
    /// </summary>
    public class RegisterDeviceRespModel : AbsRespModel
    {
        /// <summary>
        /// Init Register Device Resp Model.
        /// </summary>
        public RegisterDeviceRespModel()
        {
            // No payload is read here; the reply only carries the base response fields and this
            // name tag.
            Name = ModelName.RegisterDeviceRespModel;
        }
    }
}
