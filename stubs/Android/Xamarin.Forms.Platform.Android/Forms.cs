// Stands in for the Forms class, ExportRendererAttribute and FormsAppCompatActivity of
// Xamarin.Forms.Platform.Android: Forms.Init gives Xamarin.Forms its platform services (through
// the device host) and registers the renderers and dependencies the loaded assemblies export;
// the activity runs the Forms application's lifecycle.
using System;
using System.Collections.Generic;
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
                DraveRix.Host.DeviceHost.UseCallingThread();
                return;
            }
            DraveRix.Host.DeviceHost.InitForms();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            DraveRix.Host.DeviceHost.NativeTexts = NativeTexts;
            IsInitialized = true;
        }

        /// <summary>
        /// The texts of the native views that the element's renderer shows, when the app exports a
        /// renderer for it (made on first use, as the platform makes it when the element shows).
        /// </summary>
        private static IEnumerable<string> NativeTexts(VisualElement pElement)
        {
            var lvRenderer = Platform.Android.Platform.GetRenderer(pElement);
            if (lvRenderer == null)
            {
                Type lvHandler = Registrar.Registered.GetHandlerType(pElement.GetType());
                if (lvHandler == null || lvHandler.Assembly == typeof(Forms).Assembly)
                {
                    return null;
                }
                lvRenderer = Platform.Android.Platform.CreateRenderer(pElement);
                Platform.Android.Platform.SetRenderer(pElement, lvRenderer);
            }
            var lvTexts = new List<string>();
            var lvViews = new List<global::Android.Views.View> { lvRenderer.View };
            for (int i = 0; i < lvViews.Count; i++)
            {
                if (lvViews[i].Visibility != global::Android.Views.ViewStates.Visible)
                {
                    continue;
                }
                if (lvViews[i] is global::Android.Widget.TextView lvText && lvText.Text.Length > 0)
                {
                    lvTexts.Add(lvText.Text);
                }
                for (int j = 0; lvViews[i] is global::Android.Views.ViewGroup lvGroup && j < lvGroup.ChildCount; j++)
                {
                    lvViews.Insert(i + 1 + j, lvGroup.GetChildAt(j));
                }
            }
            return lvTexts;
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
