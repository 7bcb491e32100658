/*
 * Builds a popup panel that lists trading accounts over a white rounded box and reports which
 * account the user taps. The rows come from the AccountList property of the binding context, each
 * drawn by PortfolioPopAccountViewCell at 41 units high. On a tap, the view moves the
 * IsSelectVisible flag from the previously selected account to the tapped one, stores it as
 * SelectAccItemModel, and raises PopupContentItemTapEvent with that item.
 */
using System;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;
using DraveRix.Controls;
using DraveRix.Theme;
using DraveRix.Common;

namespace DraveRix.Pages.Portfolio
{
    /// <summary>
    /// PortfolioTradingAccountView
    /// </summary>
    public class PortfolioTradingAccountView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on the first handled tap and kept for later taps.
        /// </summary>
        private PortfolioPopAccModel mvViewModel;
        public event EventHandler<AbsEventArgs<TradingAccountItem>> PopupContentItemTapEvent;
        public PortfolioTradingAccountView(double pWidth,double pHeight)
        {
            {
                HeightRequest = pHeight;
                WidthRequest = pWidth;
                BackgroundColor = Color.FromRgba(0, 0, 0, 0);
                // The list is inset by this margin on every side, so its height is pHeight minus
                // twice the margin; for pHeight 200 the list asks for 194.
                double ListMargin = 3d;
                int tradingAccRowHeight = 41;
                ListView tradingAccListView = new ListView
                {
                    BackgroundColor = ThemeUtils.ContentViewColor(),
                    RowHeight = tradingAccRowHeight,
                    SeparatorVisibility = SeparatorVisibility.None,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = pHeight - (ListMargin * 2),
                    Margin = ListMargin,
                    ItemTemplate = new DataTemplate(() => new Controls.PortfolioPopAccountViewCell(tradingAccRowHeight)),
                };
                tradingAccListView.SetBinding(ListView.ItemsSourceProperty, "AccountList");
                tradingAccListView.ItemTapped += ViewItemTapped;
                tradingAccListView.ItemSelected += (s, e) =>
                {
                    // Clearing SelectedItem drops the list's own highlight, so IsSelectVisible is
                    // the only selection marker.
                    tradingAccListView.SelectedItem = null;
                };


                CircleBoxView popViewForeGround = new CircleBoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = Color.White,
                    HeightRequest = pHeight,
                    WidthRequest = pWidth,
                    CornerRadius = ListMargin,
                };
                var content = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // Both children share cell 0,0, and the later one draws on top, so the box must be
                // added before the list to sit behind it.
                content.Children.Add(popViewForeGround, 0, 0);
                content.Children.Add(tradingAccListView, 0, 0);

                Content = content;
            }
        }

        /// <summary>
        /// item 클릭시 event 설정
        /// </summary>
        private void ViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Without a subscriber the tap changes no selection state at all.
            if (PopupContentItemTapEvent != null)
            {
                if (mvViewModel == null)
                {
                    mvViewModel = BindingContext as PortfolioPopAccModel;
                }
                mvViewModel.SelectAccItemModel.IsSelectVisible = false;
                TradingAccountItem tabItem = e.Item as TradingAccountItem;
                tabItem.IsSelectVisible = true;
                mvViewModel.SelectAccItemModel = tabItem;
                PopupContentItemTapEvent(this, new AbsEventArgs<TradingAccountItem>(tabItem));
            }
        }
    }
}
