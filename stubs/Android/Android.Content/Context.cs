// Stands in for Android.Content (Mono.Android): contexts, intents, receivers and shared
// preferences. Every context of this host shares the one application's package, resources and
// data folder (see Android.Runtime.DeviceStorage).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        public virtual string PackageName => PackageManager.Manifest.PackageName;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual Resources Resources => Resources.Instance;

        public virtual AssetManager Assets => AssetManager.Instance;

        public ApplicationInfo ApplicationInfo => PackageManager.Application;

        public virtual void StartActivity(Intent pIntent)
        {
            Activity.Launch(pIntent, this as Activity, -1);
        }

        /// <summary>
        /// The app_&lt;name&gt; folder in the app's data folder, made when missing.
        /// </summary>
        public Java.IO.File GetDir(string pName, FileCreationMode pMode)
        {
            string lvDir = Path.Combine(DeviceStorage.AppDataDir(PackageName), "app_" + pName);
            Directory.CreateDirectory(lvDir);
            return new Java.IO.File(lvDir);
        }

        /// <summary>
        /// Each call makes a new ConnectivityManager, where Android hands a context the same
        /// instance every time.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string pName)
        {
            switch (pName)
            {
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case NotificationService:
                    return Android.App.NotificationManager.FromContext(this);
                case LayoutInflaterService:
                    return Android.Views.LayoutInflater.From(this);
                case InputMethodService:
                    return Android.Views.InputMethods.InputMethodManager.Instance;
            }
            return null;
        }

        /// <summary>
        /// Always gives null; Android returns the last sticky broadcast matching the filter, and
        /// with a null receiver that is all it does.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver pReceiver, IntentFilter pFilter)
        {
            if (pReceiver != null)
            {
                lock (BroadcastReceiver.svRegistered)
                {
                    BroadcastReceiver.svRegistered[pReceiver] = pFilter;
                }
            }
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver pReceiver)
        {
            lock (BroadcastReceiver.svRegistered)
            {
                if (!BroadcastReceiver.svRegistered.Remove(pReceiver))
                {
                    // Android throws IllegalArgumentException here, not a plain
                    // Java.Lang.Exception.
                    throw new Java.Lang.Exception("Receiver not registered: " + pReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Wraps no base context and adds nothing to Context, unlike Android's ContextWrapper, which
    /// hands each call to its base context.
    /// </summary>
    public class ContextWrapper : Context
    {
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string pAction)
        {
            Action = pAction;
        }

        internal string Action { get; }
    }

    /// <summary>
    /// Declares no OnReceive, unlike Mono.Android's BroadcastReceiver, where it is abstract.
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal static readonly Dictionary<BroadcastReceiver, IntentFilter> svRegistered = new Dictionary<BroadcastReceiver, IntentFilter>();
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string pMessage) : base(pMessage)
        {
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int pWhich)
        {
            Which = pWhich;
        }

        public int Which { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";

        private readonly Dictionary<string, object> mvExtras = new Dictionary<string, object>();

        public Intent(Context pContext, System.Type pType)
        {
            ComponentType = pType;
        }

        public Intent(string pAction)
        {
            Action = pAction;
        }

        /// <summary>
        /// The activity class an explicit intent starts.
        /// </summary>
        internal System.Type ComponentType { get; }

        internal string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        internal string Type { get; private set; }

        internal ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string pName, int pValue)
        {
            mvExtras[pName] = pValue;
            return this;
        }

        public Intent PutExtra(string pName, Android.Net.Uri pValue)
        {
            mvExtras[pName] = pValue;
            return this;
        }

        public int GetIntExtra(string pName, int pDefaultValue)
        {
            return mvExtras.TryGetValue(pName, out object lvValue) && lvValue is int lvInt ? lvInt : pDefaultValue;
        }

        internal object GetExtra(string pName)
        {
            return mvExtras.TryGetValue(pName, out object lvValue) ? lvValue : null;
        }

        public Intent AddFlags(ActivityFlags pFlags)
        {
            Flags |= pFlags;
            return this;
        }

        public Intent SetFlags(ActivityFlags pFlags)
        {
            Flags = pFlags;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri pData, string pType)
        {
            Data = pData;
            Type = pType;
            return this;
        }

        /// <summary>
        /// Leaves Data as it is; Android's SetType clears any data set before.
        /// </summary>
        public Intent SetType(string pType)
        {
            Type = pType;
            return this;
        }
    }
}
