namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a static page request; only the envelope is read.
    /// </summary>
    public class DisclaimerRespModel : AbsRespModel
    {
        public DisclaimerRespModel()
        {
            Name = ModelName.DisclaimerRespModel;
        }
    }
}
