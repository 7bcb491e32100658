/*
 * Builds a list cell for one bookmarked post: a round avatar with nickname and time, the comment
 * text, and a row of like and comment icons with counts. Every value is filled through bindings to
 * the cell's BindingContext. Three tap sources feed one handler: the fold button at the top right,
 * the like icon and the comment icon. That handler turns the sender into an ArgumentInfo type
 * string and raises BookMarkCellTapEvent with the cell itself as sender. Subscribers tell the
 * three actions apart only by that string.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class BookMarkViewCell : ViewCell
    {
        /// <summary>
        /// Raised with AbsEventArgs&lt;ArgumentInfo&gt; whose ArgumentType is
        /// "ChangeFavoriteArgument", "LikeArgument" or "WriteCommentsArgument", and not raised for
        /// a sender that matches none of the three controls.
        /// </summary>
        public event EventHandler BookMarkCellTapEvent;

        /// <summary>
        /// These three are fields rather than locals because OnTappedEvent compares the tap sender
        /// against these exact references to decide which action was tapped.
        /// </summary>
        ImageButton disFavoriteButton;
        XFImage dlikeImage;
        XFImage commentsImage;

        public BookMarkViewCell(double pWidth)
        {
            int iconSize = ThemeUtils.MenuIconSizeN;
            var avatarThumb = new XFCachedImage
            {
                WidthRequest = iconSize,
                HeightRequest = iconSize,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>() { new FFImageLoading.Transformations.CircleTransformation() },
            };
            // The avatar URL comes from IconAvatar on the bound item, and the circle
            // transformation crops the square image round.
            avatarThumb.SetBinding(XFCachedImage.ImageSourceUrlProperty, "IconAvatar");

            var titleLbl = new Label()
            {
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeSmall(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            titleLbl.SetBinding(Label.TextProperty, "NickName");

            var timeLabel = new Label()
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = ThemeUtils.FontSizeNineMicro(),
            };
            timeLabel.SetBinding(Label.TextProperty, "CommentCreateTime");

            var avatarHeadStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 2,
                HeightRequest = 36,
                Children = {
                    titleLbl,
                    timeLabel
                }
            };

            // The fold button is square, ArrowSize on both sides, and sits last in the header row
            // so LayoutOptions.End pins it to the right edge.
            var unfoldWidth = ThemeUtils.ArrowSize;
            disFavoriteButton = new ImageButton()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = unfoldWidth,
                HeightRequest = unfoldWidth,
                ImageFile = "moments_fold",
                DrawableSelector = "momentfold_drawable_selector",
            };
            // This tap reaches the handler through the button's own OnTapEvent, and it is matched
            // only if that event passes the button itself as sender.
            disFavoriteButton.OnTapEvent += OnTappedEvent;

            var avatarStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 5,
                Padding = new Thickness(10, 2),
                Children = {
                    avatarThumb,
                    avatarHeadStack,
                    disFavoriteButton
                }
            };

            var contentLbl = new Label()
            {
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            contentLbl.SetBinding(Label.TextProperty, "CommentSummaryOrMsg");
            var contentStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(10, 2),
                Spacing = 3,
                Children = {
                    contentLbl,
                }
            };

            // The same 32 is used for the grid height and both icon heights, so the icons fill the
            // action row.
            var operationHeight = 32;
            var commentOperatinGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 1,
                ColumnSpacing = 5,
                HeightRequest = operationHeight
            };

            dlikeImage = new XFImage
            {
                IsClickable = true,
                HeightRequest = operationHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            dlikeImage.SetBinding(Image.SourceProperty, "LikeImageSource");
            // LikeEnable also drives the visibility of the like count label below, so the icon and
            // its count show or hide together.
            dlikeImage.SetBinding(XFImage.IsVisibleProperty, "LikeEnable");

            var acceptCountLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            acceptCountLabel.SetBinding(Label.TextProperty, "LikeCounts");
            acceptCountLabel.SetBinding(Label.TextColorProperty, "LikeCountTextColor");
            acceptCountLabel.SetBinding(Label.IsVisibleProperty, "LikeEnable");

            // A TapGestureRecognizer passes the view it is attached to as sender, which is what
            // lets OnTappedEvent match dlikeImage by reference.
            var giveUpTapGestureRecognizer = new TapGestureRecognizer();
            giveUpTapGestureRecognizer.Tapped += OnTappedEvent;
            dlikeImage.GestureRecognizers.Add(giveUpTapGestureRecognizer);

            commentsImage = new XFImage
            {
                IsClickable = true,
                HeightRequest = operationHeight,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            commentsImage.SetBinding(Image.SourceProperty, "CommentsImageSource");
            commentsImage.SetBinding(XFImage.IsVisibleProperty, "CommentEnable");

            var commentsCountLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            commentsCountLabel.SetBinding(Label.TextProperty, "CommentsCount");
            commentsCountLabel.SetBinding(Label.IsVisibleProperty, "CommentEnable");

            var commentsTapGestureRecognizer = new TapGestureRecognizer();
            commentsTapGestureRecognizer.Tapped += OnTappedEvent;
            // Same pattern as the like icon: the comment icon is the sender, and it maps to
            // "WriteCommentsArgument".
            commentsImage.GestureRecognizers.Add(commentsTapGestureRecognizer);

            // Columns 0 to 3 in one row, in this order: like icon, like count, comment icon,
            // comment count.
            commentOperatinGrid.Children.Add(dlikeImage, 0, 0);
            commentOperatinGrid.Children.Add(acceptCountLabel, 1, 0);
            commentOperatinGrid.Children.Add(commentsImage, 2, 0);
            commentOperatinGrid.Children.Add(commentsCountLabel, 3, 0);

            // Vertical order is header, content, a 1-unit separator line, the action row, and a
            // 10-unit band in the page background color that serves as the gap between consecutive
            // cells.
            var currentStack = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 2),
                Spacing = 0,
                Children = {
                    avatarStack, contentStack,
                    new BoxView() {
                        BackgroundColor = ThemeUtils.SeparatorColor(),
                        HeightRequest = (double) 1,
                        WidthRequest = App.AppAreaWidth,
                    },
                    commentOperatinGrid,
                    new BoxView() {
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                        HeightRequest = (double) 10,
                        WidthRequest = App.AppAreaWidth,
                    }
                }
            };

            this.View = currentStack;
        }

        /// <summary>
        /// Each identity check sets ArgumentType only when it matches, so any other sender leaves
        /// it empty and nothing is raised. For example, a tap on commentsImage sets
        /// "WriteCommentsArgument", and subscribers then receive the cell plus that wrapped
        /// argument.
        /// </summary>
        void OnTappedEvent(object sender, EventArgs e)
        {
            // With no subscribers the method returns without building an ArgumentInfo.
            if (BookMarkCellTapEvent != null)
            {
                var argument = new ArgumentInfo();
                if (sender == disFavoriteButton) { argument.ArgumentType = "ChangeFavoriteArgument"; }
                if (sender == dlikeImage) { argument.ArgumentType = "LikeArgument"; }
                if (sender == commentsImage) { argument.ArgumentType = "WriteCommentsArgument"; }
                if (!string.IsNullOrEmpty(argument.ArgumentType))
                {
                    BookMarkCellTapEvent(this, new AbsEventArgs<ArgumentInfo>(argument));
                }
            }
        }

    }
}
