/*
 * Builds a fixed-height list row that shows a precedence image, an icon, a name and, stacked on
 * the right, a gross-profit label and a profit-per label. The constructor lays the controls out
 * once and keeps them in fields. OnPropertyChanged then copies the values of a
 * CompetitionPrecedenceViewCellModel from BindingContext into them on every property change,
 * without data bindings.
 */
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Theme;

namespace DraveRix.Controls
{
	public class CompetitionPrecedenceViewCell : ViewCell
	{
		/// <summary>
		/// pHeight sets the row height, and the inner controls use pHeight - 4 to leave room for
		/// the 2-unit padding at the top and bottom.
		/// </summary>
		public CompetitionPrecedenceViewCell (int pHeight)
		{
			var lMainStackLayout = new StackLayout {
				HeightRequest = pHeight,
				WidthRequest = App.AppAreaWidth-20,
				Padding = new Thickness(2),
				Orientation = StackOrientation.Horizontal,
				VerticalOptions		= LayoutOptions.CenterAndExpand
			};

			mvPrecedenceImg = new Image {
				HeightRequest =32,
				WidthRequest =32,
				HorizontalOptions	= LayoutOptions.Center,
				VerticalOptions		= LayoutOptions.Center,
				Aspect				= Aspect.AspectFit
			};

			mvIconImg = new Image {
				HeightRequest =32,
				WidthRequest =32,
				HorizontalOptions	= LayoutOptions.Center,
				VerticalOptions		= LayoutOptions.Center,
				Aspect				= Aspect.AspectFit
			};

			// The name label takes the width left after the padding, both 32-wide images and the
			// 96-wide profit column: with an AppAreaWidth of 375 the row is 355 wide and the label
			// is 355 - 164 = 191.
			mvNameText = new Label{
				HeightRequest =pHeight - 4,
				WidthRequest = lMainStackLayout.WidthRequest- (4+mvPrecedenceImg.WidthRequest+mvIconImg.WidthRequest+96),
				TextColor = ThemeUtils.GetColorByRscId ("price_blue_font_color"),
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeFixMicro (),
				HorizontalTextAlignment = TextAlignment.Start
			};

			lMainStackLayout.Children.Add (mvPrecedenceImg);
			lMainStackLayout.Children.Add (mvIconImg);
			lMainStackLayout.Children.Add (mvNameText);

			var lSecondStackLayout = new StackLayout {
				HeightRequest =pHeight - 4,
				Padding=0,
				Spacing=0,
				Orientation = StackOrientation.Vertical,
				VerticalOptions		= LayoutOptions.CenterAndExpand
			};

			// Each profit label gets half of the inner height, using integer division: a pHeight
			// of 51 gives 47 / 2 = 23.
			mvGrossProfitText = new Label{
				WidthRequest =96,
				HeightRequest = (pHeight - 4)/2,
				TextColor = Color.Gray,
				FontSize = ThemeUtils.FontSizeSSmall (),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start
			};

			mvProfitPerText = new Label{
				WidthRequest =96,
				HeightRequest = (pHeight - 4)/2,
				TextColor = ThemeUtils.GetColorByRscId ("price_green_font_color"),
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeFixMicro (),
				HorizontalTextAlignment = TextAlignment.Start
			};
			lSecondStackLayout.Children.Add (mvGrossProfitText);
			lSecondStackLayout.Children.Add (mvProfitPerText);

			lMainStackLayout.Children.Add (lSecondStackLayout);

			this.View = lMainStackLayout;
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);

			// The null check covers calls made before any context is set. Once a context is set it
			// must be a CompetitionPrecedenceViewCellModel, because the result of the as-cast is
			// used without a check.
			if (this.BindingContext != null) {
				var item = this.BindingContext as CompetitionPrecedenceViewCellModel;
				mvPrecedenceImg.Source = ThemeUtils.GetImageSource (item.Precedence);
				mvIconImg.Source = ThemeUtils.GetImageSource (item.IconImg);
				mvNameText.Text = item.Name;
				mvGrossProfitText.Text = item.GrossProfit;
				mvProfitPerText.Text = item.ProfitPer;
			}
		}

		#region Properties

		Image mvPrecedenceImg;
		Image mvIconImg;
		Label mvNameText;
		Label mvProfitPerText;
		Label mvGrossProfitText;
		#endregion
	}
}
