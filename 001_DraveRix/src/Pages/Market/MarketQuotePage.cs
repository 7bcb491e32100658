/*
 * Builds a market screen whose header holds a back button, a two-option tab group (market quote
 * and watchlist) and a search button. Below the header sit a watchlist list, a quote area and a
 * bottom text line. CreateComponents creates the view model, sets it as BindingContext and binds
 * visibility, text and list content to view-model properties by name. The constructors then pick
 * the starting tab and, when given an argument, fill the search box and call UpdateStockInfo. A
 * change to UpdateSimpleChartScriptArgs is passed on as a script call to the chart WebView, and
 * app-wide messages for language, colour and market changes arrive through RefreshByMessenger.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Plugin.Media.Abstractions;
using System;
using System.ComponentModel;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Controls.RadioButton;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Services;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Market;
using Xamarin.Forms;

namespace DraveRix.Pages.Market
{
    public partial class MarketQuotePage : AbsPage
    {

        /// <summary>
        /// Created in CreateComponents and used as the page's BindingContext. Every string in the
        /// Binding calls below names a property on this object.
        /// </summary>
        private MarketQuoteViewModel mvViewModel;
        private StackLayout mvHeaderLayout;//头(资讯阅读)

        private ImageButton mvSearchMenu;                  //搜索按钮
        private ImageButton mvBackImg;                  //返回按钮(根据入口确定是否显示)

        /// <summary>
        /// 0 means the market quote tab and 1 the watchlist tab, matching the order of the header
        /// group's ItemsSource. It stays 0 unless a constructor argument selects the watchlist.
        /// </summary>
        private int mvCurHeaderSelectedIndex;           //当前Header选中的位置     
        private CustomRadioGroup mvHeaderTabGroup;              //(行情存股)的关系 的选项
        private StackLayout mvHeaderTabGroupLayout;       //(行情存股)的关系 的选项的layout
        
        private StackLayout mvQuoteLayout;                  //行情（显示）
        
        private PullToRefreshLayout mvPullToRefreshLayout;      //手动刷新
        
        private XFKeyPadEditor mvStockCodeEntry;                //搜索框

        private ImageButton mvFavoriteBtn;              //添加到自选

        private XFButton mvBuyPriceBtn;                 //买价格
        private XFButton mvSellPriceBtn;                //卖价格

        private XFImage mvChartDetailsImg;              //查看图表详情
        private WebView mvChartWebView;                 //图表WebView

        private int mvCurBtmSelectedIndex;              //当前子Header选中的位置  
        private CustomRadioGroup mvBtmTabGroup;                 //图表tab组

        #region 构造函数
        /// <summary>
        /// The constructor bodies read mvHeaderTabGroup and mvViewModel, so they depend on
        /// CreateComponents having already built those objects.
        /// </summary>
        public MarketQuotePage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            if (mvArgumentInfo != null)
            {
                if (mvArgumentInfo.ArgumentValue2 != null)
                {
                    // Only an exact "LabelWatchlist" selects the watchlist tab. For example,
                    // "LabelWatchlist" gives 1, while "LabelMarketQuote" or any other non-null
                    // value gives 0.
                    mvCurHeaderSelectedIndex = "LabelWatchlist".Equals(mvArgumentInfo.ArgumentValue2) ? 1 : 0;
                }

                // The index is applied to the group only after it has been chosen, so the matching
                // tab is the one checked.
                mvHeaderTabGroup.SelectedIndex = mvCurHeaderSelectedIndex;

                //搜索内容
                if (mvArgumentInfo.ArgumentValue != null)
                {
                    // ArgumentValue must be a string, because this cast throws
                    // InvalidCastException for any other type.
                    String lvContent = (String)mvArgumentInfo.ArgumentValue;

                    mvStockCodeEntry.Text = lvContent;
                    // The search text is filled in first so that UpdateStockInfo loads the passed
                    // stock straight away.
                    UpdateStockInfo();
                }

            }
            else
            {
                // With no argument info the field keeps its default of 0, so the market quote tab
                // is selected.
                mvHeaderTabGroup.SelectedIndex = mvCurHeaderSelectedIndex;
            }

            // Pages opened with navigation arguments show the back button through the
            // BackImgIsVisible binding.
            mvViewModel.BackImgIsVisible = true;            //可返回

            // Replaces the left margin of iconSize + 10 set in CreateComponents. The visible back
            // button then takes that space.
            mvHeaderTabGroupLayout.Margin = new Thickness(0);
        }
        /// <summary>
        /// Without arguments the page starts on tab 0 and hides the back button, since there is no
        /// caller to return to.
        /// </summary>
        public MarketQuotePage()
        {
            mvHeaderTabGroup.SelectedIndex = mvCurHeaderSelectedIndex;


            mvViewModel.BackImgIsVisible = false;           //不可返回
        }
        #endregion

        //子类实现，创建各自页面
        public override void CreateComponents()
        {
            // The content height is handed to the view model, which uses it for layout values such
            // as WatchListLayoutHeightRequest.
            mvViewModel = new MarketQuoteViewModel(PageContentHeight);
            mvViewModel.CurrentPage = this;
            // Subscribing here lets ViewModelPropertyChanged forward chart updates to the WebView.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            mvViewModel.UpdateWheelDatasEvent += UpdateWheelDataSourceEvent;
            // BindingContext is set before any SetBinding call below, so each binding resolves
            // against this view model.
            BindingContext = mvViewModel;
            SetBinding(IsBusyProperty, new Binding("IsBusy"));

            int iconSize = ThemeUtils.MenuIconSizeN;
            //此界面中RowHeight固定
            int lvRowHeight = ThemeUtils.ListRowHeightLN();

            double regionWidth = iconSize + 10;
            // regionWidth and the icon width are taken out of the content width, and the rest is
            // split into two tab widths. For example, a width of 360 and an icon size of 24 give
            // regionWidth 34, then (360 - 24 - 10 - 34) / 2 = 146, so the tab group is 292 wide.
            double headerTabGroupWidth = (PageContentWidth - iconSize - 10 - regionWidth) / 2;

            //初始化构造行情头

            //1．最左返回
            //3.切换行情自选(行情&&自选）
            //2.搜索
            mvHeaderTabGroup = new CustomRadioGroup
            {
                Padding = 0,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 30,
                WidthRequest = headerTabGroupWidth * 2,
                TextColor = ThemeUtils.AccountRealVirtualTabNormalFontColor,
                TextColorSelector = ThemeUtils.GetColorByRscId("headtab_select_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                ItemsSource = new string[] { "LabelMarketQuote", "LabelWatchlist" }
            };

            // Items[0] is the button for the first ItemsSource entry, "LabelMarketQuote". It gets
            // the left-edge tab images so that both buttons together look like one segmented
            // control.
            CustomRadioButton RadioButton1 = mvHeaderTabGroup.Items[0];

            RadioButton1.HeightRequest = 25;
            RadioButton1.WidthRequest = headerTabGroupWidth;
            RadioButton1.FontSize = ThemeUtils.FontSizeSSMedium();
            RadioButton1.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalLeft;
            RadioButton1.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedLeft;
            RadioButton1.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorLeft;

            // Items[1] is the watchlist button and uses the right-edge images. Each button is
            // headerTabGroupWidth wide, so the pair fills the group width.
            CustomRadioButton RadioButton2 = mvHeaderTabGroup.Items[1];

            RadioButton2.HeightRequest = 25;
            RadioButton2.WidthRequest = headerTabGroupWidth;
            RadioButton2.FontSize = ThemeUtils.FontSizeSSMedium();
            RadioButton2.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalRight;
            RadioButton2.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedRight;
            RadioButton2.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorRight;


            // The left margin of iconSize + 10 equals regionWidth. It keeps the tabs clear of the
            // back button area when the button is hidden.
            mvHeaderTabGroupLayout = new StackLayout
            {
                Margin = new Thickness(iconSize + 10, 0, 0, 0),
                Padding = 2,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                WidthRequest = headerTabGroupWidth * 2,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Children = { mvHeaderTabGroup }
            };


            //child1 最左反回按钮
            mvBackImg = new ImageButton
            {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = iconSize,
                HeightRequest = iconSize
            };

            //注册绑定该控件是否可见事件
            mvBackImg.SetBinding(VisualElement.IsVisibleProperty, new Binding("BackImgIsVisible"));

            //child2 最右搜索按钮
            mvSearchMenu = new ImageButton
            {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                ImageFile = "btn_search",
                DrawableSelector = "search_drawable_selector",
                WidthRequest = iconSize,
                HeightRequest = iconSize
            };

            // Whether the search button shows is decided by the view model's SearchMenuIsVisible.
            mvSearchMenu.SetBinding(VisualElement.IsVisibleProperty, new Binding("SearchMenuIsVisible"));

            // Children are placed left to right as back button, tab group, search button. The back
            // and search buttons use Start and End alignment.
            mvHeaderLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,                //水平方向
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 0,
                WidthRequest = PageContentWidth,
                Children = { mvBackImg, mvHeaderTabGroupLayout, mvSearchMenu }
            };

            //相应事件处理
            mvHeaderTabGroup.CheckedChanged += OnCheckedChanged;
            // Both the back and search buttons share one tap handler.
            mvBackImg.OnTapEvent += OnTappedEvent;
            mvSearchMenu.OnTapEvent += OnTappedEvent;

            // Called here, before mvQuoteLayout is placed into watchlistAndQuoteLayout below.
            CreateQuoteLayout();

            double portraitHAlignment = 10;

            // One shared style gives the three column labels the same height, font, colour and
            // right-aligned text. Each label then sets its own width.
            Style bottomStockHeaderLabelStyle = new Style(typeof(Label))
            {
                Setters = { new Setter
                    {
                        Property = Label.HeightRequestProperty,
                        Value=20
                    },
                    new Setter
                    {

                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Start
                    },

                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.Fill
                    },

                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.End
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = ThemeUtils.FontSizeFixMicro()
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = ThemeUtils.GetColorByRscId("sys_label_font_color")
                    }
                }
            };

            // The content width minus both side paddings is split 40/30/30 across the name, last
            // and change-percent columns. For example, a width of 360 gives (360 - 20) × 0.4 = 136
            // and 102 for each of the other two.
            var labelWatchStock = new Label()
            {
                WidthRequest = (PageContentWidth - portraitHAlignment * 2) * 0.4,
                Style = bottomStockHeaderLabelStyle,
                HorizontalTextAlignment = TextAlignment.Start
            };
            labelWatchStock.SetBinding(Label.TextProperty, new Binding("HeaderStackLabelText"));

            var labelLast = new Label()
            {
                WidthRequest = (PageContentWidth - portraitHAlignment * 2) * 0.3,
                Style = bottomStockHeaderLabelStyle
            };
            labelLast.SetBinding(Label.TextProperty, new Binding("HeaderLastLabelText"));

            var labelChange = new Label()
            {
                WidthRequest = (PageContentWidth - portraitHAlignment * 2) * 0.3,
                Style = bottomStockHeaderLabelStyle
            };
            labelChange.SetBinding(Label.TextProperty, new Binding("HeaderChangePctLabelText"));

            var mvWatchlistHeader = new StackLayout
            {
                BackgroundColor = ThemeUtils.ListHeaderBgColor(),     //浅灰色
                Orientation = StackOrientation.Horizontal,                //水平方向
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,                //头高度
                HeightRequest = 30,
                WidthRequest = PageContentWidth,
                Padding = new Thickness(portraitHAlignment, 0),
                Spacing = 0,
                Children = { labelWatchStock, labelLast, labelChange, },
            };

            // Despite its name, this label is set as the list's Footer below, and it shows the
            // view model's WatchlistFooter text.
            var watchlistHeaderLabel = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            watchlistHeaderLabel.SetBinding(Label.TextProperty, new Binding("WatchlistFooter"));

            // The list uses RecycleElement caching, so rows are reused as they scroll. The
            // template below makes each new cell with the fixed row height and subscribes it to
            // the delete event.
            EmptyPromptLayout stockEmptyLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            stockEmptyLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                // Each cell created by the template hooks DeleteFavorite to this page, so deleting
                // from any row reaches DeleteFavoritesCellEvent.
                var cell = new FavoriteStockViewCell(PageContentWidth, lvRowHeight);
                cell.DeleteFavorite += DeleteFavoritesCellEvent;
                return cell;
            });

            // Scroll position, items, the refreshing flag and pull-to-refresh are all driven by
            // view-model properties and LoadWatchlistCommand.
            stockEmptyLayout.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("ScrollPosition"));
            stockEmptyLayout.DataListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("WatchlistOptionItems"));
            stockEmptyLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("WatchlistIsRefreshing"));
            stockEmptyLayout.DataListView.SetBinding(ListView.RefreshCommandProperty, new Binding("LoadWatchlistCommand"));
            stockEmptyLayout.DataListView.ItemTapped += OnWatchlistItemTapped;

            stockEmptyLayout.DataListView.Footer = watchlistHeaderLabel;
            // Whether the empty view or the error view shows, and the text and button caption they
            // display, follow IsEmpty, IsError, EmptyNoticeText and EmptyButtonText one way.
            stockEmptyLayout.SetBinding(EmptyPromptLayout.IsVisibleEmptyProperty,
                        new Binding("IsEmpty", BindingMode.OneWay));
            stockEmptyLayout.SetBinding(EmptyPromptLayout.IsErrorViewProperty,
                        new Binding("IsError", BindingMode.OneWay));

            stockEmptyLayout.SetBinding(EmptyPromptLayout.NoticeTextProperty,
                        new Binding("EmptyNoticeText", BindingMode.OneWay));

            stockEmptyLayout.SetBinding(EmptyPromptLayout.ButtonTextProperty,
                        new Binding("EmptyButtonText", BindingMode.OneWay));

            // The empty view's button goes to OnTappedEmptyView.
            stockEmptyLayout.ButtonTapEvent += OnTappedEmptyView;

            //由Condition隐藏
            StackLayout leftLayout = new StackLayout()//代表是股
            {
                WidthRequest = PageContentWidth,
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    mvWatchlistHeader,

                    new BoxView()
                    {
                        HeightRequest=1,
                        HorizontalOptions=LayoutOptions.FillAndExpand,
                        BackgroundColor=ThemeUtils.GetColorByRscId("separator_line_color"),
                    },

                    stockEmptyLayout
                }
            };

            // The watchlist block's height and visibility come from the view model, which can hide
            // it so the quote layout shows instead.
            leftLayout.SetBinding(VisualElement.HeightRequestProperty, new Binding("WatchListLayoutHeightRequest"));
            leftLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("WatchListLayoutIsVisible"));

            // The watchlist block and the quote layout are stacked vertically in one container,
            // with no padding or spacing.
            StackLayout watchlistAndQuoteLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                Children = { leftLayout, mvQuoteLayout }
            };


            var mvHKTextLabel = new Label()
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
            };
            mvHKTextLabel.SetBinding(Label.TextProperty, new Binding("PowerAndTypeText"));
            // Only on iOS is the bottom label given the Helvetica Neue Thin font, with the same
            // font size set again.
            if (Device.RuntimePlatform.Equals(Device.iOS))
            {
                mvHKTextLabel.FontSize = ThemeUtils.FontSizeSMicro();
                mvHKTextLabel.FontFamily = "Helvetica Neue Thin";
            }

            StackLayout hkTextLabelLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End,                //非竖屏时靠底
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { mvHKTextLabel }
            };

            // The page stacks, from top to bottom, the header, the watchlist and quote content,
            // and the bottom text line.
            StackLayout quoteListAndHeaderListLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = {
                    mvHeaderLayout,
                    watchlistAndQuoteLayout,
                    hkTextLabelLayout
                }
            };

            Content = quoteListAndHeaderListLayout;
        }

        #region 监听ViewModel事件
        /// <summary>
        /// Only UpdateSimpleChartScriptArgs is acted on. Every other property change is left to the
        /// bindings.
        /// </summary>
        private void ViewModelPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("UpdateSimpleChartScriptArgs"))
            {
                // The view model's value is joined in as raw script text between the parentheses.
                // For example, a value of 1,2 runs updateSimpleChart(1,2); in the chart page.
                mvChartWebView.Eval(@"updateSimpleChart(" + mvViewModel.UpdateSimpleChartScriptArgs + ");");
            }
        }
        #endregion

        protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
        {
            // The base class handles the message first, and then this page applies its own
            // refresh.
            base.RefreshByMessenger(pObj, pMessageModel);

            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.CHANGE_LANGUAGE: //语言隐藏设置发生了变化
                    // On a language change, the search box button text, both tab groups and the
                    // search placeholder are reloaded in the new language.
                    mvStockCodeEntry.RefreshBtnText();
                    mvHeaderTabGroup.LanguageChangeForText();
                    mvBtmTabGroup.LanguageChangeForText();
                    mvStockCodeEntry.Placeholder = ThemeUtils.GetLabel("LabelSearchStock");

                    // The stock info is fetched again only when a stock code is already set, so
                    // its text comes back in the new language.
                    if (!String.IsNullOrEmpty(mvViewModel.StockCode))
                    {
                        UpdateStockInfo();
                    }
                    // Asks the view model to reload its label texts, such as the column headers.
                    mvViewModel.RefreshPageLabelText();

                    break;

                case RefreshMessageType.CHANGE_BUY_SELL_COLOR://颜色改变
                    // The view model applies the new buy and sell colours.
                    mvViewModel.RefreshPageBuySellUI();
                    break;

                case RefreshMessageType.CHANGE_RISE_FALL_COLOR://颜色改变
                    // Without a current quote there is no change value to colour, so nothing is
                    // updated.
                    if (mvViewModel.CurQuoteRespModel != null)
                    {
                        // The change value is parsed as a decimal, and the colour is picked from
                        // it by ThemeUtils.GetRiseFallColor.
                        mvViewModel.RiseFallColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(mvViewModel.CurQuoteRespModel.Change));
                    }
                    break;

                case RefreshMessageType.CHANGE_MARKET:
                    // The market icon is reloaded from the market id currently stored in
                    // RuntimeData.
                    mvViewModel.MarketIconSource = ThemeUtils.GetImageSource(MarketID.MarketIcon(RuntimeData.GetInstance().GetMarketID()));
                    break;

                // Any other message type is handled only by the base class.
                default:

                    break;
            }


        }
    }
}
