/*
 * Shows one user's profile: a round avatar, a bold nickname, a caption and an introduction text,
 * all inside a pull-to-refresh scroll view. CreateComponents picks the user ID, builds a
 * PersonalInfoViewModel for it, makes that model the BindingContext and binds every control to it.
 * OnAppearing runs LoadPersonInfoCommand, so the data is reloaded each time the page is shown. A
 * pull gesture runs the same command. The refresh spinner and the page's busy state both follow
 * the view model's IsBusy.
 */
using System.Collections.Generic;
using FFImageLoading.Work;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.ViewModels.Portfolio;
using Xamarin.Forms;
using DraveRix.Theme;

namespace DraveRix.Pages.Portfolio
{
    public class PersonalInformationPage : AbsPage
    {
        /// <summary>
        /// Assigned only in CreateComponents; OnAppearing dereferences it, so CreateComponents must
        /// run before the page appears.
        /// </summary>
        private PersonalInfoViewModel mvViewModel;

        public PersonalInformationPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        public PersonalInformationPage()
        {
            
        }

        public override void CreateComponents()
        {
         
            string userID;
            // A navigation argument selects whose profile to show; without one the logged-in
            // user's own ID is used. A non-string ArgumentValue makes the cast throw
            // InvalidCastException.
            if (mvArgumentInfo!=null && mvArgumentInfo.ArgumentValue!=null)
            {
                userID = (string)mvArgumentInfo.ArgumentValue;
            }
            else
            {
                userID = LoginManager.GetInstance().UserID;
            }
            
            // The view model is set as BindingContext before any binding is created, so every path
            // below ("Avatar", "NickName", "Introduction", "IsBusy") resolves against it.
            mvViewModel = new PersonalInfoViewModel(userID);
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;

            // Binds the page's own IsBusy to the view model, so the page's busy state follows the
            // loads.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));

            var size4Cir = ThemeUtils.MenuIconSizeL;
            // The avatar is a square of the theme's large menu-icon size. AspectFill fills that
            // square, and the circle transformation then crops the loaded picture to a disc.
            var portImage = new XFCachedImage()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = size4Cir,
                HeightRequest = size4Cir,
                Aspect = Aspect.AspectFill,
                Transformations = new List<ITransformation>
                {
                    new FFImageLoading.Transformations.CircleTransformation()
                }
            };
            portImage.SetBinding(XFCachedImage.ImageSourceUrlProperty, "Avatar");

            var nickNameLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                FontAttributes = FontAttributes.Bold
            };
            nickNameLabel.SetBinding(Label.TextProperty, "NickName");
            // Static caption above the introduction; it has no binding, so it always shows the
            // localized LabelPersonalIntroduction text.
            var personalInCollumnLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelPersonalIntroduction"),
            }; 
            // The Text set here is replaced by the bound Introduction value once the binding
            // applies.
            var instroducationLabel = new Label()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelPersonalIntroduction")
            };
            instroducationLabel.SetBinding(Label.TextProperty, "Introduction");

            var personalInfoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10, 30, 10, 10),
                Spacing = 5,
                Children =
                {
                    portImage,
                    nickNameLabel,
                    personalInCollumnLabel,
                    instroducationLabel
                }
            };

            // The scroll view sits inside the refresh layout, so a long introduction can still be
            // scrolled while pull-to-refresh stays available.
            var personalInfoStackLayout = new PullToRefreshLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new ScrollView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = ScrollOrientation.Vertical,
                    Padding = new Thickness(0),
                    Content = personalInfoLayout
                },
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color")
            };
            // TwoWay means a user pull that sets IsRefreshing also writes IsBusy on the view
            // model, and the view model changing IsBusy starts or stops the spinner.
            personalInfoStackLayout.SetBinding<PersonalInfoViewModel>(PullToRefreshLayout.IsRefreshingProperty, vm => vm.IsBusy, BindingMode.TwoWay);
            // The pull gesture reruns the same command that OnAppearing executes.
            personalInfoStackLayout.SetBinding<PersonalInfoViewModel>(PullToRefreshLayout.RefreshCommandProperty, vm => vm.LoadPersonInfoCommand);

            AddContentView(personalInfoStackLayout);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The load runs after the base handling on every appearance, not only the first, so
            // returning to this page refreshes the profile.
            mvViewModel.LoadPersonInfoCommand.Execute(null);
        }
    }
}
