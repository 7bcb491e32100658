/*
 * Builds a tappable list cell with an icon, a themed text label and a trailing arrow image, and
 * fills the icon and text from a PageModel binding context. Taps on the row are raised again as
 * ViewCellTapEvent, with the cell as sender and null event args.
 */
using System;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.Common;

namespace DraveRix.Controls
{
	public class MyServicesCenterViewCell : ViewCell
	{
		private Image mvIconImage;
		private Label mvContentLabel;
		private XFImage mvArrowImage;
        public event EventHandler ViewCellTapEvent;

		public MyServicesCenterViewCell()
		{
			var TabBarIconSize = ThemeUtils.MenuIconSizeS;
			mvIconImage = new Image {
				HeightRequest = TabBarIconSize,
				WidthRequest = TabBarIconSize,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit
			};

			mvContentLabel = new Label()
			{
			  VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
				VerticalTextAlignment = TextAlignment.Center,
			};
			var ArrowSize = ThemeUtils.ArrowSize ;
			mvArrowImage = new XFImage
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				WidthRequest = ArrowSize,
				HeightRequest = ArrowSize,
				Aspect = Aspect.AspectFit,
				Source = ThemeUtils.GetImageSource("checkmore_bg")
			};

			var contentLayout = new StackLayout
			{
                BackgroundColor = ThemeUtils.ContentViewColor(),
				Padding = new Thickness(20, 0, 0, 0),
				Spacing = 18,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			contentLayout.Children.Add(mvIconImage);
			contentLayout.Children.Add(mvContentLabel);
			contentLayout.Children.Add(mvArrowImage);
			View = contentLayout;
			// The recognizer sits on the row layout, so a tap anywhere in the row, the arrow
			// included, raises the event.
			var tapRecognizer = new TapGestureRecognizer();
			tapRecognizer.Tapped += OnTappedEvent;
			View.GestureRecognizers.Add(tapRecognizer);
		}

		private void OnTappedEvent(object sender, EventArgs e)
		{
			ViewCellTapEvent?.Invoke(this, null);
		}

		/// <summary>
		/// Runs on every property change, not only on BindingContext changes, and reapplies the
		/// icon and the localized label whenever the context is a PageModel. Any other context
		/// leaves the previous icon and text in place.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (BindingContext != null && BindingContext is PageModel)
			{
				var page = BindingContext as PageModel;
				mvIconImage.Source = ThemeUtils.GetImageSource(page.ImageFile);
				mvContentLabel.Text = ThemeUtils.GetLabel(page.LabelID);
			}
		}
	}
}
