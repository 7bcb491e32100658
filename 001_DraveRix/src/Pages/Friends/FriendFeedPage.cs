/*
 * Builds the friends feed screen: a header row with an info button, a title and a post button,
 * above a refreshable list of feed items that loads more as it scrolls and shows a prompt when it
 * is empty or has failed. FriendFeedViewModel owns all the data, and the page reaches it only
 * through bindings and by running its commands. Taps on a feed cell first record the tapped item
 * as the view model's CurrentFeeItemModel, then pick an action from the tap's ArgumentType. That
 * recorded item is also what later UPDATE_POST_INFOS messages change, so counts and flags edited
 * elsewhere show up on the right row.
 */
using System;

using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.ViewModels.Friends;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Models;
using System.Collections.Generic;
using DraveRix.Utils;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels;
using static DraveRix.Controls.ImageButton;
using DraveRix.Enums;
using DraveRix.Enums.String;
using DraveRix.Runtime;
using DraveRix.Interface;

namespace DraveRix.Pages.Friends
{
    public class FriendFeedPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and used as the page's BindingContext, so every binding and
        /// handler below works against this one instance.
        /// </summary>
        private FriendFeedViewModel mvViewModel;

        private StackLayout mvHeaderLayout;
        private ImageButton mvInfoBtn, mvPostBtn;
        private Label mvHeaderTitleView;

        public FriendFeedPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public FriendFeedPage() : base()
        {
            // Turns off AbsPage's HeaderVisible; CreateComponents builds the page's own header row
            // instead.
            HeaderVisible = false;
        }

        public override void CreateComponents()
        {
            mvViewModel = new FriendFeedViewModel();
            // Gives the view model a reference back to this page.
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;

            //AbsPage的IsBusy属性关联页面模型
            SetBinding(IsBusyProperty, new Binding(nameof(IsBusy)));

            // The spam report list is loaded only while the shared RuntimeData cache is empty; the
            // Report menu entry later reads the same cache.
            if (RuntimeData.GetInstance().SpamReports.Count == 0)
            {
                mvViewModel.LoadSpamReportListAction();
            }

            // Registers for login state changes, which arrive through OnNotifiabled.
            AddLoginListener();

            //定义页面头部元素
            mvInfoBtn = new ImageButton()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,

                ImageFile = "comment_information",
                DrawableSelector = "commentinformation_drawable_selector"
            };
            mvHeaderTitleView = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = ThemeUtils.GetLabel("TitleFriendsFeed"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeMedium()
            };

            // Wraps the title so it can fill the space between the two buttons and stay centred
            // there.
            var mvHeaderTitleRightLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,

                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = {
                    mvHeaderTitleView
                }
            };

            mvPostBtn = new ImageButton()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                ImageFile = "comment_posting",
                DrawableSelector = "commentposting_drawable_selector"
            };

            // Both header buttons share one handler, and OnTappedEvent tells them apart by
            // comparing the sender reference.
            mvInfoBtn.OnTapEvent += OnTappedEvent;
            mvPostBtn.OnTapEvent += OnTappedEvent;
            //整个页面的头部包含：信息按钮、标题和发帖按钮
            mvHeaderLayout = new StackLayout
            {
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Padding = new Thickness(10, Device.OnPlatform(3.5, 2, 2)),
                Spacing = 10,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                Children = {
                    mvInfoBtn,
                    mvHeaderTitleRightLayout,
                    mvPostBtn
                }
            };
            //列表底部部分
            var footerTextView = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
            };
            // The footer text is bound to the view model rather than set once, so it can change as
            // loading goes on.
            footerTextView.SetBinding(Label.TextProperty, new Binding(nameof(mvViewModel.FooterText)));
            //列表元素部分

            var _feedListLayout = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            // With RecycleElement the template runs once per created cell and cells are reused for
            // other items, so the tap handler is attached once per cell. Each tap reads the cell's
            // current BindingContext.
            _feedListLayout.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new FriendFeedViewCell(App.AppAreaWidth);
                cell.FeedCellTapEvent += OnTappedFeedCellEvent;
                return cell;
            });
            // Keeps the list's scroll position in step with the view model's ScrollPosition.
            _feedListLayout.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding(nameof(mvViewModel.ScrollPosition)));
            //为ListView的ItemsSource绑定属性
            _feedListLayout.DataListView.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(mvViewModel.OptionItems)));
            _feedListLayout.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding(nameof(mvViewModel.IsRefreshing)));
            // Pull-to-refresh runs the same LoadFeedsCommand used for the first load.
            _feedListLayout.DataListView.SetBinding<FriendFeedViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadFeedsCommand);
            // Reaching the end of the list runs LoadMoreFeeds.
            _feedListLayout.DataListView.SetBinding<FriendFeedViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreFeeds);
            //列表底部是一个Label，定义在当前页面里
            _feedListLayout.DataListView.Footer = footerTextView;

            // These bindings are TwoWay, so the empty prompt layout can push its state back into
            // IsEmpty, IsError and the prompt texts.
            _feedListLayout.SetBinding<FriendFeedViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.TwoWay);
            _feedListLayout.SetBinding<FriendFeedViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.TwoWay);
            _feedListLayout.SetBinding<FriendFeedViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.TwoWay);
            _feedListLayout.SetBinding<FriendFeedViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.TwoWay);
            // Handles the retry or action button shown on the empty or error prompt.
            _feedListLayout.ButtonTapEvent += OnTappedEmptyView;

            Layout rootLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Padding = 0,
                Children = {
                    mvHeaderLayout,
                    _feedListLayout
                }
            };
            //组装进Content里，页面布局真正显示在手机屏幕上
            this.Content = rootLayout;
            // Starts the first feed load only after the bindings are in place, so their results
            // reach the list.
            mvViewModel.LoadFeedsCommand.Execute(null);
        }

        /// <summary>
        /// Handles app-wide refresh messages after the base class has processed them. Message types
        /// not listed here are left to the base class.
        /// </summary>
        protected override void RefreshByMessenger(Object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);

            switch (pMessageModel.MessageType)
            {
                // Reloads the spam report list and the feed, and resets the title. The title text
                // was set only once when the page was built, so it has to be re-read here.
                case RefreshMessageType.CHANGE_LANGUAGE:
                    mvViewModel.LoadSpamReportListAction();
                    mvHeaderTitleView.Text = ThemeUtils.GetLabel("TitleFriendsFeed");
                    mvViewModel.LoadFeedsCommand.Execute(null);
                    break;

                case RefreshMessageType.REFRESH_FRIEND_DATA:
                    mvViewModel.LoadFeedsCommand.Execute(null);
                    break;

                // Applies changes made elsewhere to the item last tapped on this page.
                // MessageValue must be a Dictionary<string, string>, and only keys that are
                // present are copied. For example, {"CommentCount":"5","Like":"true"} sets
                // CommentsCount to "5" and Like to Utility.IsBoolean("true"), and leaves
                // DlikeCounts and Favorite as they were.
                case RefreshMessageType.UPDATE_POST_INFOS:
                    if (mvViewModel.CurrentFeeItemModel != null)
                    {
                        Dictionary<string, string> itemValue = (Dictionary<string, string>)pMessageModel.MessageValue;
                        // This key is the literal "CommentCount", unlike the other keys, which
                        // come from the model's property names.
                        if (itemValue.ContainsKey("CommentCount"))
                        {
                            mvViewModel.CurrentFeeItemModel.CommentsCount = itemValue["CommentCount"];
                        }
                        if (itemValue.ContainsKey(nameof(FriendFeedItemModel.DlikeCounts)))
                        {
                            mvViewModel.CurrentFeeItemModel.DlikeCounts = itemValue[nameof(FriendFeedItemModel.DlikeCounts)];
                        }
                        if (itemValue.ContainsKey(nameof(FriendFeedItemModel.Like)))
                        {
                            mvViewModel.CurrentFeeItemModel.Like = Utility.IsBoolean(itemValue[nameof(FriendFeedItemModel.Like)]);
                        }
                        if (itemValue.ContainsKey(nameof(FriendFeedItemModel.Favorite)))
                        {
                            mvViewModel.CurrentFeeItemModel.Favorite = Utility.IsBoolean(itemValue[nameof(FriendFeedItemModel.Favorite)]);
                        }
                    }
                    break;

                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // The header colour was assigned once at build time, so it is read again when
                    // the account category changes.
                    mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;

            }
        }
        ///// <summary>
        ///// 空提示部分的按钮的监听
        ///// </summary>
        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // Hides the prompt before reloading; through the TwoWay binding, the empty layout
            // hides as well.
            mvViewModel.IsEmpty = false;
            bool selectedValue = (bool)(e as AbsEventArgs<ArgumentInfo>).Value.ArgumentValue;
            //加载数据
            mvViewModel.LoadFeedsCommand.Execute(null);

        }

        /// <summary>
        /// 账号登录状态改变时，重新加载数据
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            // Acts only when the message object is true. A page that has not loaded yet gets a
            // full load; otherwise LoadMoreFeeds is run.
            if (pMessage.GetMessageObject())
            {
                if (mvViewModel.IsFirstLoadData)
                {
                    mvViewModel.LoadFeedsCommand.Execute(null);
                }
                else
                {
                    mvViewModel.LoadMoreFeeds.Execute(null);
                }
            }
        }

        /// <summary>
        /// Feed点击事件
        /// </summary>
        /// <param name="sender">FriendFeedViewCell</param>
        /// <param name="e">EventArgs</param>
        private async void OnTappedFeedCellEvent(Object sender, EventArgs e)
        {
            // The sender must be a FriendFeedViewCell bound to a FriendFeedItemModel; any other
            // tap is ignored.
            if (sender is FriendFeedViewCell)
            {
                FriendFeedViewCell Cell = sender as FriendFeedViewCell;
                object cellView = Cell.BindingContext;
                if (cellView is FriendFeedItemModel)
                {
                    // Recorded before dispatching because FavoriteCommand, ReportCommand,
                    // DLikeCommand and later UPDATE_POST_INFOS messages all act on
                    // CurrentFeeItemModel.
                    mvViewModel.CurrentFeeItemModel = cellView as FriendFeedItemModel;
                    ArgumentInfo argumentInfo = (e as AbsEventArgs<ArgumentInfo>).Value;
                    // The cell's event argument names the part of the cell that was tapped.
                    // Because these strings are all different, at most one of the branches below
                    // runs.
                    string type = argumentInfo.ArgumentType;
                    if ("UserPortfoliosArgument".Equals(type))
                    {
                        ArgumentInfo lvArgumentInfo = new ArgumentInfo()
                        {
                            ArgumentValue = mvViewModel.CurrentFeeItemModel.CustomerId,
                        };
                        // Opens the page registered as "500002" and passes the feed author's
                        // CustomerId.
                        await OnPageStart("500002", lvArgumentInfo, PushMode);
                    }
                    else if ("FavoriteReportArgument".Equals(type))
                    {
                        // The menu is offered only when at least one entry is allowed, so
                        // GetDisplayEnum never returns an empty array here.
                        if (mvViewModel.CurrentFeeItemModel.FavoriteEnable || mvViewModel.CurrentFeeItemModel.ReportEnabel)
                        {
                            Enum[] menus = GetDisplayEnum(mvViewModel.CurrentFeeItemModel);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A null result means the sheet was cancelled, and nothing
                                // happens.
                                Enum action = await DisplayToolSheet(null, ThemeUtils.GetLabel("LabelCancel"), null, menus);
                                if (action != null)
                                {
                                    EndUserStatus Status = (EndUserStatus)action;
                                    // Both favourite entries run the same FavoriteCommand.
                                    if (Status.Equals(EndUserStatus.Favorite) || Status.Equals(EndUserStatus.Favorited))
                                    {
                                        mvViewModel.FavoriteCommand.Execute(null);

                                    }
                                    else if (Status.Equals(EndUserStatus.Report))
                                    {
                                        List<PickerItem> lvReportsList = RuntimeData.GetInstance().SpamReports;
                                        // If the cached report reasons are missing or empty,
                                        // choosing Report does nothing.
                                        if (lvReportsList != null && lvReportsList.Count > 0)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                PickerItem lvPickerItem = await DisplayToolSheet(null, ThemeUtils.GetLabel("LabelCancel"), null, lvReportsList.ToArray());
                                                if(lvPickerItem != null)
                                                {
                                                    // The chosen reason's Value is stored on the view
                                                    // model before ReportCommand runs, which uses it.
                                                    mvViewModel.ReportSpamValue = lvPickerItem.Value;
                                                    mvViewModel.ReportCommand.Execute(null);                                                
                                                }
                                            });
                                        }
                                    }
                                }
                            });
                        }
                    }
                    else if ("CommentsArgument".Equals(type))
                    {
                        if (mvViewModel.CurrentFeeItemModel.CommentEnable)
                        {

                            // Copies the tapped item into a PostDetailItemModel so the detail page
                            // gets the post text, counts, flags and attachments. The creation time
                            // is formatted as "yyyy-MM-dd HH:mm".
                            PostDetailItemModel lvPostDetailItemModel = new PostDetailItemModel();
                            lvPostDetailItemModel.InfoType = PostDetailItemModel.PostDetailType.PostsType;
                            lvPostDetailItemModel.CommentId = mvViewModel.CurrentFeeItemModel.CommentId;
                            lvPostDetailItemModel.IconAvatar = mvViewModel.CurrentFeeItemModel.IconAvatar;
                            lvPostDetailItemModel.NickName = mvViewModel.CurrentFeeItemModel.NickName;
                            lvPostDetailItemModel.CommentTime = Utility.LongTimeFormat(mvViewModel.CurrentFeeItemModel.CreateTimeLong, "yyyy-MM-dd HH:mm");
                            lvPostDetailItemModel.CommentCount = mvViewModel.CurrentFeeItemModel.CommentsCount;
                            lvPostDetailItemModel.LikeCount = mvViewModel.CurrentFeeItemModel.DlikeCounts;
                            lvPostDetailItemModel.Like = mvViewModel.CurrentFeeItemModel.Like;
                            lvPostDetailItemModel.FeedsType = mvViewModel.CurrentFeeItemModel.FeedsType;
                            lvPostDetailItemModel.PostsOrCommentText = mvViewModel.CurrentFeeItemModel.CommentSummaryOrMsg;
                            lvPostDetailItemModel.PostPicAttaches = mvViewModel.CurrentFeeItemModel.PicAttaches;
                            lvPostDetailItemModel.Favorite = mvViewModel.CurrentFeeItemModel.Favorite;
                            ArgumentInfo lvArgumentInfo = new ArgumentInfo()
                            {
                                ArgumentValue = lvPostDetailItemModel
                            };
                            await OnPageStart("400006", lvArgumentInfo, PushMode);
                        }
                    }

                    if ("LikeArgument".Equals(type))
                    {
                        // The like action runs straight away, with no menu.
                        mvViewModel.DLikeCommand.Execute(null);
                    }
                    if ("ImageToZoomArgument".Equals(type))
                    {
                        // Pushes the zoom page with PicAttaches as its argument, always using
                        // PushAsync instead of the page's PushMode.
                        await OnPageStart("400008", new ArgumentInfo(mvViewModel.CurrentFeeItemModel.PicAttaches), PagePushMode.PushAsync);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the item's action menu from its flags. For example, FavoriteEnable true, Favorite
        /// false and ReportEnabel true gives [Favorite, Report]; with both flags false the array is
        /// empty.
        /// </summary>
        private Enum[] GetDisplayEnum(FriendFeedItemModel pFriendFeedsModel)
        {
            List<Enum> lvMenus = new List<Enum>();
            if (pFriendFeedsModel.FavoriteEnable)
            {
                // The entry offers the opposite of the post's favourite state.
                lvMenus.Add(pFriendFeedsModel.Favorite ? EndUserStatus.Favorited : EndUserStatus.Favorite);
            }
            if (pFriendFeedsModel.ReportEnabel)
            {
                lvMenus.Add(EndUserStatus.Report);
            }
            return lvMenus.ToArray();
        }

        /// <summary>
        /// Opens the page for whichever header button was tapped; taps from any other sender are
        /// ignored.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvInfoBtn)
            {
                await OnPageStart("400004", new ArgumentInfo(), PushMode);
            }
            else if (sender == mvPostBtn)
            {
                await OnPageStart("400005", new ArgumentInfo(), PushMode);
            }
        }
    }
}
