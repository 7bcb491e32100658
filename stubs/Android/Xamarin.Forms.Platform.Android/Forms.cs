// Stands in for the Forms class, ExportRendererAttribute and FormsAppCompatActivity of
// Xamarin.Forms.Platform.Android: Forms.Init gives Xamarin.Forms its platform services (through
// the device host) and registers the renderers and dependencies the loaded assemblies export;
// the activity runs the Forms application's lifecycle.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type pHandler, Type pTarget) : base(pHandler, pTarget)
        {
        }
    }

    public static class Forms
    {
        [Obsolete("Context is obsolete; use a local context instead.")]
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(Context pActivity, Bundle pBundle)
        {
            Context = pActivity;
            // Every start of the app (the tests start it again in the same process) gets a clean phone.
            DraveRix.Host.DeviceHost.InitForms();
            if (IsInitialized)
            {
                return;
            }
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The activity that hosts a Forms application. The application's start, sleep and resume,
    /// its pages and the back key are run by the device host (DraveRix.Host.DeviceHost).
    /// </summary>
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        /// Makes the app the current Forms application and gives the activity its content root
        /// (a RelativeLayout, where renderers and overlays are added).
        /// </summary>
        protected void LoadApplication(Application pApplication)
        {
            Xamarin.Forms.Application.Current = pApplication ?? throw new ArgumentNullException(nameof(pApplication));
            SetContentView(new global::Android.Widget.RelativeLayout(this));
        }
    }
}
