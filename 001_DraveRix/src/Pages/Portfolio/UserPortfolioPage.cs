/*
 * Builds a Xamarin.Forms page for one user's profile and portfolio. It has a header with a back
 * arrow, a nickname and a tappable account name, then a pull-to-refresh top section with the
 * avatar, counts, equity and profit figures and the follow/subscribe row. Below that sit four tabs
 * for portfolio charts, positions, instructions and history. Nearly every value is bound to a
 * UserPortfolioViewModel that CreateComponents creates and sets as BindingContext, so handlers
 * mostly set view-model flags or run its commands. Data loads through LoadPageData on appearing,
 * on pull to refresh and after a login notification.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Controls.RadioButton;
using DraveRix.Enums;
using DraveRix.Enums.Model;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Portfolio;
using Xamarin.Forms;

namespace DraveRix.Pages.Portfolio
{
    /// <summary>
    /// 投资组合页面
    /// </summary>
    public class UserPortfolioPage : AbsPage, IDataTemplateSelector
    {
        /*======== ^_^ private field ^_^ ========*/
        private int mvRadioSelectValue = 0;
        /// <summary>
        /// Assigned only in CreateComponents, so every handler and override that reads it assumes
        /// CreateComponents has already run.
        /// </summary>
        private UserPortfolioViewModel mvViewModel;

        //分隔线高
        private int mvSeparatorH = 10;

        //Follow按钮和订阅按钮高
        private int mvFollowAndSubscribe = 50;

        /// <summary>
        /// Created by CreateTopLayout and wraps the whole top section; it exists only when the page
        /// was built while logged in.
        /// </summary>
        private PullToRefreshLayout mvPullToRefreshLayout;


        //交易账户弹出框内容
        private PopupContentView mvTradingAccPopupContent;

        //背景灰色遮罩
        private StackLayout mvBackgroundLayout;

        private XFImage mvBackView;//返回按钮
        private Label mvAccDisplayName;//账户展示名称
        /// <summary>
        /// Tapping this arrow, the account name or their layout toggles the trading-account popup
        /// through OnTappedEvent.
        /// </summary>
        private XFImage mvPullUpDownImage;
        /// <summary>
        /// Holds the account name and arrow side by side, and carries the same tap recognizer as
        /// both.
        /// </summary>
        private StackLayout mvAccDisplayNameLayout;

        private XFCachedImage mvUserIcon;//用户图标
        private XFButton mvFollowBtn;//关注按钮

        private Label mvFansCount;//关注人数
        private Label mvFollowsCount;//被关注人数
        private Label mvPostCount;//发表文章数

        /// <summary>
        /// Each count has both its label and the wrapping layout kept as fields, because
        /// OnTappedEvent accepts a tap on either one.
        /// </summary>
        private StackLayout mvFansCountLayout;
        private StackLayout mvFollowsCountLayout;
        private StackLayout mvPostCountLayout;

        private Label mvSubscribePeopleValue;//订阅人

        private XFButton mvSubscribeButton;//订阅按钮

        /// <summary>
        /// Null when the page was built logged out, which is why OnAppearing checks it before
        /// restoring the selected tab.
        /// </summary>
        private CustomRadioGroup mvTabRadioGroup;
        /// <summary>
        /// The tab strip plus the four tab views; CreateBottomLayout builds it and CreateComponents
        /// places it below the separator.
        /// </summary>
        private StackLayout mvBottomInfoLayout;

        /// <summary>
        /// Set at the start of CreateBottomLayout and read later, when rows appear, by the
        /// positions and portfolio chart cell templates to size their cells.
        /// </summary>
        private double mvBottomLayoutWidth;
        /// <summary>
        /// Height left for tab content under the tab strip; SelectTemplate passes it to both
        /// portfolio chart cell types.
        /// </summary>
        private double mvContentLayoutHeight;




        /// <summary>
        /// CreateComponents reads mvArgumentInfo, taking the user ID from ArgumentValue and the sub
        /// ID from ArgumentValue2.
        /// </summary>
        public UserPortfolioPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public UserPortfolioPage(): base()
        {
            
        }

        /*======== ^_^ override method ^_^ ========*/
        public override void CreateComponents()
        {
            // The view model is created here rather than in a constructor, so bindings set up
            // below resolve against it as soon as BindingContext is assigned.
            mvViewModel = new UserPortfolioViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // The page's busy state follows the view model's IsBusy property.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            // Without arguments UserID stays unset, and every load path (OnAppearing, pull to
            // refresh, login notification) then skips loading.
            if (mvArgumentInfo != null)
            {                //页面参数初始化
                // Both values are cast straight to string. A non-string value throws
                // InvalidCastException, while null passes through.
                mvViewModel.UserID = (string) mvArgumentInfo.ArgumentValue;
                var lvSubID = (string)mvArgumentInfo.ArgumentValue2;
                mvViewModel.SubID = lvSubID;
                // The sub ID is stored twice. SubID is changed by PortfolioAccChangepEvent when
                // another account is picked, while TransitiveSubID is not touched anywhere in this
                // page.
                mvViewModel.TransitiveSubID = lvSubID;
            }

            double lvPageHeaderHeight = ThemeUtils.PageHeaderHeight;
            // Height below the header that the top and bottom sections share. For example,
            // PageContentHeight 600 with a 44-unit header gives 556.
            double lvHeaderViewH = PageContentHeight - lvPageHeaderHeight;

            // Used as the back icon's size and also as the title's right margin, so the two stay
            // in step.
            int lvMenuIconSize = ThemeUtils.MenuIconSizeN;
            mvBackView = new XFImage
            {
                Source = ThemeUtils.GetImageSource("back"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = lvMenuIconSize,
                HeightRequest = lvMenuIconSize,
                Aspect = Aspect.AspectFit
            };

            var lvTitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeMedium()
            };
            // The header title shows the view model's UserNickName.
            lvTitle.SetBinding(Label.TextProperty, "UserNickName");

            mvAccDisplayName = new Label
            {
                FontSize = ThemeUtils.FontSizeSSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            mvAccDisplayName.SetBinding(Label.TextProperty, "AccDisplayName");

            mvPullUpDownImage = new XFImage
            {
                IsClickable = true,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = ThemeUtils.GetImageSource("portfolio_header_pullup"),
                Aspect = Aspect.AspectFit
            };
            // The arrow's visibility is controlled by the view model; the tap recognizer below
            // stays attached even while it is hidden.
            mvPullUpDownImage.SetBinding(IsVisibleProperty, "PullUpDownImageIsVisible");

            mvAccDisplayNameLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                Margin = 0,
                Padding = 0,
                Children = {mvAccDisplayName, mvPullUpDownImage}
            };


            // One recognizer instance is shared by the label, the arrow and their layout.
            // OnTappedEvent tells them apart by sender, which is the view the recognizer was
            // attached to, and all three lead to ControlTradingAccPopupContent.
            var lvPuluUpDownTap = new TapGestureRecognizer();
            lvPuluUpDownTap.Tapped += OnTappedEvent;
            mvAccDisplayName.GestureRecognizers.Add(lvPuluUpDownTap);
            mvPullUpDownImage.GestureRecognizers.Add(lvPuluUpDownTap);
            mvAccDisplayNameLayout.GestureRecognizers.Add(lvPuluUpDownTap);

            // The right margin equals the back icon's width, balancing the icon on the left so the
            // centred title sits near the middle of the header.
            var lvTitleLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 0, lvMenuIconSize, 0),
                Children = {lvTitle, mvAccDisplayNameLayout}
            };

            // Kept separate from the account-name recognizer; the back arrow is recognised by
            // sender == mvBackView.
            var lvTapGestureLeft = new TapGestureRecognizer();
            lvTapGestureLeft.Tapped += OnTappedEvent;
            mvBackView.GestureRecognizers.Add(lvTapGestureLeft);

            // Device.OnPlatform supplies the iOS, Android and Windows Phone values in that order,
            // so the vertical padding is 3.5 on iOS and 2 elsewhere.
            var lvHeaderViewLayout = new StackLayout
            {
                HeightRequest = lvPageHeaderHeight,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(3, Device.OnPlatform(3.5, 2, 2), 8, Device.OnPlatform(3.5, 2, 2)),
                Spacing = 0,
                Margin = 0,
                Children = {mvBackView, lvTitleLayout}
            };
            // Bound rather than fixed, so RefreshByMessenger can recolour the header when the
            // account category changes.
            lvHeaderViewLayout.SetBinding(BackgroundColorProperty, "HeaderLayoutBgColor");


            // Root of the page. It always holds the header, followed by either the portfolio
            // layout or the not-logged-in label.
            var lvContentLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                HeightRequest = lvHeaderViewH,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0
            };
            lvContentLayout.Children.Add(lvHeaderViewLayout);

            // Login is checked only here, at build time. Logged out, the popup host, tab group and
            // pull-to-refresh layout are never created, and later code guards against those nulls.
            if (LoginManager.GetInstance().IsLogin())
            {
                var lvTopViewLayout = new StackLayout
                {
                    BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                    Orientation = StackOrientation.Vertical,
                    HeightRequest = lvHeaderViewH,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0,
                    Spacing = 0
                };

                //投资组合信息布局的高度
                int lvInvestmentH = 218;
                // The flag is read once while building, so the top height reflects its value at
                // that moment. For example, 218 + 50 + 10 = 278 when visible, otherwise 218.
                if (mvViewModel.FollowAndSubscribeIsVisible)
                {//显示订阅关注布局时计算布局的实际高度
                    lvInvestmentH = lvInvestmentH + mvFollowAndSubscribe + mvSeparatorH;
                }

                // Must run before the next line, because CreateTopLayout is what creates
                // mvPullToRefreshLayout.
                CreateTopLayout(lvInvestmentH);
                lvTopViewLayout.Children.Add(mvPullToRefreshLayout);

                //底部布局
                //减去中间分隔框
                var lvBottomLayoutHeight = lvHeaderViewH - 5 - lvInvestmentH - mvSeparatorH;
                // The bottom part gets what remains after an extra 5 units, the top section and
                // the separator. With 556 and 278 that is 556 - 5 - 278 - 10 = 263. The call also
                // creates mvBottomInfoLayout, which is added just below.
                CreateBottomLayout(lvBottomLayoutHeight, PageContentWidth);
                // The gap between top and bottom sections uses mvSeparatorH, the same 10 units
                // subtracted in the bottom-height sum.
                lvTopViewLayout.Children.Add(new BoxView
                {
                    HeightRequest = mvSeparatorH,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")
                });
                lvTopViewLayout.Children.Add(mvBottomInfoLayout);

                // A single-cell grid stacks its children in the order they are added: page content
                // first, the mask above it, and the popup host on top.
                var lvAccChangeLayout = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // A translucent white mask, alpha 100 out of 255, hidden by default.
                // ControlTradingAccPopupContent and PortfolioAccChangepEvent show it while the
                // popup is open and hide it when the popup closes.
                mvBackgroundLayout = new StackLayout
                {
                    IsVisible = false,
                    BackgroundColor = Color.FromRgba(255, 255, 255, 100),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = lvHeaderViewH,
                    WidthRequest = PageContentWidth
                };
                // Kept in a field so the popup can be shown and dismissed later; it stays null on
                // the logged-out branch.
                mvTradingAccPopupContent = new PopupContentView();

                lvAccChangeLayout.Children.Add(lvTopViewLayout, 0, 0);
                lvAccChangeLayout.Children.Add(mvBackgroundLayout, 0, 0);
                lvAccChangeLayout.Children.Add(mvTradingAccPopupContent, 0, 0);

                lvContentLayout.Children.Add(lvAccChangeLayout);
            }
            else
            {
                // Logged out, the content is just the header plus this fixed 80-unit message.
                var lvNoLogin = new Label()
                {
                    HeightRequest = 80,
                    WidthRequest = PageContentWidth,

                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = ThemeUtils.GetLabel("LabelNoLogin"),
                    TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                    FontSize = ThemeUtils.FontSizeFixMicro(),
                };
              
                lvContentLayout.Children.Add(lvNoLogin);
            }


            // Content is assigned once, after the whole tree is built.
            Content = lvContentLayout;
        }


        /// <summary>
        /// 创建头部用户信息布局
        /// </summary>
        /// <param name="pHeight">头部布局高度</param>
        private void CreateTopLayout(double pHeight)
        {
            //头像
            int lvUserIconSize = ThemeUtils.MenuIconSizeM;
            // The avatar is clipped to a circle by CircleTransformation and loads from the
            // UserIconAvatar URL.
            mvUserIcon = new XFCachedImage
            {
                WidthRequest = lvUserIconSize,
                HeightRequest = lvUserIconSize,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
                {
                    new CircleTransformation()
                }
            };
            mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "UserIconAvatar");
            // Tapping the avatar is matched by sender == mvUserIcon in OnTappedEvent.
            var lvUserIconTapGesture = new TapGestureRecognizer();
            lvUserIconTapGesture.Tapped += OnTappedEvent;
            mvUserIcon.GestureRecognizers.Add(lvUserIconTapGesture);

            //个性签名
            var lvPersonInfo = new XFLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSmall(),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                Lines = 3
            };
            // Colour and text are both bound; RefreshByMessenger updates PersonInfoTextColor when
            // the account category changes.
            lvPersonInfo.SetBinding(Label.TextColorProperty, "PersonInfoTextColor");
            lvPersonInfo.SetBinding(Label.TextProperty, "UserDesc");

            //attention 关注按钮
            mvFollowBtn = new XFButton
            {
                WidthRequest = 70,
                HeightRequest = 25,
                Margin = new Thickness(9, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ImageFile = "userprofile_follow_bg",
                DrawableSelector = "userprofile_follow_bg_drawable_selector",
                TextColor = Color.White,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            // Shares FollowAndSubscribeIsVisible with the subscribe row. CreateComponents used the
            // same flag when sizing this section.
            mvFollowBtn.SetBinding(IsVisibleProperty, "FollowAndSubscribeIsVisible");
            mvFollowBtn.SetBinding(Button.TextProperty, "FollowBtnText");
            // Clicked sends the button itself as sender, which OnTappedEvent maps to
            // FollowCommand.
            mvFollowBtn.Clicked += OnTappedEvent;

            // The row's height equals the avatar size, so the avatar fills it apart from the
            // padding.
            var lvTopLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvUserIconSize,
                Spacing = 7,
                Padding = new Thickness(12, 7, 9, 7),
                Margin = 0,
                Children = {mvUserIcon, lvPersonInfo, mvFollowBtn}
            };
            lvTopLayout.SetBinding(BackgroundColorProperty, "HeaderLayoutBgColor");

            // One Style instance is shared by all three count layouts, so changing it changes all
            // three.
            var lvInfoStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(5, 0)},
                    new Setter {Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0)}
                }
            };
            var lvLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = Color.White},
                    new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSMedium()},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter {Property = Label.FontAttributesProperty, Value = FontAttributes.Bold}
                }
            };
            // Because the TextColor setter holds a Binding, each title resolves
            // PersonInfoTextColor against its own binding context, the view model, and follows
            // later colour changes.
            var lvUnderLinedLabelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = new Binding("PersonInfoTextColor")},
                    new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMicro()},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.StartAndExpand},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start}
                }
            };

            //关注者、跟随者、发帖数
            mvFollowsCount = new Label {Style = lvLabelStyle};
            // The number shown under the LabelFollowing title comes from FollowsCount.
            mvFollowsCount.SetBinding(Label.TextProperty, "FollowsCount");
            mvFollowsCountLayout = new StackLayout
            {
                Style = lvInfoStyle,
                Children = {mvFollowsCount}
            };
            var lvFollowingCountTitle = new Label
            {
                Style = lvUnderLinedLabelStyle,
                Text = ThemeUtils.GetLabel("LabelFollowing")
            };

            mvFansCount = new Label {Style = lvLabelStyle};
            // The number shown under the LabelFollowers title comes from FansCount.
            mvFansCount.SetBinding(Label.TextProperty, "FansCount");
            mvFansCountLayout = new StackLayout
            {
                Style = lvInfoStyle,
                Children = {mvFansCount}
            };
            var lvFollowersCountTitle = new Label
            {
                Style = lvUnderLinedLabelStyle,
                Text = ThemeUtils.GetLabel("LabelFollowers")
            };

            mvPostCount = new Label {Style = lvLabelStyle};
            // The number shown under the LabelPost title comes from PostCount.
            mvPostCount.SetBinding(Label.TextProperty, "PostCount");
            mvPostCountLayout = new StackLayout
            {
                Style = lvInfoStyle,
                Children = {mvPostCount}
            };
            var lvPostCountTitle = new Label
            {
                Style = lvUnderLinedLabelStyle,
                Text = ThemeUtils.GetLabel("LabelPost")
            };

            // The two fixed rows (21 + 19 = 40, matching HeightRequest) put numbers on top and
            // titles below. The star widths 0.33, 0.34 and 0.33 split the width almost evenly,
            // with the middle column slightly wider.
            var lvInfoLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = 0,
                Margin = 0,
                RowDefinitions =
                {
                    new RowDefinition() {Height = new GridLength(21, GridUnitType.Absolute)},
                    new RowDefinition() {Height = new GridLength(19, GridUnitType.Absolute)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(0.33, GridUnitType.Star)},
                    new ColumnDefinition() {Width = new GridLength(0.34, GridUnitType.Star)},
                    new ColumnDefinition() {Width = new GridLength(0.33, GridUnitType.Star)}
                }
            };
            // Bound so RefreshByMessenger can switch the grid's background with the account
            // category.
            lvInfoLayout.SetBinding(BackgroundColorProperty, "PersonInfoGridBgColor");
            lvInfoLayout.Children.Add(mvFollowsCountLayout, 0, 0);
            lvInfoLayout.Children.Add(mvFansCountLayout, 1, 0);
            lvInfoLayout.Children.Add(mvPostCountLayout, 2, 0);

            lvInfoLayout.Children.Add(lvFollowingCountTitle, 0, 1);
            lvInfoLayout.Children.Add(lvFollowersCountTitle, 1, 1);
            lvInfoLayout.Children.Add(lvPostCountTitle, 2, 1);

            // A single recognizer is attached to all six number views. OnTappedEvent accepts
            // either the number label or its layout for each count, so tapping anywhere in a
            // cell's top row opens the same page.
            var lvTotalFundUri = new TapGestureRecognizer();
            lvTotalFundUri.Tapped += OnTappedEvent;
            mvFollowsCount.GestureRecognizers.Add(lvTotalFundUri);
            mvFollowsCountLayout.GestureRecognizers.Add(lvTotalFundUri);
            mvFansCount.GestureRecognizers.Add(lvTotalFundUri);
            mvFansCountLayout.GestureRecognizers.Add(lvTotalFundUri);
            mvPostCount.GestureRecognizers.Add(lvTotalFundUri);
            mvPostCountLayout.GestureRecognizers.Add(lvTotalFundUri);

            //投资组合信息
            double lvLabelH = 22;
            // The title joins LabelNetEquity with a currency label looked up by the key
            // "CurrencyLabel" plus the HKEX currency code, so it always names that market's
            // currency whichever account is shown.
            var lvNetEquityTitle = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelNetEquity") + "(" +
                       ThemeUtils.GetLabel("CurrencyLabel" + MarketID.HKEX.CurrencyCode) + ")"
                //MarketID.HKEX.CurrencyCode币种拼接
            };
            // This title has a fixed text and colour; only the value beside it is bound.
            var lvOpenPositionProfitTitle = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelGrossProfit")
            };


            var lvOpenPositionProfitValue = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMedium()
            };
            // Text and colour are bound separately, so the view model decides the colour of the
            // percentage, for example by its sign.
            lvOpenPositionProfitValue.SetBinding(Label.TextColorProperty, "GrossProfitPctTextColor");
            lvOpenPositionProfitValue.SetBinding(Label.TextProperty, "GrossProfitPct");

            var lvProfitTitleAndValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                Spacing = 10,
                Padding = 0,
                Margin = 0,
                Children = {lvOpenPositionProfitTitle, lvOpenPositionProfitValue}
            };
            // Gross profit and the daily/monthly block share InfoRightLayoutIsVisible.
            // PortfolioAccChangepEvent sets it true only when the chosen account's category is
            // VirtualAccount.
            lvProfitTitleAndValue.SetBinding(IsVisibleProperty, "InfoRightLayoutIsVisible");

            // Holds the net equity title on the left and the gross profit pair pushed to the
            // right.
            var lvInfoLeftLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = lvLabelH,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(14, 5, 9, 0),
                Children = {lvNetEquityTitle, lvProfitTitleAndValue}
            };

            // Set to 51 units, matching the HeightRequest of the row that holds it.
            var lvNetEquityValue = new Label
            {
                HeightRequest = 51,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeLargest(),
                TextColor = ThemeUtils.GetColorByRscId("sys_font_color")
            };
            lvNetEquityValue.SetBinding(Label.TextProperty, "NetEquity");

            var lvDailyProfitTitle = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelDailyProfit")
            };

            var lvDailyProfitValue = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMedium()
            };
            // Daily return text and colour are bound separately, like the gross profit value.
            lvDailyProfitValue.SetBinding(Label.TextProperty, "DailyReturnPct");
            lvDailyProfitValue.SetBinding(Label.TextColorProperty, "DailyReturnPctTextColor");
            var lvDailyProfitTitleAndValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                Spacing = 10,
                Padding = 0,
                Margin = 0,
                Children = {lvDailyProfitTitle, lvDailyProfitValue}
            };

            var lvMonthlyProfitTitle = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelMonthlyProfit")
            };

            // Monthly return value; its text and colour come from the view model.
            var lvMonthlyProfitValue = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMedium(),
            };
            lvMonthlyProfitValue.SetBinding(Label.TextProperty, "MonthlyReturnPct");
            lvMonthlyProfitValue.SetBinding(Label.TextColorProperty, "MonthlyReturnPctTextColor");

            // The 7-unit bottom margin sits under the monthly figures only.
            var lvMonthlyProfitTitleAndValue = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvLabelH,
                Spacing = 10,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 7),
                Children = {lvMonthlyProfitTitle, lvMonthlyProfitValue}
            };

            // Stacks the daily and monthly pairs at the right of the net equity value.
            var lvTotalFundLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = {lvDailyProfitTitleAndValue, lvMonthlyProfitTitleAndValue}
            };
            // Hidden along with gross profit for non-virtual accounts, leaving the net equity
            // value alone in its row.
            lvTotalFundLayout.SetBinding(IsVisibleProperty, "InfoRightLayoutIsVisible");

            // Row with the large net equity value on the left and the return figures on the right.
            var lvRightInfoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 51,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(14, 0, 9, 0),
                Children = {lvNetEquityValue, lvTotalFundLayout}
            };
            //浮动盈亏
            var lvFloatingPLTitle = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 24,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelFloatingPL") + "(" +
                       ThemeUtils.GetLabel("CurrencyLabel" + MarketID.HKEX.CurrencyCode) + ")", //MarketID.HKEX.CurrencyCode币种拼接
                Margin = 0
            };
            var lvFloatingPLValue = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 24,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMedium()
            };
            // Floating profit and loss text and colour are both bound.
            lvFloatingPLValue.SetBinding(Label.TextColorProperty, "FloatingPLSumTextColor");
            lvFloatingPLValue.SetBinding(Label.TextProperty, "FloatingPLSum");

            // The last row of the info block, below a 1-unit separator line.
            var lvFloatingPLLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 24,
                Spacing = 10,
                Padding = 0,
                Margin = new Thickness(14, 5, 9, 5),
                Children = {lvFloatingPLTitle, lvFloatingPLValue}
            };

            //header info view layout
            var lvLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                HeightRequest = 112,
                Spacing = 0,
                Margin = 0,
                Children = {lvInfoLeftLayout, lvRightInfoLayout, new BoxView
                {
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = ThemeUtils.SeparatorColor()
                }, lvFloatingPLLayout }
            };

            //订阅账户布局

            mvSubscribePeopleValue = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color")
            };
            // The subscriber count leads the row, followed by the LabelPeople and
            // LabelHaveSubscribed texts.
            mvSubscribePeopleValue.SetBinding(Label.TextProperty, "SubscribeCount");

            var lvSubscribePeopleName = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Text = ThemeUtils.GetLabel("LabelPeople")
            };

            var lvSubscribePeopleTitle = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelHaveSubscribed")
            };

            // The button's look is almost fully bound: visibility, text, text colour, image and
            // drawable selector. The view model can therefore change its state without touching
            // the page.
            mvSubscribeButton = new XFButton
            {
                WidthRequest = 90,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = ThemeUtils.FontSizeSSmall()
            };
            mvSubscribeButton.SetBinding(IsVisibleProperty, "SubscribeButtonIsVisible");
            mvSubscribeButton.SetBinding(Button.TextProperty, "SubscribeBtnText");
            mvSubscribeButton.SetBinding(Button.TextColorProperty, "SubscribeBtnTextColor");
            mvSubscribeButton.SetBinding(XFButton.ImageFileProperty, "SubscribeBtnImageFile");
            mvSubscribeButton.SetBinding(XFButton.DrawableSelectorProperty, "SubscribeBtnDrawableSelector");
            // Clicked routes to OnTappedEvent, which runs SubscribeCommand.
            mvSubscribeButton.Clicked += OnTappedEvent;


            // Row height is mvFollowAndSubscribe, 50 units.
            var lvSubscribeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = mvFollowAndSubscribe,
                Padding = 0,
                Spacing = 2,
                Margin = new Thickness(14, 0, 9, 0),
                Children = {mvSubscribePeopleValue, lvSubscribePeopleName, lvSubscribePeopleTitle, mvSubscribeButton}
            };

            // Its height of 50 + 10 = 60 is exactly what CreateComponents adds to the top section
            // when FollowAndSubscribeIsVisible is true, so the sizes agree.
            var lvFollowAndSubscribeInfo = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                HeightRequest = mvFollowAndSubscribe + mvSeparatorH,
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    new BoxView
                    {
                        // A page-coloured band separating this row from the info block above.
                        HeightRequest = mvSeparatorH,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")
                    },
                    lvSubscribeLayout
                }
            };
            // Hidden together with the follow button by the same view-model flag.
            lvFollowAndSubscribeInfo.SetBinding(IsVisibleProperty, "FollowAndSubscribeIsVisible");


            // The scroll view and its content both request pHeight, so the top section keeps the
            // height CreateComponents computed (for example 278).
            var lvSv = new ScrollView
            {
                HeightRequest = pHeight,
                Orientation = ScrollOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsClippedToBounds = true
            };

            var lvUserInfoLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pHeight,
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                Children = {lvTopLayout, lvInfoLayout, lvLayout, lvFollowAndSubscribeInfo}
            };
            // The user info stack becomes the scroll view's content, in the order avatar row,
            // counts grid, figures, subscribe row.
            lvSv.Content = lvUserInfoLayout;


            // Wraps the scroll view so pulling down anywhere in the top section can refresh.
            mvPullToRefreshLayout = new PullToRefreshLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Content = lvSv
            };
            // The spinner follows RefreshLayoutIsRefreshing, which LoadPageData sets to true.
            mvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, "RefreshLayoutIsRefreshing");
            // Pull to refresh loads data only when logged in and when a user ID is set; otherwise
            // the gesture only clears the spinner.
            mvPullToRefreshLayout.RefreshCommand = new Command(async () => { await TaskPullToRefresh(); });
        }


        /// <summary>
        /// async void, as required for an event handler. The checks are separate ifs, but each
        /// compares against a different control, so one tap matches at most one branch.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvBackView)
            {//返回功能
                // Back arrow: closes this page.
                await OnPageFinish();
            }

            if (sender == mvUserIcon)
            {//个人主页——我的个人主页——大头像占位 点击功能
                // The avatar opens the page registered as "500003", passing the viewed user's ID.
                // The count taps below follow the same pattern with their own page ids.
                await OnPageStart("500003", new ArgumentInfo(mvViewModel.UserID), PushMode);
            }

            // Either the number label or its wrapping layout counts as a tap on this count.
            if (sender == mvFollowsCount || sender == mvFollowsCountLayout)
            {//关注人数 被关注人数
                // 他人 : 关注人数 点击
                await OnPageStart("400003", new ArgumentInfo(mvViewModel.UserID),
                    PushMode);
            }

            if (sender == mvFansCount || sender == mvFansCountLayout)
            { // 被关注人数
                // Opens page "400002" for the same user ID.
                await OnPageStart("400002", new ArgumentInfo(mvViewModel.UserID), PushMode);
            }

            if (sender == mvPostCount || sender == mvPostCountLayout)
            {//发帖数 点击功能
                // Opens page "500004" for the same user ID.
                await OnPageStart("500004", new ArgumentInfo(mvViewModel.UserID), PushMode);
            }

            if (sender == mvFollowBtn)
            {
                // Follow and subscribe actions run view-model commands with a null parameter; the
                // page does not update the buttons itself.
                mvViewModel.FollowCommand.Execute(null);
            }

            if (sender == mvPullUpDownImage || sender == mvAccDisplayNameLayout || sender == mvAccDisplayName)
            {
                // All three header account controls toggle the popup.
                ControlTradingAccPopupContent();
            }

            if (sender == mvSubscribeButton)
            {
                mvViewModel.SubscribeCommand.Execute(null);
            }
        }


        /// <summary>
        /// 加载弹出框
        /// </summary>
        private void ControlTradingAccPopupContent()
        {
            // Null when the page was built logged out. The header account name is still tappable
            // in that case, so the tap simply does nothing.
            if (mvTradingAccPopupContent == null)
            {
                return;
            }
            // Acts as a toggle: if the popup is already open, a second tap closes it and hides the
            // mask.
            if (mvTradingAccPopupContent.IsPopupActive)
            {
                mvTradingAccPopupContent.DismissPopup();
                mvBackgroundLayout.IsVisible = false;
            }
            else if (mvViewModel.PortfolioPopAccInfos.AccountList.Count > 0)
            {
                // Centres a 211-wide popup horizontally. With AppAreaWidth 375, X = (375 - 211) /
                // 2 = 82; Y is 0, the top of the popup host.
                var lvAccPopupContentX = Constraint.Constant((App.AppAreaWidth - 211)/2);
                var lvAccPopupContentY = Constraint.Constant(0);
                // The height allows 41 units per account plus 6, so three accounts give 129. With
                // an empty list the branch is skipped and nothing opens.
                var lvAccountContentView = new PortfolioTradingAccountView(211, mvViewModel.PortfolioPopAccInfos.AccountList.Count*41 + 6);
                // The view's BindingContext is bound to the PortfolioPopAccInfos path, so it
                // follows that view-model object rather than a copy taken now.
                lvAccountContentView.SetBinding(BindingContextProperty, new Binding("PortfolioPopAccInfos"));
                // Each open creates a new view and subscribes this handler to its item tap.
                lvAccountContentView.PopupContentItemTapEvent += PortfolioAccChangepEvent;
                mvTradingAccPopupContent.ShowPopup(lvAccountContentView, lvAccPopupContentX, lvAccPopupContentY, null, null);
                mvBackgroundLayout.IsVisible = true;
            }
        }

        /// <summary>
        /// Handles a pick from the account popup; events from any sender other than
        /// PortfolioTradingAccountView are ignored.
        /// </summary>
        private void PortfolioAccChangepEvent(object sender, AbsEventArgs<TradingAccountItem> e)
        {
            if (sender is PortfolioTradingAccountView)
            {
                var lvAccInfo = e.Value;
                // Choosing the account that is already selected reloads nothing, but the popup
                // still closes below.
                if (!mvViewModel.SubID.Equals(lvAccInfo.InternalID))
                {
                    // The profit blocks in the top section are shown only for VirtualAccount
                    // accounts.
                    mvViewModel.InfoRightLayoutIsVisible = AccountCategory.VirtualAccount == lvAccInfo.Category;
                    mvViewModel.SubID = lvAccInfo.InternalID;
                    // SubID and the display name are set before LoadPortfoliosCommand runs, so the
                    // view model already holds the new account when the load starts.
                    mvViewModel.AccDisplayName = lvAccInfo.DisplayName;
                    //请求数据
                    mvViewModel.LoadPortfoliosCommand.Execute (null);
                }
                // Runs for every pick, changed or not, and hides the mask together with the popup.
                mvTradingAccPopupContent.DismissPopup();
                mvBackgroundLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// 创建底部投资组合布局
        /// </summary>
        private void CreateBottomLayout(double pHeight, double pWidth)
        {
            // Stored before anything else because the cell templates read these fields later, when
            // rows appear.
            mvBottomLayoutWidth = pWidth;
            double lvTabRadioGroupH = 42;
            // Four tabs split the width evenly, so a width of 360 gives 90 each.
            double lvRadioButtonW = pWidth/4;
            // Content height under the 42-unit tab strip; with 263 that is 263 - 42 = 221.
            mvContentLayoutHeight = pHeight - lvTabRadioGroupH;

            // 投资组合\持有\订单\成交记录
            mvTabRadioGroup = new CustomRadioGroup()
            {
                Padding = new Thickness(1, 0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = lvRadioButtonW*4,
                HeightRequest = lvTabRadioGroupH,
                TextColor = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_font_color"),
                TextColorSelector = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_select_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new[] {"TablePortfolio", "TablePositions", "TabInstructions", "TableHistory"}
            };
            // Iterates the items built from ItemsSource above, giving each the tab width, height,
            // font and images.
            foreach (var lvItem in mvTabRadioGroup.Items)
            {
                lvItem.WidthRequest = lvRadioButtonW;
                lvItem.HeightRequest = lvTabRadioGroupH;
                lvItem.FontSize = ThemeUtils.FontSizeSSMedium();
                lvItem.ImageFileNormal = "home_tabcontroller";
                lvItem.ImageFileSelected = "home_tabcontroller_s";
                lvItem.DrawableSelector = "home_tabcontroller_selector";
            }
            // The selected index goes to OnCheckedChanged, which toggles the four Tab*IsVisible
            // flags.
            mvTabRadioGroup.CheckedChanged += OnCheckedChanged;

            // Puts the tab strip in a horizontal scroll view with the scrollbar hidden.
            var lvControlsScrollView = new XFScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = pWidth,
                HeightRequest = lvTabRadioGroupH,
                Padding = 0,
                ScrollBarEnabled = false,
                Content = mvTabRadioGroup
            };

            //Tab 投资组合
            var lvPortfoliosChartView = new XFListView
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = pWidth,
                HeightRequest = mvContentLayoutHeight,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                TemplateSelector = this,
                SeparatorColor = ThemeUtils.ContentViewColor()
            };
            // Visible only while the portfolio tab is selected.
            lvPortfoliosChartView.SetBinding(IsVisibleProperty, "TabPortfolioIsVisible");
            // Rows come from PortfolioChartItems. Because TemplateSelector is this page,
            // SelectTemplate picks each row's cell.
            lvPortfoliosChartView.SetBinding(ListView.ItemsSourceProperty, "PortfolioChartItems");


            // The column header takes 24 + 1 units, and the positions list gets the rest: 221 - 25
            // = 196.
            double lvTitleHeadHeight = 24 + 1;
            // One shared style right-aligns all four column titles.
            var lvStyle = new Style(typeof (Label))
            {
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color")},
                    new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSmall()},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                    new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End},
                    new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            };
            var lvAvgTitle = new XFLabel {Style = lvStyle, Text = ThemeUtils.GetLabel("HeadAvg")};
            var lvPLTitle = new XFLabel {Style = lvStyle, Text = ThemeUtils.GetLabel("HeadPLPercent")};
            var lvQtyTitle = new XFLabel {Style = lvStyle, Text = ThemeUtils.GetLabel("HeadQty")};
            var lvWeightingTitle = new XFLabel {Style = lvStyle, Text = ThemeUtils.GetLabel("HeadWeightingPercent")};

            //Tap 持仓
            var lvPositionsTitleHeadLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvTitleHeadHeight,
                RowSpacing = 2,
                ColumnSpacing = 2,
                Padding = new Thickness(10, 5, 10, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition() {Width = new GridLength(3, GridUnitType.Star)},
                    new ColumnDefinition() {Width = new GridLength(2.2, GridUnitType.Star)},
                    new ColumnDefinition() {Width = new GridLength(2.4, GridUnitType.Star)},
                    new ColumnDefinition() {Width = new GridLength(2.4, GridUnitType.Star)}
                },
                Children = {{lvAvgTitle, 0, 0}, {lvPLTitle, 1, 0}, {lvQtyTitle, 2, 0}, {lvWeightingTitle, 3, 0}}
            };
            // Rows have a fixed height from ListRowHeightN, and each cell is given
            // mvBottomLayoutWidth and that same height.
            var lvPositionsTableView = new XFListView
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = ThemeUtils.ListRowHeightN(),
                HeightRequest = mvContentLayoutHeight - lvTitleHeadHeight,
                SeparatorColor = ThemeUtils.SeparatorColor(),
                IsPullToRefreshEnabled = false,
                ItemTemplate = new DataTemplate(() => new PositionsViewCell(mvBottomLayoutWidth, ThemeUtils.ListRowHeightN()))
            };
            // The items come from PositionsItems; a tapped row opens the buy menu through
            // PositionsListViewItemTapped.
            lvPositionsTableView.SetBinding(ListView.ItemsSourceProperty, "PositionsItems");
            lvPositionsTableView.ItemTapped += PositionsListViewItemTapped;

            // Column header plus list, shown only on the positions tab.
            var lvPositionsChartView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = mvContentLayoutHeight,
                Spacing = 0,
                Padding = 0,
                Children = {lvPositionsTitleHeadLayout, lvPositionsTableView}
            };
            lvPositionsChartView.SetBinding(IsVisibleProperty, "TabPositionsIsVisible");

            //Tab 成交记录
            double lvHistoryAndInstructionFooterH = 20;
            var lvHistoryFooterView = new Label()
            {
                HeightRequest = lvHistoryAndInstructionFooterH,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The footer text under the history list is bound to HistorysFooterText.
            lvHistoryFooterView.SetBinding(Label.TextProperty, "HistorysFooterText");
            // The history list uses MessageViewCell rows of uneven height.
            var lvHistoryView = new InfiniteListView
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = pWidth,
                HeightRequest = mvContentLayoutHeight,
                HasUnevenRows = true,
                SeparatorColor = ThemeUtils.SeparatorColor(),
                ItemTemplate = new DataTemplate(() => new MessageViewCell())
            };
            // Scroll position, items, refreshing state, pull-refresh command and load-more command
            // all come from the view model, so paging is driven from there.
            lvHistoryView.SetBinding(InfiniteListView.ScrollPositionProperty, "HistorysScrollPosition");
            lvHistoryView.SetBinding(IsVisibleProperty, "TabHistoryIsVisible");
            lvHistoryView.SetBinding(ListView.ItemsSourceProperty, "HistorysItems");
            lvHistoryView.SetBinding(ListView.IsRefreshingProperty, "HistorysIsRefreshing");
            // Typed lambda bindings name the command properties on UserPortfolioViewModel
            // directly.
            lvHistoryView.SetBinding<UserPortfolioViewModel>(ListView.RefreshCommandProperty,
                vm => vm.LoadHistorysCommand);
            lvHistoryView.SetBinding<UserPortfolioViewModel>(InfiniteListView.LoadMoreCommandProperty,
                vm => vm.LoadMoreHistorys);
            // The bound footer label sits under the last history row.
            lvHistoryView.Footer = lvHistoryFooterView;

            ThemeUtils.ListRowHeightM();
            var lvInstructionFooterView = new Label()
            {
                HeightRequest = lvHistoryAndInstructionFooterH,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The instructions footer text is bound to InstructionsFooterText.
            lvInstructionFooterView.SetBinding(Label.TextProperty, "InstructionsFooterText");
            // Mirrors the history list, but bound to the view model's instruction properties and
            // commands.
            var lvInstructionView = new InfiniteListView
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = pWidth,
                HeightRequest = mvContentLayoutHeight,
                HasUnevenRows = true,
                SeparatorColor = ThemeUtils.SeparatorColor(),
                ItemTemplate = new DataTemplate(() => new MessageViewCell())
            };
            lvInstructionView.SetBinding(InfiniteListView.ScrollPositionProperty, "InstructionsScrollPosition");
            lvInstructionView.SetBinding(IsVisibleProperty, "TabInstructionsIsVisible");
            lvInstructionView.SetBinding(ListView.ItemsSourceProperty, "InstructionsItems");
            lvInstructionView.SetBinding(ListView.IsRefreshingProperty, "InstructionsIsRefreshing");
            lvInstructionView.SetBinding<UserPortfolioViewModel>(ListView.RefreshCommandProperty,
                vm => vm.LoadInstructionsCommand);
            lvInstructionView.SetBinding<UserPortfolioViewModel>(InfiniteListView.LoadMoreCommandProperty,
                vm => vm.LoadMoreInstructions);
            lvInstructionView.Footer = lvInstructionFooterView;

            // All four tab views sit in one vertical stack. OnCheckedChanged keeps exactly one of
            // their visibility flags true, so one view fills the content height at a time.
            var lvBottomView = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = pWidth,
                HeightRequest = mvContentLayoutHeight,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = {lvPortfoliosChartView, lvPositionsChartView, lvHistoryView, lvInstructionView}
            };

            // Tab strip on top and tab content below, so pHeight = 42 + mvContentLayoutHeight.
            mvBottomInfoLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = pHeight,
                WidthRequest = pWidth,
                Spacing = 0,
                Padding = 0,
                Children = {lvControlsScrollView, lvBottomView}
            };
        }

        private void PositionsListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on anything other than a PositionsItemModel are ignored.
            if (!(e.Item is PositionsItemModel))
                return;

            var lvItem = (PositionsItemModel) e.Item;

            // Rows whose IndustrialType is "-1" offer no menu.
            if ("-1".Equals(lvItem.IndustrialType))
            {
                return;
            }

            // The sheet offers a single PriceQuoteBuy entry next to the LabelCancel button.
            System.Enum[] lvMenus =
            {
                EndUserStatus.PriceQuoteBuy
            };


            // The sheet is shown from the main thread, and the rest of the handling waits inside
            // that lambda.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var lvStatus = await DisplayToolSheet(null, ThemeUtils.GetLabel("LabelCancel"), null, lvMenus);
                // A null result means the sheet was dismissed without a choice, so nothing
                // happens.
                if (null == lvStatus)
                {
                    return;
                }
                SwitchPageView((EndUserStatus) lvStatus, lvItem);
            });
        }

        /// <summary>
        /// 根据登录状态切换页面展示
        /// </summary>
        private async void SwitchPageView(EndUserStatus pEndUserStatus, PositionsItemModel pItem)
        {
            // Only the instrument ID is taken from the tapped row.
            var lvInstrumentId = pItem.InstrumentID;

            // Login is checked again here, because the tool sheet may be open while the session
            // changes.
            if (!LoginManager.GetInstance().IsLogin())
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelNoLogin"));
                return;
            }

            // Only an Active client status leads to the order page; any other status shows the
            // LabelUserNoActive toast.
            if (TradingAccStatus.Active == LoginManager.GetInstance().ClientStatus)
                //如果用户已登录，并且账户激活，跳转到下单页面
            {
                // The order page receives the instrument ID in ArgumentType and Side.Buy in
                // ArgumentValue3.
                var lvArgumentInfo = new ArgumentInfo()
                {
                    ArgumentType =  lvInstrumentId,
                    ArgumentValue3 =  Side.Buy
                };

                // Opens the page registered as "600001" with those arguments.
                await OnPageStart("600001", lvArgumentInfo, PushMode);

            }
            else
            {
                DependencyService.Get<ICrossPlatformServices>()
                    .ToastAlert(ThemeUtils.GetLabel("LabelUserNoActive"));
            }
        }

        /// <summary>
        /// tab刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            // Stored so OnAppearing can re-select the same tab when the page is shown again.
            mvRadioSelectValue = e.Value;
            // Index order matches ItemsSource: 0 portfolio, 1 positions, 2 instructions, 3
            // history. Any other index is stored but changes no flag.
            switch (mvRadioSelectValue)
            {
                case 0:
                    // Portfolio and positions run no command on selection; they show whatever the
                    // portfolio load has already filled.
                    mvViewModel.TabPortfolioIsVisible = true;
                    mvViewModel.TabPositionsIsVisible = false;
                    mvViewModel.TabHistoryIsVisible = false;
                    mvViewModel.TabInstructionsIsVisible = false;
                    break;
                case 1:
                    mvViewModel.TabPortfolioIsVisible = false;
                    mvViewModel.TabPositionsIsVisible = true;
                    mvViewModel.TabHistoryIsVisible = false;
                    mvViewModel.TabInstructionsIsVisible = false;
                    break;
                case 2:
                    mvViewModel.TabPortfolioIsVisible = false;
                    mvViewModel.TabPositionsIsVisible = false;
                    mvViewModel.TabHistoryIsVisible = false;
                    mvViewModel.TabInstructionsIsVisible = true;
                    // The instructions tab reloads every time it is selected.
                    mvViewModel.LoadInstructionsCommand.Execute(null);
                    break;
                case 3:
                    mvViewModel.TabPortfolioIsVisible = false;
                    mvViewModel.TabPositionsIsVisible = false;
                    mvViewModel.TabHistoryIsVisible = true;
                    mvViewModel.TabInstructionsIsVisible = false;
                    // The history tab also reloads every time it is selected.
                    mvViewModel.LoadHistorysCommand.Execute(null);
                    break;
            }
        }


        async Task TaskPullToRefresh()
        {
            if (LoginManager.GetInstance().IsLogin()) {
                // A blank or whitespace UserID counts as missing.
                if (!string.IsNullOrWhiteSpace(mvViewModel.UserID)) {
                    LoadPageData();
                    return;
                }
            }
            mvViewModel.RefreshLayoutIsRefreshing = false;
        }

        /// <summary>
        /// A true message object is treated as a successful login and reloads data if a user ID is
        /// set. A false one does nothing beyond the base call.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage) {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject()) {
                //登录成功
                if (!string.IsNullOrWhiteSpace(mvViewModel.UserID)) {
                    LoadPageData();
                }
            }
        }

        /// <summary>
        /// Reloads each time the page appears, including when returning from pages opened by the
        /// taps above.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (LoginManager.GetInstance().IsLogin() && !string.IsNullOrWhiteSpace(mvViewModel.UserID))
            {
                // The tab group is null if the page was built logged out.
                if (mvTabRadioGroup != null)
                {
                    // Re-applies the last index recorded by OnCheckedChanged.
                    mvTabRadioGroup.SelectedIndex = mvRadioSelectValue;
                }
                LoadPageData();
            }
        }


        /// <summary>
        /// Shows the spinner first, then starts the user info load and the portfolio load. Each
        /// caller checks UserID before calling.
        /// </summary>
        private void LoadPageData() {
            mvViewModel.RefreshLayoutIsRefreshing = true;
            mvViewModel.LoadUserInfoCommand.Execute(null);
            mvViewModel.LoadPortfoliosCommand.Execute(null);
        }

        public DataTemplate SelectTemplate(object pView, object pContextItem)
        {
            // Returns null for anything that is not a PortfolioChartItemModel.
            if (!(pContextItem is PortfolioChartItemModel))
                return null;

            var lvPortfolioChartItemModel = pContextItem as PortfolioChartItemModel;
            // Only the row flagged IsFirstItem gets the chart cell; every other row gets the
            // industry cell.
            if (lvPortfolioChartItemModel.IsFirstItem)
            {
                return new DataTemplate(() =>
                {
                    // The cell's BindingContext is fixed to the captured item, and the cell is
                    // sized from the bottom width and content height.
                    var lvCell = new PortfolioChartViewCell(mvBottomLayoutWidth, mvContentLayoutHeight)
                    {
                        BindingContext = lvPortfolioChartItemModel
                    };
                    lvCell.ChartViewTapEvent += (sender, e) =>
                    {
                        // Tapping the chart selects tab index 1, the positions tab.
                        mvTabRadioGroup.SelectedIndex = 1;
                    };
                    return lvCell;
                });
            }
            // Each call returns a new DataTemplate, which creates an industry cell bound to the
            // item.
            return new DataTemplate(() => new PortfolioChartIndustriaViewCell(mvBottomLayoutWidth, mvContentLayoutHeight)
            {
                BindingContext = lvPortfolioChartItemModel
            });
        }

        /// <summary>
        /// Only CHANGE_ACCOUNT_CATEGORY is handled here; other message types go to the base
        /// implementation only.
        /// </summary>
        protected override void RefreshByMessenger (object pObj, BaseMessageModel pMessageModel) {
            base.RefreshByMessenger (pObj, pMessageModel);
            switch (pMessageModel.MessageType) {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // Re-reads the three colours from ThemeUtils so their bindings repaint the
                    // header and avatar row, the signature and count title text, and the count
                    // grid.
                    mvViewModel.HeaderLayoutBgColor = ThemeUtils.HeaderViewColor ();
                    mvViewModel.PersonInfoTextColor = ThemeUtils.AccountRealVirtualFontColor;
                    mvViewModel.PersonInfoGridBgColor = ThemeUtils.PortfolioGridBackgrounColor;
                    break;
            }
        }
    }
}
