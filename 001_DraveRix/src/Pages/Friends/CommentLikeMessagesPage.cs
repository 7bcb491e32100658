/*
 * Builds a three-tab message screen in which a horizontal radio group switches among comment, like
 * and bulletin lists. Each list sits in an EmptyPromptLayout whose items, refresh state,
 * visibility and empty or error prompt are bound to one CommentLikeMessagesViewModel. The page and
 * the view model share the selected tab index: tab taps write it to the view model, and changes to
 * TabSelectedIndex on the view model are copied back to the radio group. LoadMessageDataAction
 * runs the load command for the current tab; it is called after the layout is built, on a tab
 * change and when an empty or error prompt's button is tapped. A notification carrying true
 * reloads the current tab, choosing a first-page load or a load-more from that tab's page index.
 */
using System;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Friends;
using DraveRix.Controls.RadioButton;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Friends
{
    public class CommentLikeMessagesPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and used as the page's BindingContext, so every binding path
        /// below resolves against it.
        /// </summary>
        private CommentLikeMessagesViewModel mvViewModel;
        /// <summary>
        /// Kept as a field so ViewModelPropertyChanged can push the view model's tab index back
        /// into the selector.
        /// </summary>
        private CustomRadioGroup mvTabRadioGroup;

        /// <summary>
        /// Unlike the argument constructor, this one does not call AddLoginListener.
        /// </summary>
        public CommentLikeMessagesPage()
        {
        }

        public CommentLikeMessagesPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // AddLoginListener is called only from this constructor.
            AddLoginListener();
        }

        public override void CreateComponents()
        {
            // CurrentPage gives the view model a reference back to this page.
            mvViewModel = new CommentLikeMessagesViewModel
            {
                CurrentPage = this
            };
            // Subscribed here so that later TabSelectedIndex changes on the view model reach the
            // radio group.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            BindingContext = mvViewModel;
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // Each of the three tabs takes a third of the page width; for example, a content width
            // of 360 gives buttons 120 wide.
            double lRadioButtonWidth = PageContentWidth / 3d;
            mvTabRadioGroup = new CustomRadioGroup()
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 42,
                TextColor = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_font_color"),
                TextColorSelector = ThemeUtils.GetColorByRscId("theme_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new string[] { "TableComment", "TableDlike", "TableBulletin" }
            };
            // The loop depends on Items having already been filled from ItemsSource in the
            // initializer above; each button is 37 high inside the 42-high group.
            foreach (CustomRadioButton item in mvTabRadioGroup.Items)
            {
                item.WidthRequest = lRadioButtonWidth;
                item.HeightRequest = 37;
                item.FontSize = ThemeUtils.FontSizeSMedium();
                item.ImageFileNormal = "home_tabcontroller";
                item.ImageFileSelected = "home_tabcontroller_s";
                item.DrawableSelector = "home_tabcontroller_selector";
            }
            // The initial index is set before CheckedChanged is subscribed, so setting it does not
            // trigger a load; the first load happens at the end of CreateComponents.
            mvTabRadioGroup.SelectedIndex = mvViewModel.TabSelectedIndex;
            mvTabRadioGroup.CheckedChanged += OnTabCheckedChanged;

            Label lCommentsFooterLabel = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lCommentsFooterLabel.SetBinding(Label.TextProperty, new Binding("CommentsFooterText"));
            // With RecycleElement, cells are reused across rows, so each cell must take its
            // content from its BindingContext; comments and likes use the same cell type.
            EmptyPromptLayout lCommentsListWrapper = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement)
            {
                DataListView =
                {
                    ItemTemplate = new DataTemplate(() => new CommentLikeMessagesViewCell()),
                    SeparatorColor = ThemeUtils.SeparatorColor(),
                    Footer = lCommentsFooterLabel
                },
            };
            // Each list has its own scroll-position binding, so switching tabs does not mix the
            // lists' positions.
            lCommentsListWrapper.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("CommentsScrollPosition"));
            lCommentsListWrapper.DataListView.SetBinding(InfiniteListView.ItemsSourceProperty, new Binding("CommentOptionItems"));
            lCommentsListWrapper.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsCommentsRefreshing"));
            // A pull-to-refresh runs LoadCommentsCommand, while reaching the end of the list runs
            // LoadMoreComments through the load-more binding.
            lCommentsListWrapper.DataListView.SetBinding<CommentLikeMessagesViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadCommentsCommand);
            lCommentsListWrapper.DataListView.SetBinding<CommentLikeMessagesViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreComments);
            // All three wrappers sit in one vertical stack; whether a wrapper is shown depends
            // only on the view model's visibility flags.
            lCommentsListWrapper.SetBinding(VisualElement.IsVisibleProperty, "CommentsIsVisible");
            // The comment and like lists share the IsEmpty and IsError flags, while bulletins use
            // their own; all three share the same notice and button texts.
            lCommentsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.OneWay);
            lCommentsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.OneWay);
            lCommentsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.OneWay);
            lCommentsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.OneWay);
            // The prompt button reloads whichever tab is selected, not this list in particular,
            // because LoadMessageDataAction reads TabSelectedIndex.
            lCommentsListWrapper.ButtonTapEvent += OnTappedEmptyView;

            Label lLikesFooterLabel = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lLikesFooterLabel.SetBinding(Label.TextProperty, new Binding("LikesFooterText"));
            // Same structure as the comment list, bound to the like properties and commands.
            EmptyPromptLayout lLikesListWrapper = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement)
            {
                DataListView =
                {
                    ItemTemplate = new DataTemplate(() => new CommentLikeMessagesViewCell()),
                    SeparatorColor = ThemeUtils.SeparatorColor(),
                    Footer = lLikesFooterLabel
                },
            };
            lLikesListWrapper.DataListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("LikesScrollPosition"));
            lLikesListWrapper.DataListView.SetBinding(InfiniteListView.ItemsSourceProperty, new Binding("LikeOptionItems"));
            lLikesListWrapper.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsLikesRefreshing"));
            lLikesListWrapper.DataListView.SetBinding<CommentLikeMessagesViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadLikesCommand);
            lLikesListWrapper.DataListView.SetBinding<CommentLikeMessagesViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreLikes);
            lLikesListWrapper.SetBinding(VisualElement.IsVisibleProperty, "LikesIsVisible");
            lLikesListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.IsEmpty, BindingMode.OneWay);
            lLikesListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.IsError, BindingMode.OneWay);
            lLikesListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.OneWay);
            lLikesListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.OneWay);
            lLikesListWrapper.ButtonTapEvent += OnTappedEmptyView;

            Label lBulletinsFooterLabel = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lBulletinsFooterLabel.SetBinding(Label.TextProperty, new Binding("BulletinFooterText"));
            EmptyPromptLayout lBulletinsListWrapper = new EmptyPromptLayout(ListViewCachingStrategy.RecycleElement)
            {
                DataListView =
                {
                    ItemTemplate = new DataTemplate(() =>
                    {
                        // The tap handler is attached once per created cell, and that cell keeps
                        // it as it is recycled; rows use the ListRowHeightM height.
                        BulletinViewCell lBulletinViewCell = new BulletinViewCell(ThemeUtils.ListRowHeightM());
                        lBulletinViewCell.ItemCellTapEvent += OnBulletinItemCellTapEvent;
                        return lBulletinViewCell;
                    }),
                    SeparatorColor = ThemeUtils.SeparatorColor(),
                    Footer = lBulletinsFooterLabel
                },
            };
            // The bulletin list has no scroll-position or load-more binding, so it is only ever
            // refreshed as a whole.
            lBulletinsListWrapper.DataListView.SetBinding(InfiniteListView.ItemsSourceProperty, new Binding("BulletinOptionItems"));
            lBulletinsListWrapper.DataListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsBulletinRefreshing"));
            lBulletinsListWrapper.DataListView.SetBinding<CommentLikeMessagesViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadBulletinsCommand);
            lBulletinsListWrapper.SetBinding(VisualElement.IsVisibleProperty, "BulletinsIsVisible");
            lBulletinsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsVisibleEmptyProperty, vm => vm.BulletinsIsEmpty, BindingMode.OneWay);
            lBulletinsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.IsErrorViewProperty, vm => vm.BulletinsIsError, BindingMode.OneWay);
            lBulletinsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.NoticeTextProperty, vm => vm.EmptyNoticeText, BindingMode.OneWay);
            lBulletinsListWrapper.SetBinding<CommentLikeMessagesViewModel>(EmptyPromptLayout.ButtonTextProperty, vm => vm.EmptyButtonText, BindingMode.OneWay);
            lBulletinsListWrapper.ButtonTapEvent += OnTappedEmptyView;

            // The stack holds, from top to bottom, the tab group, a 1-pixel divider in the page
            // background color and the three list wrappers.
            var contentView = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    mvTabRadioGroup,
                    new BoxView {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")
                    },
                    lCommentsListWrapper,
                    lLikesListWrapper,
                    lBulletinsListWrapper,
                }
            };
            // The content is attached before the first load, so the load commands act on lists
            // that are already laid out.
            AddContentView(contentView);
            LoadMessageDataAction();
        }

        /// <summary>
        /// Only TabSelectedIndex is mirrored. Setting SelectedIndex may raise CheckedChanged, but
        /// OnTabCheckedChanged then sees equal indices and does not reload.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("TabSelectedIndex"))
            {
                mvTabRadioGroup.SelectedIndex = mvViewModel.TabSelectedIndex;
            }
        }

        /// <summary>
        /// This is an async void event handler. It opens page "400009" with an ArgumentInfo
        /// wrapping the tapped cell's bound bulletin model.
        /// </summary>
        private async void OnBulletinItemCellTapEvent(object sender, EventArgs e)
        {
            if (sender is BulletinViewCell)
            {
                BulletinItemModel lModel = (sender as BulletinViewCell).BindingContext as BulletinItemModel;
                await OnPageStart("400009", new ArgumentInfo(lModel), PushMode);
            }
        }

        /// <summary>
        /// Shared by all three prompt buttons, so a retry tapped from an empty or error view
        /// reloads the current tab.
        /// </summary>
        private void OnTappedEmptyView(object sender, EventArgs e)
        {
            LoadMessageDataAction();
        }

        /// <summary>
        /// The guard skips re-taps of the current tab and the echo that comes back after
        /// ViewModelPropertyChanged syncs the selector.
        /// </summary>
        private void OnTabCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            int lTabIndex = e.Value;
            if (mvViewModel.TabSelectedIndex != lTabIndex)
            {
                // The index is written before loading so that LoadMessageDataAction picks the
                // newly selected tab.
                mvViewModel.TabSelectedIndex = lTabIndex;
                LoadMessageDataAction();
            }
        }

        /// <summary>
        /// Maps the tab index to that tab's first-page load command; indices other than 0 to 2 load
        /// nothing.
        /// </summary>
        private void LoadMessageDataAction()
        {
            switch (mvViewModel.TabSelectedIndex)
            {
                case 0:
                    mvViewModel.LoadCommentsCommand.Execute(null);
                    break;
                case 1:
                    mvViewModel.LoadLikesCommand.Execute(null);
                    break;
                case 2:
                    mvViewModel.LoadBulletinsCommand.Execute(null);
                    break;
            }
        }

        /// <summary>
        /// When the message is false, only the base handling runs.
        /// </summary>
        public override void OnNotifiabled(Interface.INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject() == true)
            {
                switch (mvViewModel.TabSelectedIndex)
                {
                    case 0:
                        // A page index of 1 means only the first page is involved, so the list is
                        // loaded from the start. Any other value, for example 3, runs
                        // LoadMoreComments instead.
                        if (mvViewModel.CommentsCurrentPageIndex == 1)
                        {
                            mvViewModel.LoadCommentsCommand.Execute(null);
                        }
                        else
                        {
                            mvViewModel.LoadMoreComments.Execute(null);
                        }
                        break;
                    case 1:
                        // Same choice as for comments: page index 1 reloads the first page,
                        // otherwise LoadMoreLikes runs.
                        if (mvViewModel.LikesCurrentPageIndex == 1)
                        {
                            mvViewModel.LoadLikesCommand.Execute(null);
                        }
                        else
                        {
                            mvViewModel.LoadMoreLikes.Execute(null);
                        }
                        break;
                    case 2:
                        // Bulletins have no paging here, so they are always fully reloaded.
                        mvViewModel.LoadBulletinsCommand.Execute(null);
                        break;
                }
            }
        }
    }
}
