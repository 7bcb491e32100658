namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of joining a competition; only the envelope is read.
    /// </summary>
    public class JoinCompetitionRespModel : AbsRespModel
    {
        public JoinCompetitionRespModel()
        {
            Name = ModelName.JoinCompetitionRespModel;
        }
    }
}
