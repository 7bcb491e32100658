namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply for comment resp model.
    /// </summary>
    public class ReplyForCommentRespModel : AbsRespModel
    {
        /// <summary>
        /// Init Reply For Comment Resp Model.
        /// </summary>
        public ReplyForCommentRespModel()
        {
            // This reply has no payload of its own beyond the base response fields.
            Name = ModelName.ReplyForCommentRespModel;
        }
    }
}
