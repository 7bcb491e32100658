/*
 * Holds a follows reply as a list of followed users, tagged with its model name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace DraveRix.Models.RespModel
{
    public class UserFollowsRespModel : AbsRespModel
    {
        public List<UserFollowModel> FollowsList { get; set; }

        public UserFollowsRespModel()
        {
            Name = ModelName.UserFollowsRespModel;
        }
    }
}
