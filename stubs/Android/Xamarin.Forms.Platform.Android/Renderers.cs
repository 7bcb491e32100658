// Stands in for the renderer base classes of Xamarin.Forms.Platform.Android that 002 derives
// from: a renderer is a view group that takes its element, raises OnElementChanged and
// OnElementPropertyChanged, makes its native control, and keeps the control's text and the
// element's text in step. Nothing is drawn.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Xamarin.Forms' own interface also declares ElementChanged, GetDesiredSize and UpdateLayout;
    /// this one lacks them.
    /// </summary>
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        VisualElementTracker Tracker { get; }

        ViewGroup ViewGroup { get; }

        AView View { get; }

        void SetElement(VisualElement pElement);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement pOldElement, TElement pNewElement)
        {
            OldElement = pOldElement;
            NewElement = pNewElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement pOldElement, VisualElement pNewElement) : base(pOldElement, pNewElement)
        {
        }
    }

    /// <summary>
    /// Keeps a renderer's native view at its element's bounds (in px).
    /// </summary>
    public class VisualElementTracker
    {
        private readonly IVisualElementRenderer mvRenderer;

        public VisualElementTracker(IVisualElementRenderer pRenderer)
        {
            mvRenderer = pRenderer;
        }

        public void UpdateLayout()
        {
            VisualElement lvElement = mvRenderer.Element;
            float lvDensity = mvRenderer.View.Context.Resources.DisplayMetrics.Density;
            Rectangle lvBounds = lvElement.Bounds;
            mvRenderer.View.Layout((int)(lvBounds.X * lvDensity), (int)(lvBounds.Y * lvDensity), (int)((lvBounds.X + lvBounds.Width) * lvDensity), (int)((lvBounds.Y + lvBounds.Height) * lvDensity));
        }
    }

    public static class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> svRenderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement pElement)
        {
            return svRenderers.TryGetValue(pElement, out IVisualElementRenderer lvRenderer) ? lvRenderer : null;
        }

        public static void SetRenderer(VisualElement pElement, IVisualElementRenderer pRenderer)
        {
            svRenderers.AddOrUpdate(pElement, pRenderer);
        }

        /// <summary>
        /// The registered renderer of the element's type (or its nearest base type), else a plain
        /// one, given the element.
        /// </summary>
        public static IVisualElementRenderer CreateRenderer(VisualElement pElement)
        {
#pragma warning disable CS0618
            Context lvContext = Forms.Context;
#pragma warning restore CS0618
            IVisualElementRenderer lvRenderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(pElement, lvContext)
                ?? new DefaultRenderer(lvContext);
            lvRenderer.SetElement(pElement);
            return lvRenderer;
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color pSelf)
        {
            return new global::Android.Graphics.Color((int)(pSelf.R * 255), (int)(pSelf.G * 255), (int)(pSelf.B * 255), (int)(pSelf.A * 255));
        }
    }

    public abstract class FormsViewGroup : ViewGroup
    {
        protected FormsViewGroup(Context pContext) : base(pContext)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context pContext) : base(pContext)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public VisualElementTracker Tracker { get; private set; }

        public ViewGroup ViewGroup => this;

        public AView View => this;

        /// <summary>
        /// Null is accepted here and a wrong element type fails at the cast, whereas Xamarin.Forms
        /// throws ArgumentNullException or ArgumentException; no ElementChanged event is raised
        /// either.
        /// </summary>
        public void SetElement(VisualElement pElement)
        {
            TElement lvOld = Element;
            if (lvOld != null)
            {
                lvOld.PropertyChanged -= OnElementPropertyChanged;
            }
            Element = (TElement)pElement;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
            }
            Tracker = Tracker ?? new VisualElementTracker(this);
            OnElementChanged(new ElementChangedEventArgs<TElement>(lvOld, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> pE)
        {
        }

        protected virtual void OnElementPropertyChanged(object pSender, PropertyChangedEventArgs pE)
        {
        }

        protected override void Dispose(bool pDisposing)
        {
            if (pDisposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }
            base.Dispose(pDisposing);
        }
    }

    internal sealed class DefaultRenderer : VisualElementRenderer<VisualElement>
    {
        internal DefaultRenderer(Context pContext) : base(pContext)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context pContext) : base(pContext)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl()
        {
            return null;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> pE)
        {
            base.OnElementChanged(pE);
            // Xamarin.Forms leaves creating the control to each renderer's own OnElementChanged;
            // here every subclass gets CreateNativeControl's result once, on its first non-null
            // element.
            if (pE.NewElement != null && Control == null)
            {
                TNativeView lvControl = CreateNativeControl();
                if (lvControl != null)
                {
                    SetNativeControl(lvControl);
                }
            }
        }

        protected void SetNativeControl(TNativeView pControl)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }
            Control = pControl;
            AddView(pControl, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
        }

        protected override void OnLayout(bool pChanged, int pLeft, int pTop, int pRight, int pBottom)
        {
            Control?.Layout(0, 0, pRight - pLeft, pBottom - pTop);
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context pContext) : base(pContext)
        {
        }
    }

    /// <summary>
    /// A renderer whose native control shows text that the element's Text property mirrors.
    /// </summary>
    public abstract class TextRenderer<TView, TNativeView> : ViewRenderer<TView, TNativeView> where TView : View where TNativeView : global::Android.Widget.TextView
    {
        private readonly BindableProperty mvTextProperty;
        private readonly bool mvTwoWay;

        protected TextRenderer(Context pContext, BindableProperty pTextProperty, bool pTwoWay) : base(pContext)
        {
            mvTextProperty = pTextProperty;
            mvTwoWay = pTwoWay;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> pE)
        {
            base.OnElementChanged(pE);
            if (pE.NewElement != null && Control != null)
            {
                // Only the text is copied; the Xamarin.Forms renderers for these views also apply
                // colour, font and alignment.
                Control.Text = (string)pE.NewElement.GetValue(mvTextProperty);
                if (mvTwoWay)
                {
                    Control.TextChangedInternal -= OnControlTextChanged;
                    Control.TextChangedInternal += OnControlTextChanged;
                }
            }
        }

        protected override void OnElementPropertyChanged(object pSender, PropertyChangedEventArgs pE)
        {
            base.OnElementPropertyChanged(pSender, pE);
            if (pE.PropertyName == mvTextProperty.PropertyName && Control != null && Control.Text != ((string)Element.GetValue(mvTextProperty) ?? ""))
            {
                Control.Text = (string)Element.GetValue(mvTextProperty);
            }
        }

        private void OnControlTextChanged(object pSender, EventArgs pE)
        {
            if (Element != null && (string)Element.GetValue(mvTextProperty) != Control.Text)
            {
                Element.SetValue(mvTextProperty, Control.Text);
            }
        }
    }

    public class LabelRenderer : TextRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context pContext) : base(pContext, Label.TextProperty, false)
        {
        }

        protected override global::Android.Widget.TextView CreateNativeControl()
        {
            return new global::Android.Widget.TextView(Context);
        }
    }

    public class EntryRenderer : TextRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context pContext) : base(pContext, Entry.TextProperty, true)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new FormsEditText(Context);
        }
    }

    public class EditorRenderer : TextRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context pContext) : base(pContext, Editor.TextProperty, true)
        {
        }

        protected override FormsEditText CreateNativeControl()
        {
            return new FormsEditText(Context);
        }
    }

    public class ButtonRenderer : TextRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context pContext) : base(pContext, Button.TextProperty, false)
        {
        }

        protected override global::Android.Widget.Button CreateNativeControl()
        {
            return new global::Android.Widget.Button(Context);
        }
    }

    /// <summary>
    /// No selection dialog opens on a tap, unlike Xamarin.Forms.
    /// </summary>
    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context pContext) : base(pContext)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl()
        {
            return new global::Android.Widget.EditText(Context);
        }
    }

    /// <summary>
    /// No date dialog opens on a tap, unlike Xamarin.Forms.
    /// </summary>
    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        public DatePickerRenderer(Context pContext) : base(pContext)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl()
        {
            return new global::Android.Widget.EditText(Context);
        }
    }

    /// <summary>
    /// The element's Source is never loaded, so the ImageView stays empty, unlike Xamarin.Forms.
    /// </summary>
    public class ImageRenderer : ViewRenderer<Image, global::Android.Widget.ImageView>
    {
        public ImageRenderer(Context pContext) : base(pContext)
        {
        }

        protected override global::Android.Widget.ImageView CreateNativeControl()
        {
            return new global::Android.Widget.ImageView(Context);
        }
    }

    /// <summary>
    /// No adapter is set, so no rows appear; Xamarin.Forms fills the list from the element's items.
    /// </summary>
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context pContext) : base(pContext)
        {
        }

        protected override global::Android.Widget.ListView CreateNativeControl()
        {
            return new global::Android.Widget.ListView(Context);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context pContext) : base(pContext)
        {
        }

        protected override global::Android.Webkit.WebView CreateNativeControl()
        {
            return new global::Android.Webkit.WebView(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> pE)
        {
            base.OnElementChanged(pE);
            // Only the source present when the element is set is loaded; Xamarin.Forms also
            // reloads when Source changes later.
            if (pE.NewElement?.Source is UrlWebViewSource lvUrl)
            {
                LoadUrl(lvUrl.Url);
            }
            else if (pE.NewElement?.Source is HtmlWebViewSource lvHtml)
            {
                Control.LoadData(lvHtml.Html, "text/html; charset=UTF-8", null);
            }
        }

        public void LoadUrl(string pUrl)
        {
            Control.LoadUrl(pUrl);
        }
    }

    /// <summary>
    /// Nothing is drawn; Xamarin.Forms paints the box's colour.
    /// </summary>
    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context pContext) : base(pContext)
        {
        }
    }

    /// <summary>
    /// No pages are hosted here, unlike Xamarin.Forms.
    /// </summary>
    public class NavigationRenderer : VisualElementRenderer<NavigationPage>
    {
        public NavigationRenderer(Context pContext) : base(pContext)
        {
        }
    }

    public class ScrollViewRenderer : global::Android.Support.V4.Widget.NestedScrollView, IVisualElementRenderer
    {
        public ScrollViewRenderer(Context pContext) : base(pContext)
        {
        }

        public VisualElement Element { get; private set; }

        public VisualElementTracker Tracker { get; private set; }

        public ViewGroup ViewGroup => this;

        public AView View => this;

        public void SetElement(VisualElement pElement)
        {
            VisualElement lvOld = Element;
            Element = pElement;
            Tracker = Tracker ?? new VisualElementTracker(this);
            OnElementChanged(new VisualElementChangedEventArgs(lvOld, pElement));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs pE)
        {
        }
    }

    public class CellRenderer : IRegisterable
    {
        public AView GetCell(Cell pItem, AView pConvertView, ViewGroup pParent, Context pContext)
        {
            return GetCellCore(pItem, pConvertView, pParent, pContext);
        }

        /// <summary>
        /// Each cell is an empty LinearLayout and pConvertView is ignored; Xamarin.Forms builds a
        /// view showing the cell.
        /// </summary>
        protected virtual AView GetCellCore(Cell pItem, AView pConvertView, ViewGroup pParent, Context pContext)
        {
            return new global::Android.Widget.LinearLayout(pContext);
        }
    }

    public class ViewCellRenderer : CellRenderer
    {
    }
}
