/*
 * Renders Entry on Android as a native EditText styled from XFEntry properties: a skin background
 * or a plain colour, an optional left icon, select-all-on-focus, gravity and padding.
 * OnElementChanged sets these up when an element attaches. It also hands the element a
 * RequestFocusAction delegate so shared code can move focus into the native field.
 * OnElementPropertyChanged re-applies only the part that matches the changed property. Drawables
 * are looked up by file name through SkinEngineManager.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(Entry), typeof(XFEntryRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFEntryRenderer : EntryRenderer
    {
        private EditText controlEditText;
        public XFEntryRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Element is cast to XFEntry, and the renderer reads XFEntry-only properties
            // throughout.
            var temp = (XFEntry)Element;

            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    var element = (XFEntry)e.NewElement;
                    controlEditText = Control;
                    var drawable = SkinEngineManager.GetInstance().GetDrawable(element.ImageFile);
                    // With no skin drawable, the background falls back to the element's
                    // BackgroundColor converted to an Android colour.
                    if (drawable != null)
                    {
                        controlEditText.SetBackground(drawable);
                    }
                    else
                    {
                        controlEditText.SetBackgroundColor(element.BackgroundColor.ToAndroid());
                    }

                    var leftDrawable = SkinEngineManager.GetInstance().GetDrawable(element.LeftDrawableFile);
                    if (leftDrawable != null)
                    {
                        // SetCompoundDrawables uses whatever bounds the drawable already has, so
                        // they are first set to its minimum size; for example, a 24x32 icon gets
                        // bounds 0,0,24,32.
                        leftDrawable.SetBounds(0, 0, leftDrawable.MinimumWidth, leftDrawable.MinimumHeight);
                        // Only the left slot is filled, and passing null for the others removes
                        // any top, right or bottom compound drawable.
                        controlEditText.SetCompoundDrawables(leftDrawable, null, null, null);
                    }
                    controlEditText.SetSelectAllOnFocus(true);


                    // Gives the shared element a callback that focuses controlEditText; it depends
                    // on that field having been assigned just above.
                    temp.RequestFocusAction = RequestFocusAction;

                }
            }
            SetTextAlignment();
            UpdatePadding();
        }

        /// <summary>
        /// Runs each time the element invokes RequestFocusAction.
        /// </summary>
        private void RequestFocusAction()
        {
            controlEditText.RequestFocus();
        }

        private void UpdatePadding()
        {
            var element = Element as XFEntry;
            if (element != null)
            {
                // A zero Thickness means unset. Other values are truncated to int and passed as
                // pixels.
                if (element.Padding != default(Thickness))
                {
                    Control.SetPadding((int)element.Padding.Left, (int)element.Padding.Top, (int)element.Padding.Right, (int)element.Padding.Bottom);
                }
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == XFEntry.TextAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }
            if (e.PropertyName == XFEntry.PaddingProperty.PropertyName)
            {
                UpdatePadding();
            }

            if (e.PropertyName == XFEntry.ImageFileProperty.PropertyName)
            {
                SetBackground();
            }

            if (e.PropertyName == XFEntry.LeftDrawableFileProperty.PropertyName)
            {
                var btn = Control;
                var leftDrawable = SkinEngineManager.GetInstance().GetDrawable((this.Element as XFEntry).LeftDrawableFile);
                // A missing left drawable leaves the previous icon in place.
                if (leftDrawable != null)
                {
                    leftDrawable.SetBounds(0, 0, leftDrawable.MinimumWidth, leftDrawable.MinimumHeight);
                    btn.SetCompoundDrawables(leftDrawable, null, null, null);
                }
            }
            // A colour change applies only while ImageFile is empty, so a skin background is not
            // overwritten by a plain colour.
            if (e.PropertyName == Entry.BackgroundColorProperty.PropertyName && string.IsNullOrEmpty((this.Element as XFEntry).ImageFile))
            {
                var btn = Control;
                btn.SetBackgroundColor((this.Element as XFEntry).BackgroundColor.ToAndroid());
            }

        }
        /// <summary>
        /// Passes the lookup result straight through, so a missing drawable clears the background
        /// instead of falling back to BackgroundColor as on attach.
        /// </summary>
        private void SetBackground()
        {
            if (Element != null && Control != null)
            {
                var btn = Control as FormsEditText;
                var drawable = SkinEngineManager.GetInstance().GetDrawable((this.Element as XFEntry).ImageFile);
                btn.SetBackground(drawable);
            }
        }
        private void SetTextAlignment()
        {
            XFEntry element = Element as XFEntry;
            if (element != null)
            {
                // Horizontal placement follows TextAlign, and vertical placement is always
                // centred. Center maps to Gravity.Center, while Start and End are each paired with
                // CenterVertical.
                switch (element.TextAlign)
                {
                    case TextAlignment.Center:
                        Control.Gravity = GravityFlags.Center;
                        break;
                    case TextAlignment.End:
                        Control.Gravity = GravityFlags.End | GravityFlags.CenterVertical;
                        break;
                    case TextAlignment.Start:
                        Control.Gravity = GravityFlags.Start | GravityFlags.CenterVertical;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
