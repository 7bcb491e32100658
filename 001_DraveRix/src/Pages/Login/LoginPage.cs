/*
 * Builds the login screen in code and hands the login work to a LoginViewModel, which is both the
 * view model and the binding context. CreateComponents creates every view, then stacks them in a
 * scroll view: header, title, email and password entries, auto-login row, busy indicator, buttons,
 * quick-start link and a bottom image. Bindings let the view model drive the page's busy state and
 * which of the form or the indicator is shown. Typing in either entry turns the confirm button on
 * or off. Confirm, or the keyboard's Completed on either entry, runs OnLogin, which checks the
 * input, copies it into the view model and runs its LoginCommand. Every button and tappable view
 * goes to one handler that acts on the sender, and the page clears App.svIsLoginShow when it
 * disappears.
 */
using System;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Theme;
using DraveRix.Interface;
using DraveRix.Utils;
using DraveRix.Runtime;
using DraveRix.ViewModels.Login;

namespace DraveRix.Pages.Login
{
    /// <summary>
    /// The view fields are filled only by CreateComponents, and the handlers compare the sender
    /// against them, so CreateComponents must run before any event can fire.
    /// </summary>
    public class LoginPage : AbsPage
    {
        private LoginViewModel mvViewModel = null;
        private XFImage mvBackBtn = null;
        private Label mvTitleView = null;
        private XFEntry mvEntryAccID = null;
        private XFEntry mvEntryPassword = null;
        private CustomCheckBox mvAutoLogin = null;
        private XFLabel mvForgotPassword = null;
        private XFButton mvBtnConfirm = null;
        private XFButton mvBtnRegister = null;
        private Label mvQuickStartLabel = null;
        private Image mvQuickStartImg = null;
        private StackLayout mvQuickStartLayout = null;

        /// <summary>
        /// Hides the base page header, as the parameterless constructor also does. The argument is
        /// read again in CreateComponents through mvArgumentInfo.
        /// </summary>
        public LoginPage(DraveRix.Models.ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            HeaderVisible = false;
        }
        public LoginPage()
        {
            HeaderVisible = false;
        }

        /// <summary>
        /// Builds the view model first and sets it as BindingContext, so every SetBinding below
        /// resolves against it at once. Then it builds the views, composes the layout tree and
        /// wires events, and finally sets Content.
        /// </summary>
        public override void CreateComponents()
        {
            mvViewModel = new LoginViewModel();
            // A null mvArgumentInfo means false. Otherwise ArgumentValue is unboxed to Boolean, so
            // it must hold a bool. The flag decides what the back button does in
            // OnClickedOrTapEvent.
            mvViewModel.IsBackMainPage = (mvArgumentInfo == null) ? false : (Boolean)mvArgumentInfo.ArgumentValue;
            // Gives the view model a reference back to this page.
            mvViewModel.CurrentPage = this;
            this.BindingContext = mvViewModel;
            // Page.IsBusy follows the view model's IsBusy property.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            //let the object align center of y axies from stack
            double icon_size = ThemeUtils.MenuIconSizeN;
            mvBackBtn = new XFImage
            {
                IsClickable = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = ThemeUtils.GetImageSource("back_hit"),
                WidthRequest = icon_size,
                HeightRequest = icon_size
            };

            var pageHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    mvBackBtn,
                }
            };

            mvTitleView = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Text = ThemeUtils.GetLabel("TitleWelcomeDraverix"),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeLarger(),
                Margin = new Thickness(0, 41, 0, 50)
            };

            // Subtracting 24 offsets the entries' 12-unit left and right margins. For example, a
            // content width of 360 gives 336 for the box plus 24 for the margins, which fills 360
            // exactly.
            double content_width = this.PageContentWidth - 24;
            mvEntryAccID = new XFEntry
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelEmail"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Keyboard = Xamarin.Forms.Keyboard.Email,
                WidthRequest = content_width,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = Xamarin.Forms.TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            mvEntryPassword = new XFEntry
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = content_width,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                IsPassword = true,
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = Xamarin.Forms.TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            // Subtracting 28 matches the 14-unit left and right margins of bottomStackLayout. The
            // checkbox and the forgot-password label each get half of what remains, so together
            // they fill the row.
            double bottom_content_width = this.PageContentWidth - 28;
            mvAutoLogin = new CustomCheckBox
            {
                Margin = new Thickness(0),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                DefaultText = ThemeUtils.GetLabel("LabelAutoLogin"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                WidthRequest = bottom_content_width * 0.5,
            };
            // Starts from the stored auto-login setting. The choice reaches the view model only
            // when OnLogin copies it into AutoLoginIsChecked.
            mvAutoLogin.Checked = RuntimeData.GetInstance().IsAutoLogin();

            mvForgotPassword = new XFLabel
            {
                Margin = new Thickness(0),
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelForgotPassword"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Lines = 1,
                WidthRequest = bottom_content_width * 0.5,
            };

            var bottomStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = bottom_content_width,
                HeightRequest = 35,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(14, 19, 14, 11),
                Children =
                {
                    mvAutoLogin,
                    mvForgotPassword,
                }
            };

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,
                Children =
                {
                    mvEntryAccID,
                    mvEntryPassword,
                    bottomStackLayout
                }
            };
            // The view model's OperationLayoutIsVisible controls whether the form is visible.
            stackLayout.SetBinding(StackLayout.IsVisibleProperty, new Binding("OperationLayoutIsVisible"));

            // OnPlatform takes the iOS, Android and Windows Phone values in that order, so the
            // spinner is black on iOS and uses the default color elsewhere.
            var activityIndicator = new ActivityIndicator
            {
                Color = Device.OnPlatform<Xamarin.Forms.Color>(Color.Black, Color.Default, Color.Default),
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60,
                HeightRequest = 60,
            };

            // IsVisible starts false, but the binding applied just below replaces it with
            // ActivityLayoutIsVisible from the view model, which is already the binding context.
            var activityLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                Padding = 0,
                Children = { activityIndicator }
            };
            activityLayout.SetBinding(StackLayout.IsVisibleProperty, new Binding("ActivityLayoutIsVisible"));

            // Starts disabled, and TextChanged enables it only once both entries hold non-blank
            // text. The width uses the same 28 subtraction as the auto-login row so the two line
            // up.
            mvBtnConfirm = new XFButton
            {
                IsEnabled = false,
                WidthRequest = PageContentWidth - 28,
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelConfirm"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 15),
                DisableImageFile = "comfirm_long_dis_bg",
                DisableTextColor = ThemeUtils.GetColorByRscId("header_title_font_color")
            };
            mvBtnRegister = new XFButton
            {
                ImageFile = "button_bg",
                DrawableSelector = "button_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelRegistered"),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 20)
            };
            // Register gets a fixed height only on iOS and Android. On any other platform
            // HeightRequest keeps its default.
            switch (Device.OS)
            {
            case TargetPlatform.iOS:
                mvBtnRegister.HeightRequest = 35;
                break;
            case TargetPlatform.Android:
                mvBtnRegister.HeightRequest = 36;
                break;
            }

            var logoImg = new XFImage
            {
                HeightRequest = 53,
                WidthRequest = PageContentWidth,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Source = ThemeUtils.GetImageSource("cooperative_broker_icon")
            };
            var copyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                Text = ThemeUtils.GetLabel("LabelDraverixCooperationBroker"),
                TextColor = ThemeUtils.GetColorByRscId("second_sys_font_color"),
                FontSize = ThemeUtils.FontSizeSSMicro()
            };
            var logoLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 2,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 29),
                Children =
                {
                    logoImg,
                    copyLabel
                }
            };

            // The label, the image and their enclosing layout all get the shared tap recognizer,
            // so a tap on any of them leads to the same branch in OnClickedOrTapEvent.
            mvQuickStartLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                Text = ThemeUtils.GetLabel("LabelQuickStart"),
                TextColor = ThemeUtils.GetColorByRscId("second_sys_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
            };
            Double image_size = 20;
            mvQuickStartImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = image_size,
                HeightRequest = image_size,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg")
            };
            mvQuickStartLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 1,
                Padding = 0,
                Margin = new Thickness(0, 40),
                Children =
                {
                    mvQuickStartLabel,
                    mvQuickStartImg
                }
            };

            // Sits at the bottom of the main stack below the quick-start link.
            Image copyRightImg = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 20),
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("login_logo_img"),
            };

            // The order of Children is the order shown on screen from top to bottom.
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    pageHeader,
                    mvTitleView,
                    stackLayout,
                    activityLayout,
                    mvBtnConfirm,
                    mvBtnRegister,
                    mvQuickStartLayout,
                    copyRightImg
                }
            };

            // Both entries share one TextChanged handler, which re-checks both fields on every
            // change.
            mvEntryAccID.TextChanged += TextChanged;
            mvEntryPassword.TextChanged += TextChanged;
            mvBtnConfirm.Clicked += OnClickedOrTapEvent;
            mvBtnRegister.Clicked += OnClickedOrTapEvent;
            // Completed calls OnLogin directly, even while the confirm button is disabled. That is
            // why OnLogin repeats its own empty checks instead of relying on the button state.
            mvEntryAccID.Completed += (sender, e) => { OnLogin(); };
            mvEntryPassword.Completed += (sender, e) => { OnLogin(); };
            // One recognizer instance serves six views. OnClickedOrTapEvent tells them apart by
            // comparing sender against the fields.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnClickedOrTapEvent;
            mvBackBtn.GestureRecognizers.Add(tapGestureRecognizer);
            mvTitleView.GestureRecognizers.Add(tapGestureRecognizer);
            mvForgotPassword.GestureRecognizers.Add(tapGestureRecognizer);
            mvQuickStartLabel.GestureRecognizers.Add(tapGestureRecognizer);
            mvQuickStartImg.GestureRecognizers.Add(tapGestureRecognizer);
            mvQuickStartLayout.GestureRecognizers.Add(tapGestureRecognizer);

            // Wrapping the stack in a ScrollView lets the content scroll when it is taller than
            // the visible area.
            ScrollView scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                Content = layout
            };

            this.Content = scrollView;
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(mvEntryAccID.Text) && !string.IsNullOrWhiteSpace(mvEntryPassword.Text))
            {
                mvBtnConfirm.IsEnabled = true;
            }
            else
            {
                mvBtnConfirm.IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns at once while the view model reports IsLogging, so no navigation or second login
        /// starts mid-request. Otherwise the first branch whose sender matches wins. Being async
        /// void, it is awaited by nobody, so exceptions from the awaited calls surface on the
        /// event's context.
        /// </summary>
        private async void OnClickedOrTapEvent(object sender, EventArgs e)
        {
            if (mvViewModel.IsLogging)
            {
                return;
            }
            else if (sender == mvForgotPassword)
            {
                // Forgot-password opens the page with this id modally, passing a fresh, empty
                // ArgumentInfo.
                await OnPageStart("800004", new DraveRix.Models.ArgumentInfo(), DraveRix.Enums.PagePushMode.PushModalAsync);
            }
            else if (sender == mvBackBtn)
            {
                // If the page was opened with a true argument, back replaces the app's main page.
                // Otherwise it finishes this page through OnPageFinish.
                if (mvViewModel.IsBackMainPage)
                {
                    App.GetInstance().SetMainPage();
                }
                else
                {
                    await OnPageFinish();
                }
            }
            else if (sender == mvTitleView || sender == mvQuickStartLabel || sender == mvQuickStartImg || sender == mvQuickStartLayout)
            {
                // The title and the three quick-start views all lead to the app's main page,
                // whatever IsBackMainPage is.
                App.GetInstance().SetMainPage();
            }
            else if (sender == mvBtnConfirm)
            {
                // Runs the same validation and login path as pressing Completed in an entry.
                OnLogin();
            }
            else if (sender == mvBtnRegister)
            {
                // Register opens the page with this id modally, passing an empty argument, just
                // like forgot-password.
                await OnPageStart("800003", new DraveRix.Models.ArgumentInfo(), DraveRix.Enums.PagePushMode.PushModalAsync);
            }
        }

        /// <summary>
        /// Checks run in a fixed order: empty email, email format through Utility.RegexEmail, then
        /// empty password. Each failure shows a toast and returns, so the user sees only the first
        /// problem. For example, "abc" with an empty password reports the illegal email, and the
        /// password check never runs.
        /// </summary>
        private void OnLogin()
        {
            String userPwd = mvEntryPassword.Text;
            String userName = mvEntryAccID.Text;
            if (String.IsNullOrWhiteSpace(userName))
            {
                // The toast goes through the ICrossPlatformServices implementation that
                // DependencyService resolves for the current platform.
                DependencyService.Get<DraveRix.Interface.ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(("LabelEmailEmptyMsg")));
                return;
            }
            if (!Utility.RegexEmail(userName))
            {
                DependencyService.Get<DraveRix.Interface.ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(("LabelEmailIllegalMsg")));
                return;
            }
            if (String.IsNullOrWhiteSpace(userPwd))
            {
                DependencyService.Get<DraveRix.Interface.ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel(("LabelPasswordEmptyMsg")));
                return;
            }

            // The view model receives the checkbox state, email and password only after validation
            // passes and right before the command runs, so the command sees the current values.
            mvViewModel.AutoLoginIsChecked = mvAutoLogin.Checked;
            mvViewModel.LoginUserName = userName;
            mvViewModel.LoginUserPwd = userPwd;

            // No command parameter is passed; the inputs reach the view model only through the
            // properties set just above.
            mvViewModel.LoginCommand.Execute(null);
        }

        /// <summary>
        /// base.OnDisappearing runs first, then the app-wide App.svIsLoginShow flag is set to false
        /// to mark this page as no longer shown.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            App.svIsLoginShow = false;
        }
    }
}
