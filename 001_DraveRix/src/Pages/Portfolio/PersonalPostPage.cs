/*
 * Lists the posts of one user under a header with that user's avatar and nickname, backed by a
 * PersonalPostViewModel. CreateComponents picks the user ID, wires the view model's
 * PropertyChanged to the header title, builds the layout and loads profile and posts once. Each
 * post cell raises a tap event carrying an argument type. A like tap runs DLikeCommand; a comments
 * tap builds a PostDetailItemModel and opens a detail page. The tapped post is kept in
 * CurrentPostsItemModel. When an UPDATE_POST_INFOS message arrives, RefreshByMessenger copies the
 * new comment count, like count and like flag into that post, so it stays in step with changes
 * made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FFImageLoading.Work;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums.String;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Utils;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Portfolio;
using Xamarin.Forms;
using DraveRix.Theme;

namespace DraveRix.Pages.Portfolio
{
    public class PersonalPostPage : AbsPage
    {
        private PersonalPostViewModel mvViewModel;

        public PersonalPostPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        public PersonalPostPage()
        {
            
        }

        public override void CreateComponents()
        {
            string userID;
            // Same user selection as the profile page: the argument's string value if present,
            // otherwise the logged-in user. A non-string value throws on the cast.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue!=null)
            {
                userID = (string)mvArgumentInfo.ArgumentValue;    
            }
            else
            {
                userID = LoginManager.GetInstance().UserID;
            }
            mvViewModel = new PersonalPostViewModel(userID);
            mvViewModel.CurrentPage = this;
            // Subscribed before LoadPageData runs, so the nickname delivered by
            // LoadUserInfoCommand already updates the header title.
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            BindingContext = mvViewModel;

            SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // the indicator is black on iOS and default-coloured elsewhere.
            var activityIndicator = new ActivityIndicator()
            {
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                WidthRequest = 60,
                HeightRequest = 60,
                IsRunning = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            // The indicator's container starts hidden; its visibility is bound to
            // LoadingActVisible, which LoadPageData sets to true.
            var stackLayout1 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    activityIndicator,
                   
                }
            };
            stackLayout1.SetBinding(IsVisibleProperty, new Binding("LoadingActVisible"));

            var size4Cir = ThemeUtils.MenuIconSizeM;
            var portImage = new XFCachedImage()
            {
                Margin = new Thickness(0, 26, 0, 8),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = size4Cir,
                HeightRequest = size4Cir,
                Aspect = Aspect.AspectFill,
                Transformations = new List<ITransformation>
                {
                    new FFImageLoading.Transformations.CircleTransformation()
                }
            };
            portImage.SetBinding(XFCachedImage.ImageSourceUrlProperty, "UserIconAvatar");

            var nickNameLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0,0,0,26)
            };
            nickNameLabel.SetBinding(Label.TextProperty, "UserNickName");

            // Fixed-height header block: a one-pixel separator, the avatar, the nickname and a
            // closing separator, with spacing supplied by their margins.
            var stackLayout2 = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 127,
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.SeparatorColor()
                    },
                    portImage,nickNameLabel,
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.SeparatorColor()
                    },
                }
            };

            // List footer that shows whatever PostsFooterText the view model provides under the
            // last post.
            var infoLabel = new Label()
            {
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            infoLabel.SetBinding(Label.TextProperty, "PostsFooterText");

            var postInListView = new InfiniteListView()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorColor = ThemeUtils.ContentViewColor(),
                ItemTemplate = new DataTemplate(() =>
                {
                    // The template factory runs for every cell the list creates, so each cell gets
                    // its own subscription to the shared tap handler.
                    PostsViewCell postViewCell = new PostsViewCell();
                    postViewCell.PostsCellTapEvent += OnTappedPostsCellEvent;
                    return postViewCell;
                }),
            };
            // ScrollPosition, ItemsSource, the refresh command and the load-more command all bind
            // to the view model, so paging and reloading run entirely through it.
            postInListView.SetBinding(InfiniteListView.ScrollPositionProperty, "PostsScrollPosition");
            postInListView.SetBinding(InfiniteListView.ItemsSourceProperty, new Binding("PostsItems"));
            postInListView.SetBinding<PersonalPostViewModel>(InfiniteListView.RefreshCommandProperty, vm => vm.LoadPostsCommand);
            postInListView.SetBinding<PersonalPostViewModel>(InfiniteListView.LoadMoreCommandProperty, vm => vm.LoadMorePosts);
            postInListView.Footer = infoLabel;

            var portInfoLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    stackLayout1,
                    stackLayout2,
                    new BoxView
                    {
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                        HeightRequest = 10,
                        WidthRequest = App.AppAreaWidth
                    },
                    postInListView
                }
            };

            AddContentView(portInfoLayout);
            // Loading starts right after the layout is built, and only here; unlike the profile
            // page, reappearing does not reload.
            LoadPageData();
        }

        private void LoadPageData()
        {
            // The indicator is made visible before the two commands start, so it shows while they
            // load.
            mvViewModel.LoadingActVisible = true;
            mvViewModel.LoadUserInfoCommand.Execute(null);
            mvViewModel.LoadPostsCommand.Execute(null);
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Builds the title from the nickname, a hyphen and the localized LabelPost text; a
            // nickname of Ann gives "Ann-" followed by that text.
            if (e.PropertyName.Equals("UserNickName"))
            {
                HeaderTitle = mvViewModel.UserNickName + "-" + ThemeUtils.GetLabel("LabelPost");
            }
        }

        private async void OnTappedPostsCellEvent(object sender, EventArgs e)
        {
            // Only PostsViewCell senders are handled; taps from anything else are ignored.
            if (sender is PostsViewCell)
            {
                PostsViewCell postsViewCell = (PostsViewCell) sender;

                // The event args must be AbsEventArgs<ArgumentInfo>; any other type throws
                // InvalidCastException here.
                var argumentType = ((AbsEventArgs<ArgumentInfo>)e).Value.ArgumentType;
                // Stored before either branch so that DLikeCommand acts on the tapped post, and a
                // later UPDATE_POST_INFOS message updates this same post.
                mvViewModel.CurrentPostsItemModel = (CustomerPostsItemModel) postsViewCell.BindingContext;
                if ("LikeArgument".Equals(argumentType))
                {
                    mvViewModel.DLikeCommand.Execute(null);
                }
                if ("CommentsArgument".Equals(argumentType))
                {
                    // The avatar and nickname come from the page's user rather than the post,
                    // since every listed post belongs to that user. The creation time is formatted
                    // as "yyyy-MM-dd HH:mm".
                    PostDetailItemModel postDetailInfo = new PostDetailItemModel
                    {
                        InfoType = PostDetailItemModel.PostDetailType.PostsType,
                        CommentId = mvViewModel.CurrentPostsItemModel.CommentId,
                        IconAvatar = mvViewModel.UserIconAvatar,
                        NickName = mvViewModel.UserNickName,
                        CommentTime = Utility.LongTimeFormat(mvViewModel.CurrentPostsItemModel.CreateTimeLong, "yyyy-MM-dd HH:mm"),
                        CommentCount = mvViewModel.CurrentPostsItemModel.CommentsCount,
                        Like = mvViewModel.CurrentPostsItemModel.IsLike,
                        Favorite = mvViewModel.CurrentPostsItemModel.Favorite,
                        LikeCount = mvViewModel.CurrentPostsItemModel.LikeCount,
                        PostsOrCommentText = mvViewModel.CurrentPostsItemModel.PostsSummary,
                        PostPicAttaches = mvViewModel.CurrentPostsItemModel.PicAttaches,
                        FeedsType = ReqOrRespArgType.NODE_POSTS
                    };

                    ArgumentInfo argumentInfo = new ArgumentInfo
                    {
                        ArgumentValue = postDetailInfo
                    };

                    // Opens the detail page through OnPageStart with the post detail as the
                    // navigation argument, using the page's PushMode.
                    await OnPageStart("400006", argumentInfo, PushMode);

                }
            }
        }

        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            // Base handling runs first; this override only adds the post-specific update.
            base.RefreshByMessenger(pObj, pMessageModel);

            RefreshMessageType messageType = pMessageModel.MessageType;
            switch (messageType)
            {
                // Only this message type is handled; all others fall through with no effect.
                case RefreshMessageType.UPDATE_POST_INFOS:
                    // With no post tapped yet, there is no target, so the message is ignored.
                    if (mvViewModel.CurrentPostsItemModel != null)
                    {
                        // MessageValue must be a string-to-string dictionary, or the cast throws.
                        // Each key is optional, and an absent key leaves that field unchanged.
                        var setNewValues = (Dictionary<string, string>)pMessageModel.MessageValue;
                        if (setNewValues.ContainsKey("CommentCount"))
                        {
                            mvViewModel.CurrentPostsItemModel.CommentsCount = setNewValues["CommentCount"];
                        }
                        if (setNewValues.ContainsKey("DlikeCounts"))
                        {
                            mvViewModel.CurrentPostsItemModel.LikeCount = setNewValues["DlikeCounts"];
                        }
                        if (setNewValues.ContainsKey("Like"))
                        {
                            // The like flag arrives as a string and is converted with
                            // Utility.IsBoolean before it is stored.
                            mvViewModel.CurrentPostsItemModel.IsLike = Utility.IsBoolean(setNewValues["Like"]);
                        }
                    }
                    break;
            }
        }
    }
}
