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
            if (IsInitialized)
            {
                return;
            }
            DraveRix.Host.DeviceHost.InitForms();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            DraveRix.Host.DeviceHost.CreateRenderer = ShowElement;
            IsInitialized = true;
        }

        /// <summary>
        /// What the platform does for an element it shows: the element gets its registered
        /// renderer (a cell: its cell renderer makes the row's view).
        /// </summary>
        private static void ShowElement(Element pElement)
        {
            if (pElement is Cell lvCell)
            {
                Registrar.Registered.GetHandlerForObject<Platform.Android.CellRenderer>(lvCell)?.GetCell(lvCell, null, null, Context);
            }
            else if (pElement is VisualElement lvVisual && Platform.Android.Platform.GetRenderer(lvVisual) == null)
            {
                Platform.Android.Platform.SetRenderer(lvVisual, Platform.Android.Platform.CreateRenderer(lvVisual));
            }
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
