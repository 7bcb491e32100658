using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Feed reply. The feed is an array result, parsed by the service into FriendFeedsList.
    /// </summary>
    public class FriendFeedRespModel : AbsRespModel
    {
        public List<FriendFeedsModel> FriendFeedsList { get; set; }

        /// <summary>
        /// The community tab that asked, copied from the request.
        /// </summary>
        public string CommunityTabName { get; set; }

        public FriendFeedRespModel()
        {
            Name = ModelName.FriendFeedRespModel;
        }
    }
}
