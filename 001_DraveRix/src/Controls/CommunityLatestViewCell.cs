/*
 * Displays one community post as a list cell: a title and a three-line summary with an optional
 * attached picture beside them, then a row with the author's round avatar, nickname, timestamp and
 * like/comment counters, then a grey spacer band. Almost every text, image, size and visibility is
 * bound to the cell's BindingContext, so the item model has to supply the layout numbers too
 * (CommentInfoHeight, CommentDescriptHeight, TitleAndDescriptLayoutWidth, RightLayoutWidth). One
 * TapGestureRecognizer is shared by the tappable children and the root view. OnTappedEvent works
 * out which element was tapped, turns that into an argument type string and raises
 * ViewCellTapEvent.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Common;
using FFImageLoading.Forms;
using System.Collections.Generic;
using FFImageLoading.Transformations;

namespace DraveRix.Controls
{
	public class CommunityLatestViewCell : ViewCell
	{
		XFLabel mvTitleLabel;
		XFLabel mvDescriptLabel;
		StackLayout mvTitleAndDescriptLayout;
		XFCachedImage mvPicImg;
		StackLayout mvCommentInfoLayout;
		XFCachedImage mvUserIcon;
		Label mvNameLabel;
		Label mvDateTimeLabel;
		XFImage mvDLikeImg;
		Label mvDLikeCounts;
		StackLayout mvDLikeLayout;
		XFImage mvCommentsImg;
		Label mvCommentsCounts;
		StackLayout mvCommentLayout;
		/// <summary>
		/// Raised with the cell as sender and an AbsEventArgs&lt;ArgumentInfo&gt;, so handlers must
		/// cast the args to read ArgumentType. It fires only for taps that OnTappedEvent maps to a
		/// type.
		/// </summary>
		public event EventHandler ViewCellTapEvent;

		public CommunityLatestViewCell (double pWidth)
		{
			// Height of 32 shared by the bottom row, the counter grid, both counter stacks and the
			// like/comment icons, so that whole row lines up.
			var tempHeightRequest=32;
			this.mvTitleLabel=new XFLabel{
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions=LayoutOptions.Start,
				VerticalTextAlignment=TextAlignment.Center,
				LineBreakMode=LineBreakMode.TailTruncation,
				TextColor=ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize=ThemeUtils.FontSizeSSMedium()
			};
			// Binding paths are plain strings and must match the model's property names. A
			// misspelled path is not a compile error; the property just keeps its default.
			this.mvTitleLabel.SetBinding(Label.HeightRequestProperty,"CommentTitleHeight");
			// The title, the summary and their container all bind to the same width, so the text
			// column stops at one edge and leaves RightLayoutWidth for the picture.
			this.mvTitleLabel.SetBinding(Label.WidthRequestProperty,new Binding("TitleAndDescriptLayoutWidth"));
			this.mvTitleLabel.SetBinding(Label.TextProperty,"CommentTitle");
			this.mvTitleLabel.SetBinding(Label.IsVisibleProperty,"CommentTitleIsVisible");

			// At most 3 lines are shown; longer summaries end in an ellipsis because of
			// TailTruncation.
			this.mvDescriptLabel=new XFLabel{
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions=LayoutOptions.CenterAndExpand,
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize=ThemeUtils.FontSizeSmall(),
				Lines=3,
                LineBreakMode=LineBreakMode.TailTruncation
			};
			this.mvDescriptLabel.SetBinding(Label.HeightRequestProperty,"CommentDescriptHeight");
			this.mvDescriptLabel.SetBinding(Label.WidthRequestProperty,new Binding("TitleAndDescriptLayoutWidth"));
			this.mvDescriptLabel.SetBinding(Label.TextProperty,"CommentSummaryOrMsg");

			this.mvTitleAndDescriptLayout=new StackLayout{
				Orientation=StackOrientation.Vertical,
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions=LayoutOptions.Start,
				Padding=new Thickness(0),
				Spacing=0,
				Children=
				{
					this.mvTitleLabel,
					this.mvDescriptLabel
				}
			};
			// Uses the same CommentInfoHeight as mvCommentInfoLayout, so the text column fills the
			// whole upper row.
			this.mvTitleAndDescriptLayout.SetBinding(StackLayout.HeightRequestProperty,"CommentInfoHeight");
			this.mvTitleAndDescriptLayout.SetBinding(StackLayout.WidthRequestProperty,new Binding("TitleAndDescriptLayoutWidth"));
            this.mvPicImg = new XFCachedImage
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Aspect=Aspect.AspectFit
            };
            // The picture's height follows the summary's height. With AspectFit the image scales
            // to fit that height and is not cropped.
            this.mvPicImg.SetBinding(Image.HeightRequestProperty,"CommentDescriptHeight");
			this.mvPicImg.SetBinding(XFCachedImage.SourceProperty,"PicAttaches");
			this.mvPicImg.SetBinding(XFCachedImage.IsVisibleProperty,"PicAttachesVisible");
            var picImgLayout=new StackLayout{
                Orientation=StackOrientation.Vertical,
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.CenterAndExpand,
                Padding=new Thickness(0),
                Margin=new Thickness(0),
                Spacing=0,
                Children=
                {
                    this.mvPicImg
                }
            };
            picImgLayout.SetBinding(StackLayout.HeightRequestProperty,new Binding("CommentDescriptHeight"));
            picImgLayout.SetBinding(StackLayout.WidthRequestProperty,new Binding("RightLayoutWidth"));
            // The wrapper is hidden together with the image, so a post without a picture also
            // gives up the right column's reserved width.
            picImgLayout.SetBinding(StackLayout.IsVisibleProperty,new Binding("PicAttachesVisible"));
            // Upper row: the text column on the left and the picture column on the right, 3 units
            // apart, with 10 horizontal and 5 vertical padding.
            this.mvCommentInfoLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(10,5),
				Spacing=3,
				Children=
				{
				    this.mvTitleAndDescriptLayout,
                    picImgLayout
				}
			};
			this.mvCommentInfoLayout.SetBinding(StackLayout.HeightRequestProperty,"CommentInfoHeight");

			int userIconSize = ThemeUtils.MenuIconSizeS;
			// CircleTransformation crops the avatar to a circle. The URL is bound through
			// ImageSourceUrlProperty rather than Source.
			this.mvUserIcon = new XFCachedImage
			{
				WidthRequest =userIconSize,
				HeightRequest = userIconSize,
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
                Aspect=Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>{
                    new CircleTransformation ()
                }
			};
			this.mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty,"IconAvatar");

			this.mvNameLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment=TextAlignment.Start,
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize=ThemeUtils.FontSizeSSmall(),
                Margin=new Thickness(5,0,0,0)
            };
			this.mvNameLabel.SetBinding(Label.TextProperty,"NickName");

			this.mvDateTimeLabel=new Label{
				TextColor=ThemeUtils.GetColorByRscId("sys_label_font_color"),
				HorizontalOptions=LayoutOptions.FillAndExpand,
				VerticalOptions=LayoutOptions.Center,
				HorizontalTextAlignment=TextAlignment.Start,
				FontSize=ThemeUtils.FontSizeFixMicro(),
				Margin=new Thickness(5,0,0,0)
			};
			this.mvDateTimeLabel.SetBinding(Label.TextProperty,"CommentCreateTime");

			// Right end of the bottom row: column 0 holds the like counter and column 1 the
			// comment counter. Its width binds to RightLayoutWidth, the same value as the picture
			// column, so the counters sit under the picture.
			var tempGrid=new Grid();
			tempGrid.HeightRequest=tempHeightRequest;
			tempGrid.HorizontalOptions = LayoutOptions.End;
			tempGrid.VerticalOptions = LayoutOptions.Start;
			tempGrid.RowSpacing = 0;
			tempGrid.ColumnSpacing = 0;
			tempGrid.SetBinding(Grid.WidthRequestProperty,new Binding("RightLayoutWidth"));
			this.mvDLikeImg = new XFImage{
				IsClickable=true,
				HeightRequest=tempHeightRequest,
                Aspect=Aspect.AspectFit,
                HorizontalOptions= LayoutOptions.End,
                VerticalOptions=LayoutOptions.Center,
			};
            this.mvDLikeImg.SetBinding(XFImage.SourceProperty,"LikeImageSource");
			this.mvDLikeImg.SetBinding(XFImage.IsVisibleProperty,"LikeEnable");
			this.mvDLikeCounts = new Label
			{
				HorizontalOptions= LayoutOptions.Start,
				VerticalOptions =LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
				FontSize=ThemeUtils.FontSizeSSmall(),
				VerticalTextAlignment=TextAlignment.Center
			};
			this.mvDLikeCounts.SetBinding(Label.TextProperty,"DlikeCounts");
			// Once this binding resolves, LikeCountTextColor replaces the theme colour set in the
			// initializer, so the model can colour the count, for example by like state.
			this.mvDLikeCounts.SetBinding(Label.TextColorProperty,"LikeCountTextColor");
			this.mvDLikeCounts.SetBinding(Label.IsVisibleProperty,"LikeEnable");
			this.mvCommentsImg = new XFImage{
				IsClickable=true,
				HeightRequest=tempHeightRequest,
                Aspect=Aspect.AspectFit,
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.CenterAndExpand,
			};
			this.mvCommentsImg.SetBinding(XFImage.SourceProperty,"CommentsImageSource");
			this.mvCommentsImg.SetBinding(XFImage.IsVisibleProperty,"CommentEnable");
			this.mvCommentsCounts = new Label
			{
				HorizontalOptions=LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
				FontSize=ThemeUtils.FontSizeSSmall(),
				VerticalTextAlignment=TextAlignment.Center
			};
			this.mvCommentsCounts.SetBinding(Label.TextProperty,"CommentsCount");
			this.mvCommentsCounts.SetBinding(Label.IsVisibleProperty,"CommentEnable");
			// The outer FillAndExpand stack fills its grid cell and the inner CenterAndExpand
			// stack centres the icon and count pair inside it. Only the outer stack gets the tap
			// recognizer.
			this.mvDLikeLayout = new StackLayout{
				Orientation= StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				VerticalOptions=LayoutOptions.Start,
				HeightRequest=tempHeightRequest,
				Padding=new Thickness(0),
				Spacing=0,
				Children={
					new StackLayout{
						Orientation=StackOrientation.Horizontal,
						HorizontalOptions=LayoutOptions.CenterAndExpand,
								VerticalOptions = LayoutOptions.Start,
						HeightRequest=tempHeightRequest,
						Padding=new Thickness(0),
						Spacing=3,
						Children={
							mvDLikeImg,mvDLikeCounts
						}
					}
				}
			};
			// Built the same way as the like layout, but holds the comment icon and count; it goes
			// in grid column 1.
			this.mvCommentLayout = new StackLayout{
				Orientation= StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				VerticalOptions=LayoutOptions.Start,
				HeightRequest=tempHeightRequest,
				Padding=new Thickness(0),
				Spacing=0,
				Children={
					new StackLayout{
						Orientation=StackOrientation.Horizontal,
						HorizontalOptions=LayoutOptions.CenterAndExpand,
						VerticalOptions = LayoutOptions.Start,
						HeightRequest=tempHeightRequest,
						Padding=new Thickness(0),
						Spacing=3,
						Children={
							mvCommentsImg,mvCommentsCounts
						}
					}
				}
			};
			tempGrid.Children.Add(this.mvDLikeLayout, 0, 0);
			tempGrid.Children.Add(this.mvCommentLayout, 1, 0);
			// Left to right: avatar, nickname, date, counter grid. The date label is
			// FillAndExpand, so it takes the free space and pushes the grid to the right edge.
			var tempBottomRightLayout=new StackLayout{
				HeightRequest=tempHeightRequest,
				Orientation=StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				VerticalOptions=LayoutOptions.Start,
				Padding=new Thickness(10,0),
				Spacing=0,
				Children={
					mvUserIcon,mvNameLabel,mvDateTimeLabel,tempGrid
				}
			};
            // The root stacks the upper row, the bottom row and a 10-unit BoxView in the page
            // background colour. That band is the visible gap between cells.
            var contentLayout = new StackLayout
            {
                BackgroundColor=ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0,2),
                Spacing = 0,
                Children = 
				{
					mvCommentInfoLayout,tempBottomRightLayout,new BoxView{
						BackgroundColor=ThemeUtils.GetColorByRscId("page_background_color"),
						HeightRequest=10,
						HorizontalOptions=LayoutOptions.FillAndExpand,
						VerticalOptions=LayoutOptions.Start
					}
                }
            };

            View = contentLayout;
			// A single recognizer instance is attached to many elements. In Tapped, the sender is
			// the element that was tapped, and OnTappedEvent compares it by reference against the
			// fields below.
			var tap=new TapGestureRecognizer();
			tap.Tapped+=new System.EventHandler(this.OnTappedEvent);
			this.mvTitleLabel.GestureRecognizers.Add(tap);
			this.mvDescriptLabel.GestureRecognizers.Add(tap);
			this.mvTitleAndDescriptLayout.GestureRecognizers.Add(tap);
			this.mvPicImg.GestureRecognizers.Add(tap);
			this.mvUserIcon.GestureRecognizers.Add (tap);
			this.mvNameLabel.GestureRecognizers.Add (tap);
			this.mvDateTimeLabel.GestureRecognizers.Add (tap);
			this.mvDLikeImg.GestureRecognizers.Add(tap);
			this.mvDLikeCounts.GestureRecognizers.Add(tap);
			this.mvDLikeLayout.GestureRecognizers.Add(tap);

			this.mvCommentsImg.GestureRecognizers.Add(tap);
			this.mvCommentsCounts.GestureRecognizers.Add(tap);
			this.mvCommentLayout.GestureRecognizers.Add(tap);

			// The root view also gets the recognizer; OnTappedEvent treats a tap reported for View
			// as opening comments.
			View.GestureRecognizers.Add (tap);
		}

		/// <summary>
		/// Maps the tapped element to one of four argument types. The sender groups are disjoint,
		/// so the independent if statements can match at most once and their order does not matter.
		/// </summary>
		void OnTappedEvent (object sender, EventArgs e)
		{
			// When nobody subscribes, no ArgumentInfo is built and the tap is ignored.
			if (ViewCellTapEvent != null) {
				var tempArgInfo=new ArgumentInfo();
				// Text, comment counter and root-view taps open the comments. For example, a tap
				// on mvCommentsCounts gives "CommentsArgument", while a tap on mvCommentsImg gives
				// the same value.
				if(sender==this.mvTitleLabel||sender==this.mvDescriptLabel||sender==this.mvTitleAndDescriptLayout
					||sender==this.mvCommentsImg||sender==this.mvCommentsCounts||sender==this.mvCommentLayout
					||sender==this.View){
					tempArgInfo.ArgumentType = "CommentsArgument";
				}
				if(sender==this.mvPicImg){
					tempArgInfo.ArgumentType = "ImageToZoomArgument";
				}
				// The avatar, nickname and date all mean the author, so they share
				// "UserPortfoliosArgument".
				if(sender==this.mvUserIcon||sender==this.mvNameLabel||sender==this.mvDateTimeLabel){
					tempArgInfo.ArgumentType = "UserPortfoliosArgument";
				}
				// The like icon, its count and its stack all give "LikeArgument", even though the
				// count is just a label.
				if(sender==this.mvDLikeImg||sender==this.mvDLikeLayout||sender==this.mvDLikeCounts){
					tempArgInfo.ArgumentType = "LikeArgument";
				}
				// The event is raised only when a branch above set a non-empty ArgumentType. A tap
				// from a sender not listed in any group is dropped.
				if (!string.IsNullOrEmpty (tempArgInfo.ArgumentType)) {
					ViewCellTapEvent (this,new AbsEventArgs<ArgumentInfo>(tempArgInfo));
				}
			}
		}
	}
}
