/*
 * Editor subclass that sets a platform-based default height and adds bindable properties for
 * padding, an identifier, an image file, text alignment and a placeholder. The class itself only
 * stores these values, because the property-changed callbacks are empty and nothing here reads
 * them beyond the accessors.
 */
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;
namespace DraveRix.Controls
{
    public class XFEditor : Editor
    {
        public XFEditor()
        {
            // HeightRequest is -1 when no height has been requested, so the default applies only
            // in that case.
            if (base.HeightRequest == -1)
            {
                // iOS gets 36.5 and Android 45.5; any other platform value falls to 32.
                switch (Device.OS)
                {
                    case TargetPlatform.iOS:
                        base.HeightRequest = 36.5;
                        break;
                    case TargetPlatform.Android:
                        base.HeightRequest = 45.5;
                        break;
                    default:
                        base.HeightRequest = 32;
                        break;
                }
            }
        }
        public Thickness Padding
        {
            get
            {
                return (Thickness)base.GetValue(PaddingProperty);
            }
            set
            {
                base.SetValue(PaddingProperty, value);
            }
        }
        /// <summary>
        /// The default is zero on every side, and the value flows one way from a binding source
        /// into the control.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create(
            propertyName: "Padding",
            returnType: typeof(Thickness),
            declaringType: typeof(XFEditor),
            defaultValue: new Thickness(0, 0, 0, 0),
            defaultBindingMode: BindingMode.OneWay);
        public const string IdentifiedIdPropertyName = "IdentifiedId";
        public string IdentifiedId
        {
            get { return (string)GetValue(IdentifiedIdProperty); }
            set { SetValue(IdentifiedIdProperty, value); }
        }
        /// <summary>
        /// Two-way binding writes changes made on the control back to the source; the change
        /// callback does nothing.
        /// </summary>
        public static readonly BindableProperty IdentifiedIdProperty = BindableProperty.Create(
            IdentifiedIdPropertyName,
            typeof(string),
            typeof(XFEditor),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            }
        );
        public const string ImageFilePropertyName = "ImageFile";
        public string ImageFile
        {
            get { return (string)GetValue(ImageFileProperty); }
            set { SetValue(ImageFileProperty, value); }
        }
        /// <summary>
        /// Same pattern as IdentifiedId: the default is empty, the binding is two-way, and the
        /// change callback is empty.
        /// </summary>
        public static readonly BindableProperty ImageFileProperty = BindableProperty.Create(
            ImageFilePropertyName,
            typeof(string),
            typeof(XFEditor),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            }
        );

        public EditorTextAlignEnum TextAlign
        {
            get
            {
                return (EditorTextAlignEnum)base.GetValue(TextAlignProperty);
            }
            set
            {
                base.SetValue(TextAlignProperty, value);
            }
        }
        /// <summary>
        /// The default alignment is Start_Center, and the binding mode is one-way.
        /// </summary>
        public static readonly BindableProperty TextAlignProperty = BindableProperty.Create(
            propertyName: "TextAlign",
            returnType: typeof(EditorTextAlignEnum),
            declaringType: typeof(XFEditor),
            defaultValue: EditorTextAlignEnum.Start_Center,
            defaultBindingMode: BindingMode.OneWay);

        public string Placeholder
        {
            get
            {
                return (string)base.GetValue(PlaceholderProperty);
            }
            set
            {
                base.SetValue(PlaceholderProperty, value);
            }
        }

        /// <summary>
        /// The default is an empty placeholder, and the empty callback means changes only update
        /// the stored value.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            "Placeholder",
            typeof(string),
            typeof(XFEditor),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            }
        );
    }
}
