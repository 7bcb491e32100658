/*
 * Builds a tappable customer row with a circle-cropped avatar, the customer's name and a fixed
 * arrow image. The avatar and name are bound to CustomerAvatar and CustomerName on the
 * BindingContext, and a tap anywhere on the row raises CustomerCellTapEvent.
 */
using System;
using System.Collections.Generic;
using DraveRix.Theme;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace DraveRix.Controls
{
	public class CustomerViewCell : ViewCell
	{
		public event EventHandler CustomerCellTapEvent;

		public CustomerViewCell ()
		{
			var imageSize = ThemeUtils.MenuIconSizeM;
			// CircleTransformation makes FFImageLoading crop the loaded avatar to a circle before
			// it is shown.
			var imgCustomerAvatar = new XFCachedImage {
				WidthRequest = imageSize, 
				HeightRequest = imageSize, 
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				Transformations = new List<FFImageLoading.Work.ITransformation> 
				{
					new CircleTransformation ()
				}
			};
			imgCustomerAvatar.SetBinding(XFCachedImage.ImageSourceUrlProperty, "CustomerAvatar");

			var lblCustomerName = new XFLabel {
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSmall ()
			};
			lblCustomerName.SetBinding (Label.TextProperty, "CustomerName");

			var checkmoreSize = ThemeUtils.ArrowSize;
			// The arrow's source is set once here rather than bound, so every row shows the same
			// image.
			var imgCheckmore = new Image {
				Source = ThemeUtils.GetImageSource ("checkmore_bg"),
				HeightRequest = checkmoreSize,
				WidthRequest = checkmoreSize,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};

			var lMainStackLayout = new StackLayout {
				BackgroundColor = ThemeUtils.ContentViewColor (),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness (10, 5, 5, 5),
				Spacing = 8,
				Orientation = StackOrientation.Horizontal
			};
			lMainStackLayout.Children.Add (imgCustomerAvatar);
			lMainStackLayout.Children.Add (lblCustomerName);
			lMainStackLayout.Children.Add (imgCheckmore);

			// One recognizer instance is shared by the three children and by the row itself. Taps
			// on the avatar, the name, the arrow, or the row's padding and spacing all reach
			// OnTappedEvent.
			var lTapRecognizer = new TapGestureRecognizer ();
			lTapRecognizer.Tapped += OnTappedEvent;
			imgCustomerAvatar.GestureRecognizers.Add (lTapRecognizer);
			lblCustomerName.GestureRecognizers.Add (lTapRecognizer);
			imgCheckmore.GestureRecognizers.Add (lTapRecognizer);
			lMainStackLayout.GestureRecognizers.Add (lTapRecognizer);

			this.View = lMainStackLayout;
		}

		/// <summary>
		/// Raises the event only when it has a subscriber, passing the cell as sender and null
		/// arguments. Handlers must therefore read anything they need from the cell itself.
		/// </summary>
		void OnTappedEvent (object sender, EventArgs e)
		{
			if (this.CustomerCellTapEvent != null) {
				this.CustomerCellTapEvent (this, null);
			}
		}
	}
}
