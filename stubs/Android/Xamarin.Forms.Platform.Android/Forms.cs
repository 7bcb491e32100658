// Stands in for the Forms class, ExportRendererAttribute and FormsAppCompatActivity of
// Xamarin.Forms.Platform.Android: Forms.Init gives Xamarin.Forms its platform services (through
// the device host) and registers the renderers and dependencies the loaded assemblies export;
// each element shown gets its renderer, and the app's own native views over its pages (a keypad)
// are shown by the host; the activity runs the Forms application's lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using AView = Android.Views.View;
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
            DraveRix.Host.DeviceHost.CreateRenderer = ShowElement;
            DraveRix.Host.DeviceHost.NativeTargets = () => NativeTargets(Content()).ToList();
            DraveRix.Host.DeviceHost.TouchNative = e => (Platform.Android.Platform.GetRenderer(e)?.ViewGroup.GetChildAt(0))?.RequestFocus();
            DraveRix.Host.DeviceHost.NativeTexts = NativeTexts;
            IsInitialized = true;
        }

        /// <summary>
        /// The layout that holds the activity's content (LoadApplication's), where an app adds
        /// views of its own over the pages.
        /// </summary>
        private static ViewGroup Content()
        {
            var lvRoot = (Context as global::Android.App.Activity)?.Window.DecorView.FindViewById(global::Android.Resource.Id.Content) as ViewGroup;
            return lvRoot?.ChildCount > 0 ? lvRoot.GetChildAt(0) as ViewGroup : null;
        }

        /// <summary>
        /// The shown buttons and wheel items under pGroup, by their text, with a touch on each.
        /// </summary>
        private static IEnumerable<Tuple<string, Action>> NativeTargets(ViewGroup pGroup)
        {
            for (int i = 0; pGroup != null && i < pGroup.ChildCount; i++)
            {
                AView lvView = pGroup.GetChildAt(i);
                if (lvView.Visibility != ViewStates.Visible)
                {
                    continue;
                }
                if (lvView is global::Android.Widget.Button lvButton)
                {
                    // A key that shows only an image goes by its id.
                    string lvFace = string.IsNullOrEmpty(lvButton.Text) ? "(" + lvButton.Resources.GetEntryName(lvButton.Id, "id") + ")" : "\"" + lvButton.Text + "\"";
                    yield return Tuple.Create("key " + lvFace, (Action)(() => lvButton.PerformClick()));
                }
                else if (lvView.GetType().GetProperty("ViewAdapter")?.GetValue(lvView) is object lvAdapter)
                {
                    foreach (var lvItem in WheelItems(lvView, (dynamic)lvAdapter))
                    {
                        yield return lvItem;
                    }
                }
                else if (lvView is ViewGroup lvGroup)
                {
                    foreach (var lvTarget in NativeTargets(lvGroup))
                    {
                        yield return lvTarget;
                    }
                }
            }
        }

        /// <summary>
        /// A wheel's items (its adapter's views); touching one is a tap at its place on the wheel,
        /// whose current item sits in the middle and the others one item height apart.
        /// </summary>
        private static IEnumerable<Tuple<string, Action>> WheelItems(AView pWheel, dynamic pAdapter)
        {
            int lvCount = pAdapter.GetItemsCount();
            if (lvCount == 0)
            {
                yield break;
            }
            int lvCurrent = ((dynamic)pWheel).CurrentItem;
            AView lvSample = pAdapter.GetItem(lvCurrent, null, null);
            lvSample.Measure(AView.MeasureSpec.MakeMeasureSpec(pWheel.Width, MeasureSpecMode.AtMost), AView.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            float lvItemHeight = lvSample.MeasuredHeight > 0 ? lvSample.MeasuredHeight : (int)(40 * pWheel.Resources.DisplayMetrics.Density);
            for (int i = 0; i < lvCount; i++)
            {
                float lvY = pWheel.Height / 2f + (i - lvCurrent) * lvItemHeight;
                string lvText = (pAdapter.GetItem(i, null, null) as global::Android.Widget.TextView)?.Text;
                yield return Tuple.Create("wheel \"" + lvText + "\"" + (i == lvCurrent ? " (current)" : ""), (Action)(() =>
                {
                    pWheel.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, lvY, MetaKeyStates.None));
                    pWheel.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, lvY, MetaKeyStates.None));
                }));
            }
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
