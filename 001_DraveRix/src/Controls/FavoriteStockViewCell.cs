/*
 * Builds one row of a favorite-stock list from the width and height passed in. The stock name sits
 * above its code on the left, the price is in the middle, and an arrow image sits beside the
 * change and change-percent values on the right. Every shown value comes from bindings on the
 * cell's binding context, and the price and change texts all take their color from the same bound
 * RiseFallColor. A destructive context action hands the bound item to DeleteFavorite subscribers,
 * and the cell itself removes nothing.
 */
using Xamarin.Forms;

using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.ViewModels.Details;

namespace DraveRix.Controls
{
    public class FavoriteStockViewCell:ViewCell
    {
        /// <summary>
        /// Raised from the delete context action with the sender set to this cell and the row's
        /// StockItemModel wrapped in AbsEventArgs.
        /// </summary>
        public event System.EventHandler DeleteFavorite;

        public FavoriteStockViewCell(double cellWidth, double cellHeight)
        {
            // This is the padding on each side of the row, and the three columns split the
            // remaining width 40/30/30. For a 375-wide cell the inner width is 375 - 22 = 353,
            // which gives 141.2, 105.9 and 105.9.
            var spacing = 11.0;

            // The name and code labels each take half the row height. The name is aligned to the
            // bottom and the code to the top, so the two lines meet at the row's middle. Long
            // names are cut off at the end.
            var itemLabel =new Label()
            {
                 HeightRequest = cellHeight*0.5,
                 VerticalOptions = LayoutOptions.Center,
                 HorizontalOptions = LayoutOptions.Fill,
                 HorizontalTextAlignment = TextAlignment.Start,
                 VerticalTextAlignment = TextAlignment.End,
                 TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                 FontSize = ThemeUtils.FontSizeMedium(),
                 LineBreakMode = LineBreakMode.TailTruncation,
            };
            itemLabel.SetBinding(Label.TextProperty, "StockName");

            var horizonLabel =new Label()
            {
                HeightRequest = cellHeight*0.5,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
            };
            horizonLabel.SetBinding(Label.TextProperty, "StockID");

            var firstLayout =new StackLayout()
            {
                WidthRequest = (cellWidth -spacing*2)*0.4,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding =new Thickness(0),
                Children = { 
                    itemLabel,
                    horizonLabel,
                }
            };

            // The price label takes the full row height and 30% of the inner width, with its text
            // right-aligned within that width.
            var centerLabel =new Label()
            {
                HeightRequest = cellHeight,
                WidthRequest = (cellWidth-spacing*2)*0.3,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSLarge(),
            };
            centerLabel.SetBinding(Label.TextProperty, "StockPriceValue");
            // Once a binding context is applied, this binding replaces the theme color set above,
            // so the price follows the rise or fall color.
            centerLabel.SetBinding(Label.TextColorProperty, "RiseFallColor");

            // The arrow is square at 30% of the row height, for example 18 for a row 60 high, with
            // a 5-unit margin on its left and right.
            var imageSize = cellHeight*0.3;
            var arrowImage = new Image
            {
                HeightRequest = imageSize,
                WidthRequest = imageSize,
                HorizontalOptions =LayoutOptions.StartAndExpand,
                VerticalOptions =LayoutOptions.Center,
                Aspect =Aspect.AspectFit,
                Margin =new Thickness(5,0),
            };
            arrowImage.SetBinding(Image.SourceProperty, "ChangeImageSouce");

            var imageLayout = new StackLayout
            {
                HeightRequest = imageSize,
                WidthRequest = imageSize,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
                Spacing = 0,
                Children = {
                    arrowImage,
                },
            };

            // The change and percent labels use a fixed 72-unit width rather than a share of
            // cellWidth, so their columns keep the same width whatever the cell width.
            var labelWidth = 72;
            var firstLabel =new Label
            {
                HeightRequest = cellHeight*0.5,
                WidthRequest = labelWidth,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            firstLabel.SetBinding(Label.TextProperty, "ChangeValue");
            firstLabel.SetBinding(Label.TextColorProperty, "RiseFallColor");

            var secondLabel =new Label
            {
                HeightRequest = cellHeight*0.5,
                WidthRequest = labelWidth,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            secondLabel.SetBinding(Label.TextProperty, "ChangePctValue");
            secondLabel.SetBinding(Label.TextColorProperty, "RiseFallColor");

            // Stacks the change above the percent, each half the row height, aligned to meet in
            // the middle like the name column.
            var labelLayout =new StackLayout
            {
                HeightRequest =cellHeight,
                WidthRequest = labelWidth,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Padding = 0,
                Spacing = 0,
                Children = { 
                    firstLabel,
                    secondLabel,
                },
            };

            // The right column holds the arrow, then the labels. EndAndExpand asks for any spare
            // row width and pushes the column toward the right edge.
            var lastLayout =new StackLayout
            {
                WidthRequest = (cellWidth-spacing*2)*0.3,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = 0,
                Spacing = 0,
                Children = { 
                    imageLayout,
                    labelLayout,
                }
            };

            // The root view is fixed to the given size with the theme background. Spacing becomes
            // its left and right padding, which is why every column width first subtracts
            // spacing*2.
            var contentLayout =new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                WidthRequest = cellWidth,
                HeightRequest = cellHeight,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding =new Thickness(spacing, 0),
                Spacing = 0,
                Children = { 
                    firstLayout,
                    centerLabel,
                    lastLayout,
                }
            };

            var delMenuItem =new MenuItem
            {
                 Text = ThemeUtils.GetLabel("LabelDelete"),
                 IsDestructive = true,
            };
            // The binding path "." makes the command parameter the cell's binding context itself,
            // so the click handler receives the row's model object.
            delMenuItem.SetBinding(MenuItem.CommandParameterProperty, ".");
            delMenuItem.Clicked += (sender, e) => {

                // This is an explicit cast, so a binding context that is not a StockItemModel
                // throws InvalidCastException here. A null context gives a null item, which is
                // passed on to subscribers.
                var item = (StockItemModel)((MenuItem)sender).CommandParameter;

                if(this.DeleteFavorite != null)
                {
                    this.DeleteFavorite(this, new AbsEventArgs<StockItemModel>(item));
                }
            };
            // Context actions appear as the row's swipe or long-press menu, depending on the
            // platform.
            this.ContextActions.Add(delMenuItem);

            View = contentLayout;
        }
    }
}
