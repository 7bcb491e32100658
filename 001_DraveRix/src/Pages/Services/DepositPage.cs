/*
 * Builds a deposit screen that shows bank account details and collects a deposit amount and
 * remarks, using a DepositViewModel as the data source and the sink for what is entered.
 * CreateComponents creates the view model, sets it as the binding context, and builds the layout:
 * a block of copyable labels bound by property name to the view model, a blue header band, and two
 * framed input fields, all inside a scroll view with a confirm button below it. If the page was
 * opened with an argument value, that value becomes the view model's ClientID and
 * LoadDepositCommand fetches the details. OnTextChanged filters what the user types into both
 * inputs. OnBtnClicked checks the amount, copies both inputs into the view model and runs
 * DepositTransferCommand. OnNotifiabled runs LoadDepositCommand again whenever a notification
 * carries true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveRix.Controls;
using DraveRix.ViewModels;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Common;
using FFImageLoading.Forms;
using DraveRix.ViewModels.Services;
using DraveRix.Interface;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// Page built in code, with no XAML. The fields below hold the view model and the three
    /// interactive controls, so the event handlers can tell which control raised an event and read
    /// its text.
    /// </summary>
    public class DepositPage : AbsPage
    {
        /// <summary>
        /// Largest number of characters OnTextChanged lets the remarks editor keep. Longer text is
        /// cut to this length as soon as it arrives.
        /// </summary>
        private static int mvRemarksMaxLength = 50;
        #region attribute
        /// <summary>
        /// Created only in CreateComponents. OnTextChanged does not use it, but OnBtnClicked and
        /// OnNotifiabled do, so they rely on CreateComponents having run first.
        /// </summary>
        private DepositViewModel mvViewModel;
        /// <summary>
        /// Assigned inside the object initializer in CreateComponents. OnTextChanged compares the
        /// event sender against this reference, and OnBtnClicked reads its text.
        /// </summary>
        private XFEntry          mvDepositAmountEntry;
        /// <summary>
        /// Assigned the same way as the amount entry. Its text is capped at mvRemarksMaxLength and
        /// passed unchanged to the view model on confirm.
        /// </summary>
        private XFEditor         mvRemarksEditor;
        /// <summary>
        /// Kept so OnBtnClicked can check that the click came from this button before it acts.
        /// </summary>
        private XFButton         mvNotifyBtn;
        #endregion


        #region constructor
        /// <summary>
        /// Does no setup of its own. Unlike the other constructor it registers no login listener
        /// and passes no argument info, so CreateComponents will not load deposit details.
        /// </summary>
        public DepositPage()
        {
        }
        /// <summary>
        /// The argument info given here is what CreateComponents later reads through mvArgumentInfo
        /// to get the client ID. The login listener is added only on this path.
        /// </summary>
        public DepositPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            this.AddLoginListener();
        }

        #endregion

        #region public method

        /// <summary>
        /// Builds the whole visual tree in one pass. Each section is created as a local, and the
        /// sections are only put together in the scroll view near the end. The layout is handed to
        /// AddContentView before any data load starts.
        /// </summary>
        public override void CreateComponents ()
        {
            #region user info part view
            #region data bind
            // The view model has to exist and be set as BindingContext before the labels below are
            // bound. Their string paths such as "AccountName" are resolved against whatever the
            // context is.
            mvViewModel                    = new DepositViewModel();
            mvViewModel.CurrentPage        = this;
            this.BindingContext            = mvViewModel;
            // Binds the page's IsBusy to the view model's IsBusy, so the page's busy state follows
            // the view model while its commands run.
            this.SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
            #endregion

            // Heading for the account details block. It sits in a 31-unit-high band with a 1-unit
            // separator line under it.
            Label              userInfoTitleLbl = new Label { HorizontalOptions        = LayoutOptions.FillAndExpand,
                                                              VerticalOptions          = LayoutOptions.CenterAndExpand,
                                                              TextColor                = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                              Text                     = ThemeUtils.GetLabel("LabelAccountInformation"),
                                                              Margin                   = new Thickness(13, 0) };
            StackLayout        userInfoTitle    = new StackLayout { HeightRequest         = 31, 
                                                                    Orientation           = StackOrientation.Vertical, 
                                                                    HorizontalOptions     = LayoutOptions.FillAndExpand, 
                                                                    VerticalOptions       = LayoutOptions.Start, 
                                                                    BackgroundColor       = ThemeUtils.GetColorByRscId("page_background_color"),
                                                                    Spacing               = 0, 
                                                                    Padding               = 0, 
                                                                    Margin                = new Thickness(0),
                                                                Children =
                                                                {
                                                                    userInfoTitleLbl,
                                                                    new BoxView { HeightRequest = 1, 
                                                                                  HorizontalOptions = LayoutOptions.FillAndExpand, 
                                                                                  VerticalOptions = LayoutOptions.Start, 
                                                                                  BackgroundColor = ThemeUtils.SeparatorColor() }
                                                                }};

            // One horizontal margin value is used in two places: the margin around the details
            // block and the width calculation on the next line. Both must change together or the
            // rows will no longer fit.
            double             controlMargin    = 13;
            // Width left for each key/value row after a margin on both sides. For example, if
            // PageContentWidth is 375, this gives 375 - 13 * 2 = 349, so keys get 349 * 0.4 =
            // 139.6 and values get 349 * 0.6 = 209.4.
            double             controlContainerWidth = PageContentWidth - controlMargin * 2;
            // Style for the left-hand caption of each details row. It takes 40 percent of the row
            // width and is top-aligned, so it stays level with the first line of a value that
            // wraps.
            Style              _keyStyle        = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.WidthRequestProperty, Value = controlContainerWidth * 0.4 },
                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color") },
                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSmall() },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start }
                }
            };
            // Style for the right-hand value of each row. It takes the other 60 percent, so key
            // and value together fill exactly controlContainerWidth.
            Style              _valueStyle      = new Style(typeof(XFAllowCopyLabel))
            {
                Setters =
                {
                    new Setter { Property = Label.WidthRequestProperty, Value =controlContainerWidth * 0.6 },
                    new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
                    new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSSmall() },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand},
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start }
                }
            };
            // Style for each details row: a horizontal stack with no padding, spacing or margin,
            // so the row width is the key width plus the value width and nothing else.
            Style              _containerStyle  = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = controlContainerWidth },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeUtils.ContentViewColor() },
                    new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal},
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = 0 },
                    new Setter { Property = StackLayout.SpacingProperty, Value = 0 },
                    new Setter { Property = View.MarginProperty, Value = 0 }
                }
            };
            // Each row follows the same pattern: a copyable value label bound by name to a
            // view-model property, placed next to a localized caption. A name that matches no
            // property on the view model leaves the value blank without raising an error, which is
            // how Xamarin.Forms bindings behave.
            XFAllowCopyLabel   accountNameV     = new XFAllowCopyLabel { Style = _valueStyle };
            // The text comes from the view model's AccountName property and updates whenever that
            // property raises a change notification.
            accountNameV.SetBinding(Label.TextProperty, "AccountName");
            StackLayout        accountNameR     = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelAccountName")},
                                                                        accountNameV
                                                                    }};
            // SWIFT code row, bound to SwiftCode.
            XFAllowCopyLabel   swiftCodeV       = new XFAllowCopyLabel { Style = _valueStyle };
            swiftCodeV.SetBinding(Label.TextProperty, "SwiftCode");
            StackLayout        swiftCodeR       = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelSwiftCode")},
                                                                        swiftCodeV
                                                                    }};
            // Account number row, bound to AccountNumber.
            XFAllowCopyLabel   accountNumberV   = new XFAllowCopyLabel { Style = _valueStyle };
            accountNumberV.SetBinding(Label.TextProperty, "AccountNumber");
            StackLayout        accountNumberR   = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelAccountNumber2")},
                                                                        accountNumberV
                                                                    }};
            // Account address row, bound to AccountAddress.
            XFAllowCopyLabel   accountAddressV  = new XFAllowCopyLabel { Style = _valueStyle };
            accountAddressV.SetBinding(Label.TextProperty, "AccountAddress");
            StackLayout        accountAddressR  = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelAddress")},
                                                                        accountAddressV
                                                                    }};
            // Bank name row, bound to BankName.
            XFAllowCopyLabel   bankNameV        = new XFAllowCopyLabel { Style = _valueStyle };
            bankNameV.SetBinding(Label.TextProperty, "BankName");
            StackLayout        bankNameR        = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelNameOfBank")},
                                                                        bankNameV
                                                                    }};
            // Bank address row, bound to BankAddress.
            XFAllowCopyLabel   bankAddressV     = new XFAllowCopyLabel { Style = _valueStyle };
            bankAddressV.SetBinding(Label.TextProperty, "BankAddress");
            StackLayout        bankAddressR     = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelBankAddress")},
                                                                        bankAddressV
                                                                    }};
            // Shows RemittanceRemarks from the view model, which is a different property from the
            // remarks the user types into mvRemarksEditor further down.
            XFAllowCopyLabel   remarkV          = new XFAllowCopyLabel { Style = _valueStyle };
            remarkV.SetBinding(Label.TextProperty, "RemittanceRemarks");
            StackLayout        remarkR          = new StackLayout { Style    = _containerStyle,
                                                                    Children =
                                                                    {
                                                                        new Label { Style = _keyStyle,        Text = ThemeUtils.GetLabel("LabelRemittanceRemarks")},
                                                                        remarkV
                                                                    }};
            // Stacks the seven rows with 2 units between them. The horizontal margin equals
            // controlMargin, which matches the amount subtracted from the row width.
            StackLayout        userBankInfo     = new StackLayout { Orientation        = StackOrientation.Vertical, 
                                                                    HorizontalOptions  = LayoutOptions.FillAndExpand, 
                                                                    VerticalOptions    = LayoutOptions.Start, 
                                                                    Spacing            = 2, 
                                                                    Padding            = 0,
                                                                    Margin             = new Thickness(controlMargin, 14),
                                                                    Children = {
                                                                        accountNameR, swiftCodeR, accountNumberR, accountAddressR, bankNameR, bankAddressR, remarkR,
                                                                    }};

            #endregion

            #region deposit transfer info
            // Heading for the input section. It has the same 31-unit band and bottom separator as
            // the account heading, but no side margin on the band itself.
            StackLayout        depositInfoTitle = new StackLayout { HeightRequest         = 31, 
                                                                    Orientation           = StackOrientation.Vertical, 
                                                                    HorizontalOptions     = LayoutOptions.FillAndExpand, 
                                                                    VerticalOptions       = LayoutOptions.Start, 
                                                                    BackgroundColor       = ThemeUtils.GetColorByRscId("page_background_color"),
                                                                    Spacing               = 0, 
                                                                    Padding               = 0,
                                                                Margin = 0,
                                                                Children =
                                                                {
                                                                    new Label { HorizontalOptions        = LayoutOptions.FillAndExpand,
                                                                                VerticalOptions          = LayoutOptions.CenterAndExpand,
                                                                                TextColor                = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                                                Text                     = ThemeUtils.GetLabel("LabelPleaseFillTheInformation"),
                                                                                Margin                   = new Thickness(13, 0) },
                                                                    new BoxView { HeightRequest = 1, 
                                                                                  HorizontalOptions = LayoutOptions.FillAndExpand, 
                                                                                  VerticalOptions = LayoutOptions.Start, 
                                                                                  BackgroundColor = ThemeUtils.SeparatorColor() }
                                                                }};

            // A 42-unit blue band with separator lines above and below a centered white caption.
            // The 14-unit top margin keeps it apart from the heading above.
            StackLayout        depositFieldTitle = new StackLayout {
                                                                    HeightRequest         = 42, 
                                                                    Orientation           = StackOrientation.Vertical, 
                                                                    HorizontalOptions     = LayoutOptions.FillAndExpand, 
                                                                    VerticalOptions       = LayoutOptions.Start, 
                                                                    BackgroundColor       = Color.FromHex("#358DE2"),
                                                                    Spacing               = 0, 
                                                                    Padding               = 0,
                                                                    Margin = new Thickness(0, 14, 0, 0),
                                                                Children =
                                                                {
                                                                    new BoxView { HeightRequest = 1, 
                                                                                  HorizontalOptions = LayoutOptions.FillAndExpand, 
                                                                                  VerticalOptions = LayoutOptions.Start, 
                                                                                  BackgroundColor = ThemeUtils.SeparatorColor() },
                                                                    new Label { HorizontalOptions        = LayoutOptions.CenterAndExpand,
                                                                                VerticalOptions          = LayoutOptions.CenterAndExpand,
                                                                                TextColor                = Color.White,
                                                                                FontSize                 = ThemeUtils.FontSizeSMedium(),
                                                                                Text                     = ThemeUtils.GetLabel("LabelDepositHKD") },
                                                                    new BoxView { HeightRequest = 1, 
                                                                                  HorizontalOptions = LayoutOptions.FillAndExpand, 
                                                                                  VerticalOptions = LayoutOptions.Start, 
                                                                                  BackgroundColor = ThemeUtils.SeparatorColor() }
                                                                }};

            // The grid has no row or column definitions, so both children go into cell (0,0) and
            // overlap. The image is added first and is drawn behind the caption and entry, acting
            // as a frame around them.
            Grid depositAmountContainer = new Grid
            {
                Margin = new Thickness(13, 14),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Children =
                {
                    new Image{ HorizontalOptions = LayoutOptions.FillAndExpand,
                               VerticalOptions = LayoutOptions.Start,
                               Aspect = Aspect.AspectFill,
                               Source = ThemeUtils.GetImageSource("deposit_enterframe")
                    },
                    new StackLayout { Orientation = StackOrientation.Horizontal, 
                                      HorizontalOptions = LayoutOptions.FillAndExpand,
                                      VerticalOptions = LayoutOptions.CenterAndExpand,
                                      Margin = new Thickness(13, 0),
                                      Spacing = 10,
                                      Padding = 0,
                                      Children =
                                      {
                                          new Label { HorizontalOptions        = LayoutOptions.Start,
                                                      VerticalOptions          = LayoutOptions.CenterAndExpand,
                                                      TextColor                = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                      FontSize                 = ThemeUtils.FontSizeSSMedium(),
                                                      Text                     = ThemeUtils.GetLabel("LabelDepositAmount") },
                                          (mvDepositAmountEntry = new XFEntry {HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                               VerticalOptions = LayoutOptions.CenterAndExpand,
                                                                               HorizontalTextAlignment = TextAlignment.Start,
                                                                               TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                                               FontSize = ThemeUtils.FontSizeSSMedium(),
                                                                               Keyboard = Keyboard.Numeric,
                                                                               PlaceholderColor = ThemeUtils.GetColorByRscId("sys_edit_hin_font_color"),
                                                                               Placeholder = ThemeUtils.GetLabel("LabelMinimumInitialDepositIsUSD5K")})
                                      }}
                }
            };
            // The entry is subscribed only after the initializer has assigned the field. Both
            // inputs share one handler, which branches on the sender.
            mvDepositAmountEntry.TextChanged += OnTextChanged;

            // Same overlay layout as the amount field, with a taller frame image. The top margin
            // is 0 because the amount container above already ends with a 14-unit bottom margin.
            Grid depositRemarkContainer = new Grid
            {
                Margin = new Thickness(13, 0, 13, 14),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Children =
                {
                    new Image{ HorizontalOptions = LayoutOptions.FillAndExpand,
                               VerticalOptions = LayoutOptions.Start,
                               Aspect = Aspect.AspectFill,
                               Source = ThemeUtils.GetImageSource("deposit_enterframe_bigsize")
                    },
                    new StackLayout { Orientation = StackOrientation.Horizontal, 
                                      HorizontalOptions = LayoutOptions.FillAndExpand,
                                      VerticalOptions = LayoutOptions.FillAndExpand,
                                      Margin = new Thickness(13, 1, 13, 9),
                                      Spacing = 10,
                                      Padding = 0,
                                      Children =
                                      {
                                          new Label { Margin = new Thickness(0, 8, 0, 0), HorizontalOptions        = LayoutOptions.Start,
                                                      VerticalOptions          = LayoutOptions.FillAndExpand,
                                                      TextColor                = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                      FontSize                 = ThemeUtils.FontSizeSSMedium(),
                                                      Text                     = ThemeUtils.GetLabel("LabelRemarks") },
                                          (mvRemarksEditor = new XFEditor {HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                           VerticalOptions = LayoutOptions.FillAndExpand,
                                                                           TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                                                                           FontSize = ThemeUtils.FontSizeSSMedium(),
                                                                           Keyboard = Keyboard.Default,
                                                                           Placeholder = ThemeUtils.GetLabel("LabelUpTo50Words"),
                                                                           TextAlign = EditorTextAlignEnum.Start_Start,
                                                                           Padding = new Thickness(0),
                                                                           Margin = new Thickness(0)})
                                      }}
                }
            };
            // The editor uses the same handler as the amount entry. Its branch only enforces the
            // length cap.
            mvRemarksEditor.TextChanged += OnTextChanged;

            #endregion

            // Everything except the confirm button goes inside the scroll view. The button is a
            // sibling in the outer stack, so it stays below the scrolling area instead of
            // scrolling out of view.
            ScrollView          _scrollView     = new ScrollView { HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                   VerticalOptions   = LayoutOptions.StartAndExpand,
                                                                   Padding = 0,
                                                                   Margin = 0,
                                                                   Content = new StackLayout { Orientation = StackOrientation.Vertical,
                                                                                               HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                                               VerticalOptions   = LayoutOptions.FillAndExpand,
                                                                                               Spacing = 0,
                                                                                               Padding = 0,
                                                                                               Margin = 0,
                                                                                               Children =
                                                                                               {
                                                                                                   userInfoTitle,
                                                                                                   userBankInfo,
                                                                                                   depositInfoTitle,
                                                                                                   depositFieldTitle,
                                                                                                   depositAmountContainer,
                                                                                                   depositRemarkContainer
                                                                                               }}};
            // The confirm button; its click goes to OnBtnClicked, which does the only validation
            // before submitting.
            mvNotifyBtn = new XFButton { ImageFile               = "deposit_btn_confirm",
                                         DrawableSelector        = "deposit_btn_confirm_selector",
                                         TextColor               = Color.White,
                                         FontSize                = ThemeUtils.FontSizeSSMedium(),
                                         HorizontalOptions       = LayoutOptions.FillAndExpand,
                                         VerticalOptions         = LayoutOptions.Start,
                                         Margin                  = new Thickness(0),
                                         Text                    = ThemeUtils.GetLabel("LabelDepositWithdrawalNotify") };
            // Subscribed after creation. OnBtnClicked ignores clicks from any sender other than
            // this button.
            mvNotifyBtn.Clicked += OnBtnClicked;

            // Root layout: the scroll view on top and the confirm button under it, with no spacing
            // between them.
            StackLayout         content         = new StackLayout {  BackgroundColor        = ThemeUtils.ContentViewColor(),
                                                                     Orientation            = StackOrientation.Vertical, 
                                                                     HorizontalOptions      = LayoutOptions.FillAndExpand, 
                                                                     VerticalOptions        = LayoutOptions.FillAndExpand,
                                                                     Spacing                = 0, 
                                                                     Padding                = 0, 
                                                                     Margin                 = 0,
                                                                     Children ={  _scrollView, mvNotifyBtn }};

            // The layout is added before any data load is started. The bound labels show nothing
            // until the view model's properties are filled in and raise change notifications.
            AddContentView(content);

            // Details are loaded only when the page got an argument value. The `as string` cast
            // gives null if the value is not a string, so ClientID would then be null while the
            // load command still runs.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null) 
            {
                // The client ID is stored on the view model before the command executes, so the
                // command can read it. OnNotifiabled later reuses the same ClientID when it
                // reloads.
                string clientID = mvArgumentInfo.ArgumentValue as string;

                // Bind ClientID to ViewModel
                mvViewModel.ClientID = clientID;
                // Load Deposit Info From Server according to ClientID
                mvViewModel.LoadDepositCommand.Execute(null);
            }
        }

        #endregion

        #region event handler
        /// <summary>
        /// Filters input for both fields. Each rewrite of Text raises TextChanged again, so the
        /// handler runs a second time on the cleaned text and returns early once no rule matches.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The amount rules are checked in order. The leading-character rule comes first, so
            // "-0" has its minus removed on the first pass and becomes "0", which the second pass
            // then clears.
            if (sender == mvDepositAmountEntry)
            {
                // handle the situation that the amount is first set to zero, then the content all delete, then the amount set to normal
                string contentText = mvDepositAmountEntry.Text;
                // Any amount starting with "0" or "." is cleared entirely, not trimmed. For
                // example, "05" and "0.5" both become empty, so the first digit of any accepted
                // amount is 1 to 9.
                if (contentText.StartsWith("0") || contentText.StartsWith("."))
                {
                    // Clearing to an empty string re-raises TextChanged. An empty string does not
                    // start with "0" or "." and has no "-", so that second pass changes nothing.
                    mvDepositAmountEntry.Text = string.Empty;
                    return;
                }
                // handle the situation that user may input '-' in first place
                if (contentText.Contains("-"))
                {
                    // Removes every minus sign wherever it appears, not only a leading one. For
                    // example, "12-3" becomes "123" and "-500" becomes "500", and the new text is
                    // checked again on the next TextChanged.
                    mvDepositAmountEntry.Text = contentText.Replace("-", "");
                    return;
                }
            }
            else if (sender == mvRemarksEditor)
            {
                // Length counts UTF-16 code units, so a character made of two code units counts as
                // 2 toward the limit of mvRemarksMaxLength.
                if (mvRemarksEditor.Text.Length > mvRemarksMaxLength)
                {
                    // Keeps only the first mvRemarksMaxLength characters. For example, pasting 60
                    // characters leaves characters 0 to 49. The truncated text then passes this
                    // check when the event fires again.
                    mvRemarksEditor.Text = mvRemarksEditor.Text.Substring(0, mvRemarksMaxLength);
                    return;
                }
            }
        }
        /// <summary>
        /// Submits the form. The only check here is that the amount is not blank. Anything else,
        /// such as a minimum amount or a number format, is left to the view model's command.
        /// </summary>
        private void OnBtnClicked(object sender, EventArgs e)
        {
            // Acts only on clicks from mvNotifyBtn, even though the signature would accept any
            // sender.
            if (sender == mvNotifyBtn)
            {
                // Null, empty or whitespace-only amounts are rejected before anything reaches the
                // view model.
                if (string.IsNullOrWhiteSpace(mvDepositAmountEntry.Text))
                {
                    // Gets the platform implementation of ICrossPlatformServices from
                    // DependencyService and shows a toast whose text joins two localized labels.
                    // Nothing is submitted.
                    DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelDepositAmount") + ThemeUtils.GetLabel("LabelIsEmpty"));
                    return;
                }

                // Both inputs are copied into the view model before the command runs, so the
                // command sees the current text. The amount is trimmed, but the remarks are passed
                // as entered.
                mvViewModel.AmountEntryText = mvDepositAmountEntry.Text.Trim();
                mvViewModel.RemarksEditorText = mvRemarksEditor.Text;
                // Runs the transfer with a null parameter. Everything it needs is read from the
                // view model properties set just above.
                mvViewModel.DepositTransferCommand.Execute(null);
            }
        }
        #endregion
        
        /// <summary>
        /// Handles a boolean notification sent to the page. The base handler runs first, and a true
        /// value makes the page reload the deposit details with the ClientID already on the view
        /// model.
        /// </summary>
        public override void OnNotifiabled (INotifyMessage<bool> pMessage)
        {
            // The base implementation runs before this override makes its own decision, so
            // whatever the base page does with the message happens on every call, whether the
            // value is true or false.
            base.OnNotifiabled(pMessage);
            // Only a true message object triggers a reload. A false value does nothing beyond the
            // base handling.
            if (pMessage.GetMessageObject())
            {
                // Reloads with whatever ClientID was set in CreateComponents. If the page was
                // opened without an argument, that is the view model's default value.
                mvViewModel.LoadDepositCommand.Execute(null);
            }
        }
    }
}
