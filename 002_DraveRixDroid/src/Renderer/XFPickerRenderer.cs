/*
 * Android renderer for XFPicker that styles the native EditText from the element's skin
 * properties. The background image and text colour are resolved through SkinEngineManager,
 * alongside font size, text alignment, padding and border style. OnElementChanged applies all of
 * them once the control exists. OnElementPropertyChanged reapplies only the property that changed.
 * The helpers read from Element or the cached sourceView and write to Control or targetView, which
 * refer to the same native view after OnElementChanged.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;

using Android.Content;
using Android.Widget;
using Android.App;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using DraveRix.Enums;

[assembly: ExportRenderer(typeof(XFPicker), typeof(XFPickerRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFPickerRenderer : PickerRenderer
    {
        private XFPicker sourceView;
        private EditText targetView;

        public XFPickerRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null && Control != null)
            {
                sourceView = (XFPicker)e.NewElement;

                targetView = this.Control;
                if (!string.IsNullOrEmpty(sourceView.ImageFile))
                {
                    // The background is cleared first, then replaced by the skin drawable looked
                    // up by the ImageFile key.
                    this.targetView.SetBackground(null);
                    this.targetView.SetBackground(SkinEngineManager.GetInstance().GetDrawable(sourceView.ImageFile));
                }
                if (!string.IsNullOrEmpty(sourceView.TextColor))
                {
                    // TextColor holds a skin resource id string, which the skin engine turns into
                    // a colour.
                    targetView.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId(sourceView.TextColor));
                }
                // FontSize is a double in Forms and is narrowed to float for the native text size.
                this.Control.TextSize = (float)sourceView.FontSize;
            }
            // Border style is applied after the image, so BorderStyle.None removes the ImageFile
            // background set just above.
            this.UpdateBorderStyle(this.sourceView.BorderStyle);
            SetTextAlignment();
            UpdatePadding();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == XFPicker.FontSizeProperty.PropertyName)
            {
                targetView.TextSize = (float)this.sourceView.FontSize;
            }
            if (e.PropertyName == XFPicker.TextColorProperty.PropertyName)
            {
                targetView.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId(sourceView.TextColor));
            }
            // An ImageFile that changes to null or empty is ignored, leaving the previous
            // background in place.
            if (e.PropertyName == XFPicker.ImageFileProperty.PropertyName && !string.IsNullOrEmpty(sourceView.ImageFile))
            {
                this.targetView.SetBackground(null);
                this.targetView.SetBackground(SkinEngineManager.GetInstance().GetDrawable(sourceView.ImageFile));

            }
            if (e.PropertyName == XFPicker.TextAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }
            if (e.PropertyName == XFPicker.PaddingProperty.PropertyName)
            {
                UpdatePadding();
            }
            if (e.PropertyName == XFPicker.BorderStyleProperty.PropertyName)
            {
                this.UpdateBorderStyle(this.sourceView.BorderStyle);

            }
        }

        private void UpdatePadding()
        {
            var entry = this.Element as XFPicker;
            if (entry != null)
            {
                Thickness padding = entry.Padding;
                // The default Thickness is all zeros, so an element with no padding keeps the
                // native control's own padding instead of having it zeroed. Each side is truncated
                // to int: a Left of 4.7 becomes 4.
                if (padding != new Thickness())
                {
                    Control.SetPadding(
                        (int)entry.Padding.Left,
                        (int)entry.Padding.Top,
                        (int)entry.Padding.Right,
                        (int)entry.Padding.Bottom
                        );
                }
            }
        }

        void SetTextAlignment()
        {
            var entry = this.Element as XFPicker;
            if (entry != null)
            {
                // Center centres on both axes, while Start and End add vertical centring. Any
                // other TextAlignment value leaves Gravity unchanged.
                switch (entry.TextAlign)
                {
                    case Xamarin.Forms.TextAlignment.Center:
                        Control.Gravity = Android.Views.GravityFlags.Center;
                        break;
                    case Xamarin.Forms.TextAlignment.End:
                        Control.Gravity = Android.Views.GravityFlags.End | Android.Views.GravityFlags.CenterVertical;
                        break;
                    case Xamarin.Forms.TextAlignment.Start:
                        Control.Gravity = Android.Views.GravityFlags.Start | Android.Views.GravityFlags.CenterVertical;
                        break;
                }
            }
        }
        private void UpdateBorderStyle(BorderStyle Style)
        {
            // Only None has an effect, and it drops the background. Line, DottetLine, DotLine and
            // any other value leave the control untouched.
            switch (Style)
            {
                case BorderStyle.None:
                    targetView.Background = null;
                    break;
                case BorderStyle.Line:
                case BorderStyle.DottetLine:
                case BorderStyle.DotLine:
                    break;
                default:
                    break;
            }
        }
    }
}
