/*
 * Builds one order-history row for a list: a header with a tappable circle image, the instrument
 * name and code beside a market icon, and a buy/sell badge, above a grid of captioned price,
 * quantity, gross and filled-quantity values plus a status line. Every changing value is a binding
 * by property name against the cell's binding context, so the row shows whatever item the list
 * assigns to it. All sizes are worked out once, in the constructor, from the width and height
 * passed in. A tap on the circle image is routed through OnTapEvent and re-raised as
 * CircleClickEvent, with the cell itself as the sender.
 */
using System;
using Xamarin.Forms;
using DraveRix.Enums.Model;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class OrderHistoryViewCell : ViewCell
    {
        /// <summary>
        /// Raised with this cell as sender and null event args, so handlers must not read anything
        /// from e and should get the tapped row from the cell, for example through its
        /// BindingContext.
        /// </summary>
        public event EventHandler CircleClickEvent;
        /// <summary>
        /// Kept as a field, not a local, so OnTapEvent can compare the tap sender against it.
        /// </summary>
        Image mvCircleImage;

        /// <summary>
        /// pWidth and pHeight fix every size request here; the layout is not recalculated if the
        /// cell is later given a different size.
        /// </summary>
        public OrderHistoryViewCell(double pWidth, double pHeight)
        {
            // lBlank is a 2-unit gap taken off the bottom of the row, and lHeight gives 40% of the
            // rest to the header. Example: pHeight 102 gives lHeight (102 - 2) * 0.4 = 40, so the
            // name and code lines get 20 each and the header stack requests 38.
            double lBlank = 2, lHeight = (pHeight - lBlank) * 0.4;

            mvCircleImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            // Both bindings resolve against the cell's BindingContext. When CircleIsVisible is
            // false the image is hidden, and so is the only tap target that raises
            // CircleClickEvent.
            mvCircleImage.SetBinding(Image.SourceProperty, new Binding("CircleImageSource"));
            mvCircleImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("CircleIsVisible"));

            // Square box sized from the width alone: pWidth 360 gives a 36 by 36 holder for the
            // circle image.
            var lCircle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = pWidth * 0.1,
                HeightRequest = pWidth * 0.1,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    mvCircleImage,
                }
            };

            // Upper half of the header's info column; its text comes from the bound
            // InstrumentName.
            var lssName = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = lHeight * 0.5,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            lssName.SetBinding(Label.TextProperty, new Binding("InstrumentName"));

            // Not bound: every row shows the icon for MarketID.HKEX, whatever the item's market
            // is. The width is fixed at 25 while the height follows AspectFit.
            var lMarketIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                Source = ThemeUtils.GetImageSource(MarketID.MarketIcon(MarketID.HKEX)),
                Aspect = Aspect.AspectFit,
            };

            // Lower-half label; its text comes from the bound InstrumentID and is drawn in the
            // smaller micro font beside the market icon.
            var lssStock = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = lHeight * 0.5,
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            lssStock.SetBinding(Label.TextProperty, new Binding("InstrumentID"));

            // Puts the market icon and the code side by side and takes half of lHeight, matching
            // the name label above it.
            var lStock = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = lHeight * 0.5,
                WidthRequest = pWidth * 0.7,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lMarketIcon,
                    lssStock,
                }
            };

            // Stacks the name over the icon-and-code line. Its height is the full lHeight, while
            // the header row that holds it requests lHeight - lBlank.
            var lStockInfoView = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = lHeight,
                WidthRequest = pWidth * 0.7,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    lssName,
                    lStock,
                }
            };

            // Only the height is set, so AspectFit scales the bound BuySellImageSource to half of
            // lHeight.
            var lBuySellIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = lHeight * 0.5,
                Aspect = Aspect.AspectFit,
            };
            lBuySellIcon.SetBinding(Image.SourceProperty, new Binding("BuySellImageSource"));

            // White text is meant to sit on top of the buy/sell image rather than on the cell
            // background.
            var lBuySellText = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = lHeight * 0.5,
                TextColor = Color.White,
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lBuySellText.SetBinding(Label.TextProperty, new Binding("BuySellSideText"));

            // Both children share grid cell 0,0, so the side text is drawn over the icon as a
            // single badge. It takes 20% of pWidth and is pushed to the end of the header.
            var lBSView = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = lHeight * 0.5,
                WidthRequest = pWidth * 0.2,
                Padding = 0,
                Children =
                {
                    {lBuySellIcon, 0, 0},
                    {lBuySellText, 0, 0},
                }
            };

            // The requested widths of the three children (10%, 70% and 20% of pWidth) add up to
            // the whole width before the 20 units of horizontal padding and the two 2-unit
            // spacings are counted.
            var lNameView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = lHeight - lBlank,
                WidthRequest = pWidth,
                Padding = new Thickness(10, 1, 10, 1),
                Spacing = 2,
                Children =
                {
                    lCircle,
                    lStockInfoView,
                    lBSView,
                }
            };

            // No row or column definitions are given; the grid makes its rows and columns from the
            // positions passed to Children.Add below.
            var lssCellsView = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                RowSpacing = 1,
                Padding = new Thickness(10, 0, 10, 0),
            };

            // The caption is looked up by resource key through ThemeUtils.GetLabel and is not
            // bound, so it is the same on every row.
            var lSSText = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LableQty"),
            };

            // Value labels are end-aligned and cut off at the tail, so a long number loses its
            // right-hand end instead of pushing the caption aside.
            var lQty = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lQty.SetBinding(Label.TextProperty, new Binding("Qty"));

            // Caption and value share one horizontal stack; the value's FillAndExpand gives it the
            // space the caption does not use.
            var lQtyView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lSSText,
                    lQty,
                }
            };

            // Same caption, value and stack pattern as quantity, here for the bound Gross value.
            var lGrossText = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelGross"),
            };
            var lGross = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lGross.SetBinding(Label.TextProperty, new Binding("Gross"));

            var lGrossView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lGrossText,
                    lGross,
                }
            };

            // Same caption, value and stack pattern, here for the bound Price value.
            var lPriceText = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelPrice"),
            };

            var lPrice = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lPrice.SetBinding(Label.TextProperty, new Binding("Price"));

            var lPriceView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lPriceText,
                    lPrice,
                }
            };

            // Same pattern again, for the bound FilledQty value.
            var lFQtyText = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelFilledQty"),
            };

            var lFQty = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lFQty.SetBinding(Label.TextProperty, new Binding("FilledQty"));

            var lFQtyView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lFQtyText,
                    lFQty,
                }
            };

            var lFeeText = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelFee"),
            };

            var lFee = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lFee.SetBinding(Label.TextProperty, new Binding("Fee"));

            var lFeeView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Padding = 0,
                Spacing = 2,
                Children =
                {
                    lFeeText,
                    lFee,
                }
            };

            // The status has no caption label; it is only the bound OrderStatusText, aligned to
            // the end.
            var lOrderStatus = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            lOrderStatus.SetBinding(Label.TextProperty, new Binding("OrderStatusText"));

            // Children.Add takes column then row. The grid comes out as: row 0 price and quantity,
            // row 1 gross and filled quantity, row 2 an empty first column and the status in
            // column 1.
            lssCellsView.Children.Add(lPriceView, 0, 0);
            lssCellsView.Children.Add(lQtyView, 1, 0);
            lssCellsView.Children.Add(lGrossView, 0, 1);
            lssCellsView.Children.Add(lFQtyView, 1, 1);
            lssCellsView.Children.Add(lOrderStatus, 1, 2);

            // Root of the cell. It requests pHeight - lBlank, and its bottom padding of lBlank
            // sits inside the ContentViewColor background, below the data grid.
            var lCellView = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = pHeight - lBlank,
                WidthRequest = pWidth,
                Padding = new Thickness(0, 0, 0, lBlank),
                Spacing = 0,
                Children =
                {
                    lNameView,
                    lssCellsView,
                },
            };

            // Add Event
            var lImageTapGestureRecognizer2 = new TapGestureRecognizer();
            // Only the circle image carries a tap recognizer, so CircleClickEvent can be raised
            // only by a tap on that image.
            lImageTapGestureRecognizer2.Tapped += OnTapEvent;
            mvCircleImage.GestureRecognizers.Add(lImageTapGestureRecognizer2);

            // Set last, after the whole tree and its gesture hookup are built.
            View = lCellView;
        }

        /// <summary>
        /// The sender is the view the recognizer is attached to, so the check below matches when
        /// the tap comes from the circle image.
        /// </summary>
        void OnTapEvent(object sender, EventArgs e)
        {
            if (sender == mvCircleImage)
            {
                // With no subscribers the tap is ignored; the event is raised with null args
                // rather than EventArgs.Empty.
                if (CircleClickEvent != null)
                {
                    CircleClickEvent(this, null);
                }
            }
        }
    }
}
