/*
 * Lays out one selectable account row for a pop-up list: a rounded background box with a row on
 * top of it holding the account name and a "selected" marker image. The background color, the text
 * and the marker's visibility all come from bindings to the row's item (ItemBackgroundColor,
 * DisplayName, IsSelectVisible), so the cell keeps no state of its own.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;

using DraveRix.ViewModels.Portfolio;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class PortfolioPopAccountViewCell : ViewCell
    {

        public PortfolioPopAccountViewCell(Double pHeight)
        {

			// One value sets both the corner radius of the background box and the margin around
			// the text row. With 3, the corners are rounded by 3 and the row is inset 3 units on
			// every side.
			Double tOffset = 3;

            CircleBoxView boxBg = new CircleBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pHeight,
                CornerRadius = tOffset
            };
            boxBg.SetBinding(CircleBoxView.BackgroundColorProperty, "ItemBackgroundColor");


            Label lName = new Label
            {
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lName.SetBinding(Label.TextProperty, "DisplayName");


            Image imgSel = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("circle_selected"),
            };

            // The marker is hidden unless the bound item reports it as selected. When it is hidden
            // the row only gets narrower, and it stays centered because the row itself is
            // centered.
            imgSel.SetBinding(Image.IsVisibleProperty, "IsSelectVisible");

            StackLayout infoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pHeight,
                Spacing = 5,
                Padding = 0,
                Margin = new Thickness(tOffset),
                Children = { lName, imgSel }
            };

            // Placing both children at row 0, column 0 overlays them. boxBg is added first, so it
            // is drawn beneath the text row.
            Grid mainGrid = new Grid
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Children = {
                    { boxBg, 0, 0 },
                    { infoLayout, 0, 0 }
                }

            };
            View = mainGrid;


        }
    }
}
