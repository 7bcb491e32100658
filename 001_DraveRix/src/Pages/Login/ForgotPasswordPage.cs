/*
 * Builds a two-step password-reset screen: the user first enters an email to request a
 * verification code, then enters that code and a new password twice. The page creates a
 * ForgotPasswordViewModel, makes it the binding context, and binds the page's busy state, the
 * email entry's enabled state, the code-and-password group's visibility, a spinner's visibility
 * and the confirm button's enabled state to it, so the view model decides which step is showing.
 * Each step checks its input on the page and shows a toast for the first problem found, then
 * copies the values into the view model and runs one of its commands. Leaving through the back
 * icon clears the login cookie first.
 */
using System;
using DraveRix.Controls;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Login;
using Xamarin.Forms;

namespace DraveRix.Pages.Login
{
    public class ForgotPasswordPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents, so GetCaptchaByEmail, ResetPassword and the click handler
        /// read and write it only after that method has run.
        /// </summary>
        private ForgotPasswordViewModel mvViewModel;
        private XFImage mvBackBtn;
        private XFEntry mvEntryEmail;
        private XFEntry mvEntryCaptcha;
        private XFEntry mvEntryPassword;
        private XFEntry mvEntryConfirmPassword;
        private XFButton mvBtnConfirm;

        /// <summary>
        /// Neither constructor builds any controls; every control and binding is set up in
        /// CreateComponents.
        /// </summary>
        public ForgotPasswordPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        public ForgotPasswordPage() : base()
        {

        }

        public override void CreateComponents()
        {
            mvViewModel = new ForgotPasswordViewModel();
            mvViewModel.CurrentPage = this;

            BindingContext = mvViewModel;
            // The page's IsBusy follows the view model's IsBusy property through the binding
            // context set on the line above.
            this.SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // The same size is used for the back icon's width and height and as the title's right
            // margin, so a CenterAndExpand title is offset by exactly the icon's width. If the
            // size is 30, the icon takes 30 on the left and the title keeps 30 free on the right.
            var menuWidth = ThemeUtils.MenuIconSizeN;
            mvBackBtn = new XFImage()
            {
                IsClickable = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Source = ThemeUtils.GetImageSource("back_hit"),
                WidthRequest = menuWidth,
                HeightRequest = menuWidth
            };
            var titleLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = ThemeUtils.GetLabel("LabelForgotPassword"),
                TextColor = ThemeUtils.HeaderViewColor(),
                FontSize = ThemeUtils.FontSizeMedium(),
                Margin = new Thickness(0, 0, menuWidth, 0)
            };
            var headerView = new StackLayout()
            {
                HeightRequest = ThemeUtils.PageHeaderHeight,
                Padding = new Thickness(0, 5, 0, 35),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Children = { mvBackBtn, titleLabel }
            };
            // Each entry gets a margin of 12 on both sides, so 24 is taken off the width. For a
            // content width of 360 the entries are 336 wide, and 336 + 12 + 12 fills the 360.
            var entryBoxWidth = PageContentWidth - 24;
            mvEntryEmail = new XFEntry()
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelEmail"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = entryBoxWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                Keyboard = Keyboard.Email,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            // While this flag is true the first step is active. The click handler reads the same
            // flag, together with OperationLayoutIsVisible, to tell which step is showing.
            mvEntryEmail.SetBinding(IsEnabledProperty, new Binding("EntryEmailIsEnabled"));
            var captchaHintLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Text = ThemeUtils.GetLabel("LabelResetPasswordHint"),
                TextColor = ThemeUtils.HeaderViewColor(),
                FontSize = ThemeUtils.FontSizeSLarge(),
                Margin = new Thickness(4)
            };
            mvEntryCaptcha = new XFEntry()
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelVerificationCode"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = entryBoxWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            mvEntryPassword = new XFEntry()
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelNewPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = entryBoxWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                IsPassword = true,
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            mvEntryConfirmPassword = new XFEntry()
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelConfirmPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = entryBoxWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                IsPassword = true,
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            var passwordHintLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = Color.Red,
                Text = ThemeUtils.GetLabel("LabelPasswordRuleHints"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            // The code, both password fields and their hints sit in one layout so that a single
            // binding can show or hide the whole second step.
            var inputContentView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = entryBoxWidth,
                Padding = 0,
                Spacing = 0,
                Margin = new Thickness(0, 25, 0, 15),
                Children = { captchaHintLabel, mvEntryCaptcha, mvEntryPassword, mvEntryConfirmPassword, passwordHintLabel }
            };
            inputContentView.SetBinding(IsVisibleProperty, new Binding("OperationLayoutIsVisible"));
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // the spinner is black on iOS and keeps the default color elsewhere.
            var activityIndicator = new ActivityIndicator()
            {
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                IsRunning = true,
                WidthRequest = 60,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Starts hidden, and the binding below then controls its visibility from
            // ActivityLayoutIsVisible.
            var activityLayout = new StackLayout()
            {
                WidthRequest = PageContentWidth - 8,
                HeightRequest = inputContentView.HeightRequest,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                Children = { activityIndicator }
            };
            activityLayout.SetBinding(IsVisibleProperty, new Binding("ActivityLayoutIsVisible"));
            mvBtnConfirm = new XFButton()
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelConfirm"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
            };
            // The confirm button serves both steps; its enabled state comes only from
            // ConfirmBtnIsEnabled in the view model.
            mvBtnConfirm.SetBinding(IsEnabledProperty, new Binding("ConfirmBtnIsEnabled"));
            var logoImage = new Image()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("login_logo_img")
            };
            var logoLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { logoImage }
            };
            // The top padding is 2 on iOS and Android and 0 on Windows Phone; the other sides are
            // the same on every platform.
            var contentView = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = PageContentWidth,
                HeightRequest = PageContentHeight,
                Padding = new Thickness(2, Device.OnPlatform(2, 2, 0), 2, 20),
                Spacing = 10,
                Children = { headerView, mvEntryEmail, inputContentView, activityLayout, mvBtnConfirm, logoLayout }
            };
            // The button and the back tap share one handler, which tells them apart by comparing
            // sender with the stored fields.
            mvBtnConfirm.Clicked += OnClickOrTappedEvent;
            // Pressing return in the email field requests a code. Pressing it in any of the three
            // second-step fields runs the same full check as the confirm button.
            mvEntryEmail.Completed += (sender, e) => GetCaptchaByEmail();
            mvEntryCaptcha.Completed += (sender, e) => ResetPassword();
            mvEntryPassword.Completed += (sender, e) => ResetPassword();
            mvEntryConfirmPassword.Completed += (sender, e) => ResetPassword();

            // The back control is an image, so taps reach the handler through a gesture recognizer
            // and not through a Clicked event.
            var backTapGestureRecognizer = new TapGestureRecognizer();
            backTapGestureRecognizer.Tapped += OnClickOrTappedEvent;
            mvBackBtn.GestureRecognizers.Add(backTapGestureRecognizer);

            // The column has a fixed height request, so wrapping it in a scroll view keeps the
            // lower controls reachable when the visible area is smaller than that height.
            var scrollerView = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                Content = contentView
            };
            Content = scrollerView;
        }

        /// <summary>
        /// This is async void because it is an event handler. Only the back path awaits anything,
        /// namely closing the page.
        /// </summary>
        async void OnClickOrTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvBackBtn)
            {
                //按返回键时去掉cookie
                LoginManager.GetInstance().Cookie = null;
                // The cookie is already null before the page starts to close.
                await OnPageFinish();
            }
            else if (sender == mvBtnConfirm)
            {
                // Only these two flag combinations map to a step. If both flags are true or both
                // are false, the click does nothing.
                if (mvViewModel.EntryEmailIsEnabled && !mvViewModel.OperationLayoutIsVisible) //显示首个界面时
                {
                    GetCaptchaByEmail();
                }
                else if (!mvViewModel.EntryEmailIsEnabled && mvViewModel.OperationLayoutIsVisible) //显示第二个界面时
                {
                    ResetPassword();
                }
            }
        }

        //获取验证码
        private void GetCaptchaByEmail()
        {
            // Text can be null if the user never typed anything; IsNullOrWhiteSpace treats null,
            // empty and blank text alike.
            string email = mvEntryEmail.Text;
            if (string.IsNullOrWhiteSpace(email))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelEmailEmptyMsg"));
                return;
            }
            // The empty check runs first, so whitespace-only input gets the empty message and not
            // the invalid-format one.
            if (!Utility.RegexEmail(email))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelEmailIllegalMsg"));
                return;
            }
            // The raw entry text is stored, untrimmed, before the command runs, so the command
            // sees the address that just passed both checks.
            mvViewModel.EmailText = email;
            mvViewModel.GetCaptchaCommand.Execute(null);
        }

        /// <summary>
        /// The checks run in a fixed order: code, password, confirmation, then whether the two
        /// passwords match. Only the first failure is shown, and nothing is sent unless all four
        /// pass.
        /// </summary>
        private void ResetPassword()
        {
            string captcha = mvEntryCaptcha.Text;
            string password = mvEntryPassword.Text;
            string confirmPwd = mvEntryConfirmPassword.Text;
            if (string.IsNullOrWhiteSpace(captcha))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelCaptchaEmptyMsg"));
                return;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPasswordEmptyMsg"));
                return;
            }
            if (string.IsNullOrWhiteSpace(confirmPwd))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelConfirmPasswordEmptyMsg"));
                return;
            }
            // password cannot be null here because the blank check above has already returned in
            // that case. Equals compares by ordinal and is case-sensitive, so "Abc1" and "abc1"
            // count as different, and so do passwords that differ only in spaces.
            if (!password.Equals(confirmPwd))
            {
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("PasswordInconsistencyMsg"));
                return;
            }
            // All three values are copied before the command runs, so the reset request sees this
            // validated set rather than older values.
            mvViewModel.CaptchaText = captcha;
            mvViewModel.PasswordText = password;
            mvViewModel.ConfirmPwdText = confirmPwd;
            mvViewModel.ResetPasswordCommand.Execute(null);
        }
    }
}
