/*
 * Shows a broker account screen with a banner image, the account number of the BrokerItem passed
 * in the page argument, and three buttons for a deposit guide, a deposit and a withdrawal. The
 * constructor that takes an ArgumentInfo also calls AddLoginListener. CreateComponents builds the
 * layout and reads the argument into mvBrokerItem. A single OnClickedBtn handler serves all three
 * buttons and tells them apart by reference to decide which page to open modally. The deposit and
 * withdrawal pages receive the broker's ClientID, so they rely on CreateComponents having filled
 * in mvBrokerItem.
 */
using System;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.Models;
using DraveRix.Utils;
using DraveRix.Enums;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Services
{
    public class ServivceCenterBLPage : AbsPage
    {
        /// <summary>
        /// Set only in CreateComponents from the page argument; OnClickedBtn reads its ClientID for
        /// the deposit and withdrawal pages.
        /// </summary>
        private BrokerItem mvBrokerItem;

        /// <summary>
        /// Kept as a field so its Text can be set after the layout is built, from
        /// mvBrokerItem.ClientID.
        /// </summary>
        private Label mvUserIDValue;
        /// <summary>
        /// The three buttons are fields because OnClickedBtn compares the sender against each of
        /// them to choose the page to open.
        /// </summary>
        private XFButton mvDepositGuideBtn;
        private XFButton mvDepositBtn;
        private XFButton mvWithdrawalBtn;

        public ServivceCenterBLPage()
        {

        }

        public ServivceCenterBLPage(ArgumentInfo argumentInfo): base(argumentInfo)
        {
            // Only the argument constructor registers the login listener; the parameterless one
            // does nothing.
            AddLoginListener();

        }

        public override void CreateComponents()
        {
            var imgWidth = PageContentWidth;
            // The height keeps the 1125 by 450 proportion (0.4 of the width), so a 375-wide
            // content area gives a 150-high banner, and AspectFit scales the picture inside that
            // box without cropping.
            var imgHeight = PageContentWidth * 450 / 1125;
            // With a null assembly, ImageSource.FromResource looks up the embedded resource name
            // in the calling assembly.
            var imgBrokerBanner = new Image
            {
                WidthRequest = imgWidth,
                HeightRequest = imgHeight,
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromResource($"DraveRix.Resx.deposit_illustration.png", (System.Reflection.Assembly)null)
            };

            var labelMyAccount = new Label
            {
                Margin = new Thickness(17, 17, 17, 17),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Text = ThemeUtils.GetLabel("LabelMyAccountInformation")
            };

            var labelUserIDTitle = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                Text = ThemeUtils.GetLabel("LabelAccountNumber"),
            };
            // Its Text is left empty here and filled in below only when the page argument carries
            // a value.
            mvUserIDValue = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
            };
            var layoutUserInfoValue = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(17, 0, 17, 21),
                Spacing = 5,
                Padding = 0,
                Children =
                {
                    labelUserIDTitle,
                    mvUserIDValue
                }
            };
            // The guide button uses the blue artwork with white text, while deposit and withdrawal
            // share the plain deposit artwork and the theme font colour.
            mvDepositGuideBtn = new XFButton
            {
                ImageFile = "deposit_btn_blue",
                DrawableSelector = "deposit_btn_blue_selector",
                TextColor = Color.White,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(17, 0, 17, 9),
                Text = ThemeUtils.GetLabel("LabelDepositGuide")
            };
            mvDepositBtn = new XFButton
            {
                ImageFile = "deposit_btn",
                DrawableSelector = "deposit_btn_selector",
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(17, 0, 17, 9),
                Text = ThemeUtils.GetLabel("LabelDeposit")
            };
            mvWithdrawalBtn = new XFButton
            {
                ImageFile = "deposit_btn",
                DrawableSelector = "deposit_btn_selector",
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(17, 0, 17, 9),
                Text = ThemeUtils.GetLabel("LabelWithdrawal")
            };
            // One handler is attached to all three buttons and branches on sender.
            mvDepositGuideBtn.Clicked += OnClickedBtn;
            mvDepositBtn.Clicked += OnClickedBtn;
            mvWithdrawalBtn.Clicked += OnClickedBtn;

            var mainContentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children =
                {
                    imgBrokerBanner,
                    new BoxView
                    {
                        HeightRequest = 11,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color")
                    },
                    labelMyAccount,
                    layoutUserInfoValue,
                    mvDepositGuideBtn,
                    mvDepositBtn,
                    mvWithdrawalBtn,
                }
            };

            #region delal show info
            // The account number is shown only when an argument value was passed; otherwise the
            // label stays blank and mvBrokerItem stays unset.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                mvBrokerItem = mvArgumentInfo.ArgumentValue as BrokerItem;
                mvUserIDValue.Text = mvBrokerItem.ClientID;
            }
            #endregion
            AddContentView(mainContentLayout);
        }

        /// <summary>
        /// Declared async void because it is an event handler. Each branch awaits OnPageStart with
        /// a page id and PushModalAsync, so the target page opens modally over this one. A sender
        /// that matches none of the three fields does nothing.
        /// </summary>
        async void OnClickedBtn(object sender, EventArgs e)
        {
            if (sender == mvDepositGuideBtn)
            {
                // The guide page gets an empty ArgumentInfo, while the deposit and withdrawal
                // pages receive the broker's ClientID.
                await OnPageStart("100025", new ArgumentInfo(), PagePushMode.PushModalAsync);
            }
            else if (sender == mvDepositBtn)
            {
                await OnPageStart("100026", new ArgumentInfo(mvBrokerItem.ClientID), PagePushMode.PushModalAsync);
            }
            else if (sender == mvWithdrawalBtn)
            {
                await OnPageStart("100027", new ArgumentInfo(mvBrokerItem.ClientID), PagePushMode.PushModalAsync);
            }
        }


    }

}
