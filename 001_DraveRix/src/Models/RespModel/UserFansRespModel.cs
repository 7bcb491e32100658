/*
 * Holds a fans reply: the raw "rows" value, the server's "count" string, and a typed fan list from
 * which FansCount is derived.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// User fans resp model.
    /// </summary>
    public class UserFansRespModel : AbsRespModel
    {
        public List<UserFanModel> FansList { get; set; }

        /// <summary>
        /// Typed as object, so "rows" is kept in whatever shape it arrives.
        /// </summary>
        [JsonProperty("rows")]
        public object Row;

        [JsonProperty("count")]
        public string Count { get; set; }


        public UserFansRespModel()
        {
            Name = ModelName.UserFansRespModel;
        }

        /// <summary>
        /// Gets the fans count.
        /// </summary>
        /// <value>The fans count.</value>
        public int FansCount
        {
            // Counts the typed list instead of parsing Count, so the two can differ; a null list
            // gives 0.
            get
            {
                if (FansList != null)
                {
                    return FansList.Count;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
