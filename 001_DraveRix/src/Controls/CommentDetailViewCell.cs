using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Theme;
using FFImageLoading.Transformations;

namespace DraveRix.Controls
{
    /// <summary>
    /// Comment row under a post: avatar, name and time, the comment text, and the like icon and
    /// count, all bound to a PostDetailItemModel of the comment type.
    /// </summary>
    public class CommentDetailViewCell : ViewCell
    {
        private XFCachedImage userIcon;
        private Label userName, commentTime, commentText, likeCount;
        private Image likeIcon;

        public CommentDetailViewCell(double pWidth) : base()
        {
            double itemMargin = 16;
            var userIconSize = ThemeUtils.MenuIconSizeN * 1;

            this.userIcon = new XFCachedImage()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = userIconSize,
                HeightRequest = userIconSize,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            userIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "IconAvatar");

            this.userName = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            userName.SetBinding(Label.TextProperty, "NickName");

            this.commentTime = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeNineMicro()
            };
            commentTime.SetBinding(Label.TextProperty, "CommentTime");

            // The avatar column and the spacing are taken off the row width so long comments wrap
            // inside the cell.
            this.commentText = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = pWidth - itemMargin * 2 - userIconSize - 8,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
            };
            commentText.SetBinding(Label.TextProperty, "PostsOrCommentText");

            this.likeIcon = new Image()
            {
                WidthRequest = 16,
                HeightRequest = 16,
                VerticalOptions = LayoutOptions.Center,
            };
            likeIcon.SetBinding(Image.SourceProperty, "LikeImageSource");

            this.likeCount = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            likeCount.SetBinding(Label.TextProperty, "LikeCount");
            likeCount.SetBinding(Label.TextColorProperty, "LikeCountTextColor");

            var nameAndLikeLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Padding = 0,
                Children = {
                    new StackLayout { Spacing = 1, Padding = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { userName, commentTime } },
                    likeIcon,
                    likeCount,
                },
            };

            var rightLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 6,
                Padding = 0,
                Children = { nameAndLikeLayout, commentText },
            };

            var rowLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 8,
                Padding = new Thickness(itemMargin, itemMargin / 2),
                Children = { userIcon, rightLayout },
            };

            View = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = {
                    rowLayout,
                    new BoxView {HeightRequest = 1, BackgroundColor = ThemeUtils.SeparatorColor(), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start},
                },
            };
        }
    }
}
