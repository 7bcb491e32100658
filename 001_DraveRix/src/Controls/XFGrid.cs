/*
 * A Grid with a two-way bindable ViewId string, empty by default, that lets a layout carry an
 * identifier; no change logic runs when it is set.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class XFGrid : Grid
    {
        public XFGrid()
        {}

        public const string ViewIdPropertyName = "ViewId";
        public static readonly BindableProperty ViewIdProperty = BindableProperty.Create("ViewId", typeof(string), typeof(XFGrid), "",
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

        public string ViewId
        {
            get { return (string)GetValue(ViewIdProperty); }
            set { SetValue(ViewIdProperty, value); }
        }
    }
}
