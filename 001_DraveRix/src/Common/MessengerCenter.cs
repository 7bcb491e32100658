using System;
using DraveRix.Interface;
using Xamarin.Forms;

namespace DraveRix.Common
{
    /// <summary>
    /// IMessenger on Xamarin.Forms' MessagingCenter: the message type names the message.
    /// </summary>
    public class MessengerCenter : IMessenger
    {
        public void Send<TMessage>(TMessage message, object sender = null) where TMessage : IMessage
        {
            MessagingCenter.Send<object, TMessage>(sender ?? this, typeof(TMessage).FullName, message);
        }

        public void Subscribe<TMessage>(object subscriber, Action<object, TMessage> callback) where TMessage : IMessage
        {
            MessagingCenter.Subscribe<object, TMessage>(subscriber, typeof(TMessage).FullName, callback);
        }

        public void Unsubscribe<TMessage>(object subscriber) where TMessage : IMessage
        {
            MessagingCenter.Unsubscribe<object, TMessage>(subscriber, typeof(TMessage).FullName);
        }
    }
}
