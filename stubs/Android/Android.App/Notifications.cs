// Stands in for android.app's dialogs and notifications (Mono.Android). Nothing is drawn: a
// dialog or notification that is shown prints its text to stdout.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.App
{
    public enum NotificationImportance
    {
        Default = 3,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
    }

    public class Dialog : Java.Lang.Object
    {
        internal bool CanceledOnTouchOutside { get; private set; }

        internal bool IsShowing { get; private set; }

        public void SetCanceledOnTouchOutside(bool pCancel)
        {
            CanceledOnTouchOutside = pCancel;
        }

        public void Show()
        {
            IsShowing = true;
            Console.WriteLine("[dialog] " + Describe());
        }

        internal virtual string Describe()
        {
            return "";
        }
    }

    public class AlertDialog : Dialog
    {
        private string mvMessage;
        private readonly SortedDictionary<int, string> mvButtons = new SortedDictionary<int, string>();

        private AlertDialog()
        {
        }

        public void SetMessage(string pMessage)
        {
            mvMessage = pMessage;
        }

        public void SetButton(string pText, EventHandler<DialogClickEventArgs> pHandler)
        {
            mvButtons[-1] = pText;
        }

        public void SetButton2(string pText, EventHandler<DialogClickEventArgs> pHandler)
        {
            mvButtons[-2] = pText;
        }

        internal override string Describe()
        {
            return mvMessage + " [" + string.Join("] [", mvButtons.Values) + "]";
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context pContext)
            {
            }

            public AlertDialog Create()
            {
                return new AlertDialog();
            }
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title { get; set; }

        internal string Text { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification mvNotification = new Notification();

            public Builder(Context pContext)
            {
            }

            public Builder SetSmallIcon(int pIcon)
            {
                return this;
            }

            public Builder SetLargeIcon(Bitmap pIcon)
            {
                return this;
            }

            public Builder SetContentTitle(string pTitle)
            {
                mvNotification.Title = pTitle;
                return this;
            }

            public Builder SetContentText(string pText)
            {
                mvNotification.Text = pText;
                return this;
            }

            public Builder SetAutoCancel(bool pAutoCancel)
            {
                return this;
            }

            public Builder SetContentIntent(PendingIntent pIntent)
            {
                return this;
            }

            public Builder SetChannelId(string pChannelId)
            {
                return this;
            }

            public Notification Build()
            {
                return new Notification { Title = mvNotification.Title, Text = mvNotification.Text };
            }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string pId, string pName, NotificationImportance pImportance)
        {
            Id = pId;
        }

        internal string Id { get; }

        public void EnableLights(bool pLights)
        {
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private static readonly NotificationManager svInstance = new NotificationManager();
        private readonly Dictionary<string, NotificationChannel> mvChannels = new Dictionary<string, NotificationChannel>();

        public static NotificationManager FromContext(Context pContext)
        {
            return svInstance;
        }

        public void CreateNotificationChannel(NotificationChannel pChannel)
        {
            mvChannels[pChannel.Id] = pChannel;
        }

        public void Notify(int pId, Notification pNotification)
        {
            Console.WriteLine("[notification " + pId + "] " + pNotification.Title + ": " + pNotification.Text);
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent pIntent)
        {
            Intent = pIntent;
        }

        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context pContext, int pRequestCode, Intent pIntent, PendingIntentFlags pFlags)
        {
            return new PendingIntent(pIntent);
        }
    }
}
