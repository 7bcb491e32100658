namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Report resp model.
    /// </summary>
    public class ReportRespModel : AbsRespModel
    {
        /// <summary>
        /// Init Report RespModel.
        /// </summary>
        public ReportRespModel()
        {
            // Tags the reply for a sent report; it has no payload of its own.
            Name = ModelName.ReportRespModel;
        }
    }
}
