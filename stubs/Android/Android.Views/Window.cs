// Stands in for android.view.Window and LayoutInflater (Mono.Android): an activity's window
// with its decor view and content frame, and layouts inflated from the xml files an Android
// build packages (Resources/layout beside the running assembly).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Stores the colour whatever the flags are; on Android it takes effect only while
    /// DrawsSystemBarBackgrounds is set and TranslucentStatus is clear.
    /// </summary>
    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = int.MinValue,
    }

    [Flags]
    public enum SoftInput
    {
        StateAlwaysHidden = 3,
    }

    public class SurfaceView : View
    {
        public SurfaceView(Context pContext) : base(pContext)
        {
        }
    }

    public class Window : Java.Lang.Object
    {
        private readonly DecorFrame mvDecor;

        internal Window(Context pContext)
        {
            mvDecor = new DecorFrame(pContext);
            mvDecor.AddView(new FrameLayout(pContext) { Id = Android.Resource.Id.Content });
        }

        public View DecorView => mvDecor;

        internal ViewGroup ContentParent => (ViewGroup)mvDecor.GetChildAt(0);

        internal WindowManagerFlags Flags { get; private set; }

        internal SoftInput SoftInputMode { get; private set; }

        internal Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags pFlags)
        {
            Flags |= pFlags;
        }

        public void ClearFlags(WindowManagerFlags pFlags)
        {
            Flags &= ~pFlags;
        }

        public void SetStatusBarColor(Color pColor)
        {
            StatusBarColor = pColor;
        }

        public void SetSoftInputMode(SoftInput pMode)
        {
            SoftInputMode = pMode;
        }

        internal void SetAttached(bool pAttached)
        {
            mvDecor.DispatchAttachedToWindow(pAttached);
        }

        /// <summary>
        /// The window's root view; while it is attached, its identity is the window token.
        /// </summary>
        private sealed class DecorFrame : FrameLayout, IBinder
        {
            internal DecorFrame(Context pContext) : base(pContext)
            {
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace svAndroid = "http://schemas.android.com/apk/res/android";
        private readonly Context mvContext;

        private LayoutInflater(Context pContext)
        {
            mvContext = pContext;
        }

        /// <summary>
        /// Builds a new inflater on each call, where Android returns the context's layout inflater
        /// service.
        /// </summary>
        public static LayoutInflater From(Context pContext)
        {
            return new LayoutInflater(pContext);
        }

        /// <summary>
        /// Builds the views of layout pResource. With a root, they are added to it and the root
        /// is returned; without one, the layout's top view is returned.
        /// </summary>
        public View Inflate(int pResource, ViewGroup pRoot)
        {
            string lvName = mvContext.Resources.GetEntryName(pResource, "layout");
            string lvPath = System.IO.Path.Combine(Content.Res.Resources.ResourcesDir, "layout", lvName + ".xml");
            XElement lvTop = XDocument.Load(lvPath).Root;
            // A merge layout with a null root is not checked here and fails on its first child,
            // where Android throws InflateException at once.
            if (lvTop.Name.LocalName == "merge")
            {
                AddChildren(lvTop, pRoot);
                return pRoot;
            }
            View lvView = CreateView(lvTop);
            AddChildren(lvTop, lvView as ViewGroup);
            if (pRoot == null)
            {
                return lvView;
            }
            pRoot.AddView(lvView, LayoutParamsFor(lvTop, pRoot));
            return pRoot;
        }

        private void AddChildren(XElement pElement, ViewGroup pParent)
        {
            foreach (XElement lvChild in pElement.Elements())
            {
                View lvView = CreateView(lvChild);
                AddChildren(lvChild, lvView as ViewGroup);
                pParent.AddView(lvView, LayoutParamsFor(lvChild, pParent));
            }
        }

        private View CreateView(XElement pElement)
        {
            string lvTag = pElement.Name.LocalName;
            // A dotted tag matches an exported type's full name ignoring case, unlike Android's
            // exact Java class names; a bare tag is looked up only under these three namespaces.
            Type lvType = lvTag.Contains('.')
                ? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .Select(a => a.GetExportedTypes().FirstOrDefault(t => string.Equals(t.FullName, lvTag, StringComparison.OrdinalIgnoreCase)))
                    .FirstOrDefault(t => t != null)
                : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(n => typeof(View).Assembly.GetType(n + lvTag)).FirstOrDefault(t => t != null);
            if (lvType == null || !typeof(View).IsAssignableFrom(lvType))
            {
                throw new InflateException("Binary XML file: Error inflating class " + lvTag);
            }
            // The view gets an empty attribute set, and only id, visibility, text, hint and
            // orientation are read below, where Android applies every attribute.
            var lvAttrs = new XmlAttributeSet();
            ConstructorInfo lvWithAttrs = lvType.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            View lvView = lvWithAttrs != null
                ? (View)lvWithAttrs.Invoke(new object[] { mvContext, lvAttrs })
                : (View)Activator.CreateInstance(lvType, mvContext);

            string lvId = Attr(pElement, "id");
            if (lvId != null)
            {
                lvView.Id = mvContext.Resources.GetIdentifier(lvId.Substring(lvId.IndexOf('/') + 1), "id", mvContext.PackageName);
            }
            switch (Attr(pElement, "visibility"))
            {
                case "gone":
                    lvView.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    lvView.Visibility = ViewStates.Invisible;
                    break;
            }
            if (lvView is TextView lvText)
            {
                string lvValue = Attr(pElement, "text");
                if (lvValue != null)
                {
                    lvText.Text = mvContext.Resources.ResolveString(lvValue);
                }
                lvValue = Attr(pElement, "hint");
                if (lvValue != null)
                {
                    lvText.Hint = mvContext.Resources.ResolveString(lvValue);
                }
            }
            if (lvView is LinearLayout lvLinear && Attr(pElement, "orientation") == "vertical")
            {
                lvLinear.Orientation = Orientation.Vertical;
            }
            return lvView;
        }

        private ViewGroup.LayoutParams LayoutParamsFor(XElement pElement, ViewGroup pParent)
        {
            return pParent.GenerateLayoutParams(Dimension(Attr(pElement, "layout_width")), Dimension(Attr(pElement, "layout_height")));
        }

        /// <summary>
        /// A missing size becomes wrap_content, where Android throws; any unit but px or sp, such
        /// as pt, in or mm, is taken as dp, so "10pt" gives 10 dp.
        /// </summary>
        private int Dimension(string pValue)
        {
            if (pValue == null || pValue == "wrap_content")
            {
                return ViewGroup.LayoutParams.WrapContent;
            }
            if (pValue == "match_parent" || pValue == "fill_parent")
            {
                return ViewGroup.LayoutParams.MatchParent;
            }
            string lvUnit = new string(pValue.SkipWhile(c => char.IsDigit(c) || c == '.').ToArray());
            float lvNumber = float.Parse(pValue.Substring(0, pValue.Length - lvUnit.Length), System.Globalization.CultureInfo.InvariantCulture);
            ComplexUnitType lvType = lvUnit == "px" ? ComplexUnitType.Px : lvUnit == "sp" ? ComplexUnitType.Sp : ComplexUnitType.Dip;
            return (int)(TypedValue.ApplyDimension(lvType, lvNumber, mvContext.Resources.DisplayMetrics) + 0.5f);
        }

        private static string Attr(XElement pElement, string pName)
        {
            return (string)pElement.Attribute(svAndroid + pName);
        }
    }

    public class InflateException : Java.Lang.Exception
    {
        public InflateException(string pMessage) : base(pMessage)
        {
        }
    }
}
