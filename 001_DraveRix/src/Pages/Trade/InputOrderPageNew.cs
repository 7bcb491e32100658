/*
 * Builds a stock order entry screen in code and keeps it in step with an InputOrderViewModelNew
 * that serves as its binding context. CreateComponents lays out rows for account type, stock,
 * bid/ask, buy/sell, order type, price, quantity, lot and funds. It then applies any stock code,
 * price, quantity and side passed in the ArgumentInfo, and starts the instrument, quote and
 * portfolio loads. Control changes reach the view model through event handlers. View model changes
 * come back either through bindings or through ViewModelPropertyChanged, which pushes spread
 * table, lot size, selector items and the market-order price rule into the custom controls. After
 * each price, quantity or order-type change the Place Order button and reference amount are
 * recomputed, and PlaceOrderEvent validates the inputs, packs them into an OrderComfirmModel and
 * starts the next page.
 */
using System;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.ViewModels.Trade;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Controls;
using DraveRix.Enums.String;
using DraveRix.ViewModels;
using DraveRix.Utils;
using DraveRix.Enums.Model;
using DraveRix.Runtime;
using DraveRix.Enums;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Extensions;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DraveRix.Pages.Trade
{
    /// <summary>
    /// Every handler and OnAppearing read mvViewModel and the control fields, and all of these are
    /// assigned only in CreateComponents, so that method has to have run before any of them.
    /// </summary>
    public class InputOrderPageNew : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents; it is the binding context for every bound label and the
        /// target of the values the handlers below write.
        /// </summary>
        private InputOrderViewModelNew mvViewModel;

        /// <summary>
        /// Buy/sell toggle. On means Side.Buy and off means Side.Sell, both when OnSwitchToggled
        /// reads it and when it is set from BuySellSide.
        /// </summary>
        private SwitchView mvBuySellSwitch;
        /// <summary>
        /// Order type slider; its items come from OrderTypeItems, and the DisplayValue of the
        /// chosen item becomes CurSelectOrderTypeValue.
        /// </summary>
        private HorizontalSlideSelector mvOrderTypeSelector;
        /// <summary>
        /// Price entry; it receives SpreadTableCode through SetSpreadTableCode, and input is
        /// switched off while a market order is selected.
        /// </summary>
        private PlusMinusView mvPriceView;
        /// <summary>
        /// Quantity entry; it receives the view model's LotSizeInt through SetLostSize.
        /// </summary>
        private PlusMinusView mvQuantityView;

        /// <summary>
        /// Auxiliary switches, all created disabled; their Toggled events go to OnSwitchToggled,
        /// which changes state only for the buy/sell switch.
        /// </summary>
        private Switch mvAuctionOrderSwitch;
        private Switch mvTPlusSwitch;
        private Switch mvUneffectiveTradeSwitch;
        /// <summary>
        /// Order validity slider fed from OrderValidityItems; OnSelectorValueChange takes no action
        /// when this selector is the sender.
        /// </summary>
        private HorizontalSlideSelector mvOrderValiditySelector;
        private Switch mvStopTriggerSwitch;

        /// <summary>
        /// Both constructors show the page header; this one passes the ArgumentInfo on to the base
        /// page.
        /// </summary>
        public InputOrderPageNew(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            this.HeaderVisible = true;
        }

        public InputOrderPageNew() : base()
        {
            this.HeaderVisible = true;
        }

        /// <summary>
        /// Builds the whole view tree, wires every handler and only then applies the start-up
        /// arguments. Assigning StockCode and running the load commands may raise view model
        /// changes, and ViewModelPropertyChanged writes those into mvPriceView, mvQuantityView and
        /// the selectors, so all of them must already exist.
        /// </summary>
        public override void CreateComponents()
        {
            mvViewModel = new InputOrderViewModelNew();
            mvViewModel.CurrentPage = this;
            // The handler is attached and BindingContext is set before any SetBinding call below,
            // so each binding resolves against this view model as soon as it is created.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            BindingContext = mvViewModel;

            // Ties the page's busy state to the view model's IsBusy.
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            //帳戶類別
            Label accountTypeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("account_type_font_color"),
            };
            // Shows AccountTypeText; PlaceOrderEvent copies the same property into the order model
            // as AccType.
            accountTypeLabel.SetBinding(Label.TextProperty, new Binding("AccountTypeText"));

            StackLayout accountType = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("account_type_bg_color"),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 0)
            };
            accountType.Children.Add(accountTypeLabel);

            // Layout sizes in device-independent units. The widths below are taken from
            // PageContentWidth so that the controls fit the 0.4 / 0.6 star columns of the input
            // grid.
            double dividingLine1Height = 1;
            double itemHeight = 40;
            // Left column width minus the buy/sell switch's 14-unit margin on each side; for
            // PageContentWidth 360 this gives 360 × 0.4 − 28 = 116.
            double orderSelectorWidth = PageContentWidth * 0.4 - 28;
            double orderTypeLabelWidth = 80;
            // Right column width minus the 80-unit order type label and the orderTypeLine margins
            // of 2 and 14. For PageContentWidth 360: 216 − 80 − 16 = 120.
            double orderSelectorBtnWidth = PageContentWidth * 0.6 - orderTypeLabelWidth - 16 ;
            // Right column width less 14; for PageContentWidth 360 the price and quantity views
            // each get 216 − 14 = 202.
            double plusMinusViewWidth = PageContentWidth * 0.6 - 14;
           
            //訂分隔線樣式
            Style dividingLineStyle = new Style(typeof(BoxView))
            {
                Setters = {
                    new Setter{ Property = BoxView.HeightRequestProperty,Value = dividingLine1Height},
                    new Setter{ Property = BoxView.BackgroundColorProperty,Value = ThemeUtils.SeparatorColor() },
                    new Setter { Property = BoxView.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = BoxView.VerticalOptionsProperty, Value = LayoutOptions.Start }
                }
            };

            //Label樣式
            Style whiteLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter{ Property = Label.TextColorProperty,Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                    new Setter{ Property =Label.FontSizeProperty,Value = ThemeUtils.FontSizeSMedium() },
                    new Setter{ Property = View.HorizontalOptionsProperty,Value = LayoutOptions.StartAndExpand },
                    new Setter{ Property = View.VerticalOptionsProperty,Value = LayoutOptions.CenterAndExpand },
                    new Setter{ Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Start},
                    new Setter{ Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center}
                }
            };

            //買賣盤
            Style buySellRightMarginStyle = new Style(typeof(StackLayout))
            {
                Setters ={
                    new Setter{ Property =BackgroundColorProperty,Value = ThemeUtils.ContentViewColor() },
                    new Setter{ Property =StackLayout.OrientationProperty,Value = StackOrientation.Horizontal },
                    new Setter{ Property =View.HorizontalOptionsProperty,Value = LayoutOptions.FillAndExpand},
                    new Setter{ Property =View.VerticalOptionsProperty,Value = LayoutOptions.Start},
                    new Setter{ Property =StackLayout.SpacingProperty,Value = 0},
                    new Setter{ Property =View.MarginProperty,Value = new Thickness(0) },
                    new Setter{ Property =Xamarin.Forms.Layout.PaddingProperty,Value = new Thickness(14,0) },
                    new Setter{ Property =View.HeightRequestProperty,Value = itemHeight }
                }

            };

            //股票代號
            Label stockCodeLabel = new Label
            {
                Style =  whiteLabelStyle,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
            };
            // Code and name sit side by side, 10 units apart, in a row that uses the shared
            // 40-unit row style with 14 units of side padding.
            stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");
            Label stockNameLabel = new Label
            {
                Style = whiteLabelStyle,
            };

            stockNameLabel.SetBinding(Label.TextProperty, "StockName");
            StackLayout stock = new StackLayout()
            {
                Style = buySellRightMarginStyle,
                Spacing = 10
            };
            stock.Children.Add(stockCodeLabel);
            stock.Children.Add(stockNameLabel);

            #region bid/ask
            //Bid Label
            Label BidValueLabel1 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeSMedium(),
                FontAttributes = FontAttributes.Bold,
                Text = ThemeUtils.GetLabel("LabelBid")
            };
            // Text colour is bound, so a CHANGE_BUY_SELL_COLOR message recolours both bid labels
            // just by writing BidTextColor.
            BidValueLabel1.SetBinding(Label.TextColorProperty, new Binding("BidTextColor"));
            Label BidValueLabel2 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMMedium(),
                FontAttributes = FontAttributes.Bold,
            };
            // Shows BidPriceValue. OnBidPriceEvent treats the value "-" as no price and does not
            // copy it into the price entry.
            BidValueLabel2.SetBinding(Label.TextProperty, new Binding("BidPriceValue"));
            BidValueLabel2.SetBinding(Label.TextColorProperty, new Binding("BidTextColor"));
            //bid布局
            StackLayout Bidlayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0
            };
            Bidlayout.Children.Add(BidValueLabel1);
            Bidlayout.Children.Add(BidValueLabel2);
            //bid布局背景色
            Bidlayout.SetBinding(BackgroundColorProperty, new Binding("BidLayoutBgColor"));
            //bid手勢隊列
            TapGestureRecognizer bidTap = new TapGestureRecognizer();
            // One recognizer instance is added to both labels and to their layout, so a tap
            // anywhere on the bid cell runs OnBidPriceEvent.
            bidTap.Tapped += OnBidPriceEvent;
            BidValueLabel1.GestureRecognizers.Add(bidTap);
            BidValueLabel2.GestureRecognizers.Add(bidTap);
            Bidlayout.GestureRecognizers.Add(bidTap);

            //Ask Label
            Label AskValueLabel1 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeSMedium(),
                FontAttributes = FontAttributes.Bold,
                Text = ThemeUtils.GetLabel("LabelAsk")

            };
            // Follows AskTextColor, which RefreshByMessenger rewrites when the buy/sell colour
            // scheme changes.
            AskValueLabel1.SetBinding(Label.TextColorProperty, new Binding("AskTextColor"));
            Label AskValueLabel2 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMMedium(),
                FontAttributes = FontAttributes.Bold

            };
            AskValueLabel2.SetBinding(Label.TextProperty, new Binding("AskPriceValue"));
            AskValueLabel2.SetBinding(Label.TextColorProperty, new Binding("AskTextColor"));
            //ask布局
            StackLayout Asklayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0
            };
            Asklayout.Children.Add(AskValueLabel1);
            Asklayout.Children.Add(AskValueLabel2);
            //ask布局背景色
            Asklayout.SetBinding(BackgroundColorProperty, new Binding("AskLayoutBgColor"));
            //ask手勢隊列
            TapGestureRecognizer askTap = new TapGestureRecognizer();
            // Same pattern as the bid side: a tap on any part of the ask cell runs
            // OnAskPriceEvent.
            askTap.Tapped += OnAskPriceEvent;
            AskValueLabel1.GestureRecognizers.Add(askTap);
            AskValueLabel2.GestureRecognizers.Add(askTap);
            Asklayout.GestureRecognizers.Add(askTap);

            //買賣盤
            Grid buySell = new Grid
            {
                HeightRequest = 48,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
            };
            // Bid goes in column 0 and ask in column 1 of a single 48-unit row. No column
            // definitions are given, so the two share the width.
            buySell.Children.Add(Bidlayout, 0, 0);
            buySell.Children.Add(Asklayout, 1, 0);
            #endregion

            //買賣方向
            mvBuySellSwitch = new SwitchView(orderSelectorWidth, 32, ThemeUtils.FontSizeSMedium()
                , ThemeUtils.GetLabel("LabelBuy"), ThemeUtils.GetLabel("LabelSell")
                , Color.Gray, Color.White, Color.White
                , ThemeUtils.BuyCircleBoxBackgroundColor, ThemeUtils.SellCircleBoxBackgroundColor)
            {
                Margin = new Thickness(14, 0)
            };
            // Only this switch's toggle changes state; OnSwitchToggled sets BuySellSide from the
            // toggle value.
            mvBuySellSwitch.Toggled += OnSwitchToggled;

            //訂單類型
            Label orderTypeLabel = new Label
            {
                Style = whiteLabelStyle,
                WidthRequest = orderTypeLabelWidth,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Text = ThemeUtils.GetLabel("LabelOrderType2")
            };
            mvOrderTypeSelector = new HorizontalSlideSelector
            {
                WidthRequest = orderSelectorBtnWidth,
                HeightRequest = itemHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                TextFontSize = ThemeUtils.FontSizeSMedium()
            };
            // A chosen order type goes through OnSelectorValueChange, which stores the item's
            // DisplayValue and re-evaluates the Place Order button.
            mvOrderTypeSelector.OnSlideValueChangedEvent += OnSelectorValueChange;
            StackLayout orderTypeLine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(2, 0, 14, 0)
            };
            orderTypeLine.Children.Add(orderTypeLabel);
            // Label and selector share one row, with 2 units of margin on the left and 14 on the
            // right; orderSelectorBtnWidth subtracts these.
            orderTypeLine.Children.Add(mvOrderTypeSelector);

            //價格
            Label priceLabel = new Label
            {
                Style = whiteLabelStyle,
                Margin = new Thickness(14, 0, 0, 0),
                Text = ThemeUtils.GetLabel("LabelPrice")
            };
            mvPriceView = new PlusMinusView(plusMinusViewWidth, PlusMinusType.Price);

            //數量
            Label quantityLabel = new Label
            {
                Style = whiteLabelStyle,
                Margin = new Thickness(14, 0, 0, 0),
                Text = ThemeUtils.GetLabel("LabelQuantity")
            };
            mvQuantityView = new PlusMinusView(plusMinusViewWidth, PlusMinusType.Quantity);
            // Both entries share one handler, which recomputes the reference amount and the Place
            // Order button whenever either value changes.
            mvPriceView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent;
            mvQuantityView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent;

            
            // 買賣輸入盤
            Grid grid = new Grid
            {
                HeightRequest = (itemHeight * 3) + dividingLine1Height,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = {
                    new RowDefinition{Height = new GridLength(itemHeight,GridUnitType.Absolute)},
                    new RowDefinition{Height = new GridLength(itemHeight,GridUnitType.Absolute)},
                    new RowDefinition{Height = new GridLength(dividingLine1Height,GridUnitType.Absolute)},
                    new RowDefinition{Height = new GridLength(itemHeight,GridUnitType.Absolute)},
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(0.4,GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(0.6,GridUnitType.Star)},
                }
            };
            // Background follows BuySellGridBgColor. RefreshByMessenger sets it to the buy or sell
            // light colour according to BuySellSide.
            grid.SetBinding(BackgroundColorProperty, new Binding("BuySellGridBgColor"));
            // Row 0 holds the buy/sell switch and the order type, row 1 the price, row 2 a
            // one-unit divider and row 3 the quantity, for a total height of 40 + 40 + 1 + 40 =
            // 121.
            grid.Children.Add(mvBuySellSwitch, 0, 0);
            grid.Children.Add(orderTypeLine, 1, 0);
            grid.Children.Add(priceLabel, 0, 1);
            grid.Children.Add(mvPriceView, 1, 1);
            // The span arguments are left, right, top, bottom: columns 0 to 2 and rows 2 to 3, so
            // the divider covers both columns of the third row.
            grid.Children.Add(new BoxView { Style = dividingLineStyle }, 0, 2, 2, 3);
            grid.Children.Add(quantityLabel, 0, 3);
            grid.Children.Add(mvQuantityView, 1, 3);

            #region line3Content
            //訂單驗證樣式
            Style orderVerificationLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter{ Property = Label.TextColorProperty,Value = ThemeUtils.GetColorByRscId("sys_label_font_color") },
                    new Setter{ Property =Label.FontSizeProperty,Value = ThemeUtils.FontSizeFixMicro() },
                    new Setter{ Property = View.HorizontalOptionsProperty,Value = LayoutOptions.Start },
                    new Setter{ Property = View.VerticalOptionsProperty,Value = LayoutOptions.CenterAndExpand },
                    new Setter{ Property =Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Start},
                    new Setter{ Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center}
                }
            };

            Style orderVerificationBGStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters ={
                    new Setter{ Property = View.HorizontalOptionsProperty,Value = LayoutOptions.FillAndExpand},
                    new Setter{ Property = View.VerticalOptionsProperty,Value = LayoutOptions.CenterAndExpand},
                    new Setter{ Property = StackLayout.OrientationProperty,Value = StackOrientation.Horizontal},
                    new Setter{ Property = View.MarginProperty,Value = new Thickness(0) },
                    new Setter{ Property = Xamarin.Forms.Layout.PaddingProperty,Value = new Thickness(0) },
                    new Setter{ Property = StackLayout.SpacingProperty,Value = 2},

                }

            };

            Style orderVerificationValueLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter{ Property = Label.TextColorProperty,Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                    new Setter{ Property =Label.FontSizeProperty,Value = ThemeUtils.FontSizeFixMicro() },
                    new Setter{ Property = View.HorizontalOptionsProperty,Value = LayoutOptions.FillAndExpand },
                    new Setter{ Property = View.VerticalOptionsProperty,Value = LayoutOptions.CenterAndExpand },
                    new Setter{ Property =Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Start},
                    new Setter{ Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center}
                }
            };

            //每手股數
            Label lotSizeLabel = new Label
            {
                Style = orderVerificationLabelStyle,
                Text = ThemeUtils.GetLabel("LabelPerLotSize"),
            };
            Label lotSizeValueLabel = new Label
            {
                Style = orderVerificationValueLabelStyle,
            };
            // The lot size, reference buy quantity and maximum sell quantity values are all bound
            // text; nothing in this page writes them directly.
            lotSizeValueLabel.SetBinding(Label.TextProperty, new Binding("LotSizeValue"));

            StackLayout lotSizeLayout = new StackLayout
            {
                Style = orderVerificationBGStackLayoutStyle
            };
            lotSizeLayout.Children.Add(lotSizeLabel);
            lotSizeLayout.Children.Add(lotSizeValueLabel);

            //可買
            Label longQtyLabel = new Label
            {
                Style = orderVerificationLabelStyle,
                Text = ThemeUtils.GetLabel("LabelRefBuyQty"),
            };
            Label longQtyValueLabel = new Label
            {
                Style = orderVerificationValueLabelStyle,
            };
            longQtyValueLabel.SetBinding(Label.TextProperty, new Binding("RefBuyQtyValue"));
            StackLayout longQtyStack = new StackLayout
            {
                Style = orderVerificationBGStackLayoutStyle
            };
            longQtyStack.Children.Add(longQtyLabel);
            longQtyStack.Children.Add(longQtyValueLabel);

            //可賣
            Label sellQtyLabel = new Label
            {
                Style = orderVerificationLabelStyle,
                Text = ThemeUtils.GetLabel("LabelMaxSellQty"),
            };
            Label sellQtyValueLabel = new Label
            {
                Style = orderVerificationValueLabelStyle,
            };
            sellQtyValueLabel.SetBinding(Label.TextProperty, new Binding("MaxSellQtyValue"));
            StackLayout sellQtyStack = new StackLayout
            {
                Style = orderVerificationBGStackLayoutStyle
            };
            sellQtyStack.Children.Add(sellQtyLabel);
            sellQtyStack.Children.Add(sellQtyValueLabel);

            // Three columns in a 3.2 : 3.6 : 3.2 ratio that sums to 10. After 14 units of padding
            // on each side they take 32%, 36% and 32% of the remaining width.
            Grid line3Grid = new Grid
            {
                HeightRequest = itemHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 1,
                ColumnSpacing = 1,
                Padding = new Thickness(14,0),
                Margin = new Thickness(0),
                ColumnDefinitions = {
                    new ColumnDefinition{ Width = new GridLength(3.2, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(3.6, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(3.2, GridUnitType.Star) },
                }
            };
            // Shares BuySellGridBgColor with the input grid, so both sections change colour
            // together.
            line3Grid.SetBinding(BackgroundColorProperty, new Binding("BuySellGridBgColor"));
            line3Grid.Children.Add(lotSizeLayout, 0, 0);
            line3Grid.Children.Add(longQtyStack, 1, 0);
            line3Grid.Children.Add(sellQtyStack, 2, 0);

            #endregion

            #region 輔助單款設置
            //競價單
            Label auctionOrderLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelAuctionOrder"),
                Style = whiteLabelStyle
            };
            // Created disabled. Its Toggled event reaches OnSwitchToggled but changes no state
            // there; the T+2, after-hours and stop-trigger switches below behave the same way.
            mvAuctionOrderSwitch = new Switch
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            mvAuctionOrderSwitch.Toggled += OnSwitchToggled;
            StackLayout auctionOrderLine = new StackLayout
            {
                Style = buySellRightMarginStyle,
                Children = { auctionOrderLabel, mvAuctionOrderSwitch }
            };

            //T+2
            Label tplusLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelTPlus"),
                Style = whiteLabelStyle
            };
            mvTPlusSwitch = new Switch
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            mvTPlusSwitch.Toggled += OnSwitchToggled;
            StackLayout tPlusLine = new StackLayout
            {
                Style = buySellRightMarginStyle,
                Children = { tplusLabel, mvTPlusSwitch }
            };

            //盤後交易
            Label uneffectTradeLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelUneffectiveTrade"),
                Style = whiteLabelStyle
            };

            mvUneffectiveTradeSwitch = new Switch
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            mvUneffectiveTradeSwitch.Toggled += OnSwitchToggled;
            StackLayout uneffectTradeLine = new StackLayout
            {
                Style = buySellRightMarginStyle,
                Children = { uneffectTradeLabel, mvUneffectiveTradeSwitch }
            };

            //当日有效
            Label orderValidityLabel = new Label
            {
                Text =ThemeUtils.GetLabel("LabelOrderValidity2"),
                Style = whiteLabelStyle
            };
            // Width is 55% of the row after 14 units of padding on each side; for PageContentWidth
            // 360 this gives (360 − 28) × 0.55 = 182.6.
            mvOrderValiditySelector = new HorizontalSlideSelector
            {
                WidthRequest = (PageContentWidth - 28) * 0.55,
                HeightRequest = itemHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                TextFontSize = ThemeUtils.FontSizeSMedium()
            };
            // Uses the same handler as the order type selector, but that handler ignores this
            // sender, so picking a validity has no effect in this page's code.
            mvOrderValiditySelector.OnSlideValueChangedEvent += OnSelectorValueChange;
            StackLayout orderValidityLine = new StackLayout
            {
                Style = buySellRightMarginStyle,
                Children = { orderValidityLabel, mvOrderValiditySelector }
            };

            //啟動條件
            Label stopTriggerLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelStopTrigger"),
                Style = whiteLabelStyle
            };
            mvStopTriggerSwitch = new Switch
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
            };
            mvStopTriggerSwitch.Toggled += OnSwitchToggled;
            StackLayout stopTriggerLine = new StackLayout
            {
                Style = buySellRightMarginStyle,
                Children = { stopTriggerLabel, mvStopTriggerSwitch },
            };
            #endregion
            //輸入頁面
            ScrollView inputScrollView = new ScrollView
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0,
                    Margin = 0,
                    Spacing = 0,
                    Children = {
                        accountType,
                       stock,
                       new BoxView{ Style = dividingLineStyle },
                       buySell,
                        grid,
                       line3Grid,
                       orderValidityLine,
                       new BoxView{ Style = dividingLineStyle },
                    }
                }
            };
            #region size回显
            // The funds and reference amount rows come after the scroll view in pageContent, so
            // they stay on screen while the inputs scroll.
            Label buyFundLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelAvailableFunds"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")
            };
            Label buyFundValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            // Bound to AvailableFundsValue, which this page never sets itself.
            buyFundValueLabel.SetBinding(Label.TextProperty, new Binding("AvailableFundsValue"));
            StackLayout buyFundStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0,2),
                Spacing = 0,
                Children = { buyFundLabel, buyFundValueLabel }
            };

            // The colon is added to the label text here, not in the label resource.
            Label referenceAmountLabel = new Label
            {
                Text = ThemeUtils.GetLabel("LabelReferenceAmount") + ":",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")
            };
            Label referenceAmountValueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            // Written by ControlPlaceOrderIsEnabledAndRefAmountValue: a formatted price × quantity
            // for priced orders, or "--" otherwise.
            referenceAmountValueLabel.SetBinding(Label.TextProperty, new Binding("ReferenceAmountValue"));
            StackLayout referenceAmountStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0,2),
                Spacing = 0,
                Children = { referenceAmountLabel, referenceAmountValueLabel }
            };

            // Stacks the funds row over the reference amount row, with 14 units of side padding to
            // line up with the rows above.
            StackLayout availbaleFundAndRefAmountStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(14,2),
                Margin = new Thickness(0),
                Spacing = 2,
                Children = {
                    buyFundStack,
                    referenceAmountStack,
                }
            };
            #endregion

            //下單按鈕
            XFButton placeOrderBtn = new XFButton
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.White,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                ImageFile = "place_order_long_bg",
                DrawableSelector = "place_order_long_bg_drawable_selector",
                DisableTextColor = Color.White,
                DisableImageFile = "place_order_dis_bg",
                Text = ThemeUtils.GetLabel("LabelPlaceOrder")
            };
            // Enabled state comes only from PlaceOrderIsEnabled. The entry, selector and appearing
            // handlers set it, and PlaceOrderEvent clears it before navigating.
            placeOrderBtn.SetBinding(IsEnabledProperty, new Binding("PlaceOrderIsEnabled"));
            placeOrderBtn.Clicked += PlaceOrderEvent;

            #region 主界面
            // From top to bottom: the scrollable inputs take the free height, then the funds rows,
            // then the button at the bottom with 14 units of padding beneath it.
            StackLayout pageContent = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0,0,0,14),
                Margin = new Thickness(0),
                Spacing = 0,
                Children = {
                    inputScrollView,
                    availbaleFundAndRefAmountStack,
                    placeOrderBtn
                }
            };
            #endregion

            AddContentView(pageContent);

            #region StockDataProcess
            // Start-up arguments, each optional: ArgumentType carries the stock code,
            // ArgumentValue a price string, ArgumentValue2 a quantity string and ArgumentValue3 a
            // Side.
            if (null != mvArgumentInfo)
            {
                if (null != mvArgumentInfo.ArgumentType)
                {
                    // StockCode is assigned before UpdateStockInfo runs the instrument and quote
                    // commands, so both commands execute with the new code already in place.
                    mvViewModel.StockCode = Utility.FormatStockCode(mvArgumentInfo.ArgumentType, 5);
                    UpdateStockInfo();
                }
                if (null != mvArgumentInfo.ArgumentValue)
                {
                    // Callers must pass strings for price and quantity; a direct cast of any other
                    // type throws InvalidCastException, and the same applies to the Side cast
                    // below.
                    string price = (string)mvArgumentInfo.ArgumentValue;
                    mvPriceView.SetEntryValue(price);
                    // The same price string is also parsed and kept on the view model as
                    // LastPriceNominal.
                    mvViewModel.LastPriceNominal = Utility.ParseDouble(price);
                    
                }
                if (null != mvArgumentInfo.ArgumentValue2)
                {
                    string qty = (string)mvArgumentInfo.ArgumentValue2;
                    mvQuantityView.SetEntryValue(qty);
                }
                // A missing side defaults to Buy, so a caller that passes only a stock code opens
                // the page on the buy side.
                if (null == mvArgumentInfo.ArgumentValue3)
                {
                    mvViewModel.BuySellSide = Side.Buy;
                }
                else
                {
                    mvViewModel.BuySellSide = (Side)mvArgumentInfo.ArgumentValue3;
                }
            }
            // Runs even when no arguments are given, so the switch starts out matching
            // BuySellSide: on for Buy, off for any other value.
            mvBuySellSwitch.IsToggled = mvViewModel.BuySellSide == Side.Buy;
            #endregion
            //下單的時候顯示戶口下拉列表
            mvViewModel.LoadPortfoliosCommand.Execute(null);
        }
        /// <summary>
        /// Shared by both PlusMinusView entries; the sender check keeps events from any other
        /// source out of the recomputation.
        /// </summary>
        private void PriceOrQuantityValueChangeEvent(object sender, EventArgs e)
        {
                if (sender == mvPriceView || sender == mvQuantityView)
                {
                ControlPlaceOrderIsEnabledAndRefAmountValue();
                }
        }

        /// <summary>
        /// Recomputes the Place Order state and the reference amount from the current entries and
        /// order type, and does nothing while no order type is selected. For example, a limit-style
        /// order with price "12.5" and quantity "400" gives 12.5 × 400 = 5000, shown as
        /// "5,000.000".
        /// </summary>
        private void ControlPlaceOrderIsEnabledAndRefAmountValue()
        {
            if (!string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
            {
                string priceText = mvPriceView.GetEntryValue();
                string qtyText = mvQuantityView.GetEntryValue();
                // Priced path: any order type other than MARKET_ORDER, when it is not an auction
                // order, needs both price and quantity text.
                if (!OrderType.MARKET_ORDER.Equals(StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue))
                    && !mvViewModel.IsAuctionOrder)
                {
                    // Only empty text is checked here. A zero price or quantity still enables the
                    // button and is rejected by the checks in PlaceOrderEvent.
                    if (string.IsNullOrEmpty(priceText) || string.IsNullOrEmpty(qtyText))
                    {
                        mvViewModel.ReferenceAmountValue = "--";
                        mvViewModel.PlaceOrderIsEnabled = false;
                    }
                    else
                    {
                        mvViewModel.PlaceOrderIsEnabled = true;
                        // Price goes through ParseDouble and quantity through ParseInt before they
                        // are multiplied.
                        double allPrice = Utility.ParseDouble(priceText) * Utility.ParseInt(qtyText);
                        mvViewModel.ReferenceAmountValue = Utility.FormatObject(allPrice, "###,###,##0.000");
                    }
                }
                else
                {
                    // Market and auction orders show no amount and need only a quantity to enable
                    // the button.
                    mvViewModel.ReferenceAmountValue = "--";
                    if (string.IsNullOrEmpty(qtyText))
                    {
                        mvViewModel.PlaceOrderIsEnabled = false;
                    }
                    else
                    {
                        mvViewModel.PlaceOrderIsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs each time the page is shown, including on return from the page that PlaceOrderEvent
        /// opens. It refreshes the account category and order-type items, then re-enables the
        /// button that PlaceOrderEvent disabled if both entries hold text.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            //更新戶口類型
            mvViewModel.UpdateTradeAccCategory();
            mvViewModel.UpadteOrderSelectorItems();
            // This check requires both entries whatever the order type; the per-type rule in
            // ControlPlaceOrderIsEnabledAndRefAmountValue applies on the next price, quantity or
            // order-type change.
            if (string.IsNullOrWhiteSpace(mvPriceView.GetEntryValue()) || string.IsNullOrWhiteSpace(mvQuantityView.GetEntryValue()))
            {
                mvViewModel.PlaceOrderIsEnabled = false;
            }
            else {
                mvViewModel.PlaceOrderIsEnabled = true;
            }
        }

        /// <summary>
        /// Runs the instrument load and then the quote load; CreateComponents calls it only after
        /// StockCode has been assigned.
        /// </summary>
        private void UpdateStockInfo()
        {
            mvViewModel.LoadInstrumentCommand.Execute(null);
            mvViewModel.LoadQuoteCommand.Execute(null);
        }

        /// <summary>
        /// Only the buy/sell switch maps to state, with on as Buy and off as Sell. The four
        /// auxiliary switches also route here and fall through without effect.
        /// </summary>
        private void OnSwitchToggled(object sender, ToggledEventArgs e)
        {
            if (sender == mvBuySellSwitch)
            {
                mvViewModel.BuySellSide = e.Value ? Side.Buy : Side.Sell;
            }
        }

        #region ViewModelPropertyChanged--Event
        /// <summary>
        /// Pushes view model changes into controls that have no binding: side, spread table, lot
        /// size, selector items and the market-order price rule. Property names are compared as
        /// plain strings, so a renamed view model property stops updating here without any error.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("BuySellSide"))
            {
                // Keeps the switch in line with BuySellSide. When the change started from the
                // switch itself, the value written here is the one it already shows.
                mvBuySellSwitch.IsToggled = mvViewModel.BuySellSide == Side.Buy;
            }
            else if (e.PropertyName.Equals("SpreadTableCode"))
            {
                mvPriceView.SetSpreadTableCode(mvViewModel.SpreadTableCode);
            }
            else if (e.PropertyName.Equals("LotSizeInt"))
            {
                mvQuantityView.SetLostSize(mvViewModel.LotSizeInt);
            }
            else if (e.PropertyName.Equals("OrderTypeItems"))
            {
                mvOrderTypeSelector.ItemSource = mvViewModel.OrderTypeItems;
            }
            else if (e.PropertyName.Equals("OrderValidityItems"))
            {
                mvOrderValiditySelector.ItemSource = mvViewModel.OrderValidityItems;
            }
            else if (e.PropertyName.Equals("CurSelectOrderTypeValue"))
            {
                // An empty selection leaves the price entry as it is.
                if (!string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
                {
                    if (OrderType.MARKET_ORDER.Equals(StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue)))
                    {
                        // A market order locks the price entry and uses the market-order label as
                        // its placeholder; any other type unlocks it, and the placeholder is left
                        // as it was.
                        mvPriceView.IsAllowInputValue = false;
                        mvPriceView.DisPlaceholderText = ThemeUtils.GetLabel(OrderType.MARKET_ORDER.GetLabelID());
                    }
                    else
                    {
                        mvPriceView.IsAllowInputValue = true;
                    }
                }
            }
        }
        #endregion

        #region auto change value           
        /// <summary>
        /// Flashes the bid cell gray, waits 3 milliseconds, sets it back to white, then copies the
        /// bid price into the price entry. async void lets the tap handler await the delay without
        /// blocking the UI thread.
        /// </summary>
        private async void OnBidPriceEvent(object sender, EventArgs e)
        {
            mvViewModel.BidLayoutBgColor = Color.Gray;
            await Task.Delay(3);
            mvViewModel.BidLayoutBgColor = Color.White;
            // A bid of "-" means no price is available, so the price entry keeps its current text.
            if (!"-".Equals(mvViewModel.BidPriceValue))
            {
                mvPriceView.SetEntryValue(mvViewModel.BidPriceValue);
            }
        }

        /// <summary>
        /// Mirror of OnBidPriceEvent, using the ask cell's background and AskPriceValue.
        /// </summary>
        private async void OnAskPriceEvent(object sender, EventArgs e)
        {
            mvViewModel.AskLayoutBgColor = Color.Gray;
            await Task.Delay(3);
            mvViewModel.AskLayoutBgColor = Color.White;
            if (!"-".Equals(mvViewModel.AskPriceValue))
            {
                mvPriceView.SetEntryValue(mvViewModel.AskPriceValue);
            }
        }
        #endregion

        #region SelectorItemsChange
        /// <summary>
        /// Handles only the order type selector. CurSelectOrderTypeValue is set first, so
        /// ViewModelPropertyChanged updates the price entry's input rule before the button and
        /// amount are recomputed for the new type.
        /// </summary>
        private void OnSelectorValueChange(object sender, AbsEventArgs<HorizontalSlideItem> e)
        {
            if (sender == mvOrderTypeSelector)
            {
                mvViewModel.CurSelectOrderTypeValue = e.Value.DisplayValue;
                ControlPlaceOrderIsEnabledAndRefAmountValue();
            }
        }
        #endregion

        /// <summary>
        /// A true message refreshes the account category and reloads portfolios; a false one does
        /// only what the base page does.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);

            if (pMessage.GetMessageObject())
            {
                //更新戶口類型
                mvViewModel.UpdateTradeAccCategory();
                //下單的時候顯示戶口下拉列表
                mvViewModel.LoadPortfoliosCommand.Execute(null);
            }
        }

        /// <summary>
        /// Checks run in order, and each failure shows a toast and stops: trading state, a tradable
        /// stock for the current market, a selected order type, then price for priced orders and
        /// quantity for all. On success it fills the order model, disables the button and starts
        /// the next page with the model as its argument.
        /// </summary>
        private async void PlaceOrderEvent(object sender, EventArgs e)
        {
            if (!RuntimeData.GetInstance().TradingState)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelThisProductIsProhibitedMsg"));
                return;
            }

            //聯合交易所可交易股票Filter
            if (!RuntimeData.GetInstance().CheckTradeStockCode(RuntimeData.GetInstance().GetMarketID(),mvViewModel.StockCode))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelThisProductIsProhibitedMsg"));
                return;
            }

            // With no order type selected, the order-type items are reloaded and the tap ends
            // without a message.
            if (string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
            {
                mvViewModel.UpadteOrderSelectorItems();
                return;
            }
            bool isMarketOrder = OrderType.MARKET_ORDER.Equals(StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue));
            string priceText = mvPriceView.GetEntryValue();
            string qtyText = mvQuantityView.GetEntryValue();
            // Price must be present and non-zero only for non-market, non-auction orders; the
            // quantity checks below apply to every order type.
            if (!isMarketOrder && !mvViewModel.IsAuctionOrder)
            {
                if (string.IsNullOrEmpty(priceText))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceEmptyMsg"));
                    return;
                }
                // A price that parses to 0 is rejected; for example, "0.00" brings up
                // LabelPriceErrorMsg.
                if (Utility.ParseDouble(priceText) == 0)
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceErrorMsg"));
                    return;
                }
            }
            if (string.IsNullOrEmpty(qtyText))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelQuantityEmptyMsg"));
                return;
            }
            if (Utility.ParseInt(qtyText) == 0)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelQuantityErrorMsg"));
                return;
            }
            OrderComfirmModel model = new OrderComfirmModel();
            model.AccType = mvViewModel.AccountTypeText;
            // The market label is looked up from the current market id rather than taken from the
            // view model.
            model.MarketValue = ThemeUtils.GetLabel(MarketID.MarketLabelID(RuntimeData.GetInstance().GetMarketID()));
            model.BuySell = mvViewModel.BuySellSide;
            model.StockCode = mvViewModel.StockCode;
            model.StockName = mvViewModel.StockName;
            // The price is attached in every case except an order that is both a market order and
            // an auction order.
            if (!isMarketOrder || !mvViewModel.IsAuctionOrder)
            {
                model.Price = priceText;
            }
            model.Qty = qtyText;
            // The order type enum is parsed again from the selected display value, the same way as
            // in the isMarketOrder check above.
            model.OrderTypeValue = StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue);
            model.IsAuctionOrder = mvViewModel.IsAuctionOrder;

            ArgumentInfo mArgumentInfo = new ArgumentInfo();
            mArgumentInfo.ArgumentValue = model;
            // Cleared before navigating to block repeated taps; OnAppearing decides again whether
            // to enable it when this page is shown again.
            mvViewModel.PlaceOrderIsEnabled = false;
            // The model travels in ArgumentValue, the same slot this page reads a price string
            // from when it is itself started.
            await OnPageStart("600002", mArgumentInfo, PushMode);
        }
        #region RefreshViewByMessageCenter
        /// <summary>
        /// Reacts to messenger broadcasts: an account category change refreshes the account data, a
        /// buy/sell colour change reapplies theme colours, and a successful order closes this page.
        /// </summary>
        protected override async void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);
            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    mvViewModel.UpdateTradeAccCategory();
                    break;
                case RefreshMessageType.CHANGE_BUY_SELL_COLOR:
                    // Bid and ask colours go through bound properties. The switch colours are not
                    // bound, so they are assigned and then refreshed by hand.
                    mvViewModel.BidTextColor = ThemeUtils.GetBuyPriceTextColor;
                    mvViewModel.AskTextColor = ThemeUtils.GetSellPriceTextColor;
                    mvBuySellSwitch.OnCircleBoxBackgroundColor = ThemeUtils.BuyCircleBoxBackgroundColor;
                    mvBuySellSwitch.OffCircleBoxBackgroundColor = ThemeUtils.SellCircleBoxBackgroundColor;
                    mvBuySellSwitch.RefreshOnOffBackgroundColor();
                    // Only Buy or Sell picks a new background; any other side leaves
                    // BuySellGridBgColor unchanged.
                    switch (mvViewModel.BuySellSide)
                    {
                        case Side.Buy:
                            mvViewModel.BuySellGridBgColor = ThemeUtils.GetBuyLightBackgroundColor;
                            break;
                        case Side.Sell:
                            mvViewModel.BuySellGridBgColor = ThemeUtils.GetSellLightBackgroundColor;
                            break;
                        default:
                            break;
                    }
                    break;
                case RefreshMessageType.PLACE_ORDER_SUCCESS:
                    // A successful order closes this input page.
                    await OnPageFinish(false);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
