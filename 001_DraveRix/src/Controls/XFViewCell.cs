/*
 * ViewCell that adds a single bindable string, Background_ImageFile, with an empty default and
 * two-way binding; its change callback is empty, so this class only holds the value.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class XFViewCell : ViewCell
    {
        public XFViewCell() : base()
        {
        }
        public const string Background_ImageFilePropertyName = "Background_ImageFile";
        public string Background_ImageFile
        {
            get { return (string)GetValue(Background_ImageFileProperty); }
            set { SetValue(Background_ImageFileProperty, value); }
        }
        /// <summary>
        /// Assigning the property through SetValue stores it on the cell and notifies bindings; no
        /// other reaction happens here.
        /// </summary>
        public static readonly BindableProperty Background_ImageFileProperty = BindableProperty.Create(
            Background_ImageFilePropertyName,
            typeof(string),
            typeof(XFViewCell),
            defaultValue: "",
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
            }
        );
    }
}
