/*
 * Joins a competition: ToString sends only "type=" with JoinType. CompetitionID is mapped to "id"
 * for JSON but left out of the query text, and a null JoinType gives "type=".
 */
using Newtonsoft.Json;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 参赛接口模型
    /// </summary>
    public class JoinCompetitionReqModel : AbsReqModel
    {
        /// <summary>
        /// 大赛ID
        /// </summary>
        [JsonProperty("id")]
        public string CompetitionID { get; set; }

        /// <summary>
        /// 参赛类型：1（参赛）
        /// </summary>
        [JsonProperty("type")]
        public string JoinType { get; set; }

        public JoinCompetitionReqModel()
        {
            Name = ModelName.JoinCompetitionReqModel;
        }

        public override string ToString()
        {
            return "type=" + JoinType;
        }
    }
}
