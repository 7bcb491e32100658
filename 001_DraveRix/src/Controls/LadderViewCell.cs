/*
 * Builds a list cell for one ranked entry: a header strip (rank text or rank image, circular
 * cached avatar, broker badge with name and sub-name, follow button), a separator, a four-column
 * grid of labelled figures, and a page-coloured divider below. All sizes are computed once in the
 * constructor from the pHeight and pWidth it is given. Everything shown comes from bindings by
 * property name against the cell's BindingContext, so renaming a model property silently blanks
 * the matching view. The follow button, the avatar and the whole cell all send taps to one
 * handler, which raises LadderCellTapEvent with an ArgumentInfo saying whether the button was
 * tapped.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using System.Collections.Generic;
using FFImageLoading.Transformations;
using DraveRix.Common;

using DraveRix.Theme;
using DraveRix.Models;

namespace DraveRix.Controls
{
    public class LadderViewCell : ViewCell
    {
        /// <summary>
        /// Kept as a field so OnTappedEvent can compare the sender against it by reference; that
        /// comparison is the only thing that separates a subscribe tap from any other tap.
        /// </summary>
        private XFButton mvFollowingBtn;
        /// <summary>
        /// Kept as a field because the constructor attaches the shared tap recognizer to it after
        /// the layout is built.
        /// </summary>
        private XFCachedImage mvUserIcon;

        /// <summary>
        /// Raised only from OnTappedEvent; the EventArgs passed is an
        /// AbsEventArgs&lt;ArgumentInfo&gt;, so handlers must cast e to read ArgumentType.
        /// </summary>
        public event EventHandler LadderCellTapEvent;

        /// <summary>
        /// pHeight covers the whole cell, including the 10-unit divider at the bottom; pWidth sets
        /// both the outer layout width and the divider width.
        /// </summary>
        public LadderViewCell(double pHeight, double pWidth)
        {
        	// The 36 subtracted equals mvInfoCell's fixed horizontal overhead: padding 5 + 15 =
        	// 20, plus two gaps of spacing 8 = 16 between its three children. What remains is
        	// split among the rank/avatar block, the name column and the follow button. Example:
        	// pWidth 360 gives 324.
        	double mvContentWidth = pWidth - 20 - 16;
            double mvDivideHeight = 10;
            // Example: pHeight 130 gives an info height of 120, and mvValueHeight is 120 - 47 = 73
            // for the figures grid.
            double mvInfoHeight = pHeight - mvDivideHeight;
            double mvInfoTextHeight = 47;
            double mvValueHeight = mvInfoHeight - mvInfoTextHeight;
			// Example: a content width of 324 gives a 64.8 block, which must hold both the rank
			// cell and the avatar (see mvRankCell's width).
			double mvRankCellWidth = mvContentWidth * 0.2;
			double mvUserIconSizeWidth = 66;

			// Only the follow-button slot widens on iOS, so the name column is 3 narrower there.
			if (Device.OS == TargetPlatform.iOS) {
				mvUserIconSizeWidth = 69;
			}

            double mvBrokerMargin = 5;
			double mvBrokerIconWidth = 20;
            // Example with 324, 64.8 and 66 gives 193.2 for the name column. The three header
            // children then add up exactly to mvContentWidth.
            double mvNameColumnWidth = mvContentWidth - mvRankCellWidth - mvUserIconSizeWidth;
            // The broker badge takes 20 plus its 5 margin on each side, so the nickname gets 193.2
            // - 30 = 163.2 in the example.
            double mvNickNameWidth = mvNameColumnWidth - mvBrokerIconWidth - (mvBrokerMargin * 2);
            double mvUserIconSize = ThemeUtils.MenuIconSizeN;

        	// Starts hidden; the RankViewIsVisible binding decides whether the text rank or
        	// mvRankIcon shows, and both sit in the same slot.
        	var mvRankView = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
            };
            mvRankView.TextColor = ThemeUtils.GetColorByRscId("headtab_normal_font_color");
            mvRankView.FontSize = ThemeUtils.FontSizeSSMedium();
            mvRankView.HorizontalTextAlignment = TextAlignment.Center;
            mvRankView.VerticalTextAlignment = TextAlignment.Center;
            mvRankView.SetBinding(Label.IsVisibleProperty, "RankViewIsVisible");
            mvRankView.SetBinding(Label.TextProperty, "RankText");

            var mvRankIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = ThemeUtils.MenuIconSizeS,
                HeightRequest = ThemeUtils.MenuIconSizeS,
                IsVisible = false,
                Aspect = Aspect.AspectFit,
            };
            // Defaults to hidden like mvRankView, so if neither visibility flag is set nothing
            // appears in the rank slot.
            mvRankIcon.SetBinding(Image.IsVisibleProperty, "RankIconIsVisible");
            mvRankIcon.SetBinding(Image.SourceProperty, "RankIconSource");

            // Its width is the rank block minus the avatar, so the rank cell and mvUserIcon
            // together fill exactly mvRankCellWidth in mvContentCell.
            var mvRankCell = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = mvRankCellWidth - mvUserIconSize,
                Padding = 0,
                Spacing = 0,
                Children =
                {
                	mvRankView,
					mvRankIcon
                }
            };

            // CircleTransformation crops the downloaded avatar to a circle before display; the
            // avatar is square at ThemeUtils.MenuIconSizeN.
            mvUserIcon = new XFCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = mvUserIconSize,
                HeightRequest = mvUserIconSize,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
	            {
	                new CircleTransformation(),
	            },
            };
            // The avatar binds a URL property, while the broker badge below binds its source
            // property directly, so the two model properties must supply different kinds of value.
            mvUserIcon.SetBinding(XFCachedImage.ImageSourceUrlProperty, "UserAvatar");

            var mvContentCell = new StackLayout
            {
            	WidthRequest = mvRankCellWidth,
                HeightRequest = mvInfoTextHeight,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Children = {
                	mvRankCell,
                    mvUserIcon
                }
            };

            // The horizontal margin of mvBrokerMargin on both sides is what mvNickNameWidth
            // subtracts twice.
            var mvBrokerIcon = new XFCachedImage
            {
                Margin = new Thickness(mvBrokerMargin, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = mvBrokerIconWidth,
                HeightRequest = mvBrokerIconWidth,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
	            {
	                new CircleTransformation(),
	            },
            };
            mvBrokerIcon.SetBinding(XFCachedImage.IsVisibleProperty, "BrokerIsVisible");
            mvBrokerIcon.SetBinding(XFCachedImage.SourceProperty, "BrokerUrl");

            // TailTruncation cuts a long nickname to mvNickNameWidth with an ellipsis instead of
            // wrapping it onto the sub-name line.
            var mvNickNameLabel = new Label
            {
                HeightRequest = mvInfoTextHeight * 0.6,
                WidthRequest = mvNickNameWidth,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            mvNickNameLabel.SetBinding(Label.TextProperty, "NickName");

            // Height is half the info strip, and mvSubDisplayNameLabel takes the other half; with spacing 5
            // the two together ask for 52 against the 47 of mvNickCell.
            var mvNickNameCell = new StackLayout
            {
            	WidthRequest = mvNameColumnWidth,
            	HeightRequest = mvInfoTextHeight * 0.5,
                Padding = new Thickness(0, 3, 0, 0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Children = {
                    mvBrokerIcon,
                    mvNickNameLabel
                }
            };

            // This label binds SubDisplayName, and mvNickNameLabel binds
            // NickName.
            var mvSubDisplayNameLabel = new Label
            {
            	WidthRequest = mvNameColumnWidth,
                HeightRequest = (mvInfoTextHeight * 0.5),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = ThemeUtils.FontSizeNineMicro(),
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalTextAlignment = TextAlignment.Start
            };
            mvSubDisplayNameLabel.SetBinding(Label.TextProperty, "SubDisplayName");

            // Stacks the badge-and-nickname row over the sub-name label in the 47-high header
            // strip.
            var mvNickCell = new StackLayout
            {
            	WidthRequest = mvNameColumnWidth,
            	HeightRequest = mvInfoTextHeight,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 5,
                Children = {
            		mvNickNameCell,
                    mvSubDisplayNameLabel
                }
            };

            // Width matches the slot subtracted in mvNameColumnWidth; changing one without the
            // other shifts the name column.
            mvFollowingBtn = new XFButton
            {
	            WidthRequest = mvUserIconSizeWidth,
	            HeightRequest = 24,
	            FontSize = ThemeUtils.FontSizeFixMicro(),
	            HorizontalOptions = LayoutOptions.CenterAndExpand,
	            VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Text colour, visibility, image, drawable selector and text all come from the model,
            // so one button can show followed and unfollowed states without code here. The string
            // overload and new Binding(...) create the same path binding.
            mvFollowingBtn.SetBinding(Button.TextColorProperty, "FollowingBtnTextColor");
            mvFollowingBtn.SetBinding(XFButton.IsVisibleProperty, new Binding("FollowingBtnIsVisible"));
            mvFollowingBtn.SetBinding(XFButton.ImageFileProperty, new Binding("FollowingBtnImageFile"));
            mvFollowingBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("FollowingBtnDrawableSelector"));
            mvFollowingBtn.SetBinding(XFButton.TextProperty, new Binding("FollowingBtnText"));
            // Button.Clicked passes the button itself as sender, which is how OnTappedEvent
            // recognizes a subscribe tap.
            mvFollowingBtn.Clicked += OnTappedEvent;

            // Its padding and spacing are the 20 + 16 subtracted at the top of the constructor;
            // changing either without updating mvContentWidth makes the children overflow or leave
            // a gap.
            var mvInfoCell = new StackLayout
            {
            	HeightRequest = mvInfoTextHeight,
                Padding = new Thickness(5, 0, 15, 0),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 8,
                Children = {
                	mvContentCell,
                    mvNickCell,
                    mvFollowingBtn
                }
            };

            // The caption text comes from ThemeUtils.GetLabel at construction, so the four
            // captions are set once and are not bound. Only the value labels below change with the
            // model.
            var mvGPTText = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelGrossProfit2"),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };

            var mvNOTText = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelNoOfTrade"),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };

            var mvSubscriberText = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelSubscriber"),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };

            var mvAccOpenDateText = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelAccountOpeningDate"),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };

            // The only value label whose colour is bound (GrossTextColor); the other three use the
            // fixed theme value colour.
            var mvGPTValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            mvGPTValue.SetBinding(Label.TextColorProperty, "GrossTextColor");
            mvGPTValue.SetBinding(Label.TextProperty, "GrossText");

            var mvNOTValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            mvNOTValue.SetBinding(Label.TextProperty, "TradeCountValue");

            var mvSubscriberValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            mvSubscriberValue.SetBinding(Label.TextProperty, "FollowerValue");

            var mvAccountOpenDateValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };
            mvAccountOpenDateValue.SetBinding(Label.TextProperty, "AccOpenDate");

            // The star columns 2.4 : 2.1 : 2.3 : 3.2 add up to 10, so they take 24%, 21%, 23% and
            // 32% of the width left after the 5 + 10 horizontal padding. The widest column holds
            // the opening date. Example: with a height of 73 and padding of 10 top and 5 bottom,
            // both rows share 58.
            var mvContentGrid = new Grid
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = mvValueHeight,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5, 10, 10, 5),
                ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(2.4, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(2.1, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(2.3, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(3.2, GridUnitType.Star)}
                }
            };

            // Row 0 holds the captions and row 1 the values, so each caption sits directly above
            // its figure in the same column.
            mvContentGrid.Children.Add(mvGPTText, 0, 0);
            mvContentGrid.Children.Add(mvNOTText, 1, 0);
            mvContentGrid.Children.Add(mvSubscriberText, 2, 0);
            mvContentGrid.Children.Add(mvAccOpenDateText, 3, 0);
           
            mvContentGrid.Children.Add(mvGPTValue, 0, 1);
            mvContentGrid.Children.Add(mvNOTValue, 1, 1);
            mvContentGrid.Children.Add(mvSubscriberValue, 2, 1);
            mvContentGrid.Children.Add(mvAccountOpenDateValue, 3, 1);

            // Stacks the header strip, a 1-high separator line and the figures grid, all at the
            // content background colour.
            var mvContent = new StackLayout
            {
        		HeightRequest = mvInfoHeight,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Spacing = 0,
                Children = {
                    mvInfoCell,
                    new BoxView
                    {
               			HeightRequest = 1,
		        	    HorizontalOptions = LayoutOptions.FillAndExpand,
		                VerticalOptions = LayoutOptions.Start,
						BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                	},
                    mvContentGrid
                }
            };

            // The outer layout adds a page-coloured box of mvDivideHeight under the content, so
            // the gap between list rows belongs to each cell rather than to the list.
            View = new StackLayout
            {
            	WidthRequest = pWidth,
                HeightRequest = pHeight,
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Spacing = 0,
                Children = {
					mvContent,
	                new BoxView
	                {
	                    BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
	                    HeightRequest = mvDivideHeight,
		   				WidthRequest = pWidth		                    
	                },
                }
            };

            // A single recognizer instance is attached to both the avatar and the whole cell.
            // Either tap reaches OnTappedEvent with a sender other than mvFollowingBtn and is
            // reported as a portfolio tap.
            var mvSubscribeTapGestureRecognizer = new TapGestureRecognizer();
            mvSubscribeTapGestureRecognizer.Tapped += OnTappedEvent;
            mvUserIcon.GestureRecognizers.Add(mvSubscribeTapGestureRecognizer);
            View.GestureRecognizers.Add(mvSubscribeTapGestureRecognizer);
        }

        /// <summary>
        /// Only forwards to the base class, so property changes behave as in ViewCell itself.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Serves both the follow button's Clicked and the shared tap recognizer. The sender is the
        /// only input used to choose ArgumentType.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            // With no subscriber the tap is dropped and no ArgumentInfo is built.
            if (LadderCellTapEvent != null)
            {
                ArgumentInfo mvArgumentInfo = new ArgumentInfo();
                // A reference comparison: only a Clicked event from this cell's own button gives
                // SubscribeArgument. Taps on the avatar or anywhere else in the cell give
                // UserPortfoliosArgument.
                if (sender == mvFollowingBtn)
                {
                    mvArgumentInfo.ArgumentType = "SubscribeArgument";
                }
                else
                {
                    mvArgumentInfo.ArgumentType = "UserPortfoliosArgument";
                }

                // The cell itself is the sender, so a handler can read the tapped row's
                // BindingContext from it as well as the ArgumentType.
                LadderCellTapEvent(this, new AbsEventArgs<ArgumentInfo>(mvArgumentInfo));
            }
        }
    }
}
