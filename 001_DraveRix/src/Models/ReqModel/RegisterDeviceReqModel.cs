/*
 * Registers a device for push notifications of one type. ToString writes the type, the device
 * token and the model name in that order. UserID, which has no JsonProperty attribute, stays out
 * of the query text.
 */
using Newtonsoft.Json;
using DraveRix.Extensions;

namespace DraveRix.Models.ReqModel
{
    /// <summary>
    /// 注册推送消息通知设备模型
    /// </summary>
    public class RegisterDeviceReqModel : AbsReqModel
    {
        public string UserID { get; set; }

        /// <summary>
        /// 关注:FRIEND_FOLLOW,朋友评论:FRIEND_COMMENT,提到我:MENTION_TO_ME,交易:TRADE,信托账户交易:CREDIT_TRADE,单笔委托成交:TRADE_FILLED
        /// </summary>
        [JsonProperty("notification_type")]
        public string NotificationType { get; set; }

        /// <summary>
        /// Device Id
        /// </summary>
        [JsonProperty("notification_token")]
        public string NotificationToken { get; set; }

        /// <summary>
        /// 设备名称名称
        /// </summary>
        [JsonProperty("notification_model")]
        public string NotificationModel { get; set; }

        public RegisterDeviceReqModel()
        {
            Name = ModelName.RegisterDeviceReqModel;
        }

        public override string ToString()
        {
            // Token and model name go in as given, e.g. NotificationType "TRADE" yields
            // "notification_type=TRADE&notification_token=...&notification_model=...".
            return "notification_type=" + NotificationType + "&notification_token=" + NotificationToken + "&notification_model=" + NotificationModel;
        }
    }
}
