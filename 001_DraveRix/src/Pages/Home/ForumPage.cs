/*
 * Shows a forum thread as an endlessly scrolling list with a comment box fixed below it, driven by
 * a ForumPageViewModel. CreateComponents creates the view model, binds the list's items, refresh
 * state, scroll position and commands to it, and starts the first load. The page acts as its own
 * template selector, choosing a cell type for each item. Typing is capped at EntryMaxLenght
 * characters. Pressing done copies the text into the view model and runs its comment command. Text
 * changes made by the view model reach the entry through a PropertyChanged handler rather than a
 * binding. A true notification reloads the list.
 */
using System;
using System.ComponentModel;
using DraveRix.ViewModels.Home;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Common;
using DraveRix.Interface;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.ViewModels;

namespace DraveRix.Pages.Home
{
    public class ForumPage : AbsPage, IDataTemplateSelector
    {
        /// <summary>
        /// Character cap applied by OnTextChanged.
        /// </summary>
        readonly int EntryMaxLenght = 250;

        ForumPageViewModel mvViewModel;
        XFEntry mvWriteCommentEntry;

        public ForumPage()
        { 

        }

        public ForumPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            // Only this constructor calls AddLoginListener; the parameterless one does not.
            AddLoginListener();
        }

        public override void CreateComponents()
        {
            HeaderTitle = ThemeUtils.GetLabel("TitleForum");

            mvViewModel = new ForumPageViewModel();
            // The view model keeps a reference back to the page.
            mvViewModel.CurrentPage = this;
            // The entry's Text is not bound, so this subscription is the only path for
            // CommentEntryText changes to reach the entry.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;

            this.BindingContext = mvViewModel;
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            var titleFooter = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleFooter.SetBinding(Label.TextProperty, new Binding("FooterText"));

            // TemplateSelector = this routes every row through SelectTemplate below.
            ListView mvOptionListView = new InfiniteListView()
            {                
                SeparatorColor = ThemeUtils.SeparatorColor(),
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TemplateSelector = this,
                BackgroundColor = ThemeUtils.ContentViewColor(),
            };

            mvOptionListView.SetBinding(InfiniteListView.ScrollPositionProperty, new Binding("ScrollPosition"));
            mvOptionListView.SetBinding(ListView.ItemsSourceProperty, new Binding("OptionItems"));
            mvOptionListView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            // Pull-to-refresh reloads the forum from the start.
            mvOptionListView.SetBinding<ForumPageViewModel>(ListView.RefreshCommandProperty, vm => vm.LoadForumCommand);
            // Reaching the end of the list runs the view model's load-more command.
            mvOptionListView.SetBinding<ForumPageViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMoreCommentsCommand);

            mvOptionListView.Footer = titleFooter;

            // Height of the bottom bar. The entry gets 49 - 18 = 31, which leaves room for its
            // 9-unit top and bottom margins (9 + 31 + 9 = 49).
            double mvTotalViewHeight = 49;

            mvWriteCommentEntry = new XFEntry()
            {
                ImageFile = "input_box_bg",
                Keyboard = Keyboard.Default,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Margin = new Thickness(10, 9),
                Padding = new Thickness(10, 5),
                BackgroundColor = Color.White,
                HeightRequest = mvTotalViewHeight - 18,
                WidthRequest = PageContentWidth,
                FontSize = ThemeUtils.FontSizeSSmall(),
                Placeholder = ThemeUtils.GetLabel("EntryPostingCommentPlaceholder"),               
            };
            mvWriteCommentEntry.TextChanged += OnTextChanged;           
            mvWriteCommentEntry.Completed += OnDoneButtonTapped;

            var fixedBottomLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                HeightRequest = mvTotalViewHeight,
                Spacing = 0,
                Padding = 0,
                Children ={ mvWriteCommentEntry }
            };

            var fixedLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    mvOptionListView,
                    new BoxView() { BackgroundColor = ThemeUtils.SeparatorColor(), HeightRequest = 1, WidthRequest = App.AppAreaWidth},
                    fixedBottomLayout
                }
            };

            this.AddContentView(fixedLayout);

            // The first load starts as soon as the layout exists, so no user refresh is needed.
            mvViewModel.LoadForumCommand.Execute(null);

        }

        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CommentEntryText"))
            {
                // Assigning Text raises TextChanged, so text pushed from the view model is also
                // cut to the cap.
                this.mvWriteCommentEntry.Text = mvViewModel.CommentEntryText;
            }
        }

        void OnDoneButtonTapped(object sender, EventArgs e)
        {

            // Empty or whitespace-only input is ignored; nothing is posted.
            if (!string.IsNullOrWhiteSpace(mvWriteCommentEntry.Text))
            {
                // Once a comment has been posted, the placeholder is cleared for the rest of the
                // page's life.
                mvWriteCommentEntry.Placeholder = string.Empty;
                // The text is copied first so the command finds it on the view model when it runs.
                mvViewModel.CommentEntryText = mvWriteCommentEntry.Text;
                mvViewModel.CommentForForumCommand.Execute(null);
            }
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == this.mvWriteCommentEntry)
            {
                // For example, pasting 300 characters keeps the first 250. The assignment raises
                // TextChanged again, and this time the length is 250, so the handler stops there.
                if (mvWriteCommentEntry.Text.Length > EntryMaxLenght)
                {
                    string txt = mvWriteCommentEntry.Text.Substring(0, EntryMaxLenght);
                    mvWriteCommentEntry.Text = txt;
                }
            }
        }


        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);

            // Only a true message triggers a reload. If CurrentPageIndex is 1, the comment text is
            // cleared and the forum is loaded from the start; otherwise the load-more command runs
            // instead.
            if (pMessage.GetMessageObject())
            {
                if (mvViewModel.CurrentPageIndex == 1)
                {
                    mvViewModel.CommentEntryText = string.Empty;
                    mvViewModel.LoadForumCommand.Execute(null);
                }
                else
                {
                    mvViewModel.LoadMoreCommentsCommand.Execute(null);
                }

            }
        }


        public DataTemplate SelectTemplate(object pView, object pContextItem)
        {
            // Items of any other type, or with any other InfoType, get null.
            if (pContextItem is PostDetailItemModel)
            {
                var lvOptionItem = pContextItem as PostDetailItemModel;

                if (lvOptionItem.InfoType == PostDetailItemModel.PostDetailType.PostsType)
                {
                    // Each call builds a new template whose cell takes the app area width and uses
                    // the item as its binding context.
                    return new DataTemplate(() => {
                        return new PostDetailViewCell(App.AppAreaWidth) { BindingContext = lvOptionItem };
                    });
                }
                else if (lvOptionItem.InfoType == PostDetailItemModel.PostDetailType.CommentType)
                {
                    return new DataTemplate(() => {
                        return new CommentDetailViewCell(App.AppAreaWidth) { BindingContext = lvOptionItem };
                    });
                }
            }
           

            return null;

        }
    }
}
