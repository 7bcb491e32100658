/*
 * Builds a read-only detail screen for one competition, whose text and images all come from a view
 * model through data bindings. CreateComponents reads the navigation argument (competition ID,
 * participation flag and competition state) and creates and configures the view model from it. It
 * then builds a scrolling stack of a poster, three text sections and a join button. It attaches
 * that stack to the page and runs the view model's load command last. Clicking the join button
 * runs the join command only while the view model reports that the user is not yet participating.
 */
using System;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Competition;
using Xamarin.Forms;
using FFImageLoading.Forms;
using DraveRix.Controls;
using DraveRix.Enums.String;
using DraveRix.Services;

namespace DraveRix.Pages.Competition
{
    public class CompetitionInfoPage : AbsPage
    {
        /// <summary>
        /// Stays null when the argument check in CreateComponents fails, and is passed to the view
        /// model constructor in that state as well.
        /// </summary>
        String mvCompetitionID;
        /// <summary>
        /// Created in CreateComponents. OnJoinEvent reads it, which works because the join button
        /// it handles is built in that same method.
        /// </summary>
        CompetitionInfoViewModel mvViewModel;
        /// <summary>
        /// Hands the argument to the base page, which exposes it as mvArgumentInfo for
        /// CreateComponents to read.
        /// </summary>
        public CompetitionInfoPage(Models.ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public CompetitionInfoPage() 
        {
        }
        public override void CreateComponents()
        {
			
			// These defaults (button shown, not participating) remain in effect whenever the
			// argument is missing or incomplete.
			Boolean joinBtnIsVisible = true;
			Boolean competitionIsParticipate = false;
			// All of ArgumentType, ArgumentValue2 and ArgumentValue3 must be non-null before any
			// of them is read. For example, if the state is given but the participation flag is
			// null, the defaults above apply and the ID stays null.
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentType != null && mvArgumentInfo.ArgumentValue2 != null && mvArgumentInfo.ArgumentValue3 != null)
			{  
                mvCompetitionID = mvArgumentInfo.ArgumentType;
				// Direct unboxing casts, so ArgumentValue2 must hold a Boolean and ArgumentValue3
				// a CompetitionState, or an InvalidCastException is thrown.
				competitionIsParticipate = (Boolean)mvArgumentInfo.ArgumentValue2;
				CompetitionState state = (CompetitionState)mvArgumentInfo.ArgumentValue3;
				// Only an ended competition hides the join button; every other state leaves it
				// visible.
				if(state == CompetitionState.StateEnded)
				{
					joinBtnIsVisible = false;
				}
				else
				{
                	joinBtnIsVisible = true;
				}
			}

            // The two flags are assigned after construction and before the page binds to the view
            // model, so the bindings pick up these values.
            mvViewModel = new CompetitionInfoViewModel(mvCompetitionID);
            mvViewModel.CurrentPage = this;
			mvViewModel.IsParticipate = competitionIsParticipate;
			mvViewModel.JoinBtnIsVisible = joinBtnIsVisible;
            // Set before the controls exist. Each control gets this context by inheritance once it
            // is placed under the page, so the bindings below need no explicit source.
            BindingContext = mvViewModel;


            // Ties the page's busy indicator to the view model's IsBusy, so it follows the view
            // model's loading and joining work.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            // Keeps the poster at a 750:264 width-to-height ratio of the app area. For example, a
            // width of 375 gives a height of 375 × 264 / 750 = 132.
            Double posterImageHeight =  App.AppAreaWidth * 264 / 750;

            var posterImage = new XFCachedImage()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = posterImageHeight,
                Aspect = Aspect.AspectFit
            };
            // The poster URL comes from PosterAttaches. AspectFit scales the image to fit inside
            // the computed height without cropping.
            posterImage.SetBinding(XFCachedImage.ImageSourceUrlProperty, "PosterAttaches");


            var introductionTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelIntroduction"),                                  
            };
            var introduction = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall()
            };
            introduction.SetBinding(Label.TextProperty, new Binding("Introduction"));

            // Each section is a card with the content background and 16 horizontal and 10 vertical
            // padding; the rules and schedule cards below repeat this layout.
            var introductionRow = new StackLayout
            {

                BackgroundColor =ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(16, 10),
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    introductionTitle,introduction
                }
            };

            var fundRuleTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelCompetitionRules"),
            };
            // Caption labels use Start so they take only their own width, leaving the
            // FillAndExpand value label beside them the rest of the row.
            var fundLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelInitialFund"),
            };
            var fund = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor =  DraveRix.Theme.ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall()
            };
            // Filled from the view model's InitialFund once loading completes.
            fund.SetBinding(Label.TextProperty, new Binding("InitialFund"));
            // Horizontal caption/value pair; the rules and schedule rows below follow the same
            // shape.
            var fundRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    fundLabel,fund
                }
            };

            var transferLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelTypeOfProducts"),
            };
            var transfer = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall(),
            };
            // The row is labelled as product types even though its variables are named transfer.
            transfer.SetBinding(Label.TextProperty, new Binding("TypeOfProducts"));
            var transferRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    transferLabel,transfer
                }
            };

            // Groups the rules title with its two caption/value rows into one card.
            var fundRuleRow = new StackLayout
            {

                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(16, 10),
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    fundRuleTitle,fundRow,transferRow
                }
            };

            var eventContentTitle = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelSchedule"),
            };
            var eventTimeLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelRegistration"),
            };
            var eventTime = new Label()
            {
               HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
            };
            // The registration period text comes from the view model's Registration property.
            eventTime.SetBinding(Label.TextProperty, new Binding("Registration"));
            var eventTimeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    eventTimeLabel,eventTime
                }
            };
            var competitionTimeLabel = new Label()
            {
               HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
				FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelTransaction"),
            };
            var competitionTime = new Label()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
				FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
            };
            // The value for the row captioned as the transaction period is bound to the view
            // model's Competition property.
            competitionTime.SetBinding(Label.TextProperty, new Binding("Competition"));
            var competitionTimeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    competitionTimeLabel,competitionTime
                }
            };

            var eventContentRow = new StackLayout
            {

                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
              HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(16, 10),
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    eventContentTitle,eventTimeRow,competitionTimeRow
                }
            };

            // Width subtracts 26 to match the 13-unit left and right margins, so the button plus
            // margins spans the page content width.
            var joinBtn = new XFButton()
            {
                WidthRequest = PageContentWidth - 26,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(13, 20)
            };
			// Visibility, text, colour, image and drawable selector are all bound. The view model
			// can therefore restyle or hide the button, for example after joining, without the
			// page rebuilding it.
			joinBtn.SetBinding(XFButton.IsVisibleProperty, new Binding("JoinBtnIsVisible"));
			joinBtn.SetBinding(XFButton.TextProperty, new Binding("JoinBtnText"));
			joinBtn.SetBinding(XFButton.TextColorProperty, new Binding("JoinBtnTextColor"));
			joinBtn.SetBinding(XFButton.ImageFileProperty, new Binding("JoinBtnImageFile"));
			joinBtn.SetBinding(XFButton.DrawableSelectorProperty, new Binding("JoinBtnDrawableSelector"));
            // Handled in OnJoinEvent, which checks participation before joining.
            joinBtn.Clicked += OnJoinEvent;

            
            // The join button is the last child inside the scrolled stack, so it scrolls with the
            // content instead of staying pinned at the bottom.
            var scrollerView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 0),
                Content = new StackLayout
                {

                    BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0,
                    Spacing = 10,
                    Margin = new Thickness(0, 0, 0, 0),
                    Children ={
                            posterImage,
                            introductionRow,
                            fundRuleRow,
                            eventContentRow,
							joinBtn
                    }
                }
            };

            // The scroll view becomes the page body through the base page's AddContentView.
            AddContentView(scrollerView);
            // Runs last, after every control and binding exists, so the loaded values update the
            // controls through their bindings.
            mvViewModel.LoadInfoCommand.Execute(null);
        }
		void OnJoinEvent(object sender, EventArgs e)
		{
            // A participant can still see and click the button while the competition has not
            // ended; the click then does nothing here.
            if(!mvViewModel.IsParticipate)
            {
                mvViewModel.JoinCompetitionCommand.Execute(null);
            }
		}
	}
}
