/*
 * Builds a competition leaderboard page and drives it through a LadderViewModel. CreateComponents
 * reads the navigation arguments, creates the view model and binds every widget to it. The widgets
 * are a header with back button, three duration tabs and an info label, a row with the user's
 * avatar, gains and rank, an infinite list of ladder cells, and an update-time footer. A tab
 * change sets the view model's duration type and reloads, and a TabSelectedIndex change on the
 * view model is pushed back to the tab group. A cell tap needs a login and then opens a portfolio
 * page or runs the subscribe command. Login notifications and messenger refreshes reload the list,
 * update the tapped item's subscription flag or re-theme the header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using DraveRix.Common;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Controls.RadioButton;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Competition;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Pages.Competition
{
    /// <summary>
    /// 排行榜页
    /// </summary>
    public class LadderPage : AbsPage
    {
        /// <summary>
        /// Kept as a field so RefreshByMessenger can repaint its background when the account
        /// category changes.
        /// </summary>
        private StackLayout mvHeaderLayout;

        /// <summary>
        /// Taken from ArgumentType, passed to the view model and forwarded to the info page. It
        /// stays null when the navigation arguments are incomplete.
        /// </summary>
        private string mvCompetitionID;
        /// <summary>
        /// Read only to be forwarded to the info page. It stays false when ArgumentValue2 is
        /// absent.
        /// </summary>
        private bool mvIsParticipate;
        /// <summary>
        /// Like mvIsParticipate, only forwarded to the info page. It keeps the enum's default value
        /// when ArgumentValue3 is absent.
        /// </summary>
        private CompetitionState mvCompetitionState;
        /// <summary>
        /// Kept as a field so the selected index can follow the view model and the three buttons
        /// can be re-themed later.
        /// </summary>
        private CustomRadioGroup mvTabGroup;
        /// <summary>
        /// OnTappedEvent compares the sender against this label, so it must be the instance that
        /// owns the tap recognizer.
        /// </summary>
        private Label mvHeaderMenu;
        /// <summary>
        /// Initial duration passed to the view model's constructor. Later tab changes go to
        /// CurrentDurationType instead of this field.
        /// </summary>
        private ReqOrRespArgType mvCurrentOrderArg;

        /// <summary>
        /// Binding context for the whole page. It also holds the last tapped cell's model for
        /// subscribe handling.
        /// </summary>
        private LadderViewModel mvViewModel;

        /// <summary>
        /// Only this constructor calls AddLoginListener; the parameterless one does not.
        /// </summary>
        public LadderPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            this.HeaderVisible = false;
            this.AddLoginListener();
        }

        public LadderPage()
        {
            this.HeaderVisible = false;
        }

        public override void CreateComponents()
        {
            // All three checks must pass before any argument is read. Otherwise the ID stays null
            // and the order type keeps its default. A boxed ArgumentValue of another type makes
            // the cast below throw.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentType != null && mvArgumentInfo.ArgumentValue != null)
            {
                this.mvCompetitionID = mvArgumentInfo.ArgumentType;
                this.mvCurrentOrderArg = (ReqOrRespArgType)mvArgumentInfo.ArgumentValue;

                // ArgumentValue2 and ArgumentValue3 are optional, and each is cast only when
                // present.
                if(mvArgumentInfo.ArgumentValue2 != null)
                {
                    this.mvIsParticipate = (bool) mvArgumentInfo.ArgumentValue2;
                }

                if (mvArgumentInfo.ArgumentValue3 != null)
                {
                    this.mvCompetitionState = (CompetitionState)mvArgumentInfo.ArgumentValue3;
                }
            }
            // The view model must exist before the bindings below, because every SetBinding
            // resolves against this BindingContext.
            mvViewModel = new LadderViewModel(this.mvCompetitionID, this.mvCurrentOrderArg);
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;
            // Lets the view model's IsBusy drive the page's busy indicator.
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));
            double lvImageSize = ThemeUtils.MenuIconSizeN;
            double lvMiddleRowWidth = 60;
            // The margin that brings the back button's slot up to the width of the right-hand
            // label, so both sides of the tabs take 60 units.
            double lvLeftRight = lvMiddleRowWidth - lvImageSize;
            // The image size cancels, leaving (PageContentWidth - 120) / 3. With a width of 360
            // each tab gets 80: the tabs take 240, the back button plus margin 60 and the info
            // label 60.
            double lvRowWidth = (PageContentWidth - lvImageSize - (lvMiddleRowWidth - lvImageSize) - lvMiddleRowWidth) / 3;

            // 返回菜单
            ImageButton lvPageBack = new ImageButton
            {
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = lvImageSize,
                HeightRequest = lvImageSize,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            // Closes this page when the back button is tapped.
            lvPageBack.OnTapEvent += async (sender, e) => { await OnPageFinish(); };

            // The entries in ItemsSource are label keys. Items[0] to Items[2] are read right
            // after, so this list must keep three entries to match those indexes and the switch in
            // OnCheckedChanged.
            mvTabGroup = new CustomRadioGroup
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 30,
                WidthRequest = lvRowWidth * 3,
                TextColor = ThemeUtils.AccountRealVirtualTabNormalFontColor,
                TextColorSelector = ThemeUtils.GetColorByRscId("headtab_select_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                ItemsSource = new string[]{
                    "LabelAllTime", "LabelThisTime", "LabelLastTime"
                }
            };
            // The left, middle and right buttons take position-specific images and selectors, so
            // the three tabs draw as one segmented control.
            CustomRadioButton lBtn1 = mvTabGroup.Items[0];
            lBtn1.HeightRequest = 25;
            lBtn1.WidthRequest = lvRowWidth;
            lBtn1.FontSize = ThemeUtils.FontSizeSmall();
            lBtn1.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalLeft;
            lBtn1.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedLeft;
            lBtn1.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorLeft;

            CustomRadioButton lBtn2 = mvTabGroup.Items[1];
            lBtn2.HeightRequest = 25;
            lBtn2.WidthRequest = lvRowWidth;
            lBtn2.FontSize = ThemeUtils.FontSizeSSMedium();
            lBtn2.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalMiddle;
            lBtn2.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedMiddle;
            lBtn2.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorMiddle;

            CustomRadioButton lBtn3 = mvTabGroup.Items[2];
            lBtn3.HeightRequest = 25;
            lBtn3.WidthRequest = lvRowWidth;
            lBtn3.FontSize = ThemeUtils.FontSizeSSMedium();
            lBtn3.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalRight;
            lBtn3.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedRight;
            lBtn3.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorRight;

            // The handler is attached before the initial index is set, so any CheckedChanged
            // raised by that assignment reaches OnCheckedChanged and its reload.
            mvTabGroup.CheckedChanged += OnCheckedChanged;
            mvTabGroup.SelectedIndex = 0;

            // The left margin offsets the tab group past the back button's padded slot, which is
            // what centers it between the two 60-unit sides.
            StackLayout lvTabGroupLayout = new StackLayout()
            {
                Margin = new Thickness(lvLeftRight, 0, 0, 0),
                Padding = new Thickness(0, 2, 0, 2),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                WidthRequest = lvRowWidth * 3,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Children = {
                    mvTabGroup
                }
            };

            // RIGHT盘首信息
            mvHeaderMenu = new Label
            {
                WidthRequest = lvMiddleRowWidth,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelInfo")
            };

            // A tap on the info label goes to OnTappedEvent, which opens the competition info
            // page.
            TapGestureRecognizer lvGesturesRecgnizerMenu = new TapGestureRecognizer();
            lvGesturesRecgnizerMenu.Tapped += OnTappedEvent;
            mvHeaderMenu.GestureRecognizers.Add(lvGesturesRecgnizerMenu);

            // Children are laid out left to right as back button, tab group and info label. The
            // label's EndAndExpand pins it to the right edge.
            this.mvHeaderLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Padding = new Thickness(0, 1.5),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                WidthRequest = PageContentWidth,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Children = {
                    lvPageBack,
                    lvTabGroupLayout,
                    mvHeaderMenu
                }
            };
            int lvAvatarImgSize = ThemeUtils.MenuIconSizeS;
            // 个人信息头像
            XFCachedImage lvUserAvatar = new XFCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = lvAvatarImgSize,
                HeightRequest = lvAvatarImgSize,
                Aspect = Aspect.AspectFit,
                Transformations = new List<ITransformation>() { new CircleTransformation() }
            };
            // The avatar URL comes from the view model and is cropped to a circle by the
            // transformation above.
            lvUserAvatar.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("UserAvatar"));
            // 收益
            Label lvGainsLable = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelMyGrossProfit")
            };
            // 收益金额
            Label lvGainsValue = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                FontAttributes = FontAttributes.Bold,
            };
            // The view model chooses both the text and the color of the gains value, so the sign
            // can be colored without page code.
            lvGainsValue.SetBinding(Label.TextColorProperty, new Binding("GainsValueTextColor"));
            lvGainsValue.SetBinding(Label.TextProperty, new Binding("GainsValue"));
            // 名次
            Label lvRankLable = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelMyRanking")
            };
            // 名次
            Label lvRankValue = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                FontAttributes = FontAttributes.Bold,
            };
            // Only the value label is bound; the caption text is fixed from the label resources.
            lvRankValue.SetBinding(Label.TextProperty, new Binding("RankValue"));

            Grid lvInfoGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 2,
                Padding = new Thickness(0),
                HeightRequest = 35
            };
            // Star weights 3.7, 2.8, 2.2 and 1.3 sum to 10, so the columns take 37%, 28%, 22% and
            // 13% of the grid width.
            lvInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.7, GridUnitType.Star) });
            lvInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.8, GridUnitType.Star) });
            lvInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.2, GridUnitType.Star) });
            lvInfoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            lvInfoGrid.Children.Add(lvGainsLable, 0, 0);
            lvInfoGrid.Children.Add(lvGainsValue, 1, 0);
            lvInfoGrid.Children.Add(lvRankLable, 2, 0);
            lvInfoGrid.Children.Add(lvRankValue, 3, 0);

            StackLayout lvUserInfoLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = PageContentWidth,
                HeightRequest = 35,
                Padding = new Thickness(15, 0),
                Spacing = 4,
                Children = {
                    lvUserAvatar,
                    lvInfoGrid
                }
            };
            // The whole personal row hides or shows with RankLayoutIsVisible, which OnNotifiabled
            // sets from the login state.
            lvUserInfoLayout.SetBinding(StackLayout.IsVisibleProperty, new Binding("RankLayoutIsVisible"));

            Label lvLadderFooter = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            lvLadderFooter.SetBinding(Label.TextProperty, new Binding("FooterText"));
            int lvRowHeight = ThemeUtils.ListRowHeightLL();
            // List
            EmptyPromptLayout lvEmptyLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            // The template builds a cell per realized row. With RecycleElement, cells are reused
            // under new BindingContexts, which is why the tap handler reads the model from the
            // cell at tap time.
            lvEmptyLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                LadderViewCell cell = new LadderViewCell(lvRowHeight, PageContentWidth);
                cell.LadderCellTapEvent += OnTappedLadderCellEvent;
                return cell;
            });
            // Pull-to-refresh runs LoadLaddersCommand and reaching the list end runs
            // LoadMoreLadders. Both use the view model's current duration type.
            lvEmptyLayout.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("ScrollPosition")); 
            lvEmptyLayout.DataListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("OptionItems"));
            lvEmptyLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            lvEmptyLayout.DataListView.SetBinding(ListView.RefreshCommandProperty, new Binding { Path = "LoadLaddersCommand" });
            lvEmptyLayout.DataListView.SetBinding(InfiniteListView.LoadMoreCommandProperty, new Binding { Path = "LoadMoreLadders" });
            // The footer label scrolls with the list, and its text comes from FooterText.
            lvEmptyLayout.DataListView.Footer = lvLadderFooter;

            // Empty, error, notice and button text are one-way, so the view model alone decides
            // which prompt shows.
            lvEmptyLayout.SetBinding(EmptyPromptLayout.IsVisibleEmptyProperty, new Binding("IsEmpty", BindingMode.OneWay));
            lvEmptyLayout.SetBinding(EmptyPromptLayout.IsErrorViewProperty, new Binding("IsError", BindingMode.OneWay));
            lvEmptyLayout.SetBinding(EmptyPromptLayout.NoticeTextProperty, new Binding("EmptyNoticeText", BindingMode.OneWay));
            lvEmptyLayout.SetBinding(EmptyPromptLayout.ButtonTextProperty, new Binding("EmptyButtonText", BindingMode.OneWay));
            // The prompt's button goes to OnTappedEmptyView, which retries the load.
            lvEmptyLayout.ButtonTapEvent += OnTappedEmptyView;

            Label lvUpdateTimeLable = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelUpdateTime")
            };
            Label lvUpdateTimeValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The update-time value comes from LastTime; its caption is fixed text.
            lvUpdateTimeValue.SetBinding(Label.TextProperty, new Binding("LastTime"));

            StackLayout lvFooterLayout = new StackLayout
            {
                HeightRequest = 25,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 3,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Children = {
                    lvUpdateTimeLable,
                    lvUpdateTimeValue
                }
            };
            // The page stacks header, personal row, a one-unit separator, the list and the
            // update-time footer top to bottom. Only the list area expands.
            Content = new StackLayout() {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Children = {
                    mvHeaderLayout,
                    lvUserInfoLayout,
                    new BoxView
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 1,
                        BackgroundColor = ThemeUtils.SeparatorColor()
                    },
                    lvEmptyLayout,
                    lvFooterLayout
                }
            };

            // This subscription is attached last, after the tab group exists, because
            // ViewModelPropertyChanged writes into mvTabGroup.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        /// <summary>
        /// Only taps on the header info label act. The info page receives the competition ID,
        /// participation flag and state, but not the duration type.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == this.mvHeaderMenu) {
                ArgumentInfo lvArgInfo = new ArgumentInfo();
                lvArgInfo.ArgumentType = mvCompetitionID;
                lvArgInfo.ArgumentValue2 = this.mvIsParticipate;
                lvArgInfo.ArgumentValue3 = this.mvCompetitionState;
                await OnPageStart("200003", lvArgInfo, PushMode);
            }
        }

        /// <summary>
        /// Lets the view model move the selected tab. OnCheckedChanged also writes
        /// TabSelectedIndex, so the index travels both ways between tab group and view model.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("TabSelectedIndex"))
            {
                mvTabGroup.SelectedIndex = mvViewModel.TabSelectedIndex;
            }
        }


        /// <summary>
        /// IsEmpty is cleared first so the empty prompt hides before the reload starts.
        /// </summary>
        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            mvViewModel.IsEmpty = false;
            // Requires the event args to be AbsEventArgs<ArgumentInfo> with a boolean
            // ArgumentValue; any other shape throws here.
            bool lbIsLogin = (bool)((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentValue;
            mvViewModel.LoadLaddersCommand.Execute(null);
        }

        /// <summary>
        /// Acts only for LadderViewCell senders whose BindingContext is a LadderItemModel. The
        /// cell's event args carry an ArgumentInfo whose ArgumentType selects the action.
        /// </summary>
        private async void OnTappedLadderCellEvent(object sender, EventArgs e)
        {
            if(sender is LadderViewCell)
            {
                LadderViewCell lvLadderViewCell = sender as LadderViewCell;
                if (lvLadderViewCell.BindingContext is LadderItemModel)
                {
                    // A user who is not logged in is sent to the login page, and CurrentItemModel
                    // is left unchanged.
                    if (!LoginManager.GetInstance().IsLogin())
                    {
                        await OnLoginPageStart();
                        return;
                    }
                    // Stored before any action, so SubscribeCommand and a later
                    // PORTFOLIO_SUBSCRIBE message both act on the tapped row.
                    mvViewModel.CurrentItemModel = lvLadderViewCell.BindingContext as LadderItemModel;
                    ArgumentInfo lvArgInfo = ((AbsEventArgs<ArgumentInfo>)e).Value;
                    string lvArgumentType = lvArgInfo.ArgumentType;
                    // "UserPortfoliosArgument" opens the page identified by "500002" with the
                    // row's UserID and SubID. "SubscribeArgument" runs the subscribe command, and
                    // any other type does nothing further.
                    if ("UserPortfoliosArgument".Equals(lvArgumentType)) {
                        ArgumentInfo lvArgumentInfo = new ArgumentInfo();
                        lvArgumentInfo.ArgumentValue = mvViewModel.CurrentItemModel.UserID;
                        lvArgumentInfo.ArgumentValue2 = mvViewModel.CurrentItemModel.SubID;
                        await OnPageStart("500002", lvArgumentInfo, this.PushMode);
                    }

                    if ("SubscribeArgument".Equals(lvArgumentType))
                    {
                        mvViewModel.SubscribeCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// The message carries a login flag, and only a true value acts. The row's visibility is
        /// then read back from LoginManager rather than from the message, and the list is reloaded
        /// with login-dependent data.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);

            bool lbIsLogin = pMessage.GetMessageObject();
            if (lbIsLogin)
            {
                mvViewModel.RankLayoutIsVisible = LoginManager.GetInstance().IsLogin();
                mvViewModel.LoadLaddersCommand.Execute(null);
            }
        }

        /// <summary>
        /// Index 0 maps to ALL_LADDER, 1 to THIS_MONTH_LADDER and 2 to LAST_MONTH_LADDER. Any other
        /// index leaves the duration unchanged but still reloads.
        /// </summary>
        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            int index = e.Value;
            // Written before the duration so the view model's index matches the tab when its
            // PropertyChanged fires.
            mvViewModel.TabSelectedIndex = index;
            switch (index)
            {
                case 0:
                    {
                        mvViewModel.CurrentDurationType = ReqOrRespArgType.ALL_LADDER;
                    }
                    break;
                case 1:
                    {
                        mvViewModel.CurrentDurationType = ReqOrRespArgType.THIS_MONTH_LADDER;
                    }
                    break;
                case 2:
                    {
                        mvViewModel.CurrentDurationType = ReqOrRespArgType.LAST_MONTH_LADDER;
                    }
                    break;
            }

            // Reloads on every tab change, using the duration just set.
            mvViewModel.LoadLaddersCommand.Execute(null);
        }

        /// <summary>
        /// Runs the base handling first, then reacts to two message types; all others go only to
        /// the base.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);
            switch (pMessageModel.MessageType)
            {
                // Copies the subscription result onto the row last tapped. Nothing changes if no
                // row has been tapped yet.
                case RefreshMessageType.PORTFOLIO_SUBSCRIBE:
                    if (mvViewModel.CurrentItemModel != null)
                        mvViewModel.CurrentItemModel.IsSubscribe = pMessageModel.IsSubscribe;
                    break;
                // Reapplies the theme-dependent header color and tab images, the same values
                // CreateComponents set, so the header follows the new account category. Sizes and
                // fonts are left as they were.
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    {
                        mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();

                        CustomRadioButton lBtn1 = mvTabGroup.Items[0];
                        lBtn1.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalLeft;
                        lBtn1.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedLeft;
                        lBtn1.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorLeft;

                        CustomRadioButton lBtn2 = mvTabGroup.Items[1];
                        lBtn2.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalMiddle;
                        lBtn2.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedMiddle;
                        lBtn2.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorMiddle;

                        CustomRadioButton lBtn3 = mvTabGroup.Items[2];
                        lBtn3.ImageFileNormal = ThemeUtils.HeaderTabImageFileNormalRight;
                        lBtn3.ImageFileSelected = ThemeUtils.HeaderTabImageFileSelectedRight;
                        lBtn3.DrawableSelector = ThemeUtils.HeaderTabDrawableSelectorRight;
                    }
                    break;
            }
        }
    }
}
