/*
 * Builds a fixed-size popup list of withdrawal choices and reports which one the user taps. The
 * constructor sizes the view from the item count and row height. It layers a rounded background
 * box under a ListView bound to the binding context's SelectItems. A tap moves the IsSelect flag
 * from the previous item to the tapped one, records it on the view model and raises the tap event.
 */
using System;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Services
{
    public class WithdrawalSelectView : ContentView
    {
        #region EVENT
        public event EventHandler<AbsEventArgs<WithdrawalSelectItem>>
        PopupContentItemTapEvent;

        #endregion

        #region CONTROLS

        private WithdrawalSelectModel mvViewModel;

        #endregion

        public WithdrawalSelectView(double pWidth, int pItemCount, int pItemRowHeight)
        {
			// The extra 6 leaves room for the 3-unit margin above and below the list. For example,
			// 4 rows of 44 give 176 + 6 = 182.
			double lvTotalHeight = pItemCount * pItemRowHeight + 6;
            this.HeightRequest = lvTotalHeight;
            this.WidthRequest = pWidth;
            this.BackgroundColor = Color.FromRgba(0, 0, 0, 0);

            double lvMargin = 3.0;
            int lvItemRowHeight = pItemRowHeight;

            ListView lvItemListView = new ListView()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                RowHeight = lvItemRowHeight,
                SeparatorVisibility = SeparatorVisibility.None,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pItemCount * pItemRowHeight,
                Margin = new Thickness(lvMargin),
                ItemTemplate = new DataTemplate(() =>
                {
                    return new WithdrawalSelectItemViewCell(lvItemRowHeight);
                }),
            };
            lvItemListView.SetBinding(ListView.ItemsSourceProperty, "SelectItems");
            lvItemListView.ItemTapped += ViewItemTapped;
            lvItemListView.ItemSelected += (s, e) =>
            {
                // Clearing SelectedItem at once removes the built-in row highlight, so only each
                // item's IsSelect flag marks the choice.
                lvItemListView.SelectedItem = null;
            };

            CircleBoxView lvBoxBack = new CircleBoxView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = ThemeUtils.SeparatorColor(),
                HeightRequest = lvTotalHeight,
                WidthRequest = pWidth,
                CornerRadius = lvMargin,
            };

            Grid lvGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
            };

            // Both children share cell 0,0. Adding the box first draws it behind the list, so it
            // shows as a rounded border in the margin.
            lvGrid.Children.Add(lvBoxBack, 0, 0);
            lvGrid.Children.Add(lvItemListView, 0, 0);
            this.Content = lvGrid;
        }

        private void ViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            // With no subscriber the tap is ignored entirely, and the selection flags stay as they
            // were.
            if (PopupContentItemTapEvent != null)
            {
                // The view model is read from BindingContext on the first handled tap and cached,
                // so a later BindingContext change is not seen.
                if (mvViewModel == null)
                {
                    mvViewModel = this.BindingContext as WithdrawalSelectModel;
                }

                if (mvViewModel.SelectItemModel != null)
                {
                    mvViewModel.SelectItemModel.IsSelect = false;
                }
                WithdrawalSelectItem lvSelectItem = e.Item as WithdrawalSelectItem;
                lvSelectItem.IsSelect = true;
                mvViewModel.SelectItemModel = lvSelectItem;

                PopupContentItemTapEvent(this,
                                         new AbsEventArgs<WithdrawalSelectItem>(lvSelectItem));
            }
        }
    }
}
