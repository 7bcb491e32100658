/*
 * Builds one stock row in a three-column grid. The left half stacks the stock name above a small
 * line holding the market image and the stock ID. The middle quarter shows the price, and the
 * right quarter shows the change value above the change percentage. Each text and image comes from
 * a binding on the row's item. The price and both change labels also take their text color from
 * RiseFallColor, so they share one rise or fall color. When the constructor is asked for a delete
 * action, the row gets a destructive context menu entry that raises DeleteFavorite with the bound
 * StockItemModel.
 */
using System;
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class StockViewCell : ViewCell
    {
        /// <summary>
        /// Raised only from the delete context action, and only when pHasDeleteAction was true. The
        /// sender is this cell, and the args wrap the row's StockItemModel. Handlers must be
        /// attached before the user picks Delete, or the click does nothing.
        /// </summary>
        public event EventHandler DeleteFavorite;
        /// <summary>
        /// cellHeight drives the height of the outer grid, the name block and the change block, and
        /// the split of the name block's rows.
        /// </summary>
        public StockViewCell(double cellHeight,bool pHasDeleteAction)
        {
            // The name sits at the bottom of its row and is cut off with a trailing ellipsis, so a
            // long name never pushes the columns wider.
            Label stock_name_label = new Label()
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeMedium(),
                LineBreakMode = LineBreakMode.TailTruncation
            }; stock_name_label.SetBinding(Label.TextProperty, new Binding("StockName"));

            Image market_image = new Image()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit
            };
            market_image.SetBinding(Image.SourceProperty, new Binding("MarketImageSource"));

            Label stockId_label = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
            }; stockId_label.SetBinding(Label.TextProperty, new Binding("StockID"));

            // The market image and the stock ID sit side by side with 2 units between them,
            // forming the lower line of the name block.
            StackLayout left_layout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2,
                Padding = new Thickness(0)
            };
            left_layout.Children.Add(market_image);
            left_layout.Children.Add(stockId_label);

            //Name 次版
            Grid stock_name_layout = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = cellHeight,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // The name block splits cellHeight into fixed rows of 60 and 40 percent. For example,
            // cellHeight 60 gives a 36-unit name row and a 24-unit row for the market image and
            // ID.
            stock_name_layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(cellHeight * 0.6, GridUnitType.Absolute) });
            stock_name_layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(cellHeight * 0.4, GridUnitType.Absolute) });
            stock_name_layout.Children.Add(stock_name_label, 0, 0);
            stock_name_layout.Children.Add(left_layout, 0, 1);

            //股價 主版
            Label stock_price = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSLarge()
            }; stock_price.SetBinding(Label.TextProperty, new Binding("StockPriceValue"));
            // This binding replaces the fixed TextColor set above once an item supplies
            // RiseFallColor. The same applies to both change labels below.
            stock_price.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));

            //漲跌勢 次版
            Label change_value = new Label()
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            change_value.SetBinding(Label.TextProperty, new Binding("ChangeValue"));
            change_value.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));

            Label change_pct = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            change_pct.SetBinding(Label.TextProperty, new Binding("ChangePctValue"));
            change_pct.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));

            //漲跌幅 次版
            Grid change_layout = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = cellHeight,
                Padding = (Thickness)0,
                ColumnSpacing = 0,
                RowSpacing = 1F
            };
            // No row definitions are added, so the value and the percentage go into two default
            // rows with 1 unit between them.
            change_layout.Children.Add(change_value, 0, 0);
            change_layout.Children.Add(change_pct, 0, 1);

            Grid cell_layout = new Grid()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = cellHeight,
                Padding = new Thickness(10, 0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // The star weights 0.5, 0.25 and 0.25 split the width in the ratio 2 to 1 to 1. For
            // example, a 300-unit inner width gives 150 for the name, 75 for the price and 75 for
            // the change.
            cell_layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            cell_layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            cell_layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
            cell_layout.Children.Add(stock_name_layout, 0, 0);
            cell_layout.Children.Add(stock_price, 1, 0);
            cell_layout.Children.Add(change_layout, 2, 0);

            // The context menu entry exists only when the caller asks for it, so the same cell
            // type works for lists with deletion and lists without it.
            if (pHasDeleteAction)
            {
                var action = new MenuItem()
                {
                    Text = ThemeUtils.GetLabel("LabelDelete"),
                    IsDestructive = true
                };
                action.SetBinding(MenuItem.CommandParameterProperty, new Binding(Binding.SelfPath));    //Set the binding to get the contextual value to indicate what to do
                // The item is read from the menu item's CommandParameter when clicked rather than
                // captured at build time. This way the handler follows whatever the cell is bound
                // to when the user deletes.
                action.Clicked += (object sender, EventArgs e) =>
                {
                    // A direct cast is used, so the bound item must be a StockItemModel for the
                    // delete to reach DeleteFavorite.
                    var mi = (DraveRix.ViewModels.Details.StockItemModel)((MenuItem)sender).CommandParameter;
                    DeleteFavorite?.Invoke(this, new AbsEventArgs<DraveRix.ViewModels.Details.StockItemModel>(mi));
                };
                ContextActions.Add(action);
            }
            View = cell_layout;
        }
    }
}
