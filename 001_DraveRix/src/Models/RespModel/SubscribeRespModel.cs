using DraveRix.Enums.String;
namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Subscribe resp model.
    /// </summary>
    public class SubscribeRespModel : AbsRespModel
    {
        /// <summary>
        /// Of SubscribeType.
        /// </summary>
		public ReqOrRespArgType SubscribeType { get; set; }

        /// <summary>
        /// Of Fans Count.
        /// </summary>
        public string FansCount { get; set; }

        /// <summary>
        /// Init Subscribe Resp Model.
        /// </summary>
        public SubscribeRespModel()
        {
            // SubscribeType tells whether this was a subscribe or an unsubscribe; FansCount is the
            // count sent back.
            Name = ModelName.SubscribeRespModel;
        }
    }
}
