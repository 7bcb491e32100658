/*
 * A ScrollView with two bindable flags: IsScrollEnabled, which defaults to true, and
 * ScrollBarEnabled, which defaults to false. Neither has change logic here, so the values are only
 * stored and exposed for binding.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFScrollView : ScrollView
	{
		public XFScrollView() : base()
		{
		}

		/// <summary>
		/// These constants match the registered property names, so PropertyChanged handlers can
		/// test for either flag.
		/// </summary>
		public const string IsScrollEnabledPropertyName = "IsScrollEnabled";
		public const string ScrollBarEnabledPropertyName = "ScrollBarEnabled";
		public static readonly BindableProperty IsScrollEnabledProperty = BindableProperty.Create("IsScrollEnabled", typeof(bool), typeof(XFScrollView), true,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public static readonly BindableProperty ScrollBarEnabledProperty = BindableProperty.Create("ScrollBarEnabled", typeof(bool), typeof(XFListView), false,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public bool IsScrollEnabled
		{
			get { return (bool)GetValue(IsScrollEnabledProperty); }
			set { SetValue(IsScrollEnabledProperty, value); }
		}

		public bool ScrollBarEnabled
		{
			get { return (bool)GetValue(ScrollBarEnabledProperty); }
			set { SetValue(ScrollBarEnabledProperty, value); }
		}
	}
}
