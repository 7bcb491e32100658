/*
 * Runs a screen where the user asks for a verification code for a bound email address, types it in
 * and submits it. After that it shows either a completion message or the input form again.
 * CreateComponents builds a view model and sets it as the binding context. It then builds the
 * layout, whose texts and visibility come from view-model properties, and starts the first
 * LoadUserInfoCommand. Every button click and tap goes to one handler, which tells the controls
 * apart by sender. Asking for a code starts a one-second timer that counts down in the obtain-code
 * label. LoadUserInfoCommand runs again on pull-to-refresh and on a true notification.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Xamarin.Forms;
using DraveRix.ViewModels.Services;
using DraveRix.Controls;
using DraveRix.Interface;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Utils;
using DraveRix.Enums;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// 綁定驗證 Page
    /// </summary>
    public class BindingVertifyPage : AbsPage
    {
        #region Local Variables
        /// <summary>
        /// Assigned only in CreateComponents. The event handler, the refresh task, the timer
        /// callback and OnNotifiabled all dereference it, so they rely on CreateComponents having
        /// run first.
        /// </summary>
        private BindingVertifyViewModel mvViewModel;

        private XFEntry mvVerifyCodeEntry;
        private XFImage mvObtainCodeImg;
        private Label mvExpirySecondsLabel;
        private XFButton mvVerifyBtn;

        private XFButton mvAccountOpeningBtn;
        private Label mvReRegisterLabel;
        /// <summary>
        /// Keeps a second countdown timer from starting while one is running. CountdownBegins sets
        /// it true, and the timer callback clears it when it returns false.
        /// </summary>
        private bool mvCountdownRunning;

        #endregion

        /// <summary>
        /// Only this constructor calls AddLoginListener. The parameterless constructor below
        /// neither passes arguments to the base nor registers anything itself.
        /// </summary>
        public BindingVertifyPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            AddLoginListener();
        }

        public BindingVertifyPage()
        {
        }

        /// <summary>
        /// Builds the view tree from the top down. Event handlers are attached after all controls
        /// exist, and the user-info load runs last, once the bindings are in place to receive its
        /// results.
        /// </summary>
        public override void CreateComponents()
        {            
            mvViewModel = new BindingVertifyViewModel();
            // Gives the view model a reference back to this page, alongside the BindingContext
            // assignment below.
            mvViewModel.CurrentPage = this;
            BindingContext = mvViewModel;
            // Binds the page's own IsBusy to the view model's IsBusy, so the busy state follows
            // whatever the view model reports.
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            var lvRegisteredEmailLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSmall(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelRegisteredEmail"),
                Margin = new Thickness(13, 0, 13, 0),
            };

            double lvEmailLayoutHeight = 32;
            double lvEmailLayoutLabelWidth = 120;
            // The email value gets whatever width is left after the fixed 120 reserved for the
            // bound marker. For example, a PageContentWidth of 360 gives 240.
            var lvEmailValueLabelWidth = PageContentWidth - lvEmailLayoutLabelWidth;
            var lvEmailValueLabel = new Label
            {
                WidthRequest = lvEmailValueLabelWidth,
                HeightRequest = lvEmailLayoutHeight,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                Margin = new Thickness(20, 0, 0, 0),
            };
            // The displayed email comes only from the view model's EmailValueText. This page never
            // sets it directly.
            lvEmailValueLabel.SetBinding(Label.TextProperty, "EmailValueText", BindingMode.Default);
            var lvBoundLabel = new Label
            {
                WidthRequest = lvEmailLayoutLabelWidth,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Margin = new Thickness(10, 0),
                Text = ThemeUtils.GetLabel("LabelBinding"),
            };
            // The view model's BoundLabelIsVisible decides whether the bound marker is shown next
            // to the email.
            lvBoundLabel.SetBinding(IsVisibleProperty, "BoundLabelIsVisible", BindingMode.Default);
            var lvBindingEmailLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvEmailLayoutHeight,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = 
                {
                    lvEmailValueLabel, 
                    lvBoundLabel, 
                },
            };

            double lvEntryHeight = 32;
            double lvObtainCodeImgWidth = 118;
            // The entry width subtracts 15 and the 118-wide obtain-code area from the content
            // width. For example, 360 - 15 - 118 = 227.
            var lvEntryWidth = PageContentWidth - 15 - lvObtainCodeImgWidth;
            mvVerifyCodeEntry = new XFEntry
            {
                Placeholder = ThemeUtils.GetLabel("LabelEnterVerificationCode"),
                PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                Keyboard = Keyboard.Text,
                WidthRequest = lvEntryWidth,
                HeightRequest = lvEntryHeight,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Padding = new Thickness(20, 0, 0, 0),
                Margin = new Thickness(0),
                TextAlign = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSSLarge()
            };

            // A single-cell grid used to stack the obtain-code background image and the countdown
            // label in the same place. The right padding of 13 insets both.
            var lvObtainCodeLayout = new Grid()
            {
                WidthRequest = lvObtainCodeImgWidth,
                HeightRequest = lvEntryHeight,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0, 0, 13, 0),
            };

            mvObtainCodeImg = new XFImage
            {
                IsClickable = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = ThemeUtils.GetImageSource("button_bg"),
                Aspect = Aspect.Fill
            };
            // Its text is bound to ExpirySecondsLabelText, which the countdown callback rewrites
            // every second. The label also receives taps, so it works as part of the obtain-code
            // control.
            mvExpirySecondsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
            };
            mvExpirySecondsLabel.SetBinding(Label.TextProperty, "ExpirySecondsLabelText", BindingMode.Default);
            // Both children go into cell (0,0). The label is added after the image, so it is drawn
            // on top of the button background.
            lvObtainCodeLayout.Children.Add(mvObtainCodeImg, 0, 0);
            lvObtainCodeLayout.Children.Add(mvExpirySecondsLabel, 0, 0);
            var lvVerifyCodeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = lvEntryHeight,
                Padding = 0,
                Spacing = 5,
                Margin = 0,
                Children = { mvVerifyCodeEntry, lvObtainCodeLayout, }
            };

            // The verify button and both separator lines share this width. For example, 360 - 26 =
            // 334.
            var lvVerifyBtnWidth = PageContentWidth - 26;
            mvVerifyBtn = new XFButton()
            {
                HeightRequest = 40,
                WidthRequest = lvVerifyBtnWidth,
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("LabelVerification"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 12),
            };

            var lvVerifyLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 5,
                Margin = 0,
                Children =
                {
                    lvVerifyCodeLayout,
                    new BoxView
                    {
                        HeightRequest = 1,
                        WidthRequest = lvVerifyBtnWidth,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    mvVerifyBtn
                }
            };
            // VerifyLayoutAndBtnIsVisible hides the code row, separator and verify button
            // together. The email row above stays controlled by the outer layout's binding.
            lvVerifyLayout.SetBinding(IsVisibleProperty, "VerifyLayoutAndBtnIsVisible", BindingMode.Default);

            var lvVerifyContentLayout = new StackLayout()
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 5,
                Margin = 0,
                Children =
                {
                    lvRegisteredEmailLabel,
                    lvBindingEmailLayout,
                    new BoxView
                    {
                        HeightRequest = 1,
                        WidthRequest = lvVerifyBtnWidth,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    },
                    lvVerifyLayout
                }
            };
            // VerifyContentLayoutIsVisible and BindingSuccessLayoutIsVisible are separate
            // bindings. Which of the two sections appears depends entirely on how the view model
            // sets them.
            lvVerifyContentLayout.SetBinding(IsVisibleProperty, "VerifyContentLayoutIsVisible", BindingMode.Default);

            var lvVerifyBonusLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Margin = new Thickness(10, 0),
                Text = ThemeUtils.GetLabel("LabelBindingSuccess"),
            };

            mvAccountOpeningBtn = new XFButton()
            {
                ImageFile = "comfirm_long_bg",
                DrawableSelector = "comfirm_long_bg_drawable_selector",
                Text = ThemeUtils.GetLabel("Label_Complete"),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 30),
            };

            // The IsVisible = false initial value only lasts until the binding to
            // BindingSuccessLayoutIsVisible below supplies the view model's value.
            var ivRegFinishSuccLayout = new StackLayout()
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding = 0,
                Spacing = 5,
                Margin = 0,
                Children =
                {
                    lvVerifyBonusLabel,
                    mvAccountOpeningBtn
                }
            };
            ivRegFinishSuccLayout.SetBinding(IsVisibleProperty, "BindingSuccessLayoutIsVisible", BindingMode.Default);

            // This text, together with the bold re-register label beside it, forms the footer row.
            // Only the second label is tappable.
            var lvNotVertifyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelNotAvalidEmail"),
                Margin = new Thickness(0),
            };
            mvReRegisterLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = ThemeUtils.FontSizeSMicro(),
                FontAttributes = FontAttributes.Bold,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                Margin = new Thickness(5, 0),
                Text = ThemeUtils.GetLabel("LabelRegisterAgain"),
            };

            var lvResendCodeLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 0, 0, 30),
                Children =
                {
                    lvNotVertifyLabel,
                    mvReRegisterLabel
                }
            };

            var lvVerticalLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 10),
                Spacing = 0,
                Margin = 0,
                Children =
                {
                    lvVerifyContentLayout,
                    ivRegFinishSuccLayout,
                    lvResendCodeLayout,
                }
            };

            // The scroll view is wrapped in a pull-to-refresh container. Pulling runs
            // TaskPullToRefresh through the async lambda in RefreshCommand.
            var lvPullToRefreshLayout = new PullToRefreshLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = true,
                RefreshColor = ThemeUtils.GetColorByRscId("pull_to_refresh_color"),
                Content = new InfiniteScrollView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = ScrollOrientation.Vertical,
                    Content = lvVerticalLayout,
                },
                RefreshCommand = new Command(async () => { await TaskPullToRefresh(); })
            };
            // IsRefreshing is bound to PullIsRefreshing, so the refresh indicator turns off only
            // when the view model sets that property back to false.
            lvPullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, "PullIsRefreshing", BindingMode.Default);

            // One recognizer instance is shared by the image, the countdown label and the
            // re-register label. OnClickedOrTappedEvent separates them by comparing the sender
            // against the stored fields.
            var mvObtainCodeTapped = new TapGestureRecognizer();
            mvObtainCodeTapped.Tapped += OnClickedOrTappedEvent;
            mvObtainCodeImg.GestureRecognizers.Add(mvObtainCodeTapped);
            mvExpirySecondsLabel.GestureRecognizers.Add(mvObtainCodeTapped);
            mvReRegisterLabel.GestureRecognizers.Add(mvObtainCodeTapped);

            // The verify button and the completion button use the same dispatcher as the taps, so
            // every user action on this page passes through one method.
            mvVerifyBtn.Clicked += OnClickedOrTappedEvent;
            mvAccountOpeningBtn.Clicked += OnClickedOrTappedEvent;

            AddContentView(lvPullToRefreshLayout);

            // Starts the first user-info load right after the view is built. This is the same
            // command the refresh and notification paths use.
            mvViewModel.LoadUserInfoCommand.Execute(null);
        }

        /// <summary>
        /// Sets PullIsRefreshing before running the load. Resetting it is not done here; it is left
        /// to the view model through the IsRefreshing binding.
        /// </summary>
        private async Task TaskPullToRefresh()
        {
            mvViewModel.PullIsRefreshing = true;
            mvViewModel.LoadUserInfoCommand.Execute(null);
        }

        /// <summary>
        /// Handles every action by checking which control raised it. A sender that matches none of
        /// the branches does nothing.
        /// </summary>
        private async void OnClickedOrTappedEvent(object sender, EventArgs e)
        {
            // A tap on either the image or the label on top of it counts as asking for a code.
            if (sender == mvObtainCodeImg || sender == mvExpirySecondsLabel)
            {
                // A blank BindingEmailValue produces only a toast: no timer starts and no code is
                // requested.
                if (string.IsNullOrWhiteSpace(mvViewModel.BindingEmailValue))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelNotAvalidEmail"));
                }
                else if (!mvCountdownRunning)
                {
                    // The countdown starts before the code request is sent, so mvCountdownRunning
                    // is already true if another tap arrives while the command runs.
                    CountdownBegins();
                    mvViewModel.ObtainCodeCommand.Execute(null);
                }
            }
            else if (sender == mvVerifyBtn)
            {
                string lvVerifyCodeBuffer = mvVerifyCodeEntry.Text;
                // Verification needs a non-blank BindingVerifyToken in the view model. This is
                // checked before the typed code, so a missing token gives its own message even
                // when a code has been entered.
                if (string.IsNullOrWhiteSpace(mvViewModel.BindingVerifyToken))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelGetVerificationCodeMsg"));
                    return;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(lvVerifyCodeBuffer))
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelEnterVerificationCode"));
                        return;
                    }
                    else
                    {
                        // EntryVerifyCode is assigned before the command runs, so the view model
                        // works with the text typed at the moment of the tap.
                        mvViewModel.EntryVerifyCode = lvVerifyCodeBuffer;
                        mvViewModel.BindingValidateCommand.Execute(null);
                    }
                }
            }
            else if (sender == mvAccountOpeningBtn)
            {
                // The completion button, shown in the success section, closes this page through
                // OnPageFinish.
                await OnPageFinish();
            }
            else if (sender == mvReRegisterLabel)
            {
                // Opens the page with id "800003" as a modal, passing a fresh, empty ArgumentInfo.
                await OnPageStart("800003", new ArgumentInfo(), PagePushMode.PushModalAsync);
            }
        }

        /// <summary>
        /// Runs a one-second timer whose callback returns true to keep ticking and false to stop.
        /// Starting from 61, the first tick decrements to 60 and shows "60" followed by the seconds
        /// label. Tick 60 shows "1". Tick 61 reaches 0, which restores the obtain-code text and
        /// ends the timer, so a full countdown takes about 61 seconds.
        /// </summary>
        private void CountdownBegins()
        {
            // Clears any earlier stop request; without this, a leftover TimerStop = true would end
            // the new timer on its first tick.
            mvViewModel.TimerStop = false;
            // This local is captured by the timer closure and decremented on each tick, so every
            // countdown starts from its own counter.
            int lvTotalCountdownSeconds = 61;
            mvCountdownRunning = true;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // The view model can end the countdown early by setting TimerStop. The callback
                // then puts back the obtain-code text, clears the running flag so a new request is
                // accepted, and stops the timer.
                if (mvViewModel.TimerStop)
                {
                    mvViewModel.ObtainCodeIsDisable = false;
                    mvViewModel.ExpirySecondsLabelText = ThemeUtils.GetLabel("LabelGetVerificationCode");
                    mvCountdownRunning = false;
                    return false;
                }
                else
                {
                    // The pre-decrement means the value shown on each tick is the count after
                    // subtracting one. The timer stops on the tick that reaches zero.
                    var lvFlag = (--lvTotalCountdownSeconds != 0);
                    // ObtainCodeIsDisable and mvCountdownRunning both follow the same flag, so
                    // they turn false together on the final tick.
                    mvViewModel.ObtainCodeIsDisable = lvFlag;
                    mvCountdownRunning = lvFlag;
                    mvViewModel.ExpirySecondsLabelText = lvFlag ? lvTotalCountdownSeconds.ToString() + ThemeUtils.GetLabel("LabelSecond") : ThemeUtils.GetLabel("LabelGetVerificationCode");
                    return lvFlag;
                }
            });
        }

        /// <summary>
        /// Calls the base handler first, then reloads the user info only when the message carries
        /// true; a false message changes nothing on this page.
        /// </summary>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject())
            {
                mvViewModel.LoadUserInfoCommand.Execute(null);
            }
        }
    }
}
