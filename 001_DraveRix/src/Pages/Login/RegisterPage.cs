/*
 * Builds the registration screen in code, binds it to a RegisterViewModel, and checks the email
 * and password input before handing it to the view model's register command. CreateComponents
 * assembles a scrollable vertical stack with a header, the input block, a busy block, the confirm
 * button, the agreement links and a logo. The view-model properties OperationLayoutIsVisible,
 * ActivityLayoutIsVisible and LogingIsVisible control which of the input and busy blocks is
 * visible. A single tap handler tells the back button, the three link labels and the confirm
 * button apart by reference. The confirm button and the Completed event of each entry all lead to
 * DoRegister, which passes values to the view model only when IsRegisterEnable is true and every
 * check succeeds.
 */
using System;
using Xamarin.Forms;
using DraveRix.ViewModels.Login;
using DraveRix.Controls;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Enums;

namespace DraveRix.Pages.Login
{
    public class RegisterPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and used as the BindingContext. DoRegister reads
        /// IsRegisterEnable from it and writes the validated input to it.
        /// </summary>
        private RegisterViewModel mvViewModel;
        /// <summary>
        /// The back button and the clickable labels are kept as fields because OnTappedEvent
        /// identifies the tapped view by comparing the sender against these references.
        /// </summary>
        private XFImage mvBackBtn;
        /// <summary>
        /// DoRegister reads the text of the three entries directly when the user submits, instead
        /// of going through bindings.
        /// </summary>
        private XFEntry mvEntryAccID;
        private XFEntry mvEntryPassword;
        private XFEntry mvEntryConfirmPassword;
        private XFButton mvBtnConfirm;
        private StackLayout mvOperationLayout;
        /// <summary>
        /// Its Checked state is copied into AllowPromotion when a registration is submitted.
        /// </summary>
        private CustomCheckBox mvPromoCheckBox;
        private XFLabel mvPromotionLabel;
        private XFLabel mvDisclaimerLabel;
        private XFLabel mvPrivacyNoticeLabel;

        /// <summary>
        /// Passes the arguments to AbsPage. Neither constructor builds any UI; the view tree is
        /// created by the CreateComponents override.
        /// </summary>
        public RegisterPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public RegisterPage()
        {
        }

        /// <summary>
        /// Must run before any tap or Completed event, because OnTappedEvent and DoRegister use the
        /// fields assigned here. The children's order in tmpCententLayout sets the top-to-bottom
        /// order on screen.
        /// </summary>
        public override void CreateComponents()
        {
            mvViewModel = new RegisterViewModel()
            {
                CurrentPage = this
            };
            BindingContext = mvViewModel;
            // Binds the page's IsBusy to the view model's IsBusy, so the view model can drive the
            // page's busy state.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));

            // The back icon is square: the same MenuIconSizeN value is used for both its width and
            // its height.
            double tmpBackIconWidth = ThemeUtils.MenuIconSizeN;
            mvBackBtn = new XFImage()
            {
                IsClickable = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = ThemeUtils.GetImageSource("back_hit"),
                WidthRequest = tmpBackIconWidth,
                HeightRequest = tmpBackIconWidth
            };
            StackLayout tmpLayout1 = new StackLayout(){
                Orientation = StackOrientation.Horizontal,
                HeightRequest = ThemeUtils.PageHeaderHeight,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                Spacing = 0,
                Children = { mvBackBtn }
            };
            Label tmpCaptionLabel = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Text = ThemeUtils.GetLabel("LabelRegistered"),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeLarger(),
                Margin = new Thickness(0, 0, 0, 20),
            };
            // The width leaves room for each entry's horizontal margin of 12 on both sides. For a
            // content width of 360, each entry requests 336, and 336 + 12 + 12 = 360.
            double tmpControlWidth = PageContentWidth - 24;

            mvEntryAccID = new XFEntry()
            {
                ImageFile = "register_input_box_bg",
                Keyboard = Keyboard.Email,
                Placeholder = ThemeUtils.GetLabel("LabelEmail"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = tmpControlWidth,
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
                Placeholder = ThemeUtils.GetLabel("LabelPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = tmpControlWidth,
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
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = tmpControlWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                IsPassword = true,
                Padding = new Thickness(14, 0, 0, 0),
                Margin = new Thickness(12, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };
            // A static red hint with the password rules, shown under the password fields. It does
            // not change with what the user types.
            Label tmpPasswordTips = new Label()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = Color.Red,
                Text = ThemeUtils.GetLabel("LabelPasswordRuleHints"),
                Margin = new Thickness(0, 10, 0, 0)
            };

            // The row width subtracts the row's side margins of 14 + 14. The checkbox takes 55%
            // and the promotion link 45%. For 360, the row is 332, split as 182.6 and 149.4.
            double tmpCheckBoxLayoutWidth = PageContentWidth - 28;
            mvPromoCheckBox = new CustomCheckBox
            {
                Margin = 0,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                DefaultText = ThemeUtils.GetLabel("LabelPromotionHint"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = ThemeUtils.FontSizeSmall(),
                WidthRequest = tmpCheckBoxLayoutWidth * 0.55
            };

            mvPromotionLabel = new XFLabel
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = tmpCheckBoxLayoutWidth * 0.45,
                Lines = 1,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = Color.FromRgb(82, 134, 239),
                Text = ThemeUtils.GetLabel("LabelPromotionDisclaimer")
            };

            StackLayout tmpCheckBoxLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = tmpCheckBoxLayoutWidth,
                HeightRequest = 35,
                Padding = 0,
                Margin = new Thickness(14, 19, 14, 0),
                Spacing = 0,
                Children = { mvPromoCheckBox, mvPromotionLabel }
            };
            mvOperationLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = 0,
                Spacing = 0,
                Children = { mvEntryAccID, mvEntryPassword, mvEntryConfirmPassword, tmpPasswordTips, tmpCheckBoxLayout},
            };
            // The input block's visibility follows OperationLayoutIsVisible on the view model.
            mvOperationLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("OperationLayoutIsVisible"));

            ActivityIndicator tmpActivityIndicator = new ActivityIndicator()
            {
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60,
                HeightRequest = 60
            };

            Label tmpRegisterMsg = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 16,
                IsVisible = false,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSmall(),
                TextColor = ThemeUtils.LinkTextColor(),
                Text = ThemeUtils.GetLabel("LabelRegisteLoginHins")
            };
            // Hidden at first. LogingIsVisible decides when the hint appears under the spinner.
            tmpRegisterMsg.SetBinding(VisualElement.IsVisibleProperty, new Binding("LogingIsVisible"));

            // Hidden at first and shown through ActivityLayoutIsVisible. Its height request is
            // copied from mvOperationLayout's HeightRequest when the layout is built.
            StackLayout tmpActivityIndicatorLayout = new StackLayout()
            {
                WidthRequest = (PageContentWidth - 8),
                HeightRequest = mvOperationLayout.HeightRequest,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                Children = { tmpActivityIndicator, tmpRegisterMsg }
            };
            tmpActivityIndicatorLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActivityLayoutIsVisible"));

            // The agreement row is four-fifths of the content width. The links share that width
            // minus the 10 reserved for the "&" label. For 360, the row is 288, the disclaimer
            // link 125.1, the privacy link 152.9, and 125.1 + 10 + 152.9 = 288.
            double tmpMSgLayoutWidth = (PageContentWidth / 5) * 4;
            double tmpMSgWidth = tmpMSgLayoutWidth - 10;
            double tmpMSgHeight = 16;
            XFLabel tmpLabel1 = new XFLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = tmpMSgLayoutWidth,
                HeightRequest = tmpMSgHeight,
                Lines = 1,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelRegisterNotice1")
            };
            mvDisclaimerLabel = new XFLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = (tmpMSgWidth * 0.45),
                HeightRequest = tmpMSgHeight,
                Lines = 1,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = Color.FromRgb(82, 134, 239),
                Text = ThemeUtils.GetLabel("TitleDisclaimer")
            };
            mvPrivacyNoticeLabel = new XFLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = (tmpMSgWidth * 0.55),
                HeightRequest = tmpMSgHeight,
                Lines = 1,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = Color.FromRgb(82, 134, 239),
                Text = ThemeUtils.GetLabel("TitlePrivacyNotice")
            };
            // Its width of 10 matches the amount subtracted in tmpMSgWidth, so the three labels
            // exactly fill tmpAgreementLayout.
            XFLabel tmpLabel2 = new XFLabel
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 10,
                HeightRequest = tmpMSgHeight,
                Lines = 1,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = "&"
            };
            StackLayout tmpAgreementLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = tmpMSgLayoutWidth,
                HeightRequest = tmpMSgHeight,
                Spacing = 0,
                Padding = 0,
                Children = { mvDisclaimerLabel, tmpLabel2, mvPrivacyNoticeLabel }
            };
            StackLayout tmpAgreementMsgLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Padding = 0,
                Children = { tmpLabel1, tmpAgreementLayout }
            };

            mvBtnConfirm = new XFButton()
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelConfirm"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Image tmpLogoImage = new Image()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0),
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("login_logo_img")
            };
            // EndAndExpand takes the leftover vertical space in the content stack and pushes the
            // logo toward the bottom.
            StackLayout tmpLogoLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Children = { tmpLogoImage }
            };
            // The top padding is 2 on iOS and Android and 0 on Windows Phone, following
            // Device.OnPlatform's argument order.
            StackLayout tmpCententLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = PageContentWidth,
                HeightRequest = PageContentHeight,
                Padding = new Thickness(2, (Device.OnPlatform(2, 2, 0)), 2, 20),
                Spacing = 10,
                Children = { tmpLayout1, tmpCaptionLabel, mvOperationLayout, tmpActivityIndicatorLayout, mvBtnConfirm, tmpAgreementMsgLayout, tmpLogoLayout }
            };

            //事件绑定
            mvBtnConfirm.Clicked += OnTappedEvent;
            // One recognizer is shared by four views. OnTappedEvent works out which view was
            // tapped from the sender, so each view added here needs a matching branch there.
            TapGestureRecognizer tmpTextTapRecognizer = new TapGestureRecognizer();
            tmpTextTapRecognizer.Tapped += OnTappedEvent;

            mvDisclaimerLabel.GestureRecognizers.Add(tmpTextTapRecognizer);
            mvPrivacyNoticeLabel.GestureRecognizers.Add(tmpTextTapRecognizer);
            mvBackBtn.GestureRecognizers.Add(tmpTextTapRecognizer);
            mvPromotionLabel.GestureRecognizers.Add(tmpTextTapRecognizer);

            // Pressing return in any of the three entries submits the form. It goes through the
            // same DoRegister checks as the confirm button, so an incomplete form gets an alert
            // instead of a request.
            mvEntryAccID.Completed += (sender, e) =>
            {
                DoRegister();
            };
            mvEntryPassword.Completed += (sender, e) =>
            {
                DoRegister();
            };
            mvEntryConfirmPassword.Completed += (sender, e) =>
            {
                DoRegister();
            };

            // The content sits in a ScrollView so its fixed-size stack can still be reached when
            // it is taller than the visible area.
            ScrollView PageScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                Content = tmpCententLayout
            };

            Content = PageScrollView;
        }

        /// <summary>
        /// An async void event handler. The branches are checked in order and the first sender that
        /// matches wins. A sender that matches none of them does nothing.
        /// </summary>
        private async void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvBackBtn)
            {
                // Leaves this page through the base class's OnPageFinish.
                await OnPageFinish();
            }
            else if (sender == mvDisclaimerLabel)
            {
                // Opens page "800005" modally with a title and a URL. The URL is WebSiteLocation
                // with the path appended directly, so that property needs a trailing slash. The
                // language code then fills {0}: a location "<site>/" and code "en" give
                // "<site>/pages/basic_page/en/disclaimer.html".
                await OnPageStart("800005",
                    new ArgumentInfo(
                        ThemeUtils.GetLabel("TitleDisclaimer"),
                        string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/disclaimer.html",
                        ThemeUtils.GetCurrentLanguage().Code)), PagePushMode.PushModalAsync);
            }
            else if (sender == mvPrivacyNoticeLabel)
            {
                // Same pattern as the disclaimer link, using the privacy page file and the privacy
                // notice title.
                await OnPageStart("800005",
                    new ArgumentInfo(
                        ThemeUtils.GetLabel("TitlePrivacyNotice"), 
                        string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/privacy.html",
                        ThemeUtils.GetCurrentLanguage().Code)),PagePushMode.PushModalAsync);
            }
            else if (sender == mvPromotionLabel)
            {
                // Same pattern, with the promotion terms file. Here the title label and the tapped
                // label's text both come from LabelPromotionDisclaimer.
                await OnPageStart("800005",
                    new ArgumentInfo(
                        ThemeUtils.GetLabel("LabelPromotionDisclaimer"),
                        string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/promotion_terms.html",
                        ThemeUtils.GetCurrentLanguage().Code)), PagePushMode.PushModalAsync);
            }
            else if (sender == mvBtnConfirm)
            {
                // The confirm button does not call the view model directly. It goes through the
                // same checks as the entries' Completed events.
                DoRegister();
            }
        }

        /// <summary>
        /// Does nothing unless the view model reports IsRegisterEnable. Otherwise it runs the
        /// checks in a fixed order: email empty, email format, password empty, confirm empty,
        /// passwords differ. At the first failure it focuses that field and shows one alert, so the
        /// user sees one problem per attempt.
        /// </summary>
        private void DoRegister()
        {
            if (mvViewModel.IsRegisterEnable)
            {
                String tmpAccID = mvEntryAccID.Text;
                String tmpPwd = mvEntryPassword.Text;
                String tmpConfirmPwd = mvEntryConfirmPassword.Text;
                // IsNullOrWhiteSpace treats an untouched entry (null text) and whitespace-only
                // text like "   " as empty.
                if (String.IsNullOrWhiteSpace(tmpAccID))
                {
                    // RequestFocusAction is null-conditional, so the alert still appears if the
                    // entry has no focus action.
                    mvEntryAccID.RequestFocusAction?.Invoke();
                    // DisplayAlert is not awaited, so DoRegister returns while the alert is still
                    // open.
                    DisplayAlert(ThemeUtils.GetLabel("TitleError"), ThemeUtils.GetLabel("LabelEmailEmptyMsg"), ThemeUtils.GetLabel("LabelConfirm"));
                }
                else if (!Utils.Utility.RegexEmail(tmpAccID))
                {
                    mvEntryAccID.RequestFocusAction?.Invoke();
                    DisplayAlert(ThemeUtils.GetLabel("TitleError"), ThemeUtils.GetLabel("LabelEmailIllegalMsg"), ThemeUtils.GetLabel("LabelConfirm"));
                }
                else if (String.IsNullOrWhiteSpace(tmpPwd))
                {
                    mvEntryPassword.RequestFocusAction?.Invoke();
                    DisplayAlert(ThemeUtils.GetLabel("TitleError"), ThemeUtils.GetLabel("LabelPasswordEmptyMsg"), ThemeUtils.GetLabel("LabelConfirm"));
                }
                else if (String.IsNullOrWhiteSpace(tmpConfirmPwd))
                {
                    mvEntryConfirmPassword.RequestFocusAction?.Invoke();
                    DisplayAlert(ThemeUtils.GetLabel("TitleError"), ThemeUtils.GetLabel("LabelConfirmPasswordEmptyMsg"), ThemeUtils.GetLabel("LabelConfirm"));
                }
                else if (!tmpPwd.Equals(tmpConfirmPwd))
                {
                    mvEntryConfirmPassword.RequestFocusAction?.Invoke();
                    DisplayAlert(ThemeUtils.GetLabel("TitleError"), ThemeUtils.GetLabel("PasswordInconsistencyMsg"), ThemeUtils.GetLabel("LabelConfirm"));
                }
                else
                {
                    // All four values are set on the view model before the command executes, so
                    // they are in place when RegisterCommand runs.
                    mvViewModel.RegisterUserName = tmpAccID;
                    mvViewModel.RegisterUserPwd = tmpPwd;
                    mvViewModel.RegisterConfirmPwd = tmpConfirmPwd;
                    // Reads the checkbox at the moment of submission, so changing it later does
                    // not affect a request that has already been sent.
                    mvViewModel.AllowPromotion = mvPromoCheckBox.Checked;
                    // The command is executed with a null parameter; the data reaches it only
                    // through the view-model properties set just above.
                    mvViewModel.RegisterCommand.Execute(null);
                }
            }
        }
    }
}
