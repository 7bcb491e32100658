/*
 * Bare response with no fields of its own; it only sets its ModelName.
 */
namespace DraveRix.Models.RespModel
{
    public class BulletinReadStatusRespModel : AbsRespModel
    {
        public BulletinReadStatusRespModel()
        {
            Name = ModelName.BulletinReadStatusRespModel;
        }
    }
}
