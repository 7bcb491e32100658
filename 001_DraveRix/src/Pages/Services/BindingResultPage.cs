/*
 * Shows the outcome of an account binding request passed in as a BindingAccountRespModel, either
 * as a success image and label or as a warning message with a re-bind button. CreateComponents
 * builds all four views hidden inside one vertical stack. The argument constructor then reveals
 * the pair that matches the response status and sets the padding and spacing. That constructor
 * reads fields that only CreateComponents assigns, so it needs CreateComponents to have run first.
 * Leaving through the header option or the back button goes to the app's main page, while the
 * re-bind button only closes this page.
 */
using System;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Enums;
using DraveRix.Interface;

namespace DraveRix.Pages.Services
{
    public class BindingResultPage : AbsPage
    {
        private XFImage mvSuccessImage;
        private XFLabel mvSuccessLabel;
        private XFLabel mvMsg1;
        private XFButton mvRepeatBindingButton;
        private StackLayout mvContentLayout;
        public BindingResultPage()
        {
        }

        public BindingResultPage(ArgumentInfo argumentInfo)
            : base(argumentInfo)
        {
            HeaderVisible = true;

            // The argument value must be a BindingAccountRespModel; the direct cast throws
            // InvalidCastException for any other type.
            BindingAccountRespModel resultModel = (BindingAccountRespModel)(argumentInfo.ArgumentValue);

            // Any status other than Success or Warning makes nothing visible, so all four views
            // stay hidden as CreateComponents left them.
            if (resultModel.ResponseStatus == Enums.String.ResponseStatus.Success)
            {
                mvSuccessImage.IsVisible = true;
                mvSuccessLabel.IsVisible = true;
                // Success uses a 40-unit top padding, against 100 in the warning branch, with 5 on
                // the other sides.
                mvContentLayout.Padding = new Thickness(5, 40, 5, 5);
                mvContentLayout.Spacing = 30;
            }
            else if (resultModel.ResponseStatus == Enums.String.ResponseStatus.Warning)
            {
                mvMsg1.IsVisible = true;
                mvRepeatBindingButton.IsVisible = true;
                // The warning text is whatever the response's Result object yields from ToString,
                // shown as it is.
                mvMsg1.Text = resultModel.Result.ToString();
                mvContentLayout.Padding = new Thickness(5, 100, 5, 5);
                mvContentLayout.Spacing = 30;
            }
        }

        public override void CreateComponents()
        {
            mvSuccessImage = new XFImage
            {
                Source = ThemeUtils.GetImageSource("validation_finish"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 100,
                HeightRequest =100
            };
            mvSuccessLabel = new XFLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSLarge(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelBindingSuccess"),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            mvMsg1 = new XFLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSLarge(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            mvRepeatBindingButton = new XFButton
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelReBinding"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            mvRepeatBindingButton.Clicked += OnRepeatButtonTappedEvent;

            mvContentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Children = {
                              mvSuccessImage ,
                              mvSuccessLabel,
                              mvMsg1 ,
                              mvRepeatBindingButton
                          }
            };
            // Every view starts hidden and only the argument constructor turns some on, so the
            // page shows an empty stack if it is built without an argument.
            mvSuccessImage.IsVisible = false;
            mvSuccessLabel.IsVisible = false;
            mvMsg1.IsVisible = false;
            mvRepeatBindingButton.IsVisible = false;
            AddContentView(mvContentLayout);

            // The header option is titled with the Done label and takes the same route as the back
            // button.
            OnHeaderOptionTapped += OnTappedHeader;
            HeaderOptionTitle = ThemeUtils.GetLabel("LabelDone");
            HeaderOptionVisible = true;
        }

        private void OnTappedHeader(object sender, EventArgs arg)
        {
            // This goes to the app's main page instead of popping back to the page before this
            // one.
            App.GetInstance().SetMainPage();
        }

        protected override bool OnBackButtonPressed()
        {
            App.GetInstance().SetMainPage();
            // Returning true marks the back press as handled, so Xamarin.Forms does not also run
            // its default back navigation.
            return true;
        }

        private void OnRepeatButtonTappedEvent(object sender, EventArgs arg)
        {
            // The handler is only attached to this button, but the sender check still ignores any
            // other source.
            if (sender == mvRepeatBindingButton)
            {
                //Pop current page.
                OnPageFinish();
            }
        }
    }
}
