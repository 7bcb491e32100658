/*
 * Bulletins request with no fields of its own. Its query text is always empty.
 */
namespace DraveRix.Models.ReqModel
{
    public class BulletinsReqModel : AbsReqModel
    {
        public BulletinsReqModel()
        {
            Name = ModelName.BulletinsReqModel;
        }
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
