/*
 * Register response with no fields beyond its base; the constructor sets Name.
 */
namespace DraveRix.Models.RespModel
{
    public class RegisterRespModel : AbsRespModel
    {
        public RegisterRespModel()
        {
            Name = ModelName.RegisterRespModel;
        }
    }
}
