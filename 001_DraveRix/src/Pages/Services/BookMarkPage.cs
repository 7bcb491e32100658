/*
 * Lists the user's bookmarks from a BookMarkViewModel and handles per-item actions: changing the
 * favorite, liking, and opening comments. CreateComponents binds the page and an
 * EmptyPromptLayout's list to the view model. Pull-to-refresh and the prompt's button then run
 * LoadBookMarkCommand, which also runs once at the end of setup and again after a notification
 * carrying true while the page is showing. A cell tap first records that row's item as
 * CurBookMarkItemModel, and both the view-model commands and later comment-count messages act on
 * it. If a comment count changed, leaving the page sends a REFRESH_FRIEND_DATA message and clears
 * the flag.
 */
using System;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Services;
using Xamarin.Forms;
using DraveRix.Enums.String;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Services
{
    public class BookMarkPage : AbsPage
    {
        /// <summary>
        /// This is created in CreateComponents, and the handlers, RefreshByMessenger and
        /// OnDisappearing all dereference it, so they rely on CreateComponents having run.
        /// </summary>
        private BookMarkViewModel mvViewModel;

        public BookMarkPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // Only this constructor calls AddLoginListener; the parameterless one does not.
            AddLoginListener();
        }

        public BookMarkPage()
        {
        }

        public override void CreateComponents()
        {
            mvViewModel = new BookMarkViewModel();
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // The page's IsBusy follows the view model's, and the list's refresh indicator is
            // bound to the same value below.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));

            var footer = new Label
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            footer.SetBinding(Label.TextProperty, "FooterText");

            // RecycleElement reuses cells for different rows, so a handler must read the item from
            // the cell's BindingContext at tap time, as OnTappedBookMarkCellEvent does.
            var mvEmptyView = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement);
            mvEmptyView.DataListView.ItemTemplate = new DataTemplate(() =>
            {
                var cell = new BookMarkViewCell(App.AppAreaWidth);
                cell.BookMarkCellTapEvent += OnTappedBookMarkCellEvent;
                return cell;
            });
            // OptionItems supplies the rows. Pulling down runs LoadBookMarkCommand, and IsBusy
            // drives the spinner one way only.
            mvEmptyView.DataListView.SetBinding(ListView.ItemsSourceProperty, "OptionItems");
            mvEmptyView.DataListView.SetBinding<BookMarkViewModel>(ListView.IsRefreshingProperty, vm => vm.IsBusy, BindingMode.OneWay);
            mvEmptyView.DataListView.SetBinding<BookMarkViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadBookMarkCommand);
            mvEmptyView.DataListView.Footer = footer;
            // The prompt's visibility, error mode, notice and button text all follow the view
            // model one way, so the view model decides between the list, the empty prompt and the
            // error prompt.
            mvEmptyView.SetBinding<BookMarkViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.OneWay);
            mvEmptyView.SetBinding<BookMarkViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.OneWay);
            mvEmptyView.SetBinding<BookMarkViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.OneWay);
            mvEmptyView.SetBinding<BookMarkViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.OneWay);
            mvEmptyView.ButtonTapEvent += OnTappedEmptyView;
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 5, 0, 0),
                Children = { mvEmptyView }
            };
            AddContentView(layout);
            // The first load starts right after the view is built.
            mvViewModel.LoadBookMarkCommand.Execute(null);
        }

        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            // Setting IsEmpty to false hides the prompt before the reload runs.
            mvViewModel.IsEmpty = false;
            // The event args must be AbsEventArgs<ArgumentInfo> whose ArgumentValue is a bool;
            // either cast throws otherwise.
            ArgumentInfo args = ((AbsEventArgs<ArgumentInfo>)e).Value;
            bool view1IsActive = (bool)args.ArgumentValue;
            mvViewModel.LoadBookMarkCommand.Execute(null);
        }

        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            // The reload runs only when the message is true and the page is appearing, so a
            // notification that arrives while the page is hidden does nothing here.
            if (pMessage.GetMessageObject() && IsAppearing)
            {
                mvViewModel.LoadBookMarkCommand.Execute(null);
            }
        }

        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);
            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.UPDATE_COMMENTS_COUNT:
                    if (mvViewModel.CurBookMarkItemModel != null)
                    {
                        // The new count arrives as a string and goes into the last tapped item.
                        // The message is ignored if no cell has been tapped yet.
                        string commentsCount = (string)pMessageModel.MessageValue;
                        mvViewModel.CurBookMarkItemModel.CommentsCount = commentsCount;
                        // This flag makes OnDisappearing tell other pages to refresh.
                        mvViewModel.IsNeedRefreshFeeds = true;
                    }
                    break;
                default:
                    break;
            }
        }

        private async void OnTappedBookMarkCellEvent(object sender, EventArgs e)
        {
            if (sender is BookMarkViewCell)
            {
                BookMarkViewCell cell = (BookMarkViewCell)sender;
                string eventType = ((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentType;
                // The item is recorded before any branch so that the commands below act on this
                // row.
                mvViewModel.CurBookMarkItemModel = (BookMarkItemModel)cell.BindingContext;
                //更换删除书签
                if ("ChangeFavoriteArgument".Equals(eventType))
                {
                    Enum[] lvMenus = { EndUserStatus.Favorited };
                    // The sheet offers the single option Favorited. A non-null result runs
                    // FavoriteCommand. The lambda is queued, so the handler returns before the
                    // user chooses.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Enum result = await DisplayToolSheet(null, ThemeUtils.GetLabel("LabelCancel"), null,
                            lvMenus);
                        if (result != null)
                        {
                            mvViewModel.FavoriteCommand.Execute(null);
                        }
                    });

                }
                //点赞或取消赞
                if ("LikeArgument".Equals(eventType))
                {
                    mvViewModel.DLikeCommand.Execute(null);
                }
                //发送评论
                if ("WriteCommentsArgument".Equals(eventType) && mvViewModel.CurBookMarkItemModel.CommentEnable)
                {
                    ArgumentInfo argumentInfo = new ArgumentInfo
                    {
                        ArgumentValue = mvViewModel.CurBookMarkItemModel.CommentId,
                        ArgumentValue2 = mvViewModel.CurBookMarkItemModel.BookMarkType,
                        ArgumentValue3 = mvViewModel.CurBookMarkItemModel.CommentsCount
                    };
                    // PushMode is the inherited push mode, so the comment page opens the same way
                    // this page does.
                    await OnPageStart("400007", argumentInfo, PushMode);
                }
            };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is cleared after sending, so one change produces one refresh message,
            // however many times the page later disappears.
            if (mvViewModel.IsNeedRefreshFeeds)
            {
                BaseMessageModel messageModel = new BaseMessageModel(RefreshMessageType.REFRESH_FRIEND_DATA);
                Messenger.Send<BaseMessageModel>(messageModel);
                mvViewModel.IsNeedRefreshFeeds = false;
            }
        }
    }
}
