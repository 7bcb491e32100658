/*
 * Shows a client agreement page in a WebView that fills the screen. The URL is built from the
 * company's WebSiteLocation property and the current language code. Neither constructor adds
 * behaviour beyond the base constructor.
 */
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DraveRix.Pages.Services
{
    /// <summary>
    /// The page of Whale Client Agreement
    /// </summary>
    public class WhaleClientAgreement : AbsPage
    {

        #region Constructor

        public WhaleClientAgreement(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        public WhaleClientAgreement() : base()
        {

        }
        #endregion

        #region Initializing
        public override void CreateComponents()
        {

            var vvUrlHolder = new WebView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/whale_client_agreement.html", ThemeUtils.GetCurrentLanguage().Code),
            };

            //添加到主界面
            StackLayout vvHolderLayout = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0),
                Spacing = 0
            };
            vvHolderLayout.Children.Add(vvUrlHolder);
            StackLayout vvDetailLayout = vvHolderLayout;
            this.AddContentView(vvDetailLayout);
        }
        #endregion
    }
}
