/*
 * Renders the shared editor control on Android as a native multi-line EditText whose background,
 * hint, gravity and padding follow XFEditor properties. OnElementChanged applies all of them once
 * when a new element attaches. OnElementPropertyChanged re-applies only the one whose bindable
 * property changed. Background drawables come from SkinEngineManager, looked up by the element's
 * ImageFile value.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(XFEditor), typeof(XFEditorRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// Holds the native EditText captured when an element attaches.
        /// </summary>
        private EditText controlEditText;

        public XFEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // temp is read only inside the NewElement branch below, where Element is the newly
            // attached XFEditor.
            var temp = (XFEditor)Element;

            if (e.NewElement != null)
            {
                if (Control != null)
                {

                    var element = (XFEditor)e.NewElement;
                    controlEditText = Control;

                    var drawable = SkinEngineManager.GetInstance().GetDrawable(element.ImageFile);
                    // When the skin has no drawable for ImageFile, the background is removed with
                    // null instead of keeping whatever the base renderer set.
                    if (drawable != null)
                    {
                        controlEditText.SetBackground(drawable);
                    }
                    else
                    {
                        controlEditText.SetBackground(null);
                    }
                    // The hint is set only when the placeholder has text, so an empty placeholder
                    // leaves the hint as the base renderer left it.
                    if (!string.IsNullOrEmpty(element.Placeholder))
                    {
                        Control.Hint = temp.Placeholder;
                    }
                }
            }
            // Alignment and padding run on every element change, including detach; both do nothing
            // when Element is not an XFEditor.
            SetTextAlignment();
            UpdatePadding();
        }
        private void UpdatePadding()
        {
            var element = Element as XFEditor;
            if (element != null)
            {
                // A zero Thickness counts as unset, so the native control keeps its own padding.
                // Other values go straight to SetPadding as pixels, truncated to int; for example,
                // Left 8.7 becomes 8.
                if (element.Padding != default(Thickness))
                {
                    Control.SetPadding((int)element.Padding.Left, (int)element.Padding.Top, (int)element.Padding.Right, (int)element.Padding.Bottom);
                }
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Each handled property is checked on its own, so only the one named in PropertyName
            // is refreshed.
            if (e.PropertyName == XFEditor.TextAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }
            if (e.PropertyName == XFEditor.PaddingProperty.PropertyName)
            {
                UpdatePadding();
            }
            if (e.PropertyName == XFEditor.ImageFileProperty.PropertyName)
            {
                SetBackground();
            }
            // Unlike OnElementChanged, an empty placeholder is copied to Hint here too, which
            // clears any earlier hint.
            if (e.PropertyName == XFEditor.PlaceholderProperty.PropertyName)
            {
                var element = (XFEditor)Element;
                Control.Hint = element.Placeholder;
            }
        }
        /// <summary>
        /// Called on ImageFile changes; it passes the lookup result straight through, so a missing
        /// drawable clears the background, as on attach.
        /// </summary>
        private void SetBackground()
        {
            if (Element != null && Control != null)
            {
                var btn = Control as FormsEditText;
                var drawable = SkinEngineManager.GetInstance().GetDrawable((this.Element as XFEditor).ImageFile);
                btn.SetBackground(drawable);
            }
        }

        private void SetTextAlignment()
        {
            XFEditor element = Element as XFEditor;

            if (element != null)
            {
                // Each name reads as horizontal_vertical: the first part picks Start,
                // CenterHorizontal or End, and the second picks Top, CenterVertical or Bottom. For
                // example, Start_End becomes Start | Bottom. Start_Start uses Start alone and sets
                // no vertical bit.
                switch (element.TextAlign)
                {
                    case EditorTextAlignEnum.Start_Start:
                        Control.Gravity = GravityFlags.Start;
                        break;
                    case EditorTextAlignEnum.Start_Center:
                        Control.Gravity = GravityFlags.Start | GravityFlags.CenterVertical;
                        break;
                    case EditorTextAlignEnum.Start_End:
                        Control.Gravity = GravityFlags.Start | GravityFlags.Bottom;
                        break;
                    case EditorTextAlignEnum.Center_Start:
                        Control.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Top;
                        break;
                    case EditorTextAlignEnum.Center_Center:
                        Control.Gravity = GravityFlags.Center;
                        break;
                    case EditorTextAlignEnum.Center_End:
                        Control.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Bottom;
                        break;
                    case EditorTextAlignEnum.End_Start:
                        Control.Gravity = GravityFlags.End | GravityFlags.Top;
                        break;
                    case EditorTextAlignEnum.End_Center:
                        Control.Gravity = GravityFlags.End | GravityFlags.CenterVertical;
                        break;
                    case EditorTextAlignEnum.End_End:
                        Control.Gravity = GravityFlags.End | GravityFlags.Bottom;
                        break;
                    // Any other value leaves the current gravity unchanged.
                    default:
                        break;
                }
            }
        }
    }
}
