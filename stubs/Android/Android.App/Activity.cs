// Stands in for android.app.Activity and Application (Mono.Android): the activity stack of the
// one app on this host. StartActivity creates the activity and runs OnCreate, OnStart and
// OnResume; Finish ends it and resumes the one below. The device launcher starts the app with
// StartFromLauncher.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : ContextWrapper
    {
        private static Application svInstance;

        public static Context Context => svInstance ?? (svInstance = new Application());
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    public class Service : ContextWrapper
    {
        /// <summary>
        /// The app's services of type T that declare pAction in an intent filter (what the
        /// manifest tells the system), made as the system makes a service to hand it an event.
        /// </summary>
        internal static IEnumerable<T> Declared<T>(string pAction) where T : Service
        {
            var lvApps = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == typeof(Service).Assembly.GetName().Name));
            foreach (Type lvType in lvApps.SelectMany(a => a.GetTypes()))
            {
                if (typeof(T).IsAssignableFrom(lvType) && lvType.GetCustomAttribute<ServiceAttribute>() != null
                    && lvType.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(pAction)))
                {
                    yield return (T)Activator.CreateInstance(lvType);
                }
            }
        }
    }

    public class Activity : ContextThemeWrapper
    {
        private enum State
        {
            New,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed,
        }

        private static readonly List<Activity> svStack = new List<Activity>();
        private State mvState;

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public Application Application => (Application)Application.Context;

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        internal bool IsFinishing { get; private set; }

        public View CurrentFocus
        {
            get
            {
                View lvFocused = View.Focused;
                return lvFocused != null && lvFocused.RootView == Window.DecorView ? lvFocused : null;
            }
        }

        /// <summary>
        /// Starts the app's launcher activity, as tapping its icon does.
        /// </summary>
        public static void StartFromLauncher(Type pActivityType)
        {
            // The phone's push service delivers to the app from now on (the launcher's push command).
            DraveRix.Host.DeviceHost.Push = (pKind, pValue) =>
            {
                if (pKind == "token")
                {
                    Firebase.Iid.FirebaseInstanceId.Refresh(pValue);
                }
                else
                {
                    Firebase.Messaging.FirebaseMessagingService.Receive(pValue);
                }
            };
            Launch(new Intent(Application.Context, pActivityType).AddFlags(ActivityFlags.NewTask), null, -1);
        }

        protected virtual void OnCreate(Bundle pSavedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int pRequestCode, Result pResultCode, Intent pData)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void StartActivityForResult(Intent pIntent, int pRequestCode)
        {
            Launch(pIntent, this, pRequestCode);
        }

        /// <summary>
        /// Permissions the app's manifest declares are granted at install on this host.
        /// </summary>
        public Permission CheckSelfPermission(string pPermission)
        {
            return PackageManager.IsDeclared(pPermission) ? Permission.Granted : Permission.Denied;
        }

        /// <summary>
        /// There is no one to ask on this host: declared permissions are already granted and
        /// others cannot be.
        /// </summary>
        public void RequestPermissions(string[] pPermissions, int pRequestCode)
        {
        }

        internal void SetContentView(View pView)
        {
            Window.ContentParent.RemoveAllViews();
            Window.ContentParent.AddView(pView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            bool lvWasTop = svStack.Count > 0 && svStack[svStack.Count - 1] == this;
            if (mvState == State.Resumed)
            {
                mvState = State.Paused;
                OnPause();
            }
            svStack.Remove(this);
            if (lvWasTop && svStack.Count > 0)
            {
                svStack[svStack.Count - 1].Resume();
            }
            if (mvState == State.Started || mvState == State.Paused)
            {
                mvState = State.Stopped;
                OnStop();
            }
            if (mvState != State.New)
            {
                mvState = State.Destroyed;
                Window.SetAttached(false);
                OnDestroy();
            }
        }

        /// <summary>
        /// Starts pIntent's activity on top of the stack; an intent without an activity class goes
        /// to the device's own apps (camera, gallery).
        /// </summary>
        internal static void Launch(Intent pIntent, Activity pCaller, int pRequestCode)
        {
            if (pIntent.ComponentType == null)
            {
                Android.Provider.MediaStore.Answer(pIntent, pCaller, pRequestCode);
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(pIntent.ComponentType))
            {
                throw new ActivityNotFoundException("Unable to find explicit activity class " + pIntent.ComponentType.FullName);
            }
            // ClearTop: a running instance of the activity and all above it finish; it starts anew.
            int lvRunning = (pIntent.Flags & ActivityFlags.ClearTop) != 0 ? svStack.FindIndex(a => a.GetType() == pIntent.ComponentType) : -1;
            while (lvRunning >= 0 && svStack.Count > lvRunning)
            {
                svStack[svStack.Count - 1].Finish();
            }
            Activity lvPrevious = svStack.Count > 0 ? svStack[svStack.Count - 1] : null;
            if (lvPrevious != null && lvPrevious.mvState == State.Resumed)
            {
                lvPrevious.mvState = State.Paused;
                lvPrevious.OnPause();
            }
            var lvActivity = (Activity)Activator.CreateInstance(pIntent.ComponentType);
            lvActivity.Intent = pIntent;
            svStack.Add(lvActivity);
            lvActivity.mvState = State.Created;
            lvActivity.OnCreate(null);
            if (!lvActivity.IsFinishing)
            {
                lvActivity.Window.SetAttached(true);
                lvActivity.Resume();
            }
            if (lvPrevious != null && lvPrevious.mvState == State.Paused && svStack[svStack.Count - 1] != lvPrevious)
            {
                lvPrevious.mvState = State.Stopped;
                lvPrevious.OnStop();
            }
        }

        /// <summary>
        /// Hands a result back to the activity that asked for it.
        /// </summary>
        internal void DeliverResult(int pRequestCode, Result pResultCode, Intent pData)
        {
            if (!IsFinishing)
            {
                OnActivityResult(pRequestCode, pResultCode, pData);
            }
        }

        private void Resume()
        {
            if (mvState == State.Created || mvState == State.Stopped)
            {
                mvState = State.Started;
                OnStart();
            }
            if (mvState == State.Started || mvState == State.Paused)
            {
                mvState = State.Resumed;
                OnResume();
            }
        }
    }
}
