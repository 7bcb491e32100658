/*
 * Extends Label with three bindable properties, Padding, ImageFile and Lines, that nothing in this
 * class reads; it only stores their values.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{		
    public class XFAllowCopyLabel: Label
    {
	
        /// <summary>
        /// Padding defaults to a zero Thickness and binds one way.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(XFAllowCopyLabel), default(Thickness), BindingMode.OneWay);
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// ImageFile defaults to an empty string and binds two way by default; its change callback
        /// does nothing.
        /// </summary>
        public static readonly BindableProperty ImageFileProperty = BindableProperty.Create(
            "ImageFile", typeof(string), typeof(XFAllowCopyLabel), "", BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            });

        public string ImageFile
        {
            get { return (string)GetValue(ImageFileProperty); }
            set { SetValue(ImageFileProperty, value); }
        }
        /// <summary>
        /// Lines defaults to 0 and binds two way by default.
        /// </summary>
        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
           "Lines", typeof(int), typeof(XFAllowCopyLabel), 0, BindingMode.TwoWay);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
