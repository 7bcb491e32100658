/*
 * Message payload passed as IMessage. The type is fixed by the constructor, MessageValue carries
 * any object, and IsSubscribe and IsParticipate stay false until set.
 */
using DraveRix.Interface;

namespace DraveRix.ViewModels
{
    public class BaseMessageModel : IMessage
    {
        public BaseMessageModel(Enums.RefreshMessageType pMessageType)
        {
            this.MessageType = pMessageType;
        }
        public Enums.RefreshMessageType MessageType { get; set; }
        public object MessageValue { get; set; }

        public bool IsSubscribe { get; set; }

        /// <summary>
        /// Is attention symbol in  intead entry.
        /// </summary>
        public bool IsParticipate { get; set; }
    }
}
