/*
 * A DatePicker that carries extra bindable styling values: an image file, a font size, a text
 * color held as a string, a current value string, padding, text alignment and border style. The
 * constructor sets nothing, and the property-changed callbacks are empty. The values are only
 * stored and returned by the wrapper properties.
 */
using Xamarin.Forms;
using DraveRix.Enums;
namespace DraveRix.Controls
{
    public class XFDatePicker : DatePicker
    {
        public const string ImageFilePropertyName = "ImageFile";        
        public const string FontSizePropertyName = "FontSize";
        public const string TexeColorPropertyName = "TextColor";
        public const string CurrentValuePropertyName = "CurrentValue";

        /// <summary>
        /// Image file name, empty by default and two-way bound.
        /// </summary>
        public static readonly BindableProperty ImageFileProperty =
        BindableProperty.Create(ImageFilePropertyName, typeof(string), typeof(XFDatePicker), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );        

       
        /// <summary>
        /// The default comes from ThemeUtils.FontSizeFixMicro(). It is evaluated once, when the
        /// static fields initialize, and shared by every instance.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
        BindableProperty.Create(FontSizePropertyName, typeof(double), typeof(XFDatePicker), DraveRix.Theme.ThemeUtils.FontSizeFixMicro(), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
        );

        /// <summary>
        /// The text color is kept as a string, not a Color, with an empty default.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(TexeColorPropertyName, typeof(string), typeof(XFDatePicker), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
        );

       
        
        /// <summary>
        /// A free-form string value, two-way bound, starting empty.
        /// </summary>
        public static readonly BindableProperty CurrentValueProperty =
        BindableProperty.Create(CurrentValuePropertyName, typeof(string), typeof(XFDatePicker), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
        );

        public XFDatePicker ()
        {
        }

        public string ImageFile
        {
            get { return (string)GetValue(ImageFileProperty); }
            set { SetValue(ImageFileProperty, value); }
        }

       

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
        public string TextColor
        {
            get { return (string)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }
        public string CurrentValue
        {
            get { return (string)GetValue(CurrentValueProperty); }
            set { SetValue(CurrentValueProperty, value); }
        }
        /// <summary>
        /// Bound one-way by default, and starts as a zero Thickness on all four sides.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(XFDatePicker), default(Thickness), BindingMode.OneWay);
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
        /// <summary>
        /// Defaults to TextAlignment.Start with one-way binding.
        /// </summary>
        public static readonly BindableProperty TextAlignProperty = BindableProperty.Create("TextAlign", typeof(TextAlignment), typeof(XFDatePicker), TextAlignment.Start, BindingMode.OneWay, null, null, null, null);
        public TextAlignment TextAlign
        {
            get { return (TextAlignment)GetValue(TextAlignProperty); }
            set { SetValue(TextAlignProperty, value); }
        }

        /// <summary>
        /// Defaults to BorderStyleRoundedRect with one-way binding.
        /// </summary>
        public static readonly BindableProperty BorderStyleProperty = BindableProperty.Create("BorderStyle", typeof(BorderStyle), typeof(XFPicker), BorderStyle.BorderStyleRoundedRect, BindingMode.OneWay, null, null, null, null);
        public BorderStyle BorderStyle
        {
            get { return (BorderStyle)GetValue(BorderStyleProperty); }
            set { SetValue(BorderStyleProperty, value); }
        }

    }
}
