/*
 * Shows a label's text as HTML on Android. Whenever an element attaches or its Text changes, the
 * text is parsed with Android's Html.FromHtml and set on the native TextView as a spannable
 * buffer, so markup such as bold tags renders as styled spans.
 */
using System.ComponentModel;
using Android.Content;
using Android.Text;
using Android.Widget;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DraveRix.Controls.XFHtmlLabel), typeof(XFHtmlLabelRenderer))]

namespace DraveRix.Droid.Renderer
{
    class XFHtmlLabelRenderer : LabelRenderer
    {

        public XFHtmlLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // Null text becomes an empty string, so FromHtml always receives a string.
                Control.SetText(FromHtml(Element.Text ?? string.Empty), TextView.BufferType.Spannable);
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                if (Control != null)
                {

                    Control.SetText(FromHtml(Element.Text ?? string.Empty), TextView.BufferType.Spannable);
                }
            }
        }

        /// <summary>
        /// Uses the single-argument Html.FromHtml overload.
        /// </summary>
        protected ISpanned FromHtml(string strHtml)
        {
            return Android.Text.Html.FromHtml(strHtml);
        }
    }
}
