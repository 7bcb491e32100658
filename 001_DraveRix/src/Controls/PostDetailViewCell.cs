/*
 * Builds a list row for a post or comment, with the author avatar, name and time on top, then the
 * body text, an optional attached picture, and a bottom bar with the comment count, up to five
 * commenter avatars and the like count. Every value shown comes from data bindings by property
 * name on the cell's binding context, so the bound item must expose IconAvatar, NickName,
 * CommentTime, PostsOrCommentText, PostPicAttaches, PostPicAttachesVisible, CommentCount,
 * LikeCount and CommentIconAvatar through CommentIconAvatar5. The constructor builds the whole
 * view tree and assigns it to View as its last step. One tap recognizer is shared by several
 * views, and OnTappedEvent turns only a tap on the picture into a CellItemTapEvent.
 */
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Common;
using DraveRix.Models;
using FFImageLoading.Forms;
using System.Collections.Generic;
using FFImageLoading.Transformations;
using System;
namespace DraveRix.Controls
{
    /// <summary>
    /// ListView cell 自定义
    /// </summary>
    public class PostDetailViewCell : ViewCell
    {
        /// <summary>
        /// These are kept as fields so that OnTappedEvent can compare the tap sender against
        /// picImage. The others are created and wired only inside the constructor.
        /// </summary>
        private XFCachedImage userIcon;
        private StackLayout nameAndTimeLayout;
        private Label userName, createTime, summaryLabel;
        private Grid picGrid;
        private XFCachedImage picImage;
        private Label commentCount, likeCount;

        /// <summary>
        /// This handler is shared by all five views that carry the recognizer. The sender is the
        /// view the recognizer is attached to, so only a tap on the picture passes the check. Taps
        /// on the avatar, the name block, the body text or the picture grid reach here and do
        /// nothing.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == picImage)
            {
                // The event is raised only when there is a subscriber. With no handler the tap is
                // dropped silently.
                if (this.CellItemTapEvent != null)
                {
                    // The argument carries only a type tag and no item data, so a listener has
                    // only the sender cell to tell rows apart.
                    ArgumentInfo argumentInfo = new ArgumentInfo();
                    argumentInfo.ArgumentType = "ImageToZoomArgument";
                    this.CellItemTapEvent.Invoke(this, new AbsEventArgs<ArgumentInfo>(argumentInfo));
                }

            }
        }

        /// <summary>
        /// The event is declared as a plain EventHandler but is raised with
        /// AbsEventArgs&lt;ArgumentInfo&gt;. A listener must cast e to read ArgumentType.
        /// </summary>
        public event EventHandler CellItemTapEvent;

        public PostDetailViewCell(int pWidth) : base()
        {
            // This is the base spacing. The header uses it as 16 horizontal and 8 vertical
            // padding, and the body text uses half of it, 8, as its margin.
            double itemMargin = 16;

            var userIconSize = ThemeUtils.MenuIconSizeN * 1;
            // The avatar is square and clipped to a circle by CircleTransformation. AspectFit
            // keeps the whole image inside the square before clipping.
            this.userIcon = new XFCachedImage()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = userIconSize,
                HeightRequest = userIconSize,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            // This image binds ImageSourceUrlProperty rather than SourceProperty, unlike the post
            // picture and the commenter avatars below. IconAvatar therefore feeds a different
            // property of the control than the other images in the row.
            userIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "IconAvatar");

            this.userName = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            userName.SetBinding(Label.TextProperty, "NickName");

            this.createTime = new Label()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeNineMicro()
            };
            createTime.SetBinding(Label.TextProperty, "CommentTime");

            // The name sits over the time, 1 unit apart, to the right of the avatar. FillAndExpand
            // lets this block take the remaining header width.
            this.nameAndTimeLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 1,
                Padding = 0,
                Children = {
                userName,
                createTime,
            },
            };
            // The header row is the avatar followed by the name and time block, 8 units apart,
            // with padding of 16 left and right and 8 top and bottom.
            var topLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 8,
                Padding = new Thickness(itemMargin, itemMargin / 2),
                Children = {
                    userIcon,
                    nameAndTimeLayout,
                },
            };

            // This label holds the post or comment text. Thickness(8, 8) gives 8 on every side,
            // and StartAndExpand lets the row grow with long text.
            this.summaryLabel = new Label()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Margin = new Thickness(itemMargin / 2, 8),
            };
            summaryLabel.SetBinding(Label.TextProperty, "PostsOrCommentText");

            // This grid holds the single attached picture in cell (0,0). Its padding is 16 left,
            // 18 right and 16 bottom, with none on top.
            this.picGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 10,
                ColumnSpacing = 10,
                Padding = new Thickness(16, 0, 18, 16),
            };
            // The height comes from the theme. With Start alignment and AspectFit, the drawn width
            // follows the image's proportions within that height.
            this.picImage = new XFCachedImage()
            {
                HeightRequest = ThemeUtils.PicImageHeight,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
            };
            picImage.SetBinding(XFCachedImage.SourceProperty, "PostPicAttaches");
            // Visibility is bound on both the picture and its grid. Hiding only the image would
            // leave the grid's 16-unit bottom padding as an empty gap under the text.
            picImage.SetBinding(XFCachedImage.IsVisibleProperty, "PostPicAttachesVisible");
            this.picGrid.SetBinding(XFCachedImage.IsVisibleProperty, "PostPicAttachesVisible");

            this.picGrid.Children.Add(this.picImage, 0, 0);

            // Both the comment group and the like group request this 43-unit height, so the two
            // halves of the bottom bar match.
            var height = 43;

            //点赞评论的 Layout
            //评论，点赞
            var commentLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelPostingComment")
            };
            this.commentCount = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            commentCount.SetBinding(Label.TextProperty, "CommentCount");

            // This is the left half of the bottom bar: the fixed comment caption from the theme
            // labels, then the bound count, 5 units apart.
            var commentLayout = new StackLayout()
            {
                Children = {
                commentLabel,
                commentCount,
            },
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height,
                Padding = 0,
                Spacing = 5,
            };


            // This is the fixed caption for likes, taken from the theme labels, placed before the
            // bound like count.
            var likeLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelPostingLike")
            };

            likeCount = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
            };
            likeCount.SetBinding(Label.TextProperty, "LikeCount");

            // EndAndExpand keeps the like caption and count together at the right end of
            // likeLayout.
            var likeCountLayout = new StackLayout()
            {
                Children = {
                likeLabel,
                likeCount,
            },
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height,
                Padding = 0,
                Spacing = 5,
            };

            // One Style is shared by the five commenter avatars, making each 25 by 25, clickable,
            // AspectFit and centered. The circle clipping is not part of the style, so each image
            // still sets its own Transformations list.
            var simpleImageStyle = new Style(typeof(XFCachedImage))
            {
                Setters =
                {
                    new Setter { Property = XFCachedImage.HeightRequestProperty, Value = 25 },
                    new Setter { Property = XFCachedImage.WidthRequestProperty, Value = 25 },
                    new Setter { Property = XFCachedImage.IsClickableProperty, Value = true },
                    new Setter { Property = XFCachedImage.AspectProperty, Value = Aspect.AspectFit },
                    new Setter { Property = XFCachedImage.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = XFCachedImage.VerticalOptionsProperty, Value = LayoutOptions.Center },                    
                },
            };

            // Avatar slots one to five bind CommentIconAvatar, CommentIconAvatar2,
            // CommentIconAvatar3, CommentIconAvatar4 and CommentIconAvatar5 in that order.
            var imageOne = new XFCachedImage()
            {
                Style = simpleImageStyle,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            imageOne.SetBinding(CachedImage.SourceProperty, "CommentIconAvatar");

            var imageTwo = new XFCachedImage()
            {
                Style = simpleImageStyle,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            imageTwo.SetBinding(CachedImage.SourceProperty, "CommentIconAvatar2");

            var imageThree = new XFCachedImage()
            {
                Style = simpleImageStyle,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            imageThree.SetBinding(CachedImage.SourceProperty, "CommentIconAvatar3");

            var imageFour = new XFCachedImage()
            {
                Style = simpleImageStyle,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            imageFour.SetBinding(CachedImage.SourceProperty, "CommentIconAvatar4");

            var imageFive = new XFCachedImage()
            {
                Style = simpleImageStyle,
                Transformations = new List<FFImageLoading.Work.ITransformation>()
                {
                    new CircleTransformation()
                },
            };
            imageFive.SetBinding(CachedImage.SourceProperty, "CommentIconAvatar5");

            // The avatars sit in one row with 5 units between columns. Their requested widths add
            // up to 5×25 + 4×5 = 145 units.
            var iconsGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0,
                ColumnSpacing = 5,
            };

            // The avatars are added in columns 0 to 4, so the first avatar is leftmost, farthest
            // from the like count.
            iconsGrid.Children.Add(imageOne, 0, 0);
            iconsGrid.Children.Add(imageTwo, 1, 0);
            iconsGrid.Children.Add(imageThree, 2, 0);
            iconsGrid.Children.Add(imageFour, 3, 0);
            iconsGrid.Children.Add(imageFive, 4, 0);
            // This group is the avatars followed by the like caption and count. EndAndExpand on it
            // in the bottom row pushes it to the right, leaving the comment group on the left.
            var likeLayout = new StackLayout()
            {
                Children = {
                    iconsGrid,
                    likeCountLayout,
            },
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = 0,
            };


            // The bottom bar has 16 units of side padding, which matches the header's horizontal
            // padding.
            var layout = new StackLayout()
            {
                Padding = new Thickness(16, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    commentLayout,
                    likeLayout,
                },
            };

            // A single recognizer instance is added to five views below. OnTappedEvent tells them
            // apart only by sender.
            var tapCellGR = new TapGestureRecognizer();
            tapCellGR.Tapped += OnTappedEvent;


            userIcon.GestureRecognizers.Add(tapCellGR);

            nameAndTimeLayout.GestureRecognizers.Add(tapCellGR);
            summaryLabel.GestureRecognizers.Add(tapCellGR);

            picImage.GestureRecognizers.Add(tapCellGR);
            picGrid.GestureRecognizers.Add(tapCellGR);

            // The rows stack in this order: header, text, picture, a 12-unit gap in the page
            // background color, a 1-unit separator, then the bottom bar. Spacing is 0, so only
            // these elements and their paddings and margins set the gaps.
            var stack = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 0),

                Children = {
                    topLayout,
                    summaryLabel,
                    picGrid,
                    new BoxView {HeightRequest = 12, BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"), HorizontalOptions = LayoutOptions.FillAndExpand,  VerticalOptions=LayoutOptions.Start},
                    new BoxView {HeightRequest = 1, BackgroundColor = ThemeUtils.SeparatorColor(), HorizontalOptions = LayoutOptions.FillAndExpand,  VerticalOptions=LayoutOptions.Start},
                    layout,
                },
            };

            // Assigning View hands the finished tree to the ViewCell. The bindings set above
            // resolve against whatever BindingContext the cell is given.
            View = stack;
        }
    }
}
