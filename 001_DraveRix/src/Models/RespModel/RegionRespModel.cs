/*
 * Holds the list of user regions for a region reply, tagged with its model name.
 */
using System.Collections.Generic;

namespace DraveRix.Models.RespModel
{
    public class RegionRespModel : AbsRespModel
    {
        public List<UserRegionModel> RegionList { get; set; }

        public RegionRespModel()
        {
            Name = ModelName.RegionRespModel;
        }
    }
}
