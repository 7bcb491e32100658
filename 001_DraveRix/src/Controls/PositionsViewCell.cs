/*
 * Builds a two-row cell for one portfolio position. The top row shows a small colored dot and the
 * instrument ID and name. The bottom row is a four-column grid of labels bound to AvgValue,
 * PLValue, QtyValue and WeightingPct on the row's item. Each row requests half of pHeight, so
 * together they fill it, while pWidth only sets the requested width of the top row.
 */
using System;
using Xamarin.Forms;

using DraveRix.ViewModels.Portfolio;
using DraveRix.Theme;


namespace DraveRix.Controls
{
    public class PositionsViewCell : ViewCell
    {
        public PositionsViewCell(Double pWidth, Double pHeight)
        {

            // Half of the cell height. It is the height of each row and the base for the dot size.
            Double iconSize = pHeight * 0.5;
            // The dot's side is half of iconSize and its corner radius is half of that, which
            // makes it a circle. With pHeight 60, iconSize is 30, the dot is 15 by 15 and the
            // radius is 7.5.
            CircleBoxView colorView = new CircleBoxView
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = iconSize * 0.5,
                WidthRequest = iconSize * 0.5,
                CornerRadius = iconSize * 0.25
            };
            colorView.SetBinding(CircleBoxView.BackgroundColorProperty, "FieldColor");

            Label lIDNameL = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5,0,0,0),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            lIDNameL.SetBinding(Label.TextProperty, "InstrumentIDAndName");

            StackLayout idLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = iconSize,
                WidthRequest = pWidth,
                Padding = new Thickness(10, 0),
                Spacing = 2,
                Children = {
					colorView,
					lIDNameL
				}
            };

            // One style shared by all four value labels: text aligned to the end, pushed to the
            // end of its column, in the value font color and size.
            Style valueLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSMedium() },

                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End, },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                },
            };

            Label lAvgValue = new Label
            {
                Style = valueLabelStyle
            };
            lAvgValue.SetBinding(Label.TextProperty, "AvgValue");
			// A binding sets the text color on the label itself, which takes precedence over the
			// style's color setter. The average, P/L and quantity labels follow PLValueColor,
			// while the weighting label keeps the style's color.
			lAvgValue.SetBinding(Label.TextColorProperty, "PLValueColor");



			Label lP_L = new Label
            {
                Style = valueLabelStyle
            };
			lP_L.SetBinding(Label.TextProperty, "PLValue");
			lP_L.SetBinding(Label.TextColorProperty, "PLValueColor");


			Label lQty = new Label
            {
                Style = valueLabelStyle
            };
            lQty.SetBinding(Label.TextProperty, "QtyValue");
			lQty.SetBinding(Label.TextColorProperty, "PLValueColor");

			Label lWeight = new Label
			{
				Style = valueLabelStyle
			};
			lWeight.SetBinding(Label.TextProperty, "WeightingPct");




            Grid idValueGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = iconSize,
                RowSpacing = 2,
                ColumnSpacing = 2,
                Padding = new Thickness(10, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(3,GridUnitType.Star) },
                    new ColumnDefinition { Width=new GridLength(2.2,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(2.4,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(2.4,GridUnitType.Star) }
                },
                Children = {
                    { lAvgValue, 0, 0 },
                    { lP_L, 1, 0 },
					{ lQty, 2, 0 },
				    { lWeight, 3, 0 }
                }
            };



            // Stacks the name row above the value grid with no spacing, so the two rows' iconSize
            // heights add up to the requested pHeight.
            StackLayout sLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = pHeight,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    idLayout,
                    idValueGrid
                }
            };

            View = sLayout;


        }
    }
}
