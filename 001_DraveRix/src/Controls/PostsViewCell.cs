/*
 * Builds a list cell for a post, stacked top to bottom: the creation time and summary text, an
 * optional attached picture, a one-unit separator, a row of like and comment icons with their
 * counts, and a 10-unit gap in the page background colour. Every changing value comes from a
 * binding against the cell's BindingContext, so the bound item must expose the property names used
 * in the SetBinding calls. Taps on most parts go through OnTappedEvent, which compares the sender
 * with the stored fields to decide whether to raise PostsCellTapEvent as a like action or a
 * comments action.
 */
using System;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Models;

namespace DraveRix.Controls
{
    public class PostsViewCell : ViewCell
    {
        /// <summary>
        /// These controls are kept in fields so OnTappedEvent can tell by reference which one was
        /// tapped; the two count labels stay local because no tap recognizer is attached to them.
        /// </summary>
        private Label createdTime;
        private Label summaryText;
        private StackLayout timeAndSummaryLayout;
		private XFCachedImage picImage;
        private Grid picGrid;
        private XFImage dlikeImage;
        private XFImage commentsImage;
        /// <summary>
        /// Raised with an AbsEventArgs&lt;ArgumentInfo&gt; whose ArgumentType is "CommentsArgument"
        /// or "LikeArgument"; the sender passed on is the cell itself, not the tapped view.
        /// </summary>
        public event EventHandler PostsCellTapEvent;

        public PostsViewCell()
        {
			createdTime = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeNineMicro(),
                Margin = new Thickness(0, 12, 0, 15)
            };

            // Binding paths are plain strings resolved at runtime, so a misspelt or absent
            // property on the bound item leaves the text unset instead of failing the build.
            createdTime.SetBinding(Label.TextProperty, "PostsCreateDateTime");
			summaryText = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Margin = new Thickness(0, 0, 0, 9)
            };
            summaryText.SetBinding(Label.TextProperty, "PostsSummary");

			timeAndSummaryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(15, 0),
                Spacing = 0,
                Children = 
                {
                    createdTime,
                    summaryText,
                }
            };
			
			// Only the picture height is requested; the width is left to layout and the AspectFit
			// scaling.
			var H = ThemeUtils.PicImageHeight;
			picGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin=new Thickness(15,0,15,13)
			};
			picImage = new XFCachedImage
			{
				HeightRequest = H,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
			};
			picImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PicAttaches");
			picGrid.Children.Add(picImage, 0, 0);

			// A hidden grid takes no room in the stack, so posts without a picture also lose its
			// 13-unit bottom margin.
			picGrid.SetBinding(Grid.IsVisibleProperty, "PicAttachesVisible");

			// This one recognizer instance is shared by the time, summary, their stack, the
			// picture, its grid and the comments icon, all of which OnTappedEvent maps to the
			// comments action.
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += OnTappedEvent;
			createdTime.GestureRecognizers.Add(tapGestureRecognizer);
			summaryText.GestureRecognizers.Add(tapGestureRecognizer);
			timeAndSummaryLayout.GestureRecognizers.Add(tapGestureRecognizer);
			picImage.GestureRecognizers.Add(tapGestureRecognizer);
			picGrid.GestureRecognizers.Add(tapGestureRecognizer);

            // Row height shared by the icon grid and both icons.
            var H1 = 38d;
            var gridIcon = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 10,
                HeightRequest = H1
            };

            dlikeImage = new XFImage
            {
                HeightRequest = H1,
				IsClickable=true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = ThemeUtils.GetImageSource("like_icon")
            };
            // Once a BindingContext is set, this binding drives Source and replaces the default
            // like_icon assigned above.
            dlikeImage.SetBinding(Image.SourceProperty, "LikeImageSource");

            var dlikeCount = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("third_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            dlikeCount.SetBinding(Label.TextProperty, "LikeCountText");
            dlikeCount.SetBinding(Label.TextColorProperty, "LikeCountTextColor");
            // The like icon gets its own recognizer but the same handler; the sender check in
            // OnTappedEvent is what turns it into LikeArgument.
            var tapGestureLikeRecognizer = new TapGestureRecognizer();
            tapGestureLikeRecognizer.Tapped += OnTappedEvent;
            dlikeImage.GestureRecognizers.Add(tapGestureLikeRecognizer);

            commentsImage = new XFImage
            {
				IsClickable = true,
                HeightRequest = H1,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = ThemeUtils.GetImageSource("comment_icon")
            };
            commentsImage.SetBinding(Image.SourceProperty, "CommentsImageSource");

            var commentsCount = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("third_important_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
            };
            commentsCount.SetBinding(Label.TextProperty, "CommentsCountText");
            commentsImage.GestureRecognizers.Add(tapGestureRecognizer);

            // Columns 0 to 3 hold like icon, like count, comments icon and comments count,
            // separated by the grid's ColumnSpacing of 10.
            gridIcon.Children.Add(dlikeImage, 0, 0);
            gridIcon.Children.Add(dlikeCount, 1, 0);
            gridIcon.Children.Add(commentsImage, 2, 0);
            gridIcon.Children.Add(commentsCount, 3, 0);

            StackLayout layoutMain = new StackLayout
            {
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
				Padding = 0,
                Children = 
                {
                    timeAndSummaryLayout,
					picGrid,
					new BoxView
					{
						BackgroundColor = ThemeUtils.SeparatorColor(),
						HeightRequest = 1,
                        WidthRequest=App.AppAreaWidth,
					},
                    gridIcon,
					new BoxView 
                    { 
						BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"), 
                        HeightRequest = 10,
                        WidthRequest=App.AppAreaWidth,
				    },              
                }
            };
            View = layoutMain;
        }

        /// <summary>
        /// Maps the tapped view to an action name by reference equality: the time, summary, their
        /// stack, the picture, its grid or the comments icon give CommentsArgument, and the like
        /// icon gives LikeArgument.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            // No ArgumentInfo is built when nothing subscribes.
            if (PostsCellTapEvent != null)
            {
                ArgumentInfo args = new ArgumentInfo();
				if (sender == timeAndSummaryLayout || sender == createdTime||
						sender == summaryText || sender == this.picImage || sender == this.picGrid || sender == commentsImage)
                {
                    args.ArgumentType = "CommentsArgument";
                }
                if (sender == dlikeImage)
                {
                    args.ArgumentType = "LikeArgument";
                }
                // ArgumentType is assigned only for senders matched above, and the event is raised
                // only when it ends up non-empty.
                if (!string.IsNullOrEmpty(args.ArgumentType))
                {
                    PostsCellTapEvent(this, new Common.AbsEventArgs<ArgumentInfo>(args));
                }

            }
        }



    }
}
