/*
 * Holds the fields of a market quote page (view model, header, pull-to-refresh, chart WebView,
 * bottom tab group) and two constructors that only forward to AbsPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraveRix.ViewModels.Market;
using DraveRix.Controls;
using DraveRix.Controls.RadioButton;
using DraveRix.Models;
using ImageButton = DraveRix.Controls.ImageButton;

namespace DraveRix.Pages.Market
{
    public partial class MarketQuotePageNew : AbsPage
    {
        //头部组件
        MarketQuoteViewModelNew mvViewModel;
        /// <summary>
        /// None of these control fields has an initializer, so each is null until assigned.
        /// </summary>
        StackLayout mvHeaderLayout;
        ImageButton mvBackImageBtn;
        Label mvHeaderTitleView;
        XFKeyPadEditor mvStockCodeEntry;
        // 下拉刷新组件
        PullToRefreshLayout mvPullToRefreshLayout;
        // 控制子组件
        ImageButton mvFavoriteBtn;
        XFImage mvFoldMenuImg;
        XFImage mvChartDetailsImg;
        // 证券信息组件
        WebView mvChartWebView;
        // 底部组件
        int mvCurBtmSelectedIndex = 0;
        CustomRadioGroup mvBtmTabGroup;

        /// <summary>
        /// The body is empty, so argumentInfo is used only by the AbsPage constructor.
        /// </summary>
        public MarketQuotePageNew(ArgumentInfo argumentInfo) : base(argumentInfo) { }
        /// <summary>
        /// Parameterless form, also with an empty body, relying on AbsPage's default constructor.
        /// </summary>
        public MarketQuotePageNew() : base() { }
    }
}
