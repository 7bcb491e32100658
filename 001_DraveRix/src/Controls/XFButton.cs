/*
 * A Button with extra bindable properties for an image, left and right drawables, a drawable
 * selector, drawable padding, and disabled-state image and text color. It also picks a platform
 * default height when none was requested. Every property-changed callback here is empty, so
 * nothing in this class acts when these values change; they are only stored and read back.
 */
using Xamarin.Forms;
namespace DraveRix.Controls
{
    public class XFButton : Button
    {
        /// <summary>
        /// Image file name, empty by default and two-way bound.
        /// </summary>
        public static readonly BindableProperty ImageFileProperty =
        BindableProperty.Create(nameof(ImageFile), typeof(string), typeof(XFButton), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );

        public static readonly BindableProperty DrawableSelectorProperty =
        BindableProperty.Create(nameof(DrawableSelector), typeof(string), typeof(ImageButton), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );

        

        public XFButton()
        {
            // HeightRequest is -1 when no height has been requested, which is the Xamarin.Forms
            // default, so a fresh button takes a platform height.
            if(this.HeightRequest == -1)
            {
                // iOS gets 44, Android gets 48, and WinPhone or any other platform gets 32.
                switch (Device.OS)
                {
                    case TargetPlatform.iOS:
                        this.HeightRequest = 44;
                        break;
                    case TargetPlatform.Android:
                        this.HeightRequest = 48;
                        break;
                    case TargetPlatform.WinPhone:
                    default:
                        this.HeightRequest = 32;
                        break;
                }
            }
             
        }

        public string ImageFile
        {
            get { return (string)GetValue(ImageFileProperty); }
            set { SetValue(ImageFileProperty, value); }
        }
        public string DrawableSelector
        {
            get { return (string)GetValue(DrawableSelectorProperty); }
            set { SetValue(DrawableSelectorProperty, value); }
        }
        /// <summary>
        /// Image file name for the disabled state, empty by default.
        /// </summary>
        public static readonly BindableProperty DisableImageFileProperty = BindableProperty.Create(nameof(DisableImageFile), typeof(string), typeof(XFButton), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );
        public string DisableImageFile
        {
            get { return (string)GetValue(DisableImageFileProperty); }
            set { SetValue(DisableImageFileProperty, value); }
        }
        /// <summary>
        /// Its default is default(Color), which the getter below treats as unset.
        /// </summary>
        public static readonly BindableProperty DisableTextColorProperty = BindableProperty.Create(nameof(DisableTextColor), typeof(Color), typeof(XFButton), default(Color), BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );
        /// <summary>
        /// On read, a stored value equal to default(Color) falls back to the button's TextColor.
        /// Explicitly assigning default(Color) therefore also reads back as TextColor, and any
        /// other value is returned unchanged.
        /// </summary>
        public Color DisableTextColor
        {
            get {
                var disableTextColor = (Color)GetValue(DisableTextColorProperty);
                if (default(Color) == disableTextColor)
                {
                    return (Color)GetValue(TextColorProperty);
                }
                return (Color)GetValue(DisableTextColorProperty);
            }
            set { SetValue(DisableTextColorProperty, value); }
        }
        #region drawables
        /// <summary>
        /// File name for a drawable on the right side of the button, empty by default.
        /// </summary>
        public static readonly BindableProperty RightDrawableFileProperty = BindableProperty.Create(nameof(RightDrawableFile), typeof(string), typeof(XFButton), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );
        public string RightDrawableFile
        {
            get { return (string)GetValue(RightDrawableFileProperty); }
            set { SetValue(RightDrawableFileProperty, value); }
        }
        /// <summary>
        /// Padding between the drawables and the text, stored as an int with a default of 0.
        /// </summary>
        public static readonly BindableProperty DrawablePaddingProperty = BindableProperty.Create(nameof(DrawablePadding), typeof(int), typeof(XFButton), 0, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );

        public int DrawablePadding
        {
            get { return (int)GetValue(DrawablePaddingProperty); }
            set { SetValue(DrawablePaddingProperty, value); }
        }
        /// <summary>
        /// File name for a drawable on the left side of the button, empty by default.
        /// </summary>
        public static readonly BindableProperty LeftDrawableFileProperty = BindableProperty.Create(nameof(LeftDrawableFile), typeof(string), typeof(XFButton), string.Empty, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
        }
       );
        public string LeftDrawableFile
        {
            get { return (string)GetValue(LeftDrawableFileProperty); }
            set { SetValue(LeftDrawableFileProperty, value); }
        }
        #endregion drawables
    }
}
