/*
 * Collects the old, new and repeated new password and hands them to ChangePasswordViewModel's
 * ChangePasswordCommand. The three entries are not bound to the view model; their Text is read
 * directly at submit time. Pressing enter in any entry and tapping the button all go through
 * DoChangePassword, which checks the input locally, copies it into the view model and runs the
 * command. Text flows back the other way only through ViewModelPropertyChanged, which writes a
 * view model value into an entry just when that value is blank, letting the view model clear
 * fields.
 */
using System.ComponentModel;
using DraveRix.Controls;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Services;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
    public class ChangePasswordPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents, which also subscribes ViewModelPropertyChanged to it.
        /// </summary>
        private ChangePasswordViewModel mvViewModel;

        /// <summary>
        /// Read in DoChangePassword and written in ViewModelPropertyChanged; both assume
        /// CreateComponents has run.
        /// </summary>
        private XFEntry mvOriginalPassword;
        private XFEntry mvNewPassword;
        private XFEntry mvConfirmPassword;
        private XFButton mvBtnConfirm;

        public ChangePasswordPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public ChangePasswordPage()
        {

        }

        public override void CreateComponents()
        {
            mvViewModel = new ChangePasswordViewModel();
            mvViewModel.CurrentPage = this;
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            BindingContext = mvViewModel;
            SetBinding(IsBusyProperty, new Binding(nameof(mvViewModel.IsBusy)));

            // Each entry gets Margin 12 on the left and right, so subtracting 24 makes entry plus
            // margins span the content width: 360 gives 336 + 12 + 12.
            var lvControlWidth = PageContentWidth - 24d;

            // IsPassword masks the input; the three entries differ only in their placeholder
            // label.
            mvOriginalPassword = new XFEntry
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelOriginalPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = lvControlWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsPassword = true,
                Padding = new Thickness(14d, 0, 0, 0),
                Margin = new Thickness(12d, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            mvNewPassword = new XFEntry
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelNewPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = lvControlWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsPassword = true,
                Padding = new Thickness(14d, 0, 0, 0),
                Margin = new Thickness(12d, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            mvConfirmPassword = new XFEntry
            {
                ImageFile = "register_input_box_bg",
                Placeholder = ThemeUtils.GetLabel("LabelConfirmPassword"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = lvControlWidth,
                HeightRequest = ThemeUtils.InputBoxHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                IsPassword = true,
                Padding = new Thickness(14d, 0, 0, 0),
                Margin = new Thickness(12d, 0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            // A static red hint under the fields; DoChangePassword checks only that fields are
            // filled and that the two new values match.
            var lblPswHints = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = Color.Red,
                Text = ThemeUtils.GetLabel("LabelPasswordRuleHints"),
                Margin = new Thickness(0, 10d)
            };

            // Spacing 0 stacks the three input boxes directly on top of each other.
            var vStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = 0,
                Children = {
                    mvOriginalPassword,
                    mvNewPassword,
                    mvConfirmPassword,
                    lblPswHints
                }
            };

            mvBtnConfirm = new XFButton
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelConfirm"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            // The outer stack puts 10 units between the input group and the confirm button.
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(2d, 2d, 2d, 0),
                Spacing = 10d,
                Children = {
                    vStackLayout,
                    mvBtnConfirm
                }
            };

            // 键盘右侧回车事件
            mvOriginalPassword.Completed += (sender, e) => DoChangePassword();
            // The enter key on any of the three fields submits, just like the button.
            mvNewPassword.Completed += (sender, e) => DoChangePassword();
            mvConfirmPassword.Completed += (sender, e) => DoChangePassword();

            // Sharing DoChangePassword means enter and tap go through the same checks.
            mvBtnConfirm.Clicked += (sender, e) => DoChangePassword();
            AddContentView(mainLayout);
        }

        /// <summary>
        /// Pushes a view model value into its entry only when that value is null, empty or
        /// whitespace. After the view model sets NewPwdText to "", the new-password box is cleared;
        /// a non-blank value is never written back, so typed text stays.
        /// </summary>
        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(mvViewModel.OriginalPwdText))
                    && string.IsNullOrWhiteSpace(mvViewModel.OriginalPwdText))
            {
                mvOriginalPassword.Text = mvViewModel.OriginalPwdText;
            }
            if (e.PropertyName.Equals(nameof(mvViewModel.NewPwdText))
                    && string.IsNullOrWhiteSpace(mvViewModel.NewPwdText))
            {
                mvNewPassword.Text = mvViewModel.NewPwdText;
            }
            if (e.PropertyName.Equals(nameof(mvViewModel.ConfirmPwdText))
                    && string.IsNullOrWhiteSpace(mvViewModel.ConfirmPwdText))
            {
                mvConfirmPassword.Text = mvViewModel.ConfirmPwdText;
            }
        }

        // 执行修改密码
        void DoChangePassword()
        {
            // 判断总的按钮使能状态
            if (!mvViewModel.ChangePwdIsEnabel)
            {
                return;
            }

            // 判断原密码是否为空
            var lvOriginalPassword = mvOriginalPassword.Text;
            var lvNewPassword = mvNewPassword.Text;
            var lvNewConfirmPassword = mvConfirmPassword.Text;
            if (string.IsNullOrWhiteSpace(lvOriginalPassword))
            {
                // If the entry has no RequestFocusAction, ?. skips the focus but the toast still
                // shows.
                mvOriginalPassword.RequestFocusAction?.Invoke();
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(
                    ThemeUtils.GetLabel("LabelOldPasswordEmptyMsg"));
                return;
            }

            // 判断新密码是否为空
            if (string.IsNullOrWhiteSpace(lvNewPassword))
            {
                mvNewPassword.RequestFocusAction?.Invoke();
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(
                    ThemeUtils.GetLabel("LabelNewPasswordEmptyMsg"));
                return;
            }

            // 判断确认新密码是否为空
            if (string.IsNullOrWhiteSpace(lvNewConfirmPassword))
            {
                mvConfirmPassword.RequestFocusAction?.Invoke();
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(
                ThemeUtils.GetLabel("LabelVerifyPasswordEmptyMsg"));
                return;
            }
            // string.Equals is ordinal and case-sensitive, and spaces are not trimmed, so "Abc "
            // and "Abc" count as different.
            if (!lvNewPassword.Equals(lvNewConfirmPassword))
            {
                mvConfirmPassword.RequestFocusAction?.Invoke();
                DependencyService.Get<ICrossPlatformServices>().ToastAlert(
                ThemeUtils.GetLabel("PasswordInconsistencyMsg"));
                return;
            }

            // The view model gets values only after every check passes. If it raises
            // PropertyChanged for these, ViewModelPropertyChanged sees non-blank text and leaves
            // the entries alone.
            mvViewModel.OriginalPwdText = lvOriginalPassword;
            mvViewModel.NewPwdText = lvNewPassword;
            mvViewModel.ConfirmPwdText = lvNewConfirmPassword;
            // Executed without a CanExecute call; the ChangePwdIsEnabel guard above is the only
            // gate on this page.
            mvViewModel.ChangePasswordCommand.Execute(null);
        }
    }
}
