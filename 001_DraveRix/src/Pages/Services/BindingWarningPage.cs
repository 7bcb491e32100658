/*
 * Shows a fixed warning about account binding with a Continue button, and carries along the
 * BrokerItem passed in as the page argument. CreateComponents stacks an image, the warning label
 * and the button, with two spacer boxes between them. The button's handler opens the page
 * registered as "100012" modally and hands it the same BrokerItem, whatever its value.
 */
using System;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
    public class BindingWarningPage : AbsPage
    {
        /// <summary>
        /// This stays null when no argument or argument value was given, and is then passed on as
        /// null to the next page.
        /// </summary>
        private BrokerItem mvItemModel;
        private XFImage mvSuccessImage;
        private Label mvMsg1;
        private XFButton mvRepeatBindingButton;
        private StackLayout mvContentLayout;
        public BindingWarningPage()
        {

            HeaderVisible = true;
        }

        public BindingWarningPage(ArgumentInfo argumentInfo)
            : base(argumentInfo)
        {
            HeaderVisible = true;
            // The argument and its value are both checked before the cast, so a missing argument
            // leaves mvItemModel null instead of throwing.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                mvItemModel = (BrokerItem)mvArgumentInfo.ArgumentValue;
            }
        }

        public override void CreateComponents()
        {
            HeaderVisible = true;
            mvSuccessImage = new XFImage
            {
                Source = ThemeUtils.GetImageSource("validation_finish"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFit,
                WidthRequest = 60,
                HeightRequest = 60
            };
            mvMsg1 = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSLarge(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelBindingAccWarning"),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            mvRepeatBindingButton = new XFButton
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelContinue"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            mvRepeatBindingButton.Clicked += OnRepeatButtonTappedEventAsync;

            // The top padding is a fixed 100 units. The spacer BoxViews add 10 and then 20 units
            // between the image, the text and the button, and each is as wide as App.AppAreaWidth.
            mvContentLayout = new StackLayout
            {
                Padding = new Thickness(5, 100, 5, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Children =
                {
                    mvSuccessImage ,
                    new BoxView{HeightRequest=10,WidthRequest=App.AppAreaWidth},
                    mvMsg1,
                    new BoxView{HeightRequest=20,WidthRequest=App.AppAreaWidth},
                    mvRepeatBindingButton
                }
            };

            AddContentView(mvContentLayout);
        }

        /// <summary>
        /// This is async void because it is an event handler. The await lets OnPageStart finish
        /// pushing the modal page inside the handler.
        /// </summary>
        private async void OnRepeatButtonTappedEventAsync(object sender, EventArgs arg)
        {
            if (sender == mvRepeatBindingButton)
            {
                // A null mvItemModel is passed through unchanged inside the new ArgumentInfo.
                await OnPageStart("100012", new ArgumentInfo(mvItemModel), Enums.PagePushMode.PushModalAsync);
            }
        }
    }
}
