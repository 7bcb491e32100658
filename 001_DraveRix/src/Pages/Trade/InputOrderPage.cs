/*
 * Builds and runs an order-entry screen for one stock. The screen has a header, an account-type
 * row, a stock-code entry with a custom keypad wheel, a quote row, price and quantity inputs,
 * quote-price shortcut buttons, lot and quantity figures, order type and validity selectors, links
 * to two other pages, amount rows, and buy and sell buttons. CreateComponents lays out every view,
 * then creates an InputOrderViewModel and makes it the binding context. It applies any stock code,
 * price and quantity passed in the page's ArgumentInfo, and loads portfolio and quote data. Data
 * flows both ways: bindings push view-model values into labels and buttons,
 * ViewModelPropertyChanged pushes spread table, lot size and selector items into the custom
 * controls, and the event handlers write the stock code and chosen order type back. A buy or sell
 * tap runs NewOrder, which validates the inputs and opens a confirmation page with an
 * OrderComfirmModel; both buttons stay disabled until OnAppearing runs again.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Extensions;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Trade;
using Xamarin.Forms;

namespace DraveRix.Pages.Trade
{
    /// <summary>
    /// The class is not partial, so members used here but not declared, such as PageContentWidth,
    /// PageContentHeight, mvArgumentInfo, PushMode, OnPageStart, OnPageFinish and AddLoginListener,
    /// are inherited from AbsPage.
    /// </summary>
    public class InputOrderPage:AbsPage
    {

        /// <summary>
        /// Created near the end of CreateComponents and used as the binding context for every
        /// Binding in this page. All the handlers and lifecycle overrides dereference it, so they
        /// rely on CreateComponents having run first.
        /// </summary>
        private InputOrderViewModel mvViewModel;

        #region Header的UI控件
        /// <summary>
        /// Kept as a field because OnAppearing reapplies ThemeUtils.HeaderViewColor to it each time
        /// the page is shown, so a theme change made elsewhere shows up when the user returns.
        /// </summary>
        private StackLayout mvHeaderLayout;

        //添加到自选股按钮
        private ImageButton mvFavoriteAddBtn;

        //返回按钮
        private ImageButton mvBackImage;
        
        #endregion

        #region  中間UI控件

        //証券コード・銘柄のEntry
        private XFKeyPadEditor mvStockCodeEntry;

        //Buyの价格按钮
        private XFButton mvBuyPriceBtn;
        //Sellの价格按钮
        private XFButton mvSellPriceBtn;

        //刷新UI的Layout
        private PullToRefreshLayout mvPullToRefreshLayout;
        #region  价格及股数数控件
        //价格输入视图
        PlusMinusView mvPriceView;
        //股数输入视图
        PlusMinusView mvQuantityView;
        #endregion 
        #region  買いの发注
        //买的按钮
        private XFButton mvBuyBtn;
        //卖的按钮
        private XFButton mvSellBtn;
        #endregion

        #region  股数选择 及 决裁方法选择 及 委托期限选择
        
        /// <summary>
        /// Gets its items only through ViewModelPropertyChanged when OrderTypeItems changes. Its
        /// slide events set CurSelectOrderTypeValue in OnSelectorValueChange, which in turn drives
        /// price-input locking, the amount row and NewOrder's market-order branch.
        /// </summary>
        private HorizontalSlideSelector mvOrderTypeSelector;

        /// <summary>
        /// Gets its items when OrderValidityItems changes. It shares OnSelectorValueChange with the
        /// order type selector, but that handler only writes back for the order type selector, so a
        /// validity choice is not passed to the view model by this page.
        /// </summary>
        private HorizontalSlideSelector mvOrderValiditySelector;
        #endregion
        #endregion

        /// <summary>
        /// Hands the argument object to the base page. CreateComponents later reads ArgumentValue
        /// as the stock code, ArgumentValue2 as the reference price and ArgumentValue3 as the
        /// quantity.
        /// </summary>
        public InputOrderPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        /// <summary>
        /// Used when the page is opened without arguments. If mvArgumentInfo is null when
        /// CreateComponents runs, the argument block is skipped and the back button stays hidden.
        /// </summary>
        public InputOrderPage()
        {
        }

        /// <summary>
        /// Builds the view tree top to bottom before creating the view model. This order is needed
        /// because the view-model handlers and the argument block call into mvPriceView,
        /// mvQuantityView, the selectors and mvStockCodeEntry, which must already exist. The
        /// argument values are written both to the entry and to the view model before
        /// UpdateStockInfo, because UpdateStockInfo rereads the entry text.
        /// </summary>
        public override void CreateComponents()
        {
			
            AddLoginListener(); 
			
			// The same themed size is used for both width and height of the back button, so it
			// stays square.
			int image_size = ThemeUtils.MenuIconSizeN;

            double headerHeigt = ThemeUtils.PageHeaderHeight;

            // Despite its name, this value is passed as the right side of the title layout's
            // margin (Thickness is left, top, right, bottom). At 0 the title gets all the space
            // left by the back button.
            double headerTopMargin =0;

            // Starts hidden. CreateComponents shows it only when the page was opened with an
            // ArgumentInfo, so a page opened without one has no back control in its header.
            mvBackImage = new ImageButton { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, ImageFile = "back", DrawableSelector = "header_back_drawable_selector", WidthRequest = image_size, HeightRequest = image_size };

            mvBackImage.IsVisible = false;
			
            // The back button, favorite button, both price buttons and the buy and sell buttons
            // all share OnTapEvent, which tells them apart by comparing sender with each field.
            mvBackImage.OnTapEvent += OnTapEvent;

            var titlelabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"), FontSize = ThemeUtils.FontSizeMedium() };

            // Bound by path only. The value comes from the view model's Title once BindingContext
            // is set later in CreateComponents.
            titlelabel.SetBinding(Label.TextProperty, new Binding("Title"));

            // The title label is its only child. CenterAndExpand on the label centers the title
            // inside whatever width is left beside the back button.
            StackLayout titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HeightRequest = headerHeigt, Margin = new Thickness(0, 0, headerTopMargin, 0), Children = { titlelabel } };
            //header-layout
            mvHeaderLayout = new StackLayout { HeightRequest = headerHeigt, BackgroundColor = ThemeUtils.HeaderViewColor(), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(2.5), Spacing = 2, Children = { mvBackImage, titleLayout } };
			
			//口座区分
			var accTypeLabel=new Label {HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center,FontSize = ThemeUtils.FontSizeMedium(),TextColor = ThemeUtils.GetColorByRscId("account_type_font_color")};
			
			// The same AccountTypeText value is copied into OrderComfirmModel.AccType by NewOrder,
			// so this row shows the account the order will be sent under.
			accTypeLabel.SetBinding(Label.TextProperty, new Binding("AccountTypeText"));

			StackLayout accTypeLayout = new StackLayout {BackgroundColor = ThemeUtils.GetColorByRscId("account_type_bg_color"), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, Spacing = 0, Padding = 0, Margin = new Thickness(0, 0),Children = { accTypeLabel } };

            #region 股票证券-layout
            //価格ソフトボタン高さ
            double keypadHeight = 40;
            // The entry takes 80% of the row after 40 units are set aside for the market icon and
            // favorite button. For example, PageContentWidth 360 gives (360 - 40) * 0.8 = 256.
            double searchBarWidth = (PageContentWidth - 40) * 0.8; 
            //stock_code_enterframe_height in dimens_values.xml
            double stockNameEntryHeight = 29;

            // keypadHeight is the height of the whole stock-code row, not of a keyboard. On iOS it
            // becomes 47 instead of 40; the entry inside keeps its own height of 29.
            if (Device.RuntimePlatform.Equals("iOS"))
            {
                keypadHeight = 47;
            }

            Image marketImage = new Image { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit};
			
            // The bound source is replaced when a CHANGE_MARKET message arrives in
            // RefreshByMessenger, so the icon follows the current market.
            marketImage.SetBinding(Image.SourceProperty, new Binding("MarketImageSource"));

			
            //証券コード
            mvStockCodeEntry = new XFKeyPadEditor
            {
                                IsUseCustomKeyPad = true,
                KeyboardType = KeyboardMode.QUOTE_MODE,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ImageFile = "quote_search_enterframe_big",
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Placeholder = ThemeUtils.GetLabel("LabelSearchStock"),
                TextAlign = EditorTextAlignEnum.Start_Center,
                Padding = new Thickness(20, 0, 0, 0),
                HeightRequest = stockNameEntryHeight,
                WidthRequest = searchBarWidth
            };

            // Fires on every edit. When the text becomes blank, the handler clears the inputs and
            // all quote data.
            mvStockCodeEntry.TextChanged += StockCodeTextChanged;

            // Completed is the point where a typed code is taken up. The price and quantity inputs
            // are cleared and the instrument and quote are reloaded.
            mvStockCodeEntry.Completed += StockCodeCompleted;

            // The custom keypad editor calls this delegate when it needs its wheel list. The list
            // depends on what has been typed so far.
            mvStockCodeEntry.UpdateWheelDataSourceAction = UpdateStockCodeWheelDataSourceAction;

                        //お気に入り追加ボタン
            mvFavoriteAddBtn = new ImageButton { Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
			
            // The image and its selector are both bound, so RefreshFavoriteUI in the view model
            // can switch the button between its states without this page touching it.
            mvFavoriteAddBtn.SetBinding(ImageButton.ImageFileProperty, new Binding("FavoriteBtnImageFile"));

            mvFavoriteAddBtn.SetBinding(ImageButton.DrawableSelectorProperty, new Binding("FavoriteBtnDrawableSelector"));

            // A tap adds or removes the current code from the favorites through OnTapEvent; it
            // does not reload the quote.
            mvFavoriteAddBtn.OnTapEvent += OnTapEvent;

			//commonLayout
            StackLayout stockCodeAndNameLayout = new StackLayout { BackgroundColor = Color.FromHex("#F8F6F7"), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Fill, HeightRequest = keypadHeight, Padding = new Thickness(10, 0), Spacing = 10, Children = { marketImage, mvStockCodeEntry, mvFavoriteAddBtn } };
            #endregion

            #region 現値-layout
			// Takes 4.5 of the 10 star units in the quote grid below.
			var stockNameLabel= new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")};
			
            stockNameLabel.SetBinding(Label.TextProperty, new Binding("StockName"));

            Image arrowImage = new Image { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Aspect = Aspect.AspectFit, };

            // The arrow picture is bound separately from the text colour, so the view model can
            // set direction and colour independently.
            arrowImage.SetBinding(Image.SourceProperty, new Binding("ArrowImageSource"));

            //現値
            var lastPriceLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = ThemeUtils.FontSizeSLarger()};
			
            // The last price, change and change-percent labels all bind their colour to
            // RiseFallColor. Recomputing that one property, as CHANGE_RISE_FALL_COLOR does,
            // recolours all three.
            lastPriceLabel.SetBinding(Label.TextProperty, new Binding("LastPriceNominalValue"));
			
            lastPriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));


            //前日比
            var changePriceLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSSmall()};
			
            // The ChangePrice text is also parsed in RefreshByMessenger to recompute
            // RiseFallColor, so its format affects the colour refresh as well as the display.
            changePriceLabel.SetBinding(Label.TextProperty, new Binding("ChangePrice"));
			
            changePriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));
			

            //前日比(％表示)
            var changePctPriceLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSSmall() };
			
            // Stacked under the absolute change in changePriceLayout, so both fit in the narrow
            // last column.
            changePctPriceLabel.SetBinding(Label.TextProperty, new Binding("ChangePctPrice"));
			
            changePctPriceLabel.SetBinding(Label.TextColorProperty, new Binding("RiseFallColor"));
			

			
            // Zero padding, spacing and margin let the two small labels share the 45-unit row
            // height of the grid.
            StackLayout changePriceLayout = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand,Padding=0,Spacing=0,Margin=0, Children = { changePriceLabel, changePctPriceLabel } };
            
            // The four star widths add up to 10, so each weight is a tenth of the free width. For
            // example, at PageContentWidth 360, subtracting 20 of padding and 3 × 5 of column
            // spacing leaves 325: name 146.25, arrow 16.25, last price 113.75, change 48.75.
            Grid grid = new Grid
            {
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 5,
                Padding = new Thickness(10, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) },
                }
            };

            // The whole quote row is shown or hidden as one unit, for example to keep it hidden
            // while no stock is loaded.
            grid.SetBinding(Grid.IsVisibleProperty, new Binding("PriceInfoGridIsVisible"));

            // Children are placed as (column, row); every item sits in row 0 in column order name,
            // arrow, price, change.
            grid.Children.Add(stockNameLabel, 0, 0);
            grid.Children.Add(arrowImage, 1, 0);
            grid.Children.Add(lastPriceLabel, 2, 0);
            grid.Children.Add(changePriceLayout, 3, 0);
            #endregion

            #region 気配层-layout
            // Each input gets half of the content width minus 20 for padding and spacing. For
            // example, 360 gives (360 - 20) / 2 = 170. The PlusMinusType tells the view whether it
            // steps prices or quantities.
            mvPriceView = new PlusMinusView(((PageContentWidth - 20) / 2), PlusMinusType.Price);
			
            mvQuantityView = new PlusMinusView(((PageContentWidth - 20) / 2), PlusMinusType.Quantity);
			

            
            // Both inputs raise the same handler, so a change to either one recomputes the
            // estimated amount row.
            mvPriceView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent;
            mvQuantityView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent;
			
            // The themed entry height sets both the height of the buy and sell price rows and the
            // width of their small side labels, so each label cell is as wide as the row is tall.
            double plusMinusBtnHeight = ThemeUtils.EntryHeightN();

            //Buy_仓位数label-layout
            var buyPriceLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSSmall()};
			
            // Text and colour come from separate bindings, so a buy/sell colour change only needs
            // BuyTextColor updated.
            buyPriceLabel.SetBinding(Label.TextProperty, new Binding("BuyPriceLabel"));
            buyPriceLabel.SetBinding(Label.TextColorProperty, new Binding("BuyTextColor"));

			// The fixed width keeps the label from taking space from the price button beside it.
			var buyPriceLabelLayout=new StackLayout {WidthRequest = plusMinusBtnHeight, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, Padding=0,Spacing=0, Children = { buyPriceLabel } };
            
            //buy_価格 button
            mvBuyPriceBtn = new XFButton { WidthRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, FontSize = ThemeUtils.FontSizeSMedium() };
			
            // Shows the buy-side quote price. A tap copies this text into the price input unless
            // it is empty or the "--" placeholder.
            mvBuyPriceBtn.SetBinding(Button.TextProperty, new Binding("BuyPriceValue"));
            mvBuyPriceBtn.SetBinding(Button.TextColorProperty, new Binding("BuyTextColor"));
            mvBuyPriceBtn.SetBinding(XFButton.ImageFileProperty, new Binding("BuyPriceBtnImageFile"));
            mvBuyPriceBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("BuyPriceBtnDrawableSelector"));
			
            // Price buttons use Clicked rather than a tap gesture, but they land in the same
            // OnTapEvent as the image buttons.
            mvBuyPriceBtn.Clicked += OnTapEvent;

			//buy_-layout
            var buyPriceLayout=new StackLayout {HeightRequest = plusMinusBtnHeight, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand,Padding=new Thickness(5,0,0,0), Spacing=2, Children = { buyPriceLabelLayout, mvBuyPriceBtn } };


            
            // Same construction as the buy price button. WidthRequest 1 keeps the requested width
            // tiny, so FillAndExpand, not the text length, decides how wide the button becomes.
            mvSellPriceBtn = new XFButton { WidthRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, FontSize = ThemeUtils.FontSizeSMedium() };
			
            // Bound to the sell-side values; tapping copies SellPriceValue into the price input
            // the same way the buy button does.
            mvSellPriceBtn.SetBinding(Button.TextProperty, new Binding("SellPriceValue"));
            mvSellPriceBtn.SetBinding(Button.TextColorProperty, new Binding("SellTextColor"));
            mvSellPriceBtn.SetBinding(XFButton.ImageFileProperty, new Binding("SellPriceBtnImageFile"));
            mvSellPriceBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("SellPriceBtnDrawableSelector"));
            
            // Shares the price-copy branch of OnTapEvent with mvBuyPriceBtn.
            mvSellPriceBtn.Clicked += OnTapEvent;
            
			
            //Sell_
			var sellPriceLabel=new Label {HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End, FontSize = ThemeUtils.FontSizeSSmall()};
			
            // The label sits to the right of the sell button, mirroring the buy row where the
            // label is on the left.
            sellPriceLabel.SetBinding(Label.TextProperty, new Binding("SellPriceLabel"));
            sellPriceLabel.SetBinding(Label.TextColorProperty, new Binding("SellTextColor"));
			
			

			// Same fixed width as the buy-side label cell, so both price buttons get equal room.
			var sellPriceLabelLayout=new StackLayout {WidthRequest = plusMinusBtnHeight, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.CenterAndExpand, Padding=0,Spacing=0, Children = { sellPriceLabel } };
            
            // The right padding of 5 mirrors the left padding of 5 on buyPriceLayout.
            StackLayout sellPriceLayout=new StackLayout {HeightRequest = plusMinusBtnHeight, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.FillAndExpand,Padding=new Thickness(0,0,5,0), Spacing=2, Children = { mvSellPriceBtn, sellPriceLabelLayout } };


            // No row or column definitions are given. The grid's shape comes from where the
            // children are added: price and quantity inputs in row 0, buy and sell price rows in
            // row 1.
            Grid gridLayout = new Grid
                {
                        BackgroundColor = ThemeUtils.ContentViewColor(),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    RowSpacing = 5,
                    ColumnSpacing = 10,
                    Padding = new Thickness(5, 8,5, 2),
                   
                };

                // Price input at column 0 row 0, directly above the buy price row.
                gridLayout.Children.Add(mvPriceView, 0, 0);

                gridLayout.Children.Add(mvQuantityView, 1, 0);

                // Buy price row under the price input.
                gridLayout.Children.Add(buyPriceLayout,0,1);

                // Sell price row under the quantity input.
                gridLayout.Children.Add(sellPriceLayout,1,1);
			#endregion
                        #region 仓位数字段
                     //market_depth_layout
                var lotSizeLabel = new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color") };
			
                // The lot size label and value are the first pair in the six-column marketGrid.
                lotSizeLabel.SetBinding(Label.TextProperty, new Binding("LotSizeLabel"));
			
                var lotSizeValue = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color") };

                // The text comes from the view model; the same lot size reaches the quantity input
                // as a number through LotSizeInt in ViewModelPropertyChanged.
                lotSizeValue.SetBinding(Label.TextProperty, new Binding("LotSizeValue"));
				
				var refBuyQtyLabel=new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"), Text = ThemeUtils.GetLabel("LabelRefBuyQty") };
			
                // The label text is given both a fixed localized Text and a binding to
                // RefBuyQtyLabel.
                refBuyQtyLabel.SetBinding(Label.TextProperty, new Binding("RefBuyQtyLabel"));
			
                var refBuyQtyValue = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"), Text = "--" };
			
                // The initial text is "--", and the value comes from RefBuyQtyValue.
                refBuyQtyValue.SetBinding(Label.TextProperty, new Binding("RefBuyQtyValue"));
				
				var maxSellQtyLabel=new Label { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"), Text = ThemeUtils.GetLabel("LabelMaxSellQty") };
			
                // Label for the maximum sell quantity, bound the same way as the buy-side label.
                maxSellQtyLabel.SetBinding(Label.TextProperty, new Binding("MaxSellQtyLabel"));
			
                var maxSellQtyValue = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeFixMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"), Text = "--" };

                // The initial text is "--", and the value comes from MaxSellQtyValue.
                maxSellQtyValue.SetBinding(Label.TextProperty, new Binding("MaxSellQtyValue"));

                    
                        // The six star weights sum to 10.0, so each weight is tenths of the width
                        // left after 20 of padding and 5 × 2 of spacing. At width 360 that leaves
                        // 330, giving the lot label 56.1 and its value 46.2.
                        Grid marketGrid = new Grid
                        {
                            BackgroundColor = ThemeUtils.ContentViewColor(),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Start,
                            RowSpacing = 2,
                            ColumnSpacing = 2,
                            Padding = new Thickness(10, 8,10, 2),

                            ColumnDefinitions =
                            {
                    new ColumnDefinition { Width = new GridLength(1.7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.9, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) }
                            }
                        };

                        // Three label/value pairs fill row 0 left to right: lot size, reference
                        // buy quantity, maximum sell quantity.
                        marketGrid.Children.Add(lotSizeLabel,0,0);
                        marketGrid.Children.Add(lotSizeValue,1,0);
                        marketGrid.Children.Add(refBuyQtyLabel,2,0);
                        marketGrid.Children.Add(refBuyQtyValue,3,0);
                        marketGrid.Children.Add(maxSellQtyLabel,4,0); 
                        marketGrid.Children.Add(maxSellQtyValue,5,0); 
                        #endregion

            #region layout
                        // optionBtnHeight is the total height of the options grid, which holds two
                        // selector rows.
                        double optionBtnHeight=68;
                        // The grid's vertical padding of 5 + 5 is subtracted and the rest is split
                        // between the two rows: (68 - 10) / 2 = 29 per selector.
                        double powerBtnHeight=(optionBtnHeight-10)/2;


                        // Each selector takes 55% of the width after 30 for padding and spacing,
                        // matching the grid's 5.5-star second column. For example, 360 gives (360
                        // - 30) * 0.55 = 181.5.
                        double settingWidth = (PageContentWidth - 30) * 0.55;

                        // Two columns, labels at 4.5 stars and selectors at 5.5; the rows are
                        // implied by the children placed in rows 0 and 1.
                        Grid optionsGrid = new Grid
            {
                HeightRequest = optionBtnHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 5),
                BackgroundColor = ThemeUtils.ContentViewColor(),
				RowSpacing = 0,
                ColumnSpacing = 10,
                Margin = new Thickness(0, 8, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5.5, GridUnitType.Star) }
                }
            };

            var orderTypeLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")};
			
            // Label text is bound so RefreshPageLabelText can change it on a language switch.
            orderTypeLabel.SetBinding(Label.TextProperty, new Binding("OrderTypeLabel"));

            // Starts with no items; ItemSource is assigned later from OrderTypeItems when the view
            // model raises that property change.
            mvOrderTypeSelector = new HorizontalSlideSelector
            {
                WidthRequest = settingWidth,
                HeightRequest = powerBtnHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                TextFontSize = ThemeUtils.FontSizeSSMedium()
            };
			
            // Every slide on this selector ends up as CurSelectOrderTypeValue, which
            // ViewModelPropertyChanged then reacts to.
            mvOrderTypeSelector.OnSlideValueChangedEvent += OnSelectorValueChange;

            var orderValidityLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color") };
			
            // Label text is bound so RefreshPageLabelText can change it on a language switch.
            orderValidityLabel.SetBinding(Label.TextProperty, new Binding("OrderValidityLabel"));

            // Built with the same look and size as the order type selector so the two rows line
            // up.
            mvOrderValiditySelector = new HorizontalSlideSelector
            {
                WidthRequest = settingWidth,
                HeightRequest = powerBtnHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                TextFontSize = ThemeUtils.FontSizeSSMedium()
            };

            // Wired to the same handler as the order type selector, which ignores events from this
            // one.
            mvOrderValiditySelector.OnSlideValueChangedEvent += OnSelectorValueChange;

            // Order type occupies row 0 and validity row 1; in each row the label is in column 0
            // and the selector in column 1.
            optionsGrid.Children.Add(orderTypeLabel, 0, 0);
            optionsGrid.Children.Add(mvOrderTypeSelector, 1, 0);
            optionsGrid.Children.Add(orderValidityLabel, 0, 1);
            optionsGrid.Children.Add(mvOrderValiditySelector, 1, 1);
			#endregion
            #region 建玉历史-layout
            //仓位历史
            double paramCornerImageRadius = 36;

            // Used for both width and height, so the icon is a 24-unit square.
            double paramCornerImageSize = 24;

            //建玉
            var positionImage = new Image{HeightRequest = paramCornerImageSize, WidthRequest = paramCornerImageSize, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit};


            // A fixed themed image, not bound, so it does not change with view-model state.
            positionImage.Source = ThemeUtils.GetImageSource("tranc_pofoli_img");

            //建玉
			var positionsLabel=new Label {TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium()};
			
            // The caption is bound to PositionsLabel so a language change can relabel it.
            positionsLabel.SetBinding(Label.TextProperty, new Binding("PositionsLabel"));

            // Centers the icon and caption as one group inside the wider cell.
            StackLayout positionGridCenterLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Margin = 0,
                Padding = 0,
                Children = { positionImage, positionsLabel }
            };
			
			
            // Fills its grid cell so the whole cell area, not just the icon and text, can receive
            // taps.
            StackLayout positionGridLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                Children = {positionGridCenterLayout}
            };
            
            // One recognizer instance is attached to the image, label, inner layout and outer
            // cell, so a tap anywhere in the cell opens the same page.
            TapGestureRecognizer positionsGesture = new TapGestureRecognizer();
            positionsGesture.Tapped += OnPositionsEvent;

            // Each nested view gets the recognizer, so a tap caught by a child view still opens
            // the page.
            positionImage.GestureRecognizers.Add(positionsGesture);
            positionsLabel.GestureRecognizers.Add(positionsGesture);
            positionGridCenterLayout.GestureRecognizers.Add(positionsGesture);
            positionGridLayout.GestureRecognizers.Add(positionsGesture);

            //約定履歴
            double historyImageSize = 24;

            var historyImage = new Image { HeightRequest = historyImageSize, WidthRequest = historyImageSize, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };

            // A fixed themed image, set once here.
            historyImage.Source = ThemeUtils.GetImageSource("tranc_history_img");

            //約定履歴
			var historyOrdersLabel=new Label {TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium()};
			
            // The caption is bound to HistoryLabel so a language change can relabel it.
            historyOrdersLabel.SetBinding(Label.TextProperty, new Binding("HistoryLabel"));

            // Centers the icon and caption as one group inside the cell, like the positions cell.
            StackLayout historyGridCenterLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Margin = 0,
                Padding = 0,
                Children = { historyImage, historyOrdersLabel }
            };
			

            // Fills its grid cell so any tap inside it reaches the recognizer below.
            StackLayout historyOrdersGridLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                Children = { historyGridCenterLayout }
            };

            // Same pattern as the positions gesture: one recognizer shared by the four views of
            // the history cell.
            TapGestureRecognizer historyOrdersGesture = new TapGestureRecognizer();

            historyOrdersGesture.Tapped += OnHistoryOrdersEvent;

            // Attached to every nested view so taps on the image, label or either layout all run
            // OnHistoryOrdersEvent.
            historyImage.GestureRecognizers.Add(historyOrdersGesture);
            historyOrdersLabel.GestureRecognizers.Add(historyOrdersGesture);
            historyGridCenterLayout.GestureRecognizers.Add(historyOrdersGesture);
            historyOrdersGridLayout.GestureRecognizers.Add(historyOrdersGesture);
			

            // The row height comes from paramCornerImageRadius (36). The 2-unit spacing over the
            // page background colour draws a thin divider between the two cells.
            Grid orderHistoryGridsLayout = new Grid
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                HeightRequest = paramCornerImageRadius,
                Padding = 0,
                Margin = new Thickness(0, 8, 0, 0),
                RowSpacing = 2,
                ColumnSpacing = 2
            };
			
            // Positions on the left and order history on the right; the columns are implied by
            // these indices.
            orderHistoryGridsLayout.Children.Add(positionGridLayout, 0, 0);
            orderHistoryGridsLayout.Children.Add(historyOrdersGridLayout, 1, 0);

            #endregion
            #region 買付可能金額 
            //買付可能金額
			var availableFundsLabel= new Label {HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")};
			
            // Label and value are bound separately, so a change of account category or portfolio
            // reload only needs to update the value.
            availableFundsLabel.SetBinding(Label.TextProperty, new Binding("AvailableFundsLabel"));

            var availableFundsValue = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End, FontSize = ThemeUtils.FontSizeSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")};

            // The value is expected to change after LoadPortfoliosCommand and
            // UpdateTradeAccCategory run.
            availableFundsValue.SetBinding(Label.TextProperty, new Binding("AvailableFundsValue"));

            // The label hugs the start and the value, through EndAndExpand, is pushed to the far
            // end of the row.
            StackLayout availableFundsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,              
				Padding = new Thickness(0, 2),
				Spacing=0,
                Children = { availableFundsLabel, availableFundsValue }
            };

            //概算金額
			var referenceAmount= new Label {HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")};
			
            // Label for the estimated amount row.
            referenceAmount.SetBinding(Label.TextProperty, new Binding("ReferenceAmountLabel"));
			
            var referenceAmountValue = new Label { HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = ThemeUtils.FontSizeSMedium(), HorizontalTextAlignment = TextAlignment.End, TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")};
			
            // ReferenceAmountValue is written from this page by PriceOrQuantityValueChangeEvent
            // and by the market-order branch of ViewModelPropertyChanged, which sets it to "--".
            referenceAmountValue.SetBinding(Label.TextProperty, new Binding("ReferenceAmountValue"));
			

            // Same start/end split as the available-funds row.
            StackLayout referenceAmountLayout = new StackLayout {Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start,Padding=new Thickness(0,2),Spacing=0, Children = { referenceAmount, referenceAmountValue } };
            

            // Stacks the available funds and the estimated amount rows with a small gap.
            StackLayout showValueLayout=new StackLayout {Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand,Padding=new Thickness(8,8,5,5), Margin=new Thickness(0,8,0,0),Spacing=2, Children = { availableFundsLayout , referenceAmountLayout  } };
            #endregion
            #region 买卖按钮具体布局
            //买卖按钮具体布局
			
            mvBuyBtn = new XFButton { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, TextColor = ThemeUtils.GetColorByRscId("headtab_select_font_color"), FontSize = ThemeUtils.FontSizeSMedium()};
			
			// Only text and images are bound; whether the button can be used is set directly
			// through BuyOrSellEnabled.
			mvBuyBtn.SetBinding(Button.TextProperty, new Binding("BuyBtnLabel"));

            mvBuyBtn.SetBinding(XFButton.ImageFileProperty, new Binding("BuyBtnImageFile"));

            mvBuyBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("BuyBtnDrawableSelector"));
            // A click reaches NewOrder only while IsEnabled is true.
            mvBuyBtn.Clicked += OnTapEvent;

			
            
            // The localized Text is given both a fixed localized value and a binding to
            // SellBtnLabel.
            mvSellBtn = new XFButton { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Text = ThemeUtils.GetLabel("LabelSell"), TextColor = ThemeUtils.GetColorByRscId("headtab_select_font_color"), FontSize = ThemeUtils.FontSizeSMedium()};
			
			mvSellBtn.SetBinding(Button.TextProperty, new Binding("SellBtnLabel"));
			
            mvSellBtn.SetBinding(XFButton.ImageFileProperty, new Binding("SellBtnImageFile"));

            mvSellBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("SellBtnDrawableSelector"));
            // Routed through OnTapEvent, which checks IsEnabled before running NewOrder with
            // Side.Sell.
            mvSellBtn.Clicked += OnTapEvent;

			
            // Buy and sell buttons side by side, centered, 20 units apart.
            StackLayout btnsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Start,Padding=new Thickness(5),Spacing=20, Children = { mvBuyBtn, mvSellBtn } };

			
			#endregion
            #region 底部
			//底部
			
            var powerAndTypeLabel = new Label { Margin = new Thickness(10,10,10,0), VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.End, FontSize = ThemeUtils.FontSizeSMicro(), TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color") };

            // The footer text is bound to PowerAndTypeText.
            powerAndTypeLabel.SetBinding(Label.TextProperty, new Binding("PowerAndTypeText"));

			// On iOS the footer uses a thin system font family.
			if(Device.OS == TargetPlatform.iOS){
				powerAndTypeLabel.FontSize = ThemeUtils.FontSizeSMicro();
                powerAndTypeLabel.FontFamily = "Helvetica Neue Thin";
			}

			
            // VerticalOptions End places the footer at the bottom of whatever height is left in
            // the scroll content.
            StackLayout bottomLayout = new StackLayout {Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.End, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 0, Spacing = 0, Children= { powerAndTypeLabel } };
			
			#endregion

			
			
            // The scroll view is sized to the page content area and holds every body section in
            // display order. A 1-unit BoxView under the stock-code row draws the separator line.
            ScrollView mainScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"), HeightRequest = this.PageContentHeight, WidthRequest = this.PageContentWidth,
                Padding = new Thickness(0, 0, 0, 0),
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Padding = 0,
                    Spacing = 0,
                    Children = { stockCodeAndNameLayout,
						new BoxView{ HeightRequest=1,HorizontalOptions=LayoutOptions.FillAndExpand,VerticalOptions=LayoutOptions.Start, BackgroundColor=ThemeUtils.GetColorByRscId("separator_line_color") },
                        grid,
                        gridLayout,
						marketGrid,
                        optionsGrid,
                        orderHistoryGridsLayout,
                        showValueLayout,
                        btnsLayout,
						bottomLayout
                    }
                }

            };

           // Wraps the scroll view, so pulling the content down starts a refresh instead of
           // scrolling past the top.
           mvPullToRefreshLayout = new PullToRefreshLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
                Content = mainScrollView,
            };

            // The spinner follows the view model's IsRefreshing. UpdateStockInfo and
            // TaskPullToRefresh also clear it directly when there is no stock code, so the spinner
            // does not keep running.
            mvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("IsRefreshing"));

            // The command awaits TaskPullToRefresh, which reloads the quote when a code is present
            // and always reloads portfolios.
            mvPullToRefreshLayout.RefreshCommand = new Command(async () =>
                                                           {
                await TaskPullToRefresh();

            });
			
           // The header and account row sit outside the pull-to-refresh area, so they stay fixed
           // while the body scrolls and refreshes.
           StackLayout layModelView = new StackLayout { BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"), VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 0, Spacing = 0, Children = { mvHeaderLayout, accTypeLayout, mvPullToRefreshLayout } };

            // The page's content becomes this root layout of header, account row and refreshable
            // body.
            this.Content = layModelView;

            //viewModel			
            mvViewModel = new InputOrderViewModel();
            // Gives the view model a reference back to this page.
            mvViewModel.CurrentPage = this;
			
            // Every Binding created above resolves against this object from this point on.
            this.BindingContext = mvViewModel;
			
            // Properties the custom controls take through methods or plain properties rather than
            // bindings (spread table, lot size, selector items, order type) are forwarded by this
            // handler.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            // The view model raises this event to ask the page to refresh the stock-code wheel.
            mvViewModel.UpdateWheelDatasEvent += UpdateWheelDataSourceEvent;
            // The page's IsBusy follows the view model's IsBusy.
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // Arguments are applied only after the view model exists, because the values are
            // written into it as well as into the controls.
            if (mvArgumentInfo != null)
            {
                if (mvArgumentInfo.ArgumentValue != null)//証券コード
                {
                    // ArgumentValue is cast directly to string, so any other type in that slot
                    // throws InvalidCastException here.
                    string stockCode = (string) mvArgumentInfo.ArgumentValue;

                    // Writing the entry text first matters, because UpdateStockInfo later rereads
                    // the entry, not the view model, to get the code.
                    mvStockCodeEntry.Text = stockCode;

                    // Setting StockCode is what makes the check before UpdateStockInfo pass for a
                    // page opened with a code.
                    mvViewModel.StockCode= (string) mvArgumentInfo.ArgumentValue;
                }

				if(mvArgumentInfo.ArgumentValue2!=null)//参考値株価
				{
					// The reference price fills the price input as text and is stored on the view
					// model as a number parsed with Utility.ParseDouble.
					string lastPriceNominal = (string) mvArgumentInfo.ArgumentValue2;
                              
                    //予め設定した参考値株価をセットする
                    mvPriceView.SetEntryValue(lastPriceNominal);

					//证券价格
                    mvViewModel.LastPriceNominal = Utility.ParseDouble(lastPriceNominal);
				}

                // The quantity argument only fills the quantity input; nothing is stored on the
                // view model for it.
                if (mvArgumentInfo.ArgumentValue3 != null)//株数
                {
                              
                    // Setting a value here raises EntryValueChangeEvent, which can recompute the
                    // estimated amount.
                    mvQuantityView.SetEntryValue((string) mvArgumentInfo.ArgumentValue3);
                }

                // The back button is shown only for pages opened with arguments.
                this.mvBackImage.IsVisible = true;
            }
	
			//初期化Portfolio口座
            mvViewModel.LoadPortfoliosCommand.Execute(null);


            // A quote is loaded at creation only when a stock code is already known, which here
            // means one was passed in ArgumentValue.
            if (!string.IsNullOrWhiteSpace(mvViewModel.StockCode))
            {
                // Formats the code, writes it back and runs the instrument and quote loads.
                this.UpdateStockInfo();
            }

            //自選股刷新
            mvViewModel.RefreshFavoriteUI();
        }

        /// <summary>
        /// Fills the wheel with UserStockCodeRecords(false) and points it at the view model's
        /// current StockCode. It does nothing when the custom keypad is not in use.
        /// </summary>
        private void UpdateWheelDataSourceEvent(object sender, EventArgs e)
        {
            // Skipped when the editor uses the system keyboard, since the wheel is a feature of
            // the custom keypad.
            if (this.mvStockCodeEntry.IsUseCustomKeyPad)
            {
                //证券号码Wheel
                mvStockCodeEntry.WheelCurrentValue = mvViewModel.StockCode;
                // The false argument asks for the list used when there is already a code.
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(false);
            }
        }

        /// <summary>
        /// Chooses the wheel contents from what the user has typed. A blank entry keeps
        /// isFirstEmpty true, which empties the current value and asks UserStockCodeRecords for the
        /// true variant. Otherwise VagueCheckpIsFirstEmpty decides.
        /// </summary>
        private void UpdateStockCodeWheelDataSourceAction()
        {
            if (this.mvStockCodeEntry.IsUseCustomKeyPad)
            {
                string stockCode = mvStockCodeEntry.Text;

                // Starts as true so that a blank entry is handled as the empty case without
                // calling the check.
                bool isFirstEmpty = true;

                if (!string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
                {
                    //if first is empty, it means input value is only for SP、PTS、JP、US‐、US|.
                    isFirstEmpty = RuntimeData.GetInstance().VagueCheckpIsFirstEmpty(stockCode);
                }

                //证券号码Wheel
                mvStockCodeEntry.WheelCurrentValue = isFirstEmpty ? string.Empty : stockCode;
                // The same flag decides both the list requested and whether the typed code is kept
                // as the wheel's current value.
                mvStockCodeEntry.WheelDataSource = RuntimeData.GetInstance().UserStockCodeRecords(isFirstEmpty);
            }
        }

        /// <summary>
        /// Dispatches on the property name string, so these literals must match the view model's
        /// property names exactly. Any other property change is ignored here and left to the
        /// bindings.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SpreadTableCode"))
            {
                // The price input uses the spread table code when stepping prices, so it is
                // updated as soon as the instrument's table arrives.
                mvPriceView.SetSpreadTableCode(mvViewModel.SpreadTableCode);
            }
            else if (e.PropertyName.Equals("LotSizeInt"))
            {
                // Passes the lot size to the quantity input through SetLostSize.
                mvQuantityView.SetLostSize(mvViewModel.LotSizeInt);
            }
            else if (e.PropertyName.Equals("OrderTypeItems"))
            {
                // Replacing ItemSource refreshes the options the order type selector offers.
                mvOrderTypeSelector.ItemSource = mvViewModel.OrderTypeItems;
            }
            else if (e.PropertyName.Equals("OrderValidityItems"))
            {
                // Same for the validity selector.
                mvOrderValiditySelector.ItemSource = mvViewModel.OrderValidityItems;
            }          
            else if (e.PropertyName.Equals("CurSelectOrderTypeValue"))
            {
                // A blank selection leaves the price input in whatever state it was in.
                if (!string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
                {
                    // StringEnums.GetEnum turns the stored display value back into an OrderType.
                    // Only MARKET_ORDER locks the price input.
                    if (OrderType.MARKET_ORDER == StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue))
                    {
                        //指値価格輸入項目為非選択狀態（於此狀態, 不可使用于硬體鍵盤輸入, 且點選輸入框时弹出按键说明提示框）
                        mvPriceView.IsAllowInputValue=false;
                        
                        //并且此時需顯示"大引け成行"(成行)字符串
                        mvPriceView.DisPlaceholderText = ThemeUtils.GetLabel(OrderType.MARKET_ORDER.GetLabelID());
                            
                        //立即停止概算金額欄位更新，并且將概算金額改成顯示"-"
                        mvViewModel.ReferenceAmountValue = "--";
                    }
                    else
                    {
                        // Any non-market type unlocks the price input again. The estimated amount
                        // is left as "--" until price or quantity next changes.
                        mvPriceView.IsAllowInputValue = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens another page in PushMode with an empty ArgumentInfo; nothing from this page is
        /// passed along.
        /// </summary>
        private async void OnPositionsEvent(object sender, EventArgs e)
        {
            await this.OnPageStart("500001", new ArgumentInfo(), PushMode);
        }

        /// <summary>
        /// Same as OnPositionsEvent but for the order-history page, also with empty arguments.
        /// </summary>
        private async void OnHistoryOrdersEvent(object sender, EventArgs e)
        {
            await this.OnPageStart("700001", new ArgumentInfo(), PushMode);
        }

        #region 重载刷新界面方法
        /// <summary>
        /// The base handling runs first, then each message type refreshes only the part of the page
        /// it affects. Unknown types fall to default and do nothing.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel){
            base.RefreshByMessenger(pObj,pMessageModel);
            switch(pMessageModel.MessageType){
			    // A language change has to relabel the entry's keypad, every bound label, the
			    // selector item lists and the placeholders of both inputs.
			    case RefreshMessageType.CHANGE_LANGUAGE:

                    //SearchBarPalceholder&モードラベルのキー設定
                    this.mvStockCodeEntry.RefreshBtnText();

                    //bottom-layout
                    //入力委托画面のUIラベル情報リセットする。
                    this.mvViewModel.RefreshPageLabelText();

                    //OrderTypeは言語変更した場合、注文方式も一緒に更新しなくてはならない。
                    this.mvViewModel.UpadteOrderSelectorItems();

                    // Reset after RefreshBtnText so the search placeholder uses the new language.
                    this.mvStockCodeEntry.Placeholder = ThemeUtils.GetLabel("LabelSearchStock");

                    //价格输入框refresh
                    this.mvPriceView.ResetPlaceholderText();

                    //股數输入框refresh
                    this.mvQuantityView.ResetPlaceholderText();

                    // Ends the language-change case after all labels, selector items and
                    // placeholders have been refreshed.
                    break;
			    // Only the buy/sell colours and images are refreshed; the quote values are left
			    // unchanged.
			    case RefreshMessageType.CHANGE_BUY_SELL_COLOR:
				        //买卖颜色变化，同样师在注文入力情报登录页，也属于行情页
                        this.mvViewModel.RefreshPageBuySellUI();
				        break;
				// Rise/fall colours are recomputed from the change value already on screen, with
				// no new quote request.
				case RefreshMessageType.CHANGE_RISE_FALL_COLOR:
                              // The text returned by Utility.CurNumberBreakSign is removed from
                              // ChangePrice before it is parsed into a big decimal, and
                              // ThemeUtils.GetRiseFallColor derives the new colour from that
                              // number.
                              this.mvViewModel.RiseFallColor= ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(mvViewModel.ChangePrice.Replace(Utility.CurNumberBreakSign(),"")));
				        break;
                case RefreshMessageType.CHANGE_MARKET:
                    //Market变化
                    this.mvViewModel.MarketImageSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(RuntimeData.GetInstance().GetMarketID()));
                    break;
                // A change of account category refreshes the account-type text and related values
                // through UpdateTradeAccCategory.
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    //账户类型改变，刷新界面购买力及账户类型
                              this.mvViewModel.UpdateTradeAccCategory();
                    
                    break;
                //指令發送成功后，刷新界面
			    case RefreshMessageType.PLACE_ORDER_SUCCESS:
                    // After an order is sent successfully, the stock code, both inputs and all
                    // quote data are cleared, so the page is ready for a new order.
                    this.ClearQuoteData();
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Shared tap handler; identity comparisons pick the branch. The buy and sell branches
        /// check IsEnabled, so taps made while NewOrder has disabled them are dropped.
        /// </summary>
        private async void OnTapEvent(object sender, EventArgs e)
        {
            if (sender == mvBuyBtn)
            {
                    //买単情報入力
                if(mvBuyBtn.IsEnabled){
                        this.NewOrder(Side.Buy);
                }
            }
            else if (sender == mvSellBtn)
            {
                    if(mvSellBtn.IsEnabled){
                //卖単情報入力
                        this.NewOrder(Side.Sell);
                    }
            }
            else if(sender==mvBuyPriceBtn||sender==mvSellPriceBtn){
			    // The price button's current text is taken as the price. Empty text and the "--"
			    // placeholder are ignored, so a button without a quote never clears the input.
			    string value = ((XFButton) sender).Text;

                if (!string.IsNullOrEmpty(value)&&!value.Equals("--"))
                {
                    mvPriceView.SetEntryValue(value);
                }
			}
            else if (sender == mvFavoriteAddBtn)
            {
                //证券号码最后一位保留小数点
                string stockCode = Utility.FormatStockCode(this.mvStockCodeEntry.Text,5);

                // An empty formatted code does nothing. Otherwise the code becomes the view
                // model's StockCode before the favorites list is toggled and the button image
                // refreshed.
                if (!string.IsNullOrEmpty(stockCode))
                {
                    this.mvViewModel.StockCode = stockCode;
                    //自选股作成or削除
                    mvViewModel.ResetFileFavoriteStocks();
                    //自选股刷新
                    mvViewModel.RefreshFavoriteUI();
                }
            }
            else if (sender == mvBackImage){

                // Closes this page through the base page's finish routine.
                await this.OnPageFinish();
            }
        }

        //証券Updateリセット
        private void UpdateStockInfo()
        {
            //证券号码最后一位保留小数点
            string stockCode = Utility.FormatStockCode(this.mvStockCodeEntry.Text,5);

            // A blank code stops the refresh spinner and shows the empty-code toast without
            // loading anything. A non-blank code is written back in formatted form, then the
            // instrument load runs before the quote load.
            if (string.IsNullOrWhiteSpace(stockCode))
            {
                mvPullToRefreshLayout.IsRefreshing = false;

                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelStockCodeEmptyMsg"));
            }
            else
            {
                // The entry is overwritten with the formatted code, so what the user sees matches
                // what is requested.
                this.mvStockCodeEntry.Text = stockCode;
				
                mvViewModel.StockCode = stockCode;
				
                //自选股状态刷新
                this.mvViewModel.RefreshFavoriteUI();

                //刷新参考价格
                mvViewModel.LoadInstrumentCommand.Execute(null);

                //刷新情報
                mvViewModel.LoadQuoteCommand.Execute(null);
            }

        }

        /// <summary>
        /// With a blank entry it only stops the spinner. Otherwise it clears both inputs and
        /// reloads the stock. In both cases portfolios are reloaded so buying power stays current.
        /// </summary>
        private async Task TaskPullToRefresh()
        {
            if (string.IsNullOrWhiteSpace(mvStockCodeEntry.Text))
            {
                mvPullToRefreshLayout.IsRefreshing = false;
            }
            else
            {
                //清空输入框值
                mvPriceView.SetEntryValue("");
                // Inputs are emptied before the reload so the old price and quantity are not kept
                // for a refreshed quote.
                mvQuantityView.SetEntryValue("");

                this.UpdateStockInfo();
            }

            //更新Portfolio口座
            mvViewModel.LoadPortfoliosCommand.Execute(null);
        }

        /// <summary>
        /// Only a blank entry has an effect: everything shown for the previous stock is cleared as
        /// soon as the code is deleted.
        /// </summary>
        private void StockCodeTextChanged(object sender, TextChangedEventArgs e){

            //当证券号码被删清空后，清空证券名称
            if (sender == this.mvStockCodeEntry && string.IsNullOrWhiteSpace(this.mvStockCodeEntry.Text))
            {
               this.ClearQuoteData();
            }

        }

        /// <summary>
        /// Reacts only to a non-blank entry. Clearing the price and quantity first means values
        /// left from the previous stock cannot be sent with the new one.
        /// </summary>
        private void StockCodeCompleted(object sender, EventArgs e)
        {
            if (sender == this.mvStockCodeEntry && !string.IsNullOrWhiteSpace(this.mvStockCodeEntry.Text))
            {
				
                //当完成输入时，将会换取股票的实时报价，并且报价反映到價輸入框及數量输入框。
				//清空输入框值
                this.mvPriceView.SetEntryValue("");
                // The quantity input is emptied along with the price input before the reload.
                this.mvQuantityView.SetEntryValue("");
				
                //证券Update刷新
                UpdateStockInfo();

			}

        }

        /// <summary>
        /// Checks run in a fixed order and each failure shows a toast and returns, leaving the
        /// buttons enabled: trading state, tradable code, order type chosen, code present, price
        /// for non-market orders, then quantity. For example, a limit order with price "0" passes
        /// the empty check but ParseDouble gives 0, so LabelPriceErrorMsg is shown.
        /// </summary>
        private async void NewOrder(Side pSide)
        {
            //证券号码最后一位保留小数点
            string stockCode = Utility.FormatStockCode(this.mvStockCodeEntry.Text,5);

			//売買停止中（主板块）
            if (!RuntimeData.GetInstance().TradingState)
            {

            
            // Trading is checked first, before the stock code is looked at at all.
            DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelThisProductIsProhibitedMsg"));

            return;

            }

            //证券号码及注文方式（指定ワクABC等）必須選択,如果没有选择，先关注一下证券，在继续操作。
            //（主板块所有可注文プロダクト）
            if (!RuntimeData.GetInstance().CheckTradeStockCode(RuntimeData.GetInstance().GetMarketID(),stockCode))
            {
                // Uses the same prohibited-product message as the trading-state check.
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelThisProductIsProhibitedMsg"));
                return;
            }

            // With no order type selected, the selector items are rebuilt and the method returns
            // with no toast.
            if (string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
            {
                // Rebuilds the order type and validity items so the user has something to choose
                // from.
                this.mvViewModel.UpadteOrderSelectorItems();
                return;
            }


            //注文方式是否为成行
            bool flag = OrderType.MARKET_ORDER == StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue);
			
            //注文価格
            string price = this.mvPriceView.GetEntryValue();
            //注文株数
            string orderQty = this.mvQuantityView.GetEntryValue();

			
            // This empty-code check runs only after CheckTradeStockCode has already been given the
            // formatted code.
            if (string.IsNullOrEmpty(stockCode))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelStockCodeEmptyMsg"));
                return;
            }

            //非成行
            if (!flag)
            {
                // Price is required only for non-market orders; a market order may have an empty
                // price input.
                if (string.IsNullOrEmpty(price))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceEmptyMsg"));
                    return;
                }
                else if (Utility.ParseDouble(price) == 0)
                {
                    // A price that parses to zero is rejected, so "0" and "0.0" both fail here.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceErrorMsg"));
                    return;
                }
            }
            // Quantity is required for every order type.
            if (string.IsNullOrEmpty(orderQty))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelQuantityEmptyMsg"));
                return;
            }
            // The quantity is parsed as an integer, and a result of 0 is rejected.
            if (Utility.ParseInt(orderQty) == 0)
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelQuantityErrorMsg"));
                return;
            }

            // Carries everything the confirmation page needs. Price is set only for non-market
            // orders, so it stays at its default for a market order.
            OrderComfirmModel model = new OrderComfirmModel();

            model.AccType=this.mvViewModel.AccountTypeText;
            model.MarketValue = ThemeUtils.GetLabel(MarketID.MarketLabelID(RuntimeData.GetInstance().GetMarketID()));
            model.BuySell=pSide;
            model.StockCode = stockCode;
            model.StockName = this.mvViewModel.StockName;
            // For a market order the model gets no price and its OrderTypeValue alone identifies
            // it.
            if (!flag)
            {
                model.Price = price;
            }
            model.Qty=orderQty;
            model.OrderTypeValue =StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue);
            // The model is the only argument value passed to the next page.
            ArgumentInfo info = new ArgumentInfo {ArgumentValue = model};

            // Both buttons are disabled before navigating, so a second tap during the push cannot
            // start another order. OnAppearing turns them back on when the page is shown again.
            this.BuyOrSellEnabled(false);

            // Opens the confirmation page in PushMode with the model as its argument.
            await this.OnPageStart("600002", info, PushMode);

        }

        /// <summary>
        /// Sets buy and sell together so the two are always enabled or disabled as a pair.
        /// </summary>
        private void BuyOrSellEnabled(bool pFlag)
        {
            mvBuyBtn.IsEnabled=pFlag;
            mvSellBtn.IsEnabled=pFlag;
        }

        /// <summary>
        /// Empties the code entry and both inputs, clears the view model's page data and refreshes
        /// the favorite button, which now has no code to match.
        /// </summary>
        private void ClearQuoteData()
        {
            mvStockCodeEntry.Text = "";
            mvPriceView.SetEntryValue("");
            mvQuantityView.SetEntryValue("");
            //清空页面输出数据
            mvViewModel.ClearPageDataValue();
            //更新自选股状态
            mvViewModel.RefreshFavoriteUI();
        }


        /// <summary>
        /// Recomputes the estimated amount as price × quantity with the market's currency label in
        /// front. For example, price "150.5" and quantity "200" give 30100, shown as the label plus
        /// "30,100.000". A market order, or either input empty, shows "--"; nothing happens while
        /// no order type is chosen.
        /// </summary>
        private void PriceOrQuantityValueChangeEvent(object sender, EventArgs e)
        {
            // Only events from the two inputs are acted on.
            if (sender == mvPriceView || sender == mvQuantityView)
            {
                //参考価格
                if (!string.IsNullOrWhiteSpace(mvViewModel.CurSelectOrderTypeValue))
                {
                    if (OrderType.MARKET_ORDER == StringEnums.GetEnum<OrderType>(mvViewModel.CurSelectOrderTypeValue))
                    {
                        mvViewModel.ReferenceAmountValue = "--";
                    }
                    else
                    {
                        string price = this.mvPriceView.GetEntryValue();
                        string orderStr = this.mvQuantityView.GetEntryValue();

                        if (string.IsNullOrEmpty(price) || string.IsNullOrEmpty(orderStr))
                        {
                            mvViewModel.ReferenceAmountValue = "--";
                        }
                        else
                        {
                            // The price is parsed as a double and the quantity as an int, so the
                            // quantity is taken as a whole number.
                            double totalPrice = Utility.ParseDouble(price) * Utility.ParseInt(orderStr);

                           // The currency label depends on the current market ID, so the same
                           // numbers read differently after a market change.
                           string strMarket=ThemeUtils.GetLabel(MarketID.CurrencyLabelID(RuntimeData.GetInstance().GetMarketID()));

                            // The format gives thousands separators and always three decimals, for
                            // example "1,234.000".
                            mvViewModel.ReferenceAmountValue =strMarket+" "+ Utility.FormatObject(totalPrice,"###,###,##0.000");
                        }
                    }
                }
            }

        }

        #region 生命周期
        /// <summary>
        /// Runs each time the page is shown. It reapplies the header colour, account category,
        /// favorites and selector items, and re-enables the buy and sell buttons that NewOrder
        /// disabled.
        /// </summary>
        protected override void OnAppearing()
        {
			mvHeaderLayout.BackgroundColor=ThemeUtils.HeaderViewColor();
			
            // Refreshes account-dependent values, which may have changed while another page was in
            // front.
            mvViewModel.UpdateTradeAccCategory();

            // Reloads the stored favorites, then resets IsFavoriteStocksChange so OnDisappearing
            // saves only changes made while this page is visible.
            mvViewModel.FavoriteStocks = RuntimeData.GetInstance().GetFavoriteStocksOld();

            //自选股刷新
            this.mvViewModel.IsFavoriteStocksChange = false;
            mvViewModel.RefreshFavoriteUI();

            //UpadteOrderSelectorItems方法在界面生命周期方法只执行一次就可以了，
            mvViewModel.UpadteOrderSelectorItems();

            // The second half of the disable/enable pair around navigation to the confirmation
            // page.
            this.BuyOrSellEnabled(true);
        }

        /// <summary>
        /// A true message reloads the portfolios so buying power is refreshed; a false message only
        /// goes to the base handling.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject())
            {
                //刷新購買力
                this.mvViewModel.LoadPortfoliosCommand.Execute(null);
            }
        }

        /// <summary>
        /// Favorites are written out only when IsFavoriteStocksChange is set, so leaving the page
        /// with no favorite edits writes nothing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (mvViewModel.IsFavoriteStocksChange)
            {
                mvViewModel.SaveFavoriteStocksAction();
            }
        }
        #region UI_EVENT
        /// <summary>
        /// Only the order type selector's choice is stored, as the item's DisplayValue. That value
        /// is later turned back into an OrderType with StringEnums.GetEnum, so it must be one of
        /// the enum's string forms.
        /// </summary>
        private void OnSelectorValueChange(object sender, AbsEventArgs<HorizontalSlideItem> e)
        {
            if (sender == this.mvOrderTypeSelector)
            {
                //注文方式
                mvViewModel.CurSelectOrderTypeValue = e.Value.DisplayValue;
            }
        }
        #endregion
        #endregion

    }
}
