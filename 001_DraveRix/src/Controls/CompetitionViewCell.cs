/*
 * Builds a list row for a competition with a poster image, a title and active-period pair on the
 * left, a state button on the right, and a one-unit separator below. Every displayed value comes
 * from a binding on the cell's BindingContext. Taps on the poster and clicks on the state button
 * both go to OnTappedEvent. That handler turns them into a CompetitionCellTapEvent carrying an
 * ArgumentInfo, whose ArgumentType tells the subscriber which view to open.
 */
using System;

using Xamarin.Forms;
using DraveRix.Theme;
using FFImageLoading.Forms;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Enums;

namespace DraveRix.Controls
{
	public class CompetitionViewCell : ViewCell
	{
		public event EventHandler CompetitionCellTapEvent;

		public CompetitionViewCell ()
		{
			// The poster keeps a 750:264 width-to-height ratio across the app area: an
			// AppAreaWidth of 375 gives 375 * 264 / 750 = 132.
			var lImageHeight = App.AppAreaWidth * 264 / 750;
			mvPosterImage = new XFCachedImage {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = lImageHeight,
				Aspect = Aspect.AspectFit
			};
			mvPosterImage.SetBinding (XFCachedImage.ImageSourceUrlProperty, "PosterAttaches");

			var lTitleLabel = new Label {
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium (),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			lTitleLabel.SetBinding (Label.TextProperty, "CompetitionTitle");

			var lTimePeriodLabel = new Label {
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				TextColor = ThemeUtils.GetColorByRscId ("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeFixMicro (),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			lTimePeriodLabel.SetBinding (Label.TextProperty, "ActiveTimePeriod");

			var lLabelStackLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 0, 0, 5),
				Padding = 0,
				Spacing = 1
			};
			lLabelStackLayout.Children.Add (lTitleLabel);
			lLabelStackLayout.Children.Add (lTimePeriodLabel);

			// The state button's text, colour, image and drawable selector are all bound, so its
			// look follows the item's poster state.
			mvStateBtn = new XFButton {
				WidthRequest = 66,
				HeightRequest = 24,
				FontSize = ThemeUtils.FontSizeFixMicro (),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			mvStateBtn.SetBinding (XFButton.TextProperty, "PosterStateText");
			mvStateBtn.SetBinding (XFButton.TextColorProperty, "PosterStateTextColor");
			mvStateBtn.SetBinding (XFButton.ImageFileProperty, "PosterStateImageFile");
			mvStateBtn.SetBinding (XFButton.DrawableSelectorProperty, "PosterStateDrawableSelector");
			mvStateBtn.Clicked += OnTappedEvent;

			var lCardStackLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Margin = new Thickness (17, 0, 10, 0),
				Padding = 0,
				Spacing = 2
			};
			lCardStackLayout.Children.Add (lLabelStackLayout);
			lCardStackLayout.Children.Add (mvStateBtn);

			var lMainStackLayout = new StackLayout {
				BackgroundColor = ThemeUtils.ContentViewColor (),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness (0, 0),
				Spacing = 0
			};
			lMainStackLayout.Children.Add (mvPosterImage);
			lMainStackLayout.Children.Add (lCardStackLayout);
			lMainStackLayout.Children.Add (new BoxView {
				BackgroundColor = ThemeUtils.SeparatorColor (),
				HeightRequest = 1,
				WidthRequest = App.AppAreaWidth
			});

			// Only the poster gets a tap recognizer, so the title and period labels do not react
			// to taps.
			var lTapRecognizer = new TapGestureRecognizer ();
			lTapRecognizer.Tapped += OnTappedEvent;
			mvPosterImage.GestureRecognizers.Add (lTapRecognizer);

			this.View = lMainStackLayout;
		}

		/// <summary>
		/// One handler serves both poster taps and button clicks. It tells them apart by comparing
		/// sender with the two fields, and it does nothing when the event has no subscriber.
		/// </summary>
		void OnTappedEvent (object sender, EventArgs e)
		{
			if (this.CompetitionCellTapEvent != null) {
				var lEventArgs = new ArgumentInfo ();
				if (sender == mvPosterImage) {
					lEventArgs.ArgumentType = "LadderArgument";
				}
				// A button click needs BindingContext to be a CompetitionItemModel, because the
				// cast result is read without a check. An ended competition sends LadderArgument,
				// like a poster tap, and any other state sends LadderDetailsArgument.
				if (sender == mvStateBtn) {
					var lModel = this.BindingContext as DraveRix.ViewModels.Details.CompetitionItemModel;
					lEventArgs.ArgumentType = DraveRix.Enums.String.CompetitionState.StateEnded == lModel.PosterState ? "LadderArgument" : "LadderDetailsArgument";
				}
				// The sender passed on is the cell, not the tapped control.
				this.CompetitionCellTapEvent (this, new AbsEventArgs<ArgumentInfo> (lEventArgs));
			}
		}

		#region Properties

		XFCachedImage mvPosterImage;
		XFButton mvStateBtn;
		#endregion
	}
}
