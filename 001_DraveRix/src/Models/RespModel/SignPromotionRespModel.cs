namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Sign promotion resp model.
    /// </summary>
    public class SignPromotionRespModel : AbsRespModel
    {
        /// <summary>
        /// Init Sign Promotion Resp Model.
        /// </summary>
        public SignPromotionRespModel()
        {
            // Only the name tag is set; the result is carried by the base response fields.
            Name = ModelName.SignPromotionRespModel;
        }
    }
}
