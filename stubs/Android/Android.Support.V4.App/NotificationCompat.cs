// Stands in for Android.Support.V4.App.NotificationCompat (support library): the builder of
// android.app notifications.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification.Builder mvBuilder;
            private string mvText;
            private string mvProgress;

            public Builder(Context pContext)
            {
                mvBuilder = new Notification.Builder(pContext);
            }

            public Builder SetContentTitle(string pTitle)
            {
                mvBuilder.SetContentTitle(pTitle);
                return this;
            }

            public Builder SetContentText(string pText)
            {
                mvText = pText;
                return this;
            }

            public Builder SetContentIntent(PendingIntent pIntent)
            {
                mvBuilder.SetContentIntent(pIntent);
                return this;
            }

            public Builder SetSmallIcon(int pIcon)
            {
                mvBuilder.SetSmallIcon(pIcon);
                return this;
            }

            /// <summary>
            /// Shown with the text: "n/max" or "…" when indeterminate; nothing when max is 0.
            /// </summary>
            public Builder SetProgress(int pMax, int pProgress, bool pIndeterminate)
            {
                mvProgress = pIndeterminate ? "…" : pMax > 0 ? pProgress + "/" + pMax : null;
                return this;
            }

            public Notification Build()
            {
                // Android draws the progress as a bar beside the text, but here it is joined to
                // the text, so the text Loading with 3 of 10 gives Loading 3/10.
                return mvBuilder.SetContentText(mvProgress == null ? mvText : (mvText + " " + mvProgress).Trim()).Build();
            }
        }
    }
}
