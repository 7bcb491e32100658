/*
 * Logout response with no fields beyond its base; the constructor sets Name.
 */
namespace DraveRix.Models.RespModel
{
    public class LogoutRespModel : AbsRespModel
    {
        public LogoutRespModel()
        {
            Name = ModelName.LogoutRespModel;
        }
    }
}
