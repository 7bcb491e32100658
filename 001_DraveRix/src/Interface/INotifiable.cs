/*
 * Notification contract: receivers get messages that expose a MessageType and a typed payload.
 */
using DraveRix.Enums;

namespace DraveRix.Interface
{
	public interface INotifiable<T>
	{
		void OnNotifiabled(INotifyMessage<T> pMessage);
	}

	public interface INotifyMessage<T>
	{
		MessageType GetMessageType();

		T GetMessageObject();
	}
}
