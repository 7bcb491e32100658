/*
 * Popup content that shows promotion terms in a web view above an agree button and a later button,
 * and records the choice in the shared "IsAgreePrompt" setting. The constructor stacks a title,
 * the web view, a separator and the button row over a white rounded backdrop sized to the given
 * width and height. Both buttons go through OnClickedButton, which acts only when PopPupContent is
 * set. Agree sends a sign request whose callback stores Y or N, while later stores N at once;
 * either way, the dismiss event is raised and the popup closes.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Models.ReqModel;
using DraveRix.Models.RespModel;
using DraveRix.Services;
using DraveRix.Models;
using DraveRix.Interface;

namespace DraveRix.Pages.Competition
{
    /// <summary>
    /// 簽署【晉升戰】聲明書
    /// </summary>
    public class PromotionClauseView : ContentView
    {
        /// <summary>
        /// 競賽編號
        /// </summary>
        string mvCompetitionID;

        /// <summary>
        /// 彈窗
        /// </summary>
        public PopupContentView PopPupContent { get; set; }


        /// <summary>
        /// Raised with null event data just before the popup is dismissed, after either button is
        /// pressed.
        /// </summary>
        public event EventHandler PopupContentDismissEvent;


        XFButton agreeBtn; //同意按鈕

        XFButton promptLaterBtn; //稍後提示按鈕

        /// <summary>
        /// pWidth and pHeight set the view's requested size and drive every height and width
        /// computed below.
        /// </summary>
        public PromotionClauseView(string pCompetitionID,double pWidth,double pHeight)
        {
            mvCompetitionID = pCompetitionID;

            HeightRequest = pHeight;
            WidthRequest = pWidth;
 
            this.BackgroundColor = Color.FromRgba(0, 0, 0, 0);

            double 大間距 = 10;
            double 小間距 = 10;

            double 標題高 = 40;
            double 按鈕高 = 40;
            double 分割線高度 = 2;

            // Height left for the web view once everything else in the fixed height is taken. That
            // means one 大間距 for topLayout's spacing and three 小間距 for topLayout's top and bottom
            // padding plus allViewsLayout's bottom padding. It also covers the title, the button
            // row and the separator. For example, pHeight 400 gives 400 - 10 - 30 - 40 - 40 - 2 =
            // 278.
            var 內容高 = pHeight - 大間距 - 3 * 小間距 - 標題高 - 按鈕高 - 分割線高度;

            var labTitle = new Label
            {
                HeightRequest = 標題高,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelPromotionTitle"),
                FontSize = ThemeUtils.FontSizeSLarge(),
                TextColor = ThemeUtils.GetColorByRscId("sys_font_color"),
                FontAttributes = FontAttributes.Bold
            };

            //顯示內容
            WebView webLicense = new WebView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 內容高,
                Source = string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/cisi_promotion_terms.html", ThemeUtils.GetCurrentLanguage().Code)
            };

            // The web view's address is the company's WebSiteLocation joined directly, with no
            // separator added, to a relative path whose {0} takes the current language code. This
            // layout places 大間距 between title and web view and 小間距 above and below.
            var topLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 大間距,
                Padding = new Thickness(20, 小間距),

                Children =
                        {
                            labTitle,
                            webLicense
                        }
            };

            // The two buttons split the width left after the vertical separator, which reuses
            // 分割線高度 as its width. For example, pWidth 300 gives (300 - 2) / 2 = 149 each, and 149
            // + 2 + 149 fills 300.
            var 單個按鈕寬 = (pWidth - 分割線高度) / 2;
            agreeBtn = new XFButton
            {
                WidthRequest = 單個按鈕寬,
                HeightRequest = 按鈕高,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,

                Text = ThemeUtils.GetLabel("LabelAgree"),
                ImageFile = "personalInfo_bg",
                DrawableSelector = "personalInfo_bg_drawable_selector"
            };
            promptLaterBtn = new XFButton
            {
                WidthRequest = 單個按鈕寬,
                HeightRequest = 按鈕高,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeMedium(),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,

                Text = ThemeUtils.GetLabel("LabelLater"),
                ImageFile = "personalInfo_bg",
                DrawableSelector = "personalInfo_bg_drawable_selector"
            };
            // Both buttons share one handler, which tells them apart by reference.
            agreeBtn.Clicked += OnClickedButton;
            promptLaterBtn.Clicked += OnClickedButton;

            // Zero padding and spacing keep the buttons and separator flush, so their widths add
            // up exactly to pWidth.
            var bottomLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = pWidth,
                HeightRequest = 按鈕高,
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 0,

                Children =
                {
                    agreeBtn,
                    new BoxView()
                    {
                        VerticalOptions=LayoutOptions.Center,
                        WidthRequest=分割線高度,
                        HeightRequest=按鈕高,
                        BackgroundColor=ThemeUtils.SeparatorColor()
                    },
                    promptLaterBtn,
                }
            };

            // Stacks the content, a horizontal separator and the button row; its bottom padding is
            // one of the three 小間距 subtracted from the content height.
            var allViewsLayout = new StackLayout
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0, //和BoxView必須為0
                Padding = new Thickness(0, 0, 0, 小間距),
                Children =
                {
                    topLayout,
                    new BoxView()
                    {
                        VerticalOptions=LayoutOptions.Center,
                        HeightRequest=分割線高度,
                        BackgroundColor=ThemeUtils.SeparatorColor()
                    },
                    bottomLayout
                }
            };

            // White backdrop at the full requested size, with rounded corners of radius 小間距, drawn
            // behind the transparent content.
            var whiteLayout = new CircleBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.White,
                HeightRequest = pHeight,
                WidthRequest = pWidth,
                CornerRadius = 小間距
            };

            var mainLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Both views share grid cell (0, 0); the backdrop is added first, so the content added
            // after it draws on top.
            mainLayout.Children.Add(whiteLayout, 0, 0);
            mainLayout.Children.Add(allViewsLayout, 0, 0);

            this.Content = mainLayout;
        }

        /// <summary>
        /// 按鈕分類
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickedButton(object sender, EventArgs e)
        {
            // Without a popup host, the buttons do nothing: no request is sent, no setting is
            // saved and nothing is dismissed.
            if (PopPupContent != null)
            {
                if (sender == agreeBtn) //同意
                    AgreePromotion();
                // Later saves N immediately, whereas agree leaves the setting to the request
                // callback.
                if (sender == promptLaterBtn) //稍後提示
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("IsAgreePrompt", "N");

                // Dismissal follows right away and does not wait for the agree request's response.
                DismissPromotionView();
            }
        }

        /// <summary>
        /// 隱藏view
        /// </summary>
        private void DismissPromotionView()
        {
            // Listeners hear of the dismissal before the popup itself closes. PopPupContent is
            // non-null here because the only caller checks it.
            if (PopupContentDismissEvent != null)
            {
                PopupContentDismissEvent(this, null);
            }
            PopPupContent.DismissPopup();
        }

        /// <summary>
        /// 同意晉升戰聲明書
        /// </summary>
        private void AgreePromotion()
        {
            // Sends a POST sign request with a fixed promotion ID and IsAgree set to Y; the
            // response is parsed as JSON and handed to RequsetCallBack.
            var reqModel = new SignPromotionReqModel();
            reqModel.PromotionID = "cisi_promotion";
            reqModel.IsAgree = "Y";
            reqModel.ReqMode = AbsReqModel.RequstMode.Post;
            ServicesDispatcher.GetInstance().SendRequest(reqModel, RequsetCallBack,ParserMode.Json);
        }

        /// <summary>
        /// 回調方法
        /// </summary>
        /// <param name="model"></param>
        private void RequsetCallBack(AbsRespModel model)
        {
            // Responses of any other type are ignored.
            if (model is SignPromotionRespModel)
            {
                var resp = model as SignPromotionRespModel;
                // IsSuccess goes through ResponseStatus, so an invalid-session message also counts
                // as a failure and stores N.
                if (resp.IsSuccess)
                {
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("IsAgreePrompt", "Y");
                }
                else
                {
                    DependencyService.Get<ICrossPlatformServices>().SaveUserShared("IsAgreePrompt", "N");
                }
            }
        }
    }
}
