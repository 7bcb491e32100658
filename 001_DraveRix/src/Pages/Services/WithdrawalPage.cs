/*
 * Builds a withdrawal form whose values live in WithdrawalViewModel, which becomes the page's
 * binding context before any control is bound. CreateComponents stacks a scrollable form (currency
 * picker, three account-type tabs, bank name, bank number or SWIFT code, amount and remarks) above
 * a notify button, and layers a dimming overlay and a popup host over it in one grid cell. The
 * selected tab index is kept in a field and pushed into the view model by ControlUIForBank, whose
 * visibility flags decide which input rows show. Tapping the currency row opens a popup list, and
 * picking an item writes currency text, code and amount label back to the view model and closes
 * the popup. The notify button validates the entries in a fixed order, copies trimmed text into
 * the view model and runs its transfer command, while a notification carrying true reloads the
 * data.
 */
using System;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Controls.RadioButton;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels.Services;
using Xamarin.Forms;
using static Xamarin.Forms.Device;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// Page built entirely in code through the CreateComponents override; every event handler below
    /// depends on the fields it assigns, so none of them can run before it.
    /// </summary>
    public class WithdrawalPage : AbsPage
    {
        /// <summary>
        /// Created in CreateComponents and written by ControlUIForBank, OnTappedEvent, the popup
        /// callback and OnNotifiabled, so it must exist before any of these run.
        /// </summary>
        private WithdrawalViewModel mvViewModel;
        /// <summary>
        /// Popup host placed topmost in the container grid; ChangeCurrentValue shows a new select
        /// view in it and CurrentValueChangepEvent dismisses it.
        /// </summary>
        private PopupContentView mvPopupContent;

        /// <summary>
        /// Semi-transparent overlay drawn between the form and the popup; it starts hidden, turns
        /// visible together with the popup and hides again when an item is picked.
        /// </summary>
        private StackLayout mvBackgroundLayout;

        private Label mvCurrencyValueView; //幣種值布局

        private StackLayout mvCurrencyLayout; //幣種
        /// <summary>
        /// Shares one tap recognizer with mvCurrencyLayout, and OnTappedEvent compares the sender
        /// against both to open the currency popup.
        /// </summary>
        private XFImage mvCurrentUnfoldImg; //當前選擇的幣種

        private CustomRadioGroup mvBankRadioGroup; //帳戶類型
        /// <summary>
        /// Index of the selected account-type tab; as an int field it starts at 0, so a first build
        /// shows the first tab's layout, with code "M", the bank number row and the branch notice
        /// visible.
        /// </summary>
        private int mvBankSelectIndex;
        //中國银行
        private XFEntry mvBankNameEntry;
        /// <summary>
        /// Checked and copied to the view model only when the selected country code is not "F",
        /// that is on the first two tabs.
        /// </summary>
        private XFEntry mvBankNumberEntry;

        //原本國內國際
        private XFEntry mvWithdrawalAmountEntry;
        /// <summary>
        /// Its text goes to the view model as typed, without the trimming applied to the
        /// single-line entries.
        /// </summary>
        private XFEditor mvRemarksEditor;

        //香港
        private XFEntry mvSwiftCodeEntry;

        /// <summary>
        /// Its Clicked event goes to OnTappedEvent, which tells it apart from the currency taps by
        /// sender.
        /// </summary>
        private XFButton mvNotifyBtn;// 發送通知

        /// <summary>
        /// Unlike the overload below, passes no ArgumentInfo to the base page and registers no
        /// login listener.
        /// </summary>
        public WithdrawalPage()
        {

        }

        /// <summary>
        /// The argument's value is read in CreateComponents as the client ID for the first load;
        /// this overload also registers the page for login notifications.
        /// </summary>
        public WithdrawalPage(ArgumentInfo argumentInfo) : base(argumentInfo) { AddLoginListener(); }

        public override void CreateComponents()
        {
            // The view model gets a reference back to this page and is set as BindingContext
            // before any binding below, so every string path (IsBusy, RemittanceName,
            // CurrencyDisplayText and the visibility flags) resolves against it.
            mvViewModel = new WithdrawalViewModel { CurrentPage = this };
            this.BindingContext = mvViewModel;

            // Mirrors the view model's IsBusy onto the page's own IsBusy, so busy state set while
            // loading or transferring shows on the page.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

            Label titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Text = ThemeUtils.GetLabel("LabelFillTheInformationOfWithdrawal"),
                Margin = new Thickness(13, 0)
            };

            // Fixed 31-unit header: the title label is centred in the space the 1-unit separator
            // below it leaves.
            StackLayout topLayout = new StackLayout
            {
                HeightRequest = 31,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),

                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),

                Children =
                {
                    titleLabel,
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.SeparatorColor()
                    }
                }
            };

            Label title1 = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                Text = ThemeUtils.GetLabel("LabelFillTheInformationOfRemittance"),
                Margin = new Thickness(13, 14)
            };

            Label remittanceRemarks = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelRemittanceRemarks2")
            };

            Label remittanceName = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            // Text comes from the view model's RemittanceName rather than a fixed label, so it
            // shows whatever the view model has loaded.
            remittanceName.SetBinding(Label.TextProperty, "RemittanceName");

            StackLayout remittanceLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 10,
                Padding = new Thickness(0),
                Margin = new Thickness(13, 0),

                Children =
                {
                    remittanceRemarks,remittanceName
                }
            };

            // Pattern used for every input row: a one-cell grid receives a frame image and then a
            // row layout in cell (0,0), so the layout, added second, is drawn on top of the image.
            Grid currencyContainsGrid = new Grid
            {
                Margin = new Thickness(13, 14),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            XFImage currencyContainsBkg = new XFImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe")
            };

            Label currencyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelCurrency")
            };

            mvCurrencyValueView = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium()
            };
            // Set by CurrentValueChangepEvent after an item is picked from the popup.
            mvCurrencyValueView.SetBinding(Label.TextProperty, "CurrencyDisplayText");
            mvCurrentUnfoldImg = new XFImage
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                IsClickable = true,
                Aspect = Xamarin.Forms.Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("unfold_img")
            };

            mvCurrencyLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(13, 0),
                Spacing = 10,
                Padding = new Thickness(0),

                Children =
                {
                    currencyLabel,mvCurrencyValueView,mvCurrentUnfoldImg
                }
            };

            // One recognizer serves both the arrow image and its whole row, so a tap anywhere on
            // the row opens the same popup.
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnTappedEvent;
            mvCurrentUnfoldImg.GestureRecognizers.Add(tapGesture);
            mvCurrencyLayout.GestureRecognizers.Add(tapGesture);

            currencyContainsGrid.Children.Add(currencyContainsBkg, 0, 0);
            currencyContainsGrid.Children.Add(mvCurrencyLayout, 0, 0);

            // Each of the three tabs gets a third of the page content width and a fixed 40-unit
            // height; for example a content width of 360 gives 120 per tab and a group width of
            // 360.
            double tabHeight = 40;
            double tabWidth = PageContentWidth / 3;

            // The three keys are given in this order, and that order sets the indexes 0, 1 and 2
            // that OnCheckedChanged stores and ControlUIForBank switches on; reordering them
            // changes which country code each tab sends.
            mvBankRadioGroup = new CustomRadioGroup
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = tabWidth * 3,
                HeightRequest = tabHeight,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                TextColorSelector = Xamarin.Forms.Color.White,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new string[] { "LabelMainlandBank", "LabelHKBank", "LabelForeignBank" }
            };

            // Styles each tab the group holds once ItemsSource is assigned, so this loop must stay
            // after that assignment.
            foreach (CustomRadioButton radioButton in mvBankRadioGroup.Items)
            {
                radioButton.WidthRequest = tabWidth;
                radioButton.HeightRequest = tabHeight;
                radioButton.FontSize = ThemeUtils.FontSizeSSMedium();
                radioButton.ImageFileNormal = "deposit_tab";
                radioButton.ImageFileSelected = "deposit_tab_s";
                radioButton.DrawableSelector = "deposit_tab_selector";
            }
            // Restores the stored index before the handler is attached, so a change event raised
            // by this assignment does not reach OnCheckedChanged; the matching layout is applied
            // by the ControlUIForBank call near the end instead.
            mvBankRadioGroup.SelectedIndex = mvBankSelectIndex;
            // From here on each tab change updates mvBankSelectIndex and reapplies the visibility
            // flags.
            mvBankRadioGroup.CheckedChanged += OnCheckedChanged;


            Grid bankNameContainsGrid = new Grid
            {
                Margin = new Thickness(13, 14, 13, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Image bankNameContainsBkg = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe")
            };

            Label bankNamenLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelNameOfBank2")
            };

            mvBankNameEntry = new XFEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Keyboard = Keyboard.Default,
            };
            // Entry values are not bound to the view model; OnTappedEvent reads them directly when
            // the notify button is tapped.
            mvBankNameEntry.TextChanged += OnTextChanged;
            StackLayout bankNameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(13, 0),
                Spacing = 10,
                Padding = new Thickness(0),

                Children =
                {
                    bankNamenLabel,mvBankNameEntry
                }
            };

            bankNameContainsGrid.Children.Add(bankNameContainsBkg, 0, 0);
            bankNameContainsGrid.Children.Add(bankNameLayout, 0, 0);

            Label bankNameNotice = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                Text = ThemeUtils.GetLabel("LabelBranchNameNotice"),
                Margin = new Thickness(13, 1, 13, 0)
            };
            // Shown only on the first tab, the one case where ControlUIForBank sets
            // BankNameNoticeIsVisible to true.
            bankNameNotice.SetBinding(VisualElement.IsVisibleProperty, "BankNameNoticeIsVisible");

            Grid bankNumberContainsGrid = new Grid
            {
                Margin = new Thickness(13, 5, 13, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // Visible on the first two tabs; ControlUIForBank hides it on the third, where the
            // SWIFT code row takes its place.
            bankNumberContainsGrid.SetBinding(VisualElement.IsVisibleProperty, "BankNumberGridIsVisibel");

            Image bankNumberContainsBkg = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe")
            };

            Label bankNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelBankNumber")
            };

            mvBankNumberEntry = new XFEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Keyboard = Keyboard.Numeric,
            };
            mvBankNumberEntry.TextChanged += OnTextChanged;
            StackLayout bankNumberLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(13, 0),
                Spacing = 10,
                Padding = new Thickness(0),
                Children =
                {
                    bankNumberLabel,mvBankNumberEntry
                }
            };

            bankNumberContainsGrid.Children.Add(bankNumberContainsBkg, 0, 0);
            bankNumberContainsGrid.Children.Add(bankNumberLayout, 0, 0);

            Grid swiftCodeContainsGrid = new Grid
            {
                Margin = new Thickness(13, 5, 13, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // The SWIFT row and its notice share one flag that is true only on the third tab, so
            // they appear and disappear together.
            swiftCodeContainsGrid.SetBinding(VisualElement.IsVisibleProperty, "SwiftCodeGridIsVisibel");

            Image swiftCodeContainsBkg = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe")
            };

            Label swiftCodeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelSwiftCode")
            };

            mvSwiftCodeEntry = new XFEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Keyboard = Keyboard.Default,
            };
            mvSwiftCodeEntry.TextChanged += OnTextChanged;
            StackLayout swiftCodeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(13, 0),
                Spacing = 10,
                Padding = new Thickness(0),
                Children =
                {
                    swiftCodeLabel,mvSwiftCodeEntry
                }
            };

            swiftCodeContainsGrid.Children.Add(swiftCodeContainsBkg, 0, 0);
            swiftCodeContainsGrid.Children.Add(swiftCodeLayout, 0, 0);

            Label swiftCodeNotice = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                Text = ThemeUtils.GetLabel("LabelSwiftCodeNotice"),
                Margin = new Thickness(13, 1, 13, 5)
            };
            // Bound to the same flag as the SWIFT row, so the hint never shows without its input.
            swiftCodeNotice.SetBinding(VisualElement.IsVisibleProperty, "SwiftCodeGridIsVisibel");

            Grid withdrawalAmountContainsGrid = new Grid
            {
                Margin = new Thickness(13, 0, 13, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            Image withdrawalAmountContainsBkg = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe")
            };

            Label withdrawalAmountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
            };
            // Text comes from WithdrawalAmountLabel, which CurrentValueChangepEvent rebuilds with
            // the picked currency's display text.
            withdrawalAmountLabel.SetBinding(Label.TextProperty, "WithdrawalAmountLabel");

            mvWithdrawalAmountEntry = new XFEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Keyboard = Keyboard.Numeric,
            };
            mvWithdrawalAmountEntry.TextChanged += OnTextChanged;

            StackLayout withdrawalAmountLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(13, 0),
                Spacing = 10,
                Padding = new Thickness(0),
                Children =
                {
                    withdrawalAmountLabel,mvWithdrawalAmountEntry
                }
            };

            withdrawalAmountContainsGrid.Children.Add(withdrawalAmountContainsBkg, 0, 0);
            withdrawalAmountContainsGrid.Children.Add(withdrawalAmountLayout, 0, 0);

            Grid remarksContainsGrid = new Grid
            {
                Margin = new Thickness(13, 0, 13, 14),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // Uses the larger frame image so the multi-line remarks editor has room.
            Image remarksContainsBkg = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = ThemeUtils.GetImageSource("deposit_enterframe_bigsize")
            };

            Label remarksLabel = new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Text = ThemeUtils.GetLabel("LabelRemarks")
            };

            // The label is top-aligned by its 8-unit margin while the editor fills the remaining
            // height, matching the taller frame.
            mvRemarksEditor = new XFEditor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                Keyboard = Keyboard.Default,
                Placeholder = ThemeUtils.GetLabel("LabelUpTo50Words"),
                TextAlign = EditorTextAlignEnum.Start_Start,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            mvRemarksEditor.TextChanged += OnTextChanged;
            StackLayout remarksLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(13, 1, 13, 9),
                Spacing = 10,
                Padding = new Thickness(0),

                Children =
                {
                    remarksLabel,mvRemarksEditor
                }
            };

            remarksContainsGrid.Children.Add(remarksContainsBkg, 0, 0);
            remarksContainsGrid.Children.Add(remarksLayout, 0, 0);

            // Only the form scrolls; the notify button sits after the scroll view in
            // bg_bottom_Layout, so it stays below the form rather than scrolling with it.
            ScrollView scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            // Rows in display order; the bank number grid and the SWIFT grid sit next to each
            // other, and their bound flags make only one of them show on any tab.
            StackLayout contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Children =
                {
                    topLayout,
                    title1,
                    remittanceLayout,
                    currencyContainsGrid,
                    mvBankRadioGroup,
                    bankNameContainsGrid,

                    bankNameNotice,

                    //中國銀行
                    bankNumberContainsGrid,
                    //香港
                    swiftCodeContainsGrid,swiftCodeNotice,

                    withdrawalAmountContainsGrid,
                    remarksContainsGrid
                }
            };

            scrollView.Content = contentLayout;

            // Its text comes from a label key, and it is styled by image and selector names rather
            // than colours.
            mvNotifyBtn = new XFButton
            {
                ImageFile = "deposit_btn_confirm",
                DrawableSelector = "deposit_btn_confirm_selector",
                TextColor = Xamarin.Forms.Color.White,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
                Text = ThemeUtils.GetLabel("LabelDepositWithdrawalNotify")
            };
            // Shares OnTappedEvent with the currency taps; the handler branches on which sender
            // raised the event.
            mvNotifyBtn.Clicked += OnTappedEvent;

            StackLayout bg_bottom_Layout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Children =
                    {
                        scrollView,
                        mvNotifyBtn
                    }
            };

            // Holds three layers in the same cell (0,0); later children are drawn over earlier
            // ones.
            Grid container_Layout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            // Covers the full page content size; its white fill with alpha 100 out of 255, about
            // 39 percent, lightens the form while the popup is open.
            mvBackgroundLayout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Xamarin.Forms.Color.FromRgba(255, 255, 255, 100),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = PageContentHeight,
                WidthRequest = PageContentWidth
            };

            mvPopupContent = new PopupContentView();


            // Added in this order so the form is at the bottom, the overlay above it and the popup
            // host on top; swapping the last two would draw the overlay over the popup.
            container_Layout.Children.Add(bg_bottom_Layout, 0, 0);
            container_Layout.Children.Add(mvBackgroundLayout, 0, 0);
            container_Layout.Children.Add(mvPopupContent, 0, 0);
            AddContentView(container_Layout);

            // Applies the layout for mvBankSelectIndex now that the view model exists and the
            // bindings are set; on a first build that is index 0.
            ControlUIForBank();

            // The initial load runs only when an argument value is present; the value is cast with
            // as, so a non-string value leaves ClientID null while the load command still runs.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                string strClientID = mvArgumentInfo.ArgumentValue as string;
                mvViewModel.ClientID = strClientID;
                mvViewModel.LoadWithdrawalCommand.Execute(null);
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reacts only to the account-type group: it stores the new index and reapplies the
        /// matching layout.
        /// </summary>
        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            if (sender == mvBankRadioGroup)
            {
                mvBankSelectIndex = e.Value;
                ControlUIForBank();
            }
        }

        /// <summary>
        /// Maps a tab index to a country code and three visibility flags on the view model, and the
        /// bound rows update from those flags. Indexes outside 0 to 2 match no case and leave the
        /// view model as it was. Example: index 2 sets code "F", hides the bank number row and the
        /// branch notice, and shows the SWIFT row and its notice.
        /// </summary>
        private void ControlUIForBank()
        {
            switch (mvBankSelectIndex)
            {
                //中國銀行
                case 0:
                    mvViewModel.SelectCountryCode = "M";
                    mvViewModel.BankNumberGridIsVisibel = true;
                    mvViewModel.SwiftCodeGridIsVisibel = false;
                    mvViewModel.BankNameNoticeIsVisible = true;
                    break;
                //香港
                case 1:
                    mvViewModel.SelectCountryCode = "H";
                    mvViewModel.BankNumberGridIsVisibel = true;
                    mvViewModel.SwiftCodeGridIsVisibel = false;
                    mvViewModel.BankNameNoticeIsVisible = false;
                    break;
                //國際
                case 2:
                    mvViewModel.SelectCountryCode = "F";
                    mvViewModel.BankNumberGridIsVisibel = false;
                    mvViewModel.SwiftCodeGridIsVisibel = true;
                    mvViewModel.BankNameNoticeIsVisible = false;
                    break;
            }
        }

        /// <summary>
        /// Handles both the currency row taps and the notify button; the two sender checks are
        /// independent ifs, so each event runs only the branch whose sender matches.
        /// </summary>
        void OnTappedEvent(object sender, EventArgs e)
        {
            if (sender == mvCurrentUnfoldImg || sender == mvCurrencyLayout)
            {
                // Places the popup 14 units above the tab group's top, where the currency row's
                // frame ends given its 14-unit bottom margin, and 13 units from the left to match
                // the rows' side margins; a tab group at Y 150 gives a popup top at 136.
                double y = mvBankRadioGroup.Y - 14;
                double x = 13;
                // Passes the currency list's item count so the popup can size itself, and the
                // property name the popup binds its context to.
                ChangeCurrentValue(x, y, mvViewModel.CurrencySelectModelInfos.SelectItems.Count, "CurrencySelectModelInfos");
            }

            if (sender == mvNotifyBtn)
            {
                // Checks run in this order and stop at the first failure, showing a toast made of
                // the field's label followed by the empty-field label and returning without
                // running the transfer command.
                if (string.IsNullOrWhiteSpace(mvViewModel.SelectCurrencyCode))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelCurrency") + ThemeUtils.GetLabel("LabelIsEmpty"));
                    return;
                }

                if (string.IsNullOrWhiteSpace(mvBankNameEntry.Text))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelNameOfBank2") + ThemeUtils.GetLabel("LabelIsEmpty"));
                    return;
                }

                // The account type decides the required field: the third tab ("F") requires the
                // SWIFT code and the other two require the bank number; only the required one is
                // trimmed and copied to the view model.
                if ("F".Equals(mvViewModel.SelectCountryCode))
                {
                    if (string.IsNullOrWhiteSpace(mvSwiftCodeEntry.Text))
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelSwiftCode") + ThemeUtils.GetLabel("LabelIsEmpty"));
                        return;
                    }
                    mvViewModel.SwiftCodeEntryText = mvSwiftCodeEntry.Text.Trim();
                }
                else {
                    if (string.IsNullOrWhiteSpace(mvBankNumberEntry.Text))
                    {
                        DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelBankNumber") + ThemeUtils.GetLabel("LabelIsEmpty"));
                        return;
                    }
                    mvViewModel.BankNumberEntryText = mvBankNumberEntry.Text.Trim();
                }
                


                // The amount is checked after the account-specific field, so a missing amount is
                // reported only once the fields above it are filled.
                if (string.IsNullOrEmpty(mvWithdrawalAmountEntry.Text))
                {
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelWithdrawalAmount") + ThemeUtils.GetLabel("LabelIsEmpty"));
                    return;
                }

                // Bank name, amount and remarks are copied only after every check has passed, just
                // before the transfer command reads them.
                mvViewModel.BankNameEntryText = mvBankNameEntry.Text.Trim();

                mvViewModel.AmountEntryText = mvWithdrawalAmountEntry.Text.Trim();
                mvViewModel.RemarksEditorText = mvRemarksEditor.Text;


                // Reached only when every check above has passed.
                mvViewModel.WithdrawalTransferCommand.Execute(null);
            }
        }

        /// <summary>
        /// Creates a fresh select view on every call, App.AppAreaWidth minus 26 wide so that with
        /// the 13-unit x offset it leaves 13 units on each side.
        /// </summary>
        private void ChangeCurrentValue(double pXConstraint, double pYConstraint, int pItemsCount, string pBindingName)
        {
            Constraint xConstraint = Constraint.Constant(pXConstraint);
            Constraint yConstraint = Constraint.Constant(pYConstraint);
            WithdrawalSelectView mtSelectView = new WithdrawalSelectView(App.AppAreaWidth - 26, pItemsCount, 35);
            // Binds the view's BindingContext to the named view-model property, so for
            // "CurrencySelectModelInfos" the list shows that collection.
            mtSelectView.SetBinding(BindingContextProperty, new Binding(pBindingName));
            // A new view and subscription are made per call, and picks from it go to
            // CurrentValueChangepEvent.
            mtSelectView.PopupContentItemTapEvent += CurrentValueChangepEvent;

            // The popup is shown before the overlay is made visible; CurrentValueChangepEvent
            // reverses both.
            mvPopupContent.ShowPopup(mtSelectView, xConstraint, yConstraint);
            mvBackgroundLayout.IsVisible = true;
        }

        /// <summary>
        /// Acts only on events from a select view; for a picked item whose display text is USD, the
        /// amount label becomes the LabelWithdrawalAmount text followed by "(USD):".
        /// </summary>
        private void CurrentValueChangepEvent(object sender, AbsEventArgs<ViewModels.Details.WithdrawalSelectItem> e)
        {
            if (sender is WithdrawalSelectView)
            {
                ViewModels.Details.WithdrawalSelectItem selectItem = e.Value;
                mvViewModel.CurrencyDisplayText = selectItem.ItemDisplayText;
                mvViewModel.WithdrawalAmountLabel = ThemeUtils.GetLabel("LabelWithdrawalAmount") + "(" + selectItem.ItemDisplayText + "):";
                // SelectCurrencyCode is what the first notify check tests, so a submit can only
                // pass once an item has been picked here.
                mvViewModel.SelectCurrencyCode = selectItem.ItemValue;

                // Closes the popup and hides the overlay together, returning the form to its
                // normal state.
                mvPopupContent.DismissPopup();
                mvBackgroundLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// 當前如果已經在出金界面，收到通知的處理
        /// </summary>
        /// <param name="pMessage"></param>
        public override void OnNotifiabled(INotifyMessage<bool> pMessage)
        {
            // Base handling runs first; a true message object then reloads the withdrawal data
            // through the same command used at start-up.
            base.OnNotifiabled(pMessage);
            if (pMessage.GetMessageObject())
            {
                mvViewModel.LoadWithdrawalCommand.Execute(null);
            }
        }
    }
}
