/*
 * Builds the quote page's whole view tree in code and keeps the interactive pieces in page fields.
 * The result stacks a fixed stock-code row, a fixed two-row price header, and a pull-to-refresh
 * scroll area holding six info rows, a four-tab selector and four content sections whose
 * visibility follows view-model flags. Most text, colors, images and visibility come from bindings
 * to view-model property paths. Input leaves through the page's handlers for stock-code edits,
 * taps, tab changes, news cells, chart navigation and refresh. PageContentWidth must be set and
 * mvViewModel non-null before this runs.
 */
using System;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Theme;
using DraveRix.ViewModels.Market;
using DraveRix.Controls.RadioButton;
using DraveRix.Runtime;

namespace DraveRix.Pages.Market
{
    /// <summary>
    /// 快捷報價頁面
    /// </summary>
    public partial class MarketQuotePage : AbsPage
    {

        /// <summary>
        /// 創建報價頁面排版
        /// </summary>
        private void CreateQuoteLayout()
        {
            // Base sizes for the top stock-code row. Off iOS the row is 40 high and the entry
            // takes 35% of the content width, so a width of 360 gives an entry 126 wide. On iOS
            // the row grows to 47 and the entry width is fixed at 113 whatever the content width
            // is. The entry's height of 29 is the same on every platform.
            var stockLayoutHeight = 40.0;
            var stockEntryStackWidth = PageContentWidth * 0.35;
            var stockEntryHeight = 29.0;
            // RuntimePlatform is a string, so this is a plain string comparison against the iOS
            // constant. Every other platform keeps the defaults set just above.
            if(Device.RuntimePlatform.Equals(Device.iOS))
            {
                stockLayoutHeight = 47.0;
                stockEntryStackWidth = 113;
            }

            //股票圖標
            var marketIcon = new Image
            {
                HeightRequest = stockLayoutHeight,
                Source = ThemeUtils.GetImageSource(MarketID.MarketIcon(RuntimeData.GetInstance().GetMarketID())),
                Aspect = Aspect.AspectFit
            };
            // The initializer's Source, looked up from the current market ID, is what the icon
            // shows before a binding context exists. Once the context supplies MarketIconSource,
            // this binding replaces it, so the two sources should agree if the first draw and
            // later updates are to look the same.
            marketIcon.SetBinding(Image.SourceProperty, new Binding("MarketIconSource"));

            //股票代碼Entry
            mvStockCodeEntry = new XFKeyPadEditor
            {
                IsUseCustomKeyPad = true,
                KeyboardType = KeyboardMode.QUOTE_MODE,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                ImageFile = "quote_search_enterframe",
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Placeholder = ThemeUtils.GetLabel("LabelSearchStock"),
                TextAlign = EditorTextAlignEnum.Start_Center,
                Padding = new Thickness(20, 0, 0, 0),
                HeightRequest = stockEntryHeight,
                WidthRequest = stockEntryStackWidth
            };
            //股票代碼改變時
            mvStockCodeEntry.TextChanged += StockCodeTextChanged;
            //股票代碼完成時
            mvStockCodeEntry.Completed += StockCodeCompleted;
            //股票代碼點擊時
            mvStockCodeEntry.UpdateWheelDataSourceAction = UpdateStockCodeWheelDataSourceAction;

            //股票名稱文字
            var stockNameValueLabel = new Label
            {
                HeightRequest = stockLayoutHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            // The name label is the only FillAndExpand child of the row. It takes whatever width
            // is left between the fixed-width code entry and the favorite button at the row's end.
            // Its text follows StockName.
            stockNameValueLabel.SetBinding(Label.TextProperty, new Binding("StockName"));

            //右邊加入最愛按鈕
            mvFavoriteBtn = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = stockLayoutHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // The favorite button has no static image. Its image file and drawable selector both
            // come from the view model, so its whole look switches with FavoriteBtnImageFile and
            // FavoriteBtnDrawableSelector.
            mvFavoriteBtn.SetBinding(ImageButton.ImageFileProperty, new Binding("FavoriteBtnImageFile"));
            mvFavoriteBtn.SetBinding(ImageButton.DrawableSelectorProperty, new Binding("FavoriteBtnDrawableSelector"));
            // OnTappedEvent is also wired to the buy and sell price buttons and to the
            // chart-expand image, four sources in all. A change to that handler affects each of
            // them.
            mvFavoriteBtn.OnTapEvent += OnTappedEvent;

            //股票代碼StackLayout
            var stockCodeStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F8F6F7"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = stockLayoutHeight,
                Padding = new Thickness(10, 0),
                Spacing = 5,
                Children = { marketIcon, mvStockCodeEntry, stockNameValueLabel, mvFavoriteBtn }
            };

            // Height basis for the price row: 30 off iOS and 35 on iOS. The row's HeightRequest is
            // this value minus 8, which gives 22 or 27.
            var layoutTinyHeight = 30.0;
            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                layoutTinyHeight = 35;
            }

            // The price row splits its usable width 40/60. The 40 taken off equals the row's
            // horizontal padding (5 + 5) plus three 10-unit gaps between its four children. For a
            // content width of 360 the usable width is 320, the left part is 128 and the right
            // part is 192.
            var riseFallAndTradesStackLeftWidthRatio = 0.4;
            var riseFallAndTradesStackLeftWidth = (PageContentWidth - 40) * riseFallAndTradesStackLeftWidthRatio;
            // Used as the arrow image's left margin: 40% of the left part minus 25, where 25
            // covers the arrow's width of 20 and its right margin of 5. With 360 the parts are
            // margin 26.2, arrow plus right margin 25, price label 76.8 (60% of 128) and two price
            // buttons of 96 each. They total 320, exactly the usable width. For content widths
            // below 196.25 the value drops below zero.
            var riseFallLabelRightMargin = riseFallAndTradesStackLeftWidth * riseFallAndTradesStackLeftWidthRatio - 25;
            var riseFallAndTradesStackRightWidth = (PageContentWidth - 40) * (1 - riseFallAndTradesStackLeftWidthRatio);


            // 漲跌平
            var changeArrowImg = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                //符號
                Margin = new Thickness(riseFallLabelRightMargin, 0, 5, 0)
            };
            // The arrow has no static source, so ChangeArrowImageSouce alone chooses its image.
            changeArrowImg.SetBinding(Image.SourceProperty, new Binding("ChangeArrowImageSouce"));

            //漲跌Label
            var lastPriceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = riseFallAndTradesStackLeftWidth * 0.6,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            // This label shows the last price text.
            lastPriceLabel.SetBinding(Label.TextProperty, new Binding("LastPriceText"));
            // This binding comes after the theme color set in the initializer, so RiseFallColor
            // takes over the text color once the binding context supplies it. The change label in
            // the next row binds the same path, so both labels show the same color.
            lastPriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));

            //買價按鈕
            mvBuyPriceBtn = new XFButton
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = riseFallAndTradesStackRightWidth * 0.5,
                FontSize = ThemeUtils.FontSizeFixMicro(),
            };
            // The buy button's text, text color, background image and drawable selector all come
            // from the view model. Its look follows the four BuyPrice and BuyText properties and
            // nothing set here.
            mvBuyPriceBtn.SetBinding(Button.TextProperty, new Binding("BuyPriceText"));
            mvBuyPriceBtn.SetBinding(Button.TextColorProperty, new Binding("BuyTextColor"));
            mvBuyPriceBtn.SetBinding(XFButton.ImageFileProperty, new Binding("BuyPriceBtnImageFile"));
            mvBuyPriceBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("BuyPriceBtnDrawableSelector"));

            // 賣價按鈕
            mvSellPriceBtn = new XFButton
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = riseFallAndTradesStackRightWidth * 0.5,
                FontSize = ThemeUtils.FontSizeFixMicro(),
            };
            // The sell button mirrors the buy button with Sell paths. Each button takes half of
            // the right part of the row, 96 each for a width of 360.
            mvSellPriceBtn.SetBinding(Button.TextProperty, new Binding("SellPriceText"));
            mvSellPriceBtn.SetBinding(Button.TextColorProperty, new Binding("SellTextColor"));
            mvSellPriceBtn.SetBinding(XFButton.ImageFileProperty, new Binding("SellPriceBtnImageFile"));
            mvSellPriceBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("SellPriceBtnDrawableSelector"));

            // 買價 賣價 點擊動作
            mvBuyPriceBtn.Clicked += OnTappedEvent;
            // Both price buttons raise Clicked into the same OnTappedEvent that the favorite
            // button and the chart-expand image use.
            mvSellPriceBtn.Clicked += OnTappedEvent;

            //Stack
            var riseFallAndTradesStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = layoutTinyHeight - 8,
                Padding = new Thickness(5, 5, 5, 3),

                Spacing = 10,
                Children = { changeArrowImg, lastPriceLabel, mvBuyPriceBtn, mvSellPriceBtn }
            };

            // Widths for the second header row. The 35 taken off equals the row's padding (10
            // left, 5 right) plus two 10-unit gaps between its three children, and 0.43 plus 0.57
            // is 1. For 360 the usable width is 325 and the change label is 139.75. The open and
            // previous-close groups are 92.625 each, half of 185.25, and together the three fill
            // the 325.
            var shortLabelWidth = (PageContentWidth - 35) * 0.43;
            var longLabelWidth = (PageContentWidth - 35) * 0.57;

            // 漲跌Label
            var changePriceLabel = new Label
            {
                WidthRequest = shortLabelWidth,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            // RiseFallColor is shared with the last-price label above. The text is the single
            // ChangePriceAndPctText string, so the price change and its percentage arrive from the
            // view model as one value.
            changePriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));
            changePriceLabel.SetBinding(Label.TextProperty, new Binding("ChangePriceAndPctText"));

            // 開市Label
            var openLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            // The caption of the open pair. Like the other captions on this page, its text comes
            // from a binding rather than a fixed string.
            openLabel.SetBinding(Label.TextProperty, new Binding("OpenLabelText"));

            // EndAndExpand pushes the value to the right end of its group, which is 92.625 wide
            // for 360. Caption and value therefore sit at opposite edges with at least the 2-unit
            // spacing between them.
            var openValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            openValueLabel.SetBinding(Label.TextProperty, new Binding("OpenValueText"));

            // 開市 Layout
            var openAndPreCloseValLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = longLabelWidth * 0.5,
                Spacing = 2,
                Padding = 0,
                Children = { openLabel, openValueLabel }
            };

            // 前收市價Label
            var prevCloseLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            prevCloseLabel.SetBinding(Label.TextProperty, new Binding("PrevCloseLabelText"));

            var prevCloseValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            // The previous-close value uses the same placement as the open value, so the two
            // groups line up caption to caption and value to value.
            prevCloseValueLabel.SetBinding(Label.TextProperty, new Binding("PrevCloseValueText"));

            // 前收市價 Layout
            var prevCloseValAndCloseValLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = longLabelWidth * 0.5,
                Spacing = 2,
                Padding = 0,
                Children = { prevCloseLabel, prevCloseValueLabel }
            };

            // Second header row: change label, open group, then previous-close group. Its padding
            // and spacing match the 35 subtracted when the widths were computed, so changing
            // either one means recomputing those widths.
            var tradesStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 5, 5, 3),
                Spacing = 10,
                Children = { changePriceLabel, openAndPreCloseValLayout, prevCloseValAndCloseValLayout }
            };

            // Groups the two price rows under one background. In the final page stack it is a
            // sibling of the pull-to-refresh area, not inside it, so the price header stays fixed
            // while the area below scrolls.
            var quoteHeaderLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#DAEBF9"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 0,
                Children = { riseFallAndTradesStack, tradesStack }
            };

            // Width of each half in the paired info rows. The 30 taken off equals the row's
            // horizontal padding (10 on each side) plus the 10-unit gap between the halves. For
            // 360 each half is 165, and 165 + 165 + 30 = 360.
            var midAlignWidth = (PageContentWidth - 30) * 0.5;

            // Shared caption style for the info rows: left-aligned and centered vertically. One
            // Style instance is assigned to many labels, so a setter changed here applies to all
            // of them at once.
            var infoTitleLabelStyle = new Style(typeof(Label))
            {
                Setters =
                                {
                                    // 文字
                                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color") },
                                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
                                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                                }
            };

            // Value style for the info rows. EndAndExpand together with end text alignment pushes
            // each value to the right edge of its row or half-row, opposite its caption.
            var infoValueLabelStyle = new Style(typeof(Label))
            {
                Setters =
                                {
                                    // 文字
                                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
                                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
                                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
                                }
            };

            // Vertical padding for the info rows: 2 off iOS and 5 on iOS. Thickness(10,
            // topPadding) applies it to both top and bottom, with 10 on the left and right.
            int topPadding = 2;

            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                topPadding = 5;
            }

            // The two info-row styles differ only in background color. The six info rows alternate
            // between them, starting with this one on the first row, which gives a striped list.
            var actLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                                {
                                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = Color.White },
                                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                                    new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                                    new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness(10, topPadding) },
                                    new Setter { Property = StackLayout.SpacingProperty, Value = 10 },
                                }
            };

            // This background is used by the second, fourth and sixth info rows.
            var deactLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                                {
                                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = Color.FromHex("#F3F5F4") },
                                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                                    new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                                    new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness(10, topPadding) },
                                    new Setter { Property = StackLayout.SpacingProperty, Value = 10 },
                                }
            };

            // Half-row container for the paired info rows. It sets no background of its own, so
            // the parent row's active or inactive color shows through. Its fixed width of
            // midAlignWidth keeps the two halves equal.
            var labelActLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                                {
                                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                                    new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                                    new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Center  },
                                    new Setter { Property = StackLayout.WidthRequestProperty, Value = midAlignWidth },
                                    new Setter { Property = StackLayout.PaddingProperty, Value = 0 },
                                    new Setter { Property = StackLayout.SpacingProperty, Value = 2 }
                                }
            };

            // 建立綁定文字的Label
            Func<Style, string, Label> createBindingLabel = (style, path) =>
            {
                // Each call builds a new Label, so the returned view can be placed in exactly one
                // parent; only the style is shared. The binding path is resolved later against the
                // binding context the label inherits from its parents.
                var label = new Label { Style = style };
                label.SetBinding(Label.TextProperty, new Binding(path));
                return label;
            };

            // --------------------

            var lhLabelLayout = new StackLayout
            {
                Style = actLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "LHLabelText"), createBindingLabel(infoValueLabelStyle, "LHValueText") }
            };

            // This row and the one above each hold a single caption and value across the full row.
            // The four rows after them each pair two half-rows.
            var wlhLabelLayout = new StackLayout
            {
                Style = deactLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "WLHLabelText"), createBindingLabel(infoValueLabelStyle, "WLHValueText") }
            };

            // Half-row for DivPayout. Its caption stays at the left and its value is pushed to the
            // end of the half, which is 165 wide for 360.
            var divPayoutLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "DivPayoutLabelText"), createBindingLabel(infoValueLabelStyle, "DivPayoutValueText") }
            };

            var epsLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "EPSLabelText"), createBindingLabel(infoValueLabelStyle, "EPSValueText") }
            };

            // Puts the DivPayout and EPS halves in one active-colored row. With the row's spacing
            // of 10 and padding of 10 on each side, two 165-wide halves fill a 360-wide row
            // exactly.
            var divPayoutAndEpsLayout = new StackLayout
            {
                Style = actLayoutStyle,
                Children = { divPayoutLabelLayout, epsLabelLayout }
            };

            var marketCapLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "MarketCapLabelText"), createBindingLabel(infoValueLabelStyle, "MarketCapValueText") }
            };

            var peLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "PELabelText"), createBindingLabel(infoValueLabelStyle, "PEValueText") }
            };

            // Second paired row. It uses the inactive background to keep the stripe pattern going.
            var marketCapAndPeLayout = new StackLayout
            {
                Style = deactLayoutStyle,
                Children = { marketCapLabelLayout, peLabelLayout }
            };

            // The LotSize and Yield halves form the fifth info row, which is on the active
            // background.
            var lotSizeLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "LotSizeLabelText"), createBindingLabel(infoValueLabelStyle, "LotSizeValueText") }
            };

            var yieldLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "YieldLabelText"), createBindingLabel(infoValueLabelStyle, "YieldValueText") }
            };

            var lotSizeAndYieldLayout = new StackLayout
            {
                Style = actLayoutStyle,
                Children = { lotSizeLabelLayout, yieldLabelLayout }
            };

            // The Volume and Turnover halves form the sixth and last info row, which is on the
            // inactive background.
            var volumeLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "VolumeLabelText"), createBindingLabel(infoValueLabelStyle, "VolumeValueText") }
            };

            var turnoverLabelLayout = new StackLayout
            {
                Style = labelActLayoutStyle,
                Children = { createBindingLabel(infoTitleLabelStyle, "TurnoverLabelText"), createBindingLabel(infoValueLabelStyle, "TurnoverValueText") }
            };

            var volumeAndTurnoverLayout = new StackLayout
            {
                Style = deactLayoutStyle,
                Children = { volumeLabelLayout, turnoverLabelLayout }
            };

            // Used as each tab's width. Four tabs at a
            // quarter of the width each fill the row exactly; for 360 each tab is 90.
            var quoteTabWidth = PageContentWidth / 4;

            // The four strings are the tab items in order, and index 0 is TableChart, the tab the
            // default selection below picks. Reordering them changes which tab that index selects.
            mvBtmTabGroup = new CustomRadioGroup
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 42,
                TextColor = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_font_color"),
                TextColorSelector = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_select_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new string[] { "TableChart", "TableCompanyInfo", "TableFinanacialInfo", "TableNews" }
            };

            // Runs after the initializer, once ItemsSource has been assigned, and styles every
            // item the group exposes. Each tab gets the quarter width, a height of 37 inside the
            // 42-high group, and the same normal, selected and selector images.
            foreach (var item in mvBtmTabGroup.Items)
            {
                item.WidthRequest = quoteTabWidth;
                item.HeightRequest = 37;
                item.FontSize = ThemeUtils.FontSizeSmall();
                item.ImageFileNormal = "home_tabcontroller";
                item.ImageFileSelected = "home_tabcontroller_s";
                item.DrawableSelector = "home_tabcontroller_selector";
            };

            // Tab changes go to OnCheckedChanged. This subscription is made before SelectedIndex
            // is set to 0 further down.
            mvBtmTabGroup.CheckedChanged += OnCheckedChanged;

            // Small expand button. The relative layout below places it over the chart's top-left
            // corner, and the gesture recognizer added next receives its taps.
            mvChartDetailsImg = new XFImage
            {
                IsClickable = true,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = ThemeUtils.GetImageSource("quote_expand_btn"),
                Aspect = Aspect.AspectFit,
            };

            // 點擊事件
            var chartDetailsTapGesture = new TapGestureRecognizer();
            // This control uses a TapGestureRecognizer, the price buttons use Clicked and the
            // favorite button uses OnTapEvent. All three routes end in OnTappedEvent.
            chartDetailsTapGesture.Tapped += OnTappedEvent;
            mvChartDetailsImg.GestureRecognizers.Add(chartDetailsTapGesture);

            // Height of the chart area. The view model is given 20 less, 200, as ChartHeight,
            // while the web view itself is 220 high. This step dereferences mvViewModel, so
            // mvViewModel must already exist.
            var chartLayoutHeight = 220.0;

            mvViewModel.ChartHeight = chartLayoutHeight - 20;

            // 走勢圖
            mvChartWebView = new WebView
            {
                WidthRequest = PageContentWidth,
                HeightRequest = chartLayoutHeight,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Source = "https://www.quote-chart.example/api/chart.html"
            };

            // ChartWebViewNavigated receives each Navigated event, which the web view raises when
            // a navigation finishes.
            mvChartWebView.Navigated += ChartWebViewNavigated;

            // Holds the chart and its expand button so the button can sit on top of the chart. Its
            // visibility is bound apart from the outer chart section, so the view model can hide
            // the chart but keep the section showing its no-data text or spinner.
            var chartRelativeLayout = new RelativeLayout
            {
                WidthRequest = PageContentWidth,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
                Margin = 0
            };

            chartRelativeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChartRelativeLayoutIsVisible"));

            // The web view takes its position from the parent's X and Y and its size from its own
            // requests, PageContentWidth by 220.
            chartRelativeLayout.Children.Add(
                mvChartWebView,
                Constraint.RelativeToParent(parent => parent.X),
                Constraint.RelativeToParent(parent => parent.Y),
                Constraint.RelativeToParent((parent) => mvChartWebView.WidthRequest),
                Constraint.RelativeToParent((parent) => mvChartWebView.HeightRequest));

            // Placed 10 right of and 10 below the web view's origin, at its 25 by 25 request. It
            // is added after the web view, so it is drawn above it.
            chartRelativeLayout.Children.Add(
                mvChartDetailsImg,
                Constraint.RelativeToView(mvChartWebView, (parent, sibling) => sibling.X + 10),
                Constraint.RelativeToView(mvChartWebView, (parent, sibling) => sibling.Y + 10),
                Constraint.RelativeToParent((parent) => mvChartDetailsImg.WidthRequest),
                Constraint.RelativeToParent((parent) => mvChartDetailsImg.HeightRequest));

            // Shown in the chart section when ChartNoDataIsVisible is true. Its text comes from
            // ChartNoDataLabeText.
            var chartNoDataLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Center
            };
            chartNoDataLabel.SetBinding(Label.TextProperty, new Binding("ChartNoDataLabeText"));
            chartNoDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChartNoDataIsVisible"));

            // 出現轉圈圈
            var chartLoadingActivityIndicator = new ActivityIndicator
            {
                IsRunning = true,
                // 根據平台不一樣選則指定顏色
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30,
                HeightRequest = 30
            };
            // The spinner is created already running and only its visibility is bound. Showing or
            // hiding it is enough to show or hide the loading state.
            chartLoadingActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChartLoadingIsVisible"));

            // Chart section: a 1-unit divider, the no-data text, the spinner and the chart. Each
            // of the last three has its own visibility binding, and the section as a whole gets
            // one more, set next.
            var chartMainLayout = new StackLayout
            {
                WidthRequest = PageContentWidth,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
                Margin = 0,
                Spacing = 0,

                Children = {
                            new BoxView{HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")},
                            chartNoDataLabel,
                            chartLoadingActivityIndicator,
                            chartRelativeLayout
                          }
            };

            // ChartLayoutIsVisible is one of four section flags. The defaults below turn this one
            // on and the other three off.
            chartMainLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ChartLayoutIsVisible"));

            // RecycleElement reuses cells as rows scroll. HeightRequest starts at 1 and is then
            // bound to NewsListViewHeightRequest, so the list's height inside the scroll content
            // is whatever the view model sets.
            var lvNewsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = 1,
                RowHeight = ThemeUtils.ListRowHeightM(),
                SeparatorColor = ThemeUtils.GetColorByRscId("separator_line_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
                    // Each cell is built for the full content width and the same medium row height
                    // the list uses. Every cell created subscribes its tap event to
                    // OnNewsItemCellTapEvent, which is how item taps reach the page.
                    var cell = new QuoteNewsViewCell(PageContentWidth, ThemeUtils.ListRowHeightM());
                    cell.ItemCellTapEvent += OnNewsItemCellTapEvent;
                    return cell;
                }),
            };
            // 設定ListView的一些資料
            lvNewsListView.SetBinding(HeightRequestProperty, new Binding("NewsListViewHeightRequest"));
            // The items come from NewsOptionItems. The ItemSelected handler that follows sets any
            // selection back to null at once, so no row stays selected.
            lvNewsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("NewsOptionItems"));
            // 設定選不中任何項目
            lvNewsListView.ItemSelected += (s, e) => { lvNewsListView.SelectedItem = null; };

            // News section: a 1-unit divider above the list, both on the content background.
            var newsLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = 0,
                Spacing = 0,
                Children = {
                            new BoxView{ HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")},
                            lvNewsListView
                },
            };

            // The news section flag is off by default.
            newsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("NewsLayoutIsVisible"));

            // 標題側邊色塊
            var sideColorTitleFocusStyle = new Style(typeof(BoxView))
            {
                Setters =
                                {
                                    new Setter { Property = VisualElement.BackgroundColorProperty, Value =  Color.FromHex("#0063AB") },
                                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start },
                                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                                    new Setter { Property = VisualElement.HeightRequestProperty, Value =  14 },
                                    new Setter { Property = VisualElement.WidthRequestProperty, Value =  3 }
                                }
            };

            // Bold title style, with a left margin of 5 from the side bar that comes before it.
            var titleLabelFocusStyle = new Style(typeof(Label))
            {
                Setters =
                                {
                                    new Setter { Property = View.MarginProperty, Value =  new Thickness(5, 0, 0, 0) },
                                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
                                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSmall() },
                                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                                }
            };

            // Title bar style: 45 high and white, with padding of 16 on the left and 10 on the
            // right. Five title rows use it, one in the company section and four in the financial
            // section.
            var titleLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                                {
                                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = Color.White  },
                                    new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                                    new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = StackLayout.HeightRequestProperty, Value = 45 },
                                    new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness(16, 0, 10, 0)  },
                                    new Setter { Property = StackLayout.SpacingProperty, Value = 0  },
                                }
            };

            // Caption style for the company and financial rows. It matches the info-row caption
            // layout but uses FontSizeSmall.
            var instfundCodeTitleStyle = new Style(typeof(Label))
            {
                Setters =
                                {
                                    new Setter { Property = Label.TextColorProperty, Value =  ThemeUtils.GetColorByRscId("sys_label_font_color") },
                                    new Setter { Property = Label.FontSizeProperty, Value =  ThemeUtils.FontSizeSmall() },
                                    new Setter { Property = View.HorizontalOptionsProperty, Value =  LayoutOptions.Start },
                                    new Setter { Property = View.VerticalOptionsProperty, Value =  LayoutOptions.Center },
                                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value =  TextAlignment.Start },
                                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value =  TextAlignment.Center }
                                }
            };

            // Value style for the company and financial rows. It pushes each value to the right
            // edge, opposite its caption.
            var instfundCodeValueStyle = new Style(typeof(Label))
            {
                Setters =
                                {
                                    new Setter { Property = Label.TextColorProperty, Value =  ThemeUtils.GetColorByRscId("sys_value_font_color") },
                                    new Setter { Property = Label.FontSizeProperty, Value =  ThemeUtils.FontSizeSmall() },
                                    new Setter { Property = View.HorizontalOptionsProperty, Value =  LayoutOptions.EndAndExpand },
                                    new Setter { Property = View.VerticalOptionsProperty, Value =  LayoutOptions.Center },
                                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value =  TextAlignment.End },
                                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value =  TextAlignment.Center }
                                }
            };

            // Row style for the company and financial sections: white, with padding 16
            // horizontally and 8 vertically, and spacing 10. The first row under each title sets
            // its own Padding of 16, 4, 16, 8. A locally set value wins over the style's setter,
            // so that row has a top padding of 4 instead of 8.
            var instfundCodeLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                                {
                                    new Setter { Property = StackLayout.BackgroundColorProperty, Value = Color.White },
                                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                                    new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                                    new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Center },
                                    new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness(16, 8)},
                                    new Setter { Property = StackLayout.SpacingProperty, Value = 10}
                                }
            };

            // Company section title: the 3 by 14 side bar followed by the bound title text.
            var titleLayout = new StackLayout
            {
                Style = titleLayoutStyle,
                Children =
                                {
                                    new BoxView { Style = sideColorTitleFocusStyle },
                                    createBindingLabel(titleLabelFocusStyle, "CorporateBasicDataTitleText")
                                }
            };

            // First company row, so it takes the reduced top padding that its explicit Padding
            // sets.
            var instfundCodeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "InstrumentCodeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "InstrumentCodeText"),
                },
                Padding = new Thickness(16, 4, 16, 8)
            };

            // This row binds the ListingDate paths. Whatever their variable names, the rows after
            // it bind, in order, TradeCurrency, BoardLot, TradingStatus, ShortSelling and
            // IsInCode.
            var isinCodeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ListingDateLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ListingDateValueText"),
                }
            };

            var winCodeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "TradeCurrencyLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "TradeCurrencyValueText"),
                }
            };

            var nameCHILayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "BoardLotLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "BoardLotValueText"),
                }
            };

            var nameENGLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "TradingStatusLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "TradingStatusValueText"),
                }
            };

            var statusLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ShortSellingLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ShortSellingValueText"),
                }
            };

            var isinLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "IsInCodeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "IsInCodeValueText"),
                }
            };

            // Company section: a divider, the title, then seven rows in the order listed. Its
            // vertical options are FillAndExpand, unlike the chart and news sections.
            var companyLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                Children = {
                            new BoxView{ HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")},
                            titleLayout,
                            instfundCodeLayout,
                            isinCodeLayout,
                            winCodeLayout,
                            nameCHILayout,
                            nameENGLayout,
                            statusLayout,
                            isinLayout,
                },
            };

            // The company section flag is off by default. Like the other flags, it is set directly
            // on mvViewModel below.
            companyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("CompanyLayoutIsVisible"));

            // The financial section opens with a basic-data title, followed by nine rows starting
            // with the fiscal year closing date.
            var financialBasicDataLayout = new StackLayout
            {
                Style = titleLayoutStyle,
                Children =
                                {
                                    new BoxView { Style = sideColorTitleFocusStyle },
                                    createBindingLabel(titleLabelFocusStyle, "FinancialBasicDataTitleText")
                                }
            };

            // First basic-data row, so it takes the reduced top padding.
            var fiscalYearClosingDateLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "FiscalYearClosingDateLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "FiscalYearClosingDateValueText"),
                },
                Padding = new Thickness(16, 4, 16, 8)
            };

            // This row binds the ReportingCurrency paths.
            var fileCurrencyLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReportingCurrencyLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReportingCurrencyValueText"),
                }
            };

            var reportingTypeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReportingTypeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReportingTypeValueText"),
                }
            };

            var reportingUnitLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReportingUnitLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReportingUnitValueText"),
                }
            };

            var latestPerformanceLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LatestPerformanceLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LatestPerformanceValueText"),
                }
            };

            // This row binds the FiscalYear paths, which are separate from the
            // FiscalYearClosingDate paths above.
            var financialYearLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "FiscalYearLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "FiscalYearValueText"),
                }
            };

            var earningsPerShareLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "EarningsPerShareLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "EarningsPerShareValueText"),
                }
            };

            var dividendPerShareLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DividendPerShareLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DividendPerShareValueText"),
                }
            };

            var netValuePerShareLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "NetAssetValuePerShareLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "NetAssetValuePerShareValueText"),
                }
            };

            // First profit-and-loss row, so it takes the reduced top padding. It opens the nested
            // profitLossItemsLayout.
            var netInterestIncomeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "NetInterestIncomeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "NetInterestIncomeValueText")
                },
                Padding = new Thickness(16, 4, 16, 8)
            };

            var otherOpIncomeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "OtherOperatingIncomeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "OtherOperatingIncomeValueText")
                }
            };

            var totalOpExpensesLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "TotalOperatingExpensesLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "TotalOperatingExpensesValueText")
                }
            };

            var impairmentLossesReservesLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ImpairmentLossesAndReservesLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ImpairmentLossesAndReservesValueText")
                }
            };

            var netInsuranceClaimsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "NetInsuranceClaimsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "NetInsuranceClaimsValueText")
                }
            };

            var opProfitLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "OperatingProfitLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "OperatingProfitValueText")
                }
            };

            var specialProjectLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "SpecialProjectLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "SpecialProjectValueText")
                }
            };

            var profitBeforeTaxLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ProfitBeforeTaxLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ProfitBeforeTaxValueText")
                }
            };

            var profitAttributableToShareholdersLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ProfitAttributableToShareholdersLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ProfitAttributableToShareholdersValueText")
                }
            };

            // This label and the image after it start hidden, and only the label's text is bound.
            // The same pair is built three times, once for each financial title row, because a
            // view can belong to only one parent.
            var FinancialBoxViewLabelMore = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsVisible = false
            };
            FinancialBoxViewLabelMore.SetBinding(Label.TextProperty, new Binding("FinancialMoreText"));
            var FinancialCheckMoreBoxView = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };


            // Profit-and-loss title: side bar, bound title, then the hidden label and image placed
            // at the end.
            var profitLossAccoutTitleLayout = new StackLayout
            {
                Style = titleLayoutStyle,
                Children =
                                {
                                    new BoxView { Style = sideColorTitleFocusStyle },
                                    createBindingLabel(titleLabelFocusStyle, "FrofitLossTitleText"),
                                    FinancialBoxViewLabelMore,
                                    FinancialCheckMoreBoxView
                                }
            };

            // Groups the first five profit-and-loss rows. The operating profit, special project,
            // profit-before-tax and attributable-profit rows follow it as direct children of the
            // financial section, so these five show first and those four after them.
            var profitLossItemsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,

                Children = { netInterestIncomeLayout,
                            otherOpIncomeLayout,
                            totalOpExpensesLayout,
                            impairmentLossesReservesLayout,
                            netInsuranceClaimsLayout }
            };

            // Second copy of the hidden pair, this one for the financial status title.
            var FinancialStatusBoxViewLabelMore = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsVisible = false
            };
            FinancialStatusBoxViewLabelMore.SetBinding(Label.TextProperty, new Binding("FinancialMoreText"));
            var FinancialStatusCheckMoreBoxView = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };

            // Financial status title. Its hidden label and image are separate instances from the
            // profit-and-loss ones.
            var financialStatusTitleLayout = new StackLayout
            {
                Style = titleLayoutStyle,
                Children =
                                {
                                    new BoxView { Style = sideColorTitleFocusStyle },
                                    createBindingLabel(titleLabelFocusStyle, "FinancialStatusTitleText"),
                                    FinancialStatusBoxViewLabelMore,
                                    FinancialStatusCheckMoreBoxView
                                }
            };

            // First financial status row, so it takes the reduced top padding. It sits directly in
            // the section, before the grouped asset rows.
            var fixedAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "FixedAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "FixedAssetsValueText"),
                },
                Padding = new Thickness(16, 4, 16, 8)
            };

            var intangibleAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "IntangibleAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "IntangibleAssetsValueText"),
                }
            };

            var loansAdvancesCustomersLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LoansAndAdvancesToCustomersLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LoansAndAdvancesToCustomersValueText"),
                }
            };

            var cashHandShortFundsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "CashHandAndShortFundsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "CashHandAndShortFundsValueText"),
                }
            };

            var otherAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "OtherAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "OtherAssetsValueText"),
                }
            };

            var totalAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "TotalAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "TotalAssetsValueText"),
                }
            };

            var customerDepositsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "CustomerDepositsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "CustomerDepositsValueText"),
                }
            };

            var derivativeInstrumentLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DerivativeInstrumentLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DerivativeInstrumentValueText"),
                }
            };

            var otherLiabilitiesLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "OtherLiabilitiesLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "OtherLiabilitiesValueText"),
                }
            };

            var shareholderFundsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ShareholderFundsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ShareholderFundsValueText"),
                }
            };

            // Four asset rows, grouped between the fixed assets row and the total assets row.
            var assetsItemsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,

                Children = { intangibleAssetsLayout,
                            loansAdvancesCustomersLayout,
                            cashHandShortFundsLayout,
                            otherAssetsLayout }
            };

            // Four liability rows, shown after total assets and ending with shareholder funds.
            var liabilitiesItemsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,

                Children = { customerDepositsLayout,
                            derivativeInstrumentLayout,
                            otherLiabilitiesLayout,
                            shareholderFundsLayout }
            };

            // Third copy of the hidden pair, this one for the ratio title.
            var FinancialRatioBoxViewMoreLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,

                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsVisible = false
            };
            FinancialRatioBoxViewMoreLabel.SetBinding(Label.TextProperty, new Binding("FinancialMoreText"));
            var FinancialRatioCheckMoreBoxView = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                Aspect = Aspect.AspectFit,
                IsVisible = false
            };

            var FinancialRatioTitleLayout = new StackLayout
            {
                Style = titleLayoutStyle,
                Children =
                                {
                                    new BoxView { Style = sideColorTitleFocusStyle },
                                    createBindingLabel(titleLabelFocusStyle, "FinancialRatioTitleText"),
                                    FinancialRatioBoxViewMoreLabel,
                                    FinancialRatioCheckMoreBoxView
                                }
            };

            // First ratio row, so it takes the reduced top padding. It opens FinancialLayout.
            var capitalAdequacyRatioLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "CapitalAdequacyRatioLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "CapitalAdequacyRatioValueText"),
                },
                Padding = new Thickness(16, 4, 16, 8)
            };

            var costToIncomeLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "CostToIncomeLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "CostToIncomeValueText"),
                }
            };

            var loansYoyGrowthLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LoansYoyGrowthLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LoansYoyGrowthValueText"),
                }
            };

            var depositsYoyGrowthLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DepositsYoyGrowthLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DepositsYoyGrowthValueText"),
                }
            };

            var liquidFundDepositsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LiquidFundDepositsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LiquidFundDepositsValueText"),
                }
            };

            var avgLiquidityRatioLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "AverageLiquidityRatioLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "AverageLiquidityRatioValueText"),
                }
            };

            var loansDepositsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LoansDepositsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LoansDepositsValueText"),
                }
            };

            var loansTotalEquityLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LoansTotalEquityLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LoansTotalEquityValueText"),
                }
            };

            var loansTotalAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LoansTotalAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LoansTotalAssetsValueText"),
                }
            };

            var depositsTotalEquityLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DepositsTotalEquityLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DepositsTotalEquityValueText"),
                }
            };

            var depositsTotalAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DepositsTotalAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DepositsTotalAssetsValueText"),
                }
            };

            var returnAvgLoansLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReturnOnAverageLoansLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReturnOnAverageLoansValueText"),
                }
            };

            var returnAvgDepositsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReturnOnAverageDepositsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReturnOnAverageDepositsValueText"),
                }
            };

            var returnOnEquityLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReturnOnEquityLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReturnOnEquityValueText"),
                }
            };

            var returnOnTotalAssetsLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "ReturnOnTotalAssetsLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "ReturnOnTotalAssetsValueText"),
                }
            };

            var dividendPayoutLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "DividendPayoutLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "DividendPayoutValueText"),
                }
            };

            var peHighestLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "HighestPEWithinTheCoveredPeriodLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "HighestPEWithinTheCoveredPeriodValueText"),
                }
            };

            var peLowestLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LowestPEWithinTheCoveredPeriodLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LowestPEWithinTheCoveredPeriodValueText"),
                }
            };

            // This row binds the HighestYield paths.
            var divHighestLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "HighestYieldWithinTheCoveredPeriodLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "HighestYieldWithinTheCoveredPeriodValueText"),
                }
            };

            // This row binds the LowestYield paths.
            var divLowestLayout = new StackLayout
            {
                Style = instfundCodeLayoutStyle,
                Children = { createBindingLabel(instfundCodeTitleStyle, "LowestYieldWithinTheCoveredPeriodLabelText"),
                    createBindingLabel(instfundCodeValueStyle, "LowestYieldWithinTheCoveredPeriodValueText"),
                }
            };

            // FinancialLayout and financialLayout are two different variables, since C# names are
            // case-sensitive. This one groups the first thirteen ratio rows. The other seven, from
            // return on equity to lowest yield, follow it directly in the section.
            var FinancialLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,

                Children = { capitalAdequacyRatioLayout,
                            costToIncomeLayout,
                            loansYoyGrowthLayout,
                            depositsYoyGrowthLayout,
                            liquidFundDepositsLayout,
                            avgLiquidityRatioLayout,
                            loansDepositsLayout,
                            loansTotalEquityLayout,
                            loansTotalAssetsLayout,
                            depositsTotalEquityLayout,
                            depositsTotalAssetsLayout,
                            returnAvgLoansLayout,
                            returnAvgDepositsLayout }
            };

            // Financial section: a 1-unit divider, then four blocks for basic data, profit and
            // loss, financial status and ratios. A 5-high spacer in the page background color
            // comes before each block after the first.
            var financialLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Padding = 0,
                Spacing = 0,
                Children = { new BoxView{HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")},
                            financialBasicDataLayout,
                            fiscalYearClosingDateLayout,
                            fileCurrencyLayout,
                            reportingTypeLayout,
                            reportingUnitLayout,
                            latestPerformanceLayout,
                            financialYearLayout,
                            earningsPerShareLayout,
                            dividendPerShareLayout,
                            netValuePerShareLayout,

                            // 小區塊聯系線
                            new BoxView{HeightRequest = 5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")} ,
                            profitLossAccoutTitleLayout,
                            profitLossItemsLayout,
                            opProfitLayout,
                            specialProjectLayout,
                            profitBeforeTaxLayout,
                            profitAttributableToShareholdersLayout,

                            // 小區塊聯系線
                            new BoxView{HeightRequest = 5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")} ,
                            financialStatusTitleLayout,
                            fixedAssetsLayout,
                            assetsItemsLayout,
                            totalAssetsLayout,
                            liabilitiesItemsLayout,

                            // 小區塊聯系線
                            new BoxView{HeightRequest = 5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")} ,
                            FinancialRatioTitleLayout,
                            FinancialLayout,
                            returnOnEquityLayout,
                            returnOnTotalAssetsLayout,
                            dividendPayoutLayout,
                            peHighestLayout,
                            peLowestLayout,
                            divHighestLayout,
                            divLowestLayout },
            };

            // The financial section flag is off by default.
            financialLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("FinancialLayoutIsVisible"));

            // 預設顯示走勢圖
            mvBtmTabGroup.SelectedIndex = 0;
            // Together with SelectedIndex set to 0 on the line above, these flags make the chart
            // section the only one shown at start. Writing them straight to mvViewModel means the
            // starting state does not depend on whether that index assignment raises
            // CheckedChanged.
            mvViewModel.ChartLayoutIsVisible = true;
            mvViewModel.CompanyLayoutIsVisible = false;
            mvViewModel.FinancialLayoutIsVisible = false;
            mvViewModel.NewsLayoutIsVisible = false;

            // 上下拉滑動
            var quoteMainContentLayout = new InfiniteScrollView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                // * Orientation will effect layout search order. e.g. in Orientation.Horizontal,
                //   Relative layout search order is from left of right.
                Orientation = ScrollOrientation.Vertical,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Spacing = 0,
                    Children =
                    {
                        lhLabelLayout,
                        wlhLabelLayout,
                        divPayoutAndEpsLayout,
                        marketCapAndPeLayout,
                        lotSizeAndYieldLayout,
                        volumeAndTurnoverLayout,
                        mvBtmTabGroup,
                        chartMainLayout,
                        newsLayout,
                        companyLayout,
                        financialLayout
                    }
                }
            };

            // 上下拉滑動，可刷新
            mvPullToRefreshLayout = new PullToRefreshLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
                Content = quoteMainContentLayout,
                RefreshCommand = new Command(async () => { await TaskPullToRefresh(); })
            };

            // 設定綁定下拉
            mvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, (MarketQuoteViewModel vm) => vm.PullIsRefreshing, BindingMode.OneWay);

            // 整個報價頁面layout
            mvQuoteLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { stockCodeStack, quoteHeaderLayout, mvPullToRefreshLayout }
            };
            // The page stack holds the stock-code row, the price header and the pull-to-refresh
            // area, and only the last one scrolls. A pull runs TaskPullToRefresh through the
            // command. IsRefreshing is bound OneWay from PullIsRefreshing, so the view model
            // drives the indicator and the control does not write its state back. The whole
            // layout's visibility then follows QuoteLayoutIsVisible.
            mvQuoteLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuoteLayoutIsVisible"));
        }
    }
}
