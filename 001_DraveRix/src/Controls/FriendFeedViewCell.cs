/*
 * Builds one feed item for a list: an avatar, name and time header, description text with an
 * optional picture, and a like and comment row, each filled from bindings on the cell's binding
 * context. The constructor builds every view, stacks them into one vertical layout and sets it as
 * the cell's View. One shared tap recognizer, plus the fold button's own tap event, all lead to
 * OnTappedEvent. That handler works out which part was tapped by comparing the sender with the
 * stored view fields. It then raises FeedCellTapEvent with a string argument type naming the
 * action.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;
using FFImageLoading.Forms;
using DraveRix.Models;
using FFImageLoading.Transformations;

namespace DraveRix.Controls
{
    /// <summary>
    /// The view fields are kept so that OnTappedEvent can compare a tap's sender against them; any
    /// view that gets a recognizer but has no field match raises nothing.
    /// </summary>
    public class FriendFeedViewCell : ViewCell
    {
        /// <summary>
        /// Round avatar, loaded from the bound IconAvatar URL.
        /// </summary>
        private XFCachedImage mvUserIcon;
        private Label mvNameLabel;
        private Label mvDateTimeLabel;
        /// <summary>
        /// Parent of the name and time labels; it is also a tap target of its own, so taps in its
        /// padding still open the user.
        /// </summary>
        private StackLayout mvNameAndDateLayout;
        //描述和图片信息
        private StackLayout mvDescriptAndPicLayout;
        // 跟单描述
        private XFLabel mvDescriptLabel;
        // 跟单图片
        private XFCachedImage mvPicImg;
        //　跟单图标
        private XFImage mvDLikeImg;
        // 跟单总数
        private Label mvDLikeCounts;
        private StackLayout mvDLikeLayout;
        //　评论图标
        private XFImage mvCommentsImg;
        // 评论总数
        private Label mvCommentsCounts;
        private StackLayout mvCommentLayout;

        /// <summary>
        /// Fold button at the right of the header; it reports taps through its own OnTapEvent
        /// instead of the shared recognizer.
        /// </summary>
        private ImageButton mvFavoriteAndReportBtn;

        /// <summary>
        /// Raised with an AbsEventArgs&lt;ArgumentInfo&gt; whose ArgumentType names the tapped
        /// part, and only when a subscriber is attached.
        /// </summary>
        public event EventHandler FeedCellTapEvent;

        /// <summary>
        /// All sizes come from ThemeUtils or fixed values, so every cell built by this constructor
        /// has the same layout; only the bound data differs per item.
        /// </summary>
        public FriendFeedViewCell(double pWidth)
        {
             //设置每个项目头像等图片的大小
            int menuIconSizeN = ThemeUtils.MenuIconSizeN;

            // The circle transformation crops the avatar to a round shape before display, and
            // AspectFit keeps the whole picture inside the square.
            mvUserIcon = new XFCachedImage
            {
                WidthRequest = menuIconSizeN,
                HeightRequest = menuIconSizeN,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
                {
                     new CircleTransformation()
                }

            };
            // Each binding path is read from the item set as the cell's binding context, so that
            // item must expose these property names.
            mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "IconAvatar");

            //用户名
            mvNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mvNameLabel.SetBinding(Label.TextProperty, "NickName");

            // 发表时间
            mvDateTimeLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = ThemeUtils.FontSizeSSMicro(),
            };
            mvDateTimeLabel.SetBinding(Label.TextProperty, "CommentCreateTime");

            // The fixed height of 36 with 3 spacing keeps the two label lines aligned beside the
            // avatar.
            mvNameAndDateLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 3,
                Padding = new Thickness(0, 5, 0, 0),
                HeightRequest = 36,
                Children =
                {
                    mvNameLabel, mvDateTimeLabel
                }
            };

            double ArrowSize = ThemeUtils.ArrowSize;
            // The button size matches ThemeUtils.ArrowSize so it lines up with the other arrows in
            // the theme.
            mvFavoriteAndReportBtn = new ImageButton()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = ArrowSize,
                HeightRequest = ArrowSize,
                ImageFile = "moments_fold",
                DrawableSelector = "momentfold_drawable_selector",
            };

            //第一层布局
            StackLayout layout1 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 7,
                Padding = new Thickness(10, 2, 10, 2),
                Children =
                {
                    mvUserIcon,
                    mvNameAndDateLayout,
                    mvFavoriteAndReportBtn,
                },
            };

            //一行文本信息
            mvDescriptLabel = new XFLabel
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HeightRequest = 60,
                Lines = 3,
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            // The text is cut off at three lines with a trailing ellipsis, so long summaries do
            // not grow the cell.
            mvDescriptLabel.SetBinding(Label.TextProperty, "CommentSummaryOrMsg");

            mvPicImg = new XFCachedImage
            {
                HeightRequest = ThemeUtils.PicImageHeight,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
            };
            // The picture source and its visibility are bound apart, so items without a picture
            // hide the image and leave no empty gap.
            mvPicImg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PicAttaches");
            mvPicImg.SetBinding(VisualElement.IsVisibleProperty, "PicAttachesVisible");

            mvDescriptAndPicLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 7, 10, 7),
                Spacing = 3,
                Children =
                {
                    mvDescriptLabel,mvPicImg
                }
            };

            // 第三层的组件，比如跟单，评论栏位
            double likeCommentRowHeight = 32;
            // No column definitions are given; adding children at columns 0 and 1 later makes the
            // grid create two default star columns of equal width.
            Grid LCGrid = new Grid
            {
                HeightRequest = likeCommentRowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // 跟单和评论
            mvDLikeImg = new XFImage
            {
                IsClickable = true,
                HeightRequest = likeCommentRowHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // The like icon and its count share the LikeEnable binding, so both show or hide
            // together.
            mvDLikeImg.SetBinding(Xamarin.Forms.Image.SourceProperty, "LikeImageSource");
            mvDLikeImg.SetBinding(VisualElement.IsVisibleProperty, "LikeEnable");
            mvDLikeCounts = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center
            };
            mvDLikeCounts.SetBinding(Label.TextProperty, "DlikeCounts");
            // The count's colour is bound, so it replaces the theme colour set just above whenever
            // the item supplies LikeCountTextColor.
            mvDLikeCounts.SetBinding(Label.TextColorProperty, "LikeCountTextColor");
            mvDLikeCounts.SetBinding(VisualElement.IsVisibleProperty, "LikeEnable");

            mvCommentsImg = new XFImage
            {
                IsClickable = true,
                HeightRequest = likeCommentRowHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            mvCommentsImg.SetBinding(Xamarin.Forms.Image.SourceProperty, "CommentsImageSource");
            mvCommentsImg.SetBinding(VisualElement.IsVisibleProperty, "CommentEnable");

            mvCommentsCounts = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            mvCommentsCounts.SetBinding(Label.TextProperty, "CommentsCount");
            mvCommentsCounts.SetBinding(VisualElement.IsVisibleProperty, "CommentEnable");

            // The inner layout centres icon and count within their column, while the outer
            // mvDLikeLayout fills the column and so catches taps anywhere in it.
            StackLayout dLikeSubLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = likeCommentRowHeight,
                Padding = 0,
                Spacing = 3,
                Children =
                {
                  mvDLikeImg , mvDLikeCounts
                }
            };

            mvDLikeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = likeCommentRowHeight,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    dLikeSubLayout
                }
            };

            // Same centring pattern as the like column, used for the comment icon and count.
            StackLayout commentSubLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = likeCommentRowHeight,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 3,
                Children =
                {
                  mvCommentsImg , mvCommentsCounts
                }
            };

            mvCommentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = likeCommentRowHeight,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                    commentSubLayout
                }
            };

            // Like goes in the left column and comments in the right, both in row 0.
            LCGrid.Children.Add(mvDLikeLayout, 0, 0);
            LCGrid.Children.Add(mvCommentLayout, 1, 0);

            // Order from top to bottom: header, description and picture, a 1-unit separator, the
            // like and comment row, then a 10-unit strip in the page background colour that spaces
            // this cell from the next.
            StackLayout mv_contentLayout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 2),
                Spacing = 0,
                Children =
                {
                    layout1,mvDescriptAndPicLayout,new BoxView {BackgroundColor = ThemeUtils.SeparatorColor(),HeightRequest = 1,WidthRequest = App.AppAreaWidth},LCGrid , new BoxView {BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),HeightRequest = 10, WidthRequest = App.AppAreaWidth}
                }
            };

            // Assigning View is what makes the built layout the cell's visible content.
            View = mv_contentLayout;

            //设置事件
            var cellTapRecognizer = new TapGestureRecognizer();
            // A single recognizer instance is shared by all tap targets; the sender passed to
            // OnTappedEvent is what tells them apart.
            cellTapRecognizer.Tapped += OnTappedEvent;
            mvUserIcon.GestureRecognizers.Add(cellTapRecognizer);
            mvNameLabel.GestureRecognizers.Add(cellTapRecognizer);
            mvDateTimeLabel.GestureRecognizers.Add(cellTapRecognizer);
            mvNameAndDateLayout.GestureRecognizers.Add(cellTapRecognizer);
            // The button has its own event, so it goes to the same handler without the recognizer.
            mvFavoriteAndReportBtn.OnTapEvent += OnTappedEvent;
            mvPicImg.GestureRecognizers.Add(cellTapRecognizer);
            mvDescriptAndPicLayout.GestureRecognizers.Add(cellTapRecognizer);
            mvDescriptLabel.GestureRecognizers.Add(cellTapRecognizer);
            mvDLikeImg.GestureRecognizers.Add(cellTapRecognizer);
            mvDLikeCounts.GestureRecognizers.Add(cellTapRecognizer);
            mvDLikeLayout.GestureRecognizers.Add(cellTapRecognizer);
            mvCommentsImg.GestureRecognizers.Add(cellTapRecognizer);
            mvCommentsCounts.GestureRecognizers.Add(cellTapRecognizer);
            mvCommentLayout.GestureRecognizers.Add(cellTapRecognizer);
            // The whole content layout is also a target, and its taps map to CommentsArgument in
            // the handler.
            View.GestureRecognizers.Add(cellTapRecognizer);
        }

        /// <summary>
        /// The checks run in sequence and do not stop early, so when a sender matches more than one
        /// group the last match wins.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            if (FeedCellTapEvent != null)
            {
                ArgumentInfo tapArg = new ArgumentInfo();

                // Taps on the avatar, the name, the time or their container open the user's page.
                if (sender == mvUserIcon || sender == mvNameAndDateLayout || sender == mvNameLabel || sender == mvDateTimeLabel)
                {
                    tapArg.ArgumentType = "UserPortfoliosArgument";
                }

                if (sender == mvFavoriteAndReportBtn)
                {
                    tapArg.ArgumentType = "FavoriteReportArgument";
                }

                // Taps on the body, the picture or the comment column give CommentsArgument.
                if (sender == mvDescriptAndPicLayout || sender == mvDescriptLabel || sender == mvPicImg || sender == mvCommentsImg || sender == mvCommentsCounts || sender == mvCommentLayout || sender == View)
                {
                    tapArg.ArgumentType = "CommentsArgument";
                }

                if (sender == mvDLikeImg || sender == mvDLikeLayout || sender == mvDLikeCounts)
                {
                    tapArg.ArgumentType = "LikeArgument";
                }

                // mvPicImg also matched the comments check above; this later assignment overrides
                // it, so a picture tap gives ImageToZoomArgument.
                if(sender == mvPicImg)
                {
                    tapArg.ArgumentType = "ImageToZoomArgument";
                }

                // If no check set a non-empty type, the tap is dropped and no event is raised.
                if (!string.IsNullOrEmpty(tapArg.ArgumentType))
                {
                    FeedCellTapEvent(this, new AbsEventArgs<ArgumentInfo>(tapArg));
                }
            }
        }
    }
}
