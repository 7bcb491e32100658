using DraveRix.Enums.Model;

namespace DraveRix.Models.RespModel
{
    /// <summary>
    /// Reply of a language switch. Language is the one requested, set by the service.
    /// </summary>
    public class LanguageRespModel : AbsRespModel
    {
        public Language Language { get; set; }

        public LanguageRespModel()
        {
            Name = ModelName.LanguageRespModel;
        }
    }
}
