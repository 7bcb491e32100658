/*
 * Request model for the broker list; its query text carries only ConsumerID and ConsumerSecret, so
 * UserID is held on the object but never written into that text.
 */
using DraveRix.Enums.String;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 获取券商列表模型
    /// </summary>
    public class BrokersReqModel : AbsReqModel
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID { get; set; }

        public BrokersReqModel()
        {
            Name = ModelName.BrokersReqModel;
        }

        public override string ToString()
        {
            return "consumer_id=" + ConsumerID + "&consumer_secret=" + ConsumerSecret;
        }
    }
}
