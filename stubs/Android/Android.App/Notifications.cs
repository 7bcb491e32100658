// Stands in for android.app's dialogs and notifications (Mono.Android). Nothing is drawn: a
// dialog that is shown is answered on the device host's screen like the app's alerts, and a
// notification is shown there in the status bar.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Internals;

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
            var lvDialog = Arguments();
            // A button's handler runs on the main thread, as Android's click handlers do.
            lvDialog.Result.Task.ContinueWith(t => Xamarin.Forms.Device.BeginInvokeOnMainThread(() => Answer(t.Result)), TaskContinuationOptions.ExecuteSynchronously);
            DraveRix.Host.DeviceHost.ShowDialog(lvDialog);
        }

        internal virtual AlertArguments Arguments()
        {
            return new AlertArguments(null, "", null, "");
        }

        /// <summary>
        /// pPositive: the positive button was pressed, else the negative one or the dialog was
        /// left.
        /// </summary>
        internal virtual void Answer(bool pPositive)
        {
            IsShowing = false;
        }
    }

    public class AlertDialog : Dialog
    {
        private const int BUTTON_POSITIVE = -1;
        private const int BUTTON_NEGATIVE = -2;
        private string mvMessage;
        private readonly Dictionary<int, string> mvButtons = new Dictionary<int, string>();
        private readonly Dictionary<int, EventHandler<DialogClickEventArgs>> mvHandlers = new Dictionary<int, EventHandler<DialogClickEventArgs>>();

        private AlertDialog()
        {
        }

        public void SetMessage(string pMessage)
        {
            mvMessage = pMessage;
        }

        public void SetButton(string pText, EventHandler<DialogClickEventArgs> pHandler)
        {
            mvButtons[BUTTON_POSITIVE] = pText;
            mvHandlers[BUTTON_POSITIVE] = pHandler;
        }

        public void SetButton2(string pText, EventHandler<DialogClickEventArgs> pHandler)
        {
            mvButtons[BUTTON_NEGATIVE] = pText;
            mvHandlers[BUTTON_NEGATIVE] = pHandler;
        }

        internal override AlertArguments Arguments()
        {
            mvButtons.TryGetValue(BUTTON_POSITIVE, out string lvPositive);
            mvButtons.TryGetValue(BUTTON_NEGATIVE, out string lvNegative);
            return new AlertArguments(null, mvMessage, lvPositive, lvNegative ?? "");
        }

        internal override void Answer(bool pPositive)
        {
            base.Answer(pPositive);
            int lvWhich = pPositive ? BUTTON_POSITIVE : BUTTON_NEGATIVE;
            if (mvHandlers.TryGetValue(lvWhich, out EventHandler<DialogClickEventArgs> lvHandler))
            {
                lvHandler?.Invoke(this, new DialogClickEventArgs(lvWhich));
            }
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

        internal PendingIntent ContentIntent { get; set; }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification mvNotification = new Notification();

            public Builder(Context pContext)
            {
            }

            /// <summary>
            /// The icon is dropped; Notify passes only the title, text and content intent on to the
            /// host.
            /// </summary>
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
                mvNotification.ContentIntent = pIntent;
                return this;
            }

            /// <summary>
            /// The channel id is dropped, so Notify posts whether or not the channel was created;
            /// Android 8 and later does not post a notification whose channel does not exist.
            /// </summary>
            public Builder SetChannelId(string pChannelId)
            {
                return this;
            }

            public Notification Build()
            {
                return new Notification { Title = mvNotification.Title, Text = mvNotification.Text, ContentIntent = mvNotification.ContentIntent };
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
            Intent lvIntent = pNotification.ContentIntent?.Intent;
            // Title and text go out as one line, so a title of "Sync" and text "Done" give "Sync:
            // Done", and a null title gives ": Done".
            DraveRix.Host.DeviceHost.ShowNotification(pId, pNotification.Title + ": " + pNotification.Text, lvIntent == null ? (Action)null : () => Activity.Launch(lvIntent, null, -1));
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent pIntent)
        {
            Intent = pIntent;
        }

        internal Intent Intent { get; }

        /// <summary>
        /// Request code and flags are dropped, so a OneShot intent launches its activity on every
        /// tap, where Android lets it be used only once.
        /// </summary>
        public static PendingIntent GetActivity(Context pContext, int pRequestCode, Intent pIntent, PendingIntentFlags pFlags)
        {
            return new PendingIntent(pIntent);
        }
    }
}
