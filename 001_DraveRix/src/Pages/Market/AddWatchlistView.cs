/*
 * Builds a modal popup card with a title, a prefilled text entry, and cancel and confirm buttons.
 * Confirm passes the entry's current text to subscribers of PopupContentItemTapEvent and leaves
 * the popup open. Cancel closes popups.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DraveRix.Common;
using DraveRix.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveRix.Theme;

namespace DraveRix.Pages.Market
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class AddWatchlistView : PopupPage
    {
        XFButton mvDetermineButton;
        XFEntry mvContentEntry;
        XFButton mvCancelButton;
        XFLabel mvTitleLabel;

        public event EventHandler<AbsEventArgs<string>> PopupContentItemTapEvent;
        public AddWatchlistView(string ptitle, string pEntryText, string pPlaceholder, string pCancel, string pDetermine)
        {
            InitializeComponent(ptitle, pEntryText, pPlaceholder, pCancel, pDetermine);
            HasSystemPadding = false;
            IsAnimating = true;
            // Background taps do not close the popup, so only the cancel button or a subscriber
            // closes it.
            CloseWhenBackgroundIsClicked = false;
        }
        /// <summary>
        /// Each button is (270 - 1) / 2 = 134.5 wide, so the two buttons and the 1-unit separator
        /// fill the 270-wide card.
        /// </summary>
        void InitializeComponent(string ptitle, string pEntryText, string pPlaceholder, string pCancel, string pDetermine)
        {
            double separatorThickness = 1;
            double cardHeight = 158;
            double cardWidth = 270;
            double buttonRowHeight = 44;
            double buttonWidth = (cardWidth - separatorThickness) / 2;
             
            double cornerRadius =3;

            mvTitleLabel = new XFLabel
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeMMedium(),
                FontAttributes = FontAttributes.Bold,
                TextColor = ThemeUtils.GetColorByRscId("alert_title_color"),
                Text = ptitle
            };
            mvContentEntry = new XFEntry
            {
                Placeholder = pPlaceholder,
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                HeightRequest = ThemeUtils.EntryHeightN(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Margin = new Thickness(0),
                Padding = new Thickness(20, 0, 0, 0),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                ImageFile = "alert_textfield_bg",
                Text = pEntryText
            };

            mvCancelButton = new XFButton
            {
                HeightRequest = buttonRowHeight,
                WidthRequest = buttonWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = pCancel,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMMedium(),
                ImageFile = "personalInfo_bg",
                DrawableSelector = "personalInfo_bg_drawable_selector"
            };
            mvCancelButton.Clicked += OnClickedOrTappedEvent;

            mvDetermineButton = new XFButton
            {
                HeightRequest = buttonRowHeight,
                WidthRequest = buttonWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = pDetermine,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeMMedium(),
                ImageFile = "personalInfo_bg",
                DrawableSelector = "personalInfo_bg_drawable_selector"
            };
            mvDetermineButton.Clicked += OnClickedOrTappedEvent;

            StackLayout mvContentEntryLayout = new StackLayout
            {
                HeightRequest = cardHeight - buttonRowHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 1,
                Padding = new Thickness(25, 0, 25, 10),
                Children =
                {
                    mvTitleLabel,
                    mvContentEntry
                }
            };

            StackLayout buttonRow = new StackLayout
            {
                HeightRequest = buttonRowHeight,
                WidthRequest = cardWidth,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children =
                {
                    mvCancelButton,
                    new BoxView
                    {
                        WidthRequest = separatorThickness,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    mvDetermineButton
                }
            };

            StackLayout cardContent = new StackLayout
            {
                HeightRequest = cardHeight,
                WidthRequest = cardWidth,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, cornerRadius),
                Spacing = 0,
                Margin = 0,
                Children = 
                {
                    mvContentEntryLayout,
                    new BoxView
                    {
                        HeightRequest = separatorThickness,
                        WidthRequest = App.AppAreaWidth,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    buttonRow
                }
            };



            CircleBoxView circleBox = new CircleBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                HeightRequest = cardHeight,
                WidthRequest = cardWidth,
                CornerRadius = cornerRadius
            };

            Grid cardGrid = new Grid
            {
                HeightRequest = cardHeight,
                WidthRequest = cardWidth,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            cardGrid.Children.Add(circleBox, 0, 0);
            cardGrid.Children.Add(cardContent, 0, 0);

            StackLayout detailsVMain = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { cardGrid }
            };

            Content = detailsVMain;
        }


        async void CloseAllPopup()
        {
            // Pops every popup on the stack, not just this one.
            await PopupNavigation.PopAllAsync();
        }

        void OnClickedOrTappedEvent(object sender, EventArgs e)
        {
            // Confirm does nothing if no handler is attached.
            if (PopupContentItemTapEvent != null && sender == mvDetermineButton)
            {
                PopupContentItemTapEvent(this, new AbsEventArgs<string>(mvContentEntry.Text));
            }
            if (sender == mvCancelButton)
            {
                CloseAllPopup();
            }
        }

    }
}
