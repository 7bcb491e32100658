using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    /// <summary>
    /// IndicatorDots fed by a bindable list of pages: one dot per item, rebuilt when the list is
    /// replaced. DotSize is IndicatorDots.PointSize under the name PageHeaderLayout uses.
    /// </summary>
    public class PagerIndicatorDots : IndicatorDots
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(PagerIndicatorDots), null, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var lvDots = (PagerIndicatorDots)bindable;
                    lvDots.DotCount = newValue == null ? 0 : ((IEnumerable)newValue).Cast<object>().Count();
                });

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public double DotSize
        {
            get { return PointSize; }
            set { PointSize = value; }
        }
    }
}
