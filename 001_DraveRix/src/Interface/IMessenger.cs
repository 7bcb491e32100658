/*
 * Typed publish-subscribe messaging: subscribers register a callback per IMessage type, which
 * receives the sender and the message, and unsubscribe by type.
 */
namespace DraveRix.Interface
{
	public interface IMessenger
	{
		void Send<TMessage>(TMessage message, object sender = null) where TMessage : IMessage;
		void Subscribe<TMessage>(object subscriber, System.Action<object, TMessage> callback) where TMessage : IMessage;
		void Unsubscribe<TMessage>(object subscriber) where TMessage : IMessage;

	}

}
