/*
 * Banner request. Its query text is always the fixed "display=Landing Banner", whatever fields are
 * set.
 */
namespace DraveRix.Models.ReqModel
{
    public class BannerReqModel : AbsReqModel
    {
        public BannerReqModel()
        {
            Name = ModelName.BannerReqModel;
        }
        public override string ToString()
        {
            return "display=Landing Banner";
        }
    }
}
