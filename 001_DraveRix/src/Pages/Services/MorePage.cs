/*
 * Builds a menu page with a header label and two fixed, non-scrolling lists of page entries. Each
 * entry is a PageModel looked up by code from the app instance. Tapping a row opens the page whose
 * Code that row's model carries, using this page's push mode. Messenger refreshes rebuild the
 * header text and both lists on a language change, and recolor the header on an account category
 * change.
 */
using System;
using System.Collections.Generic;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Enums;
using DraveRix.Models;
using DraveRix.Theme;
using DraveRix.ViewModels;

using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class MorePage : AbsPage {

		/// <summary>
		/// These controls are kept as fields so RefreshByMessenger can update their text, items and
		/// color after creation.
		/// </summary>
		private Label mvHeaderTitle;
		private StackLayout mvHeaderLayout;
		private XFListView mvServicesListTop;
		private XFListView mvServicesListBottom;

		public MorePage() { }

		public MorePage(ArgumentInfo argumentInfo) : base(argumentInfo) {
		}

		public override void CreateComponents() {
			mvHeaderTitle = new Label {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Text = ThemeUtils.GetLabel("LabelMore"),
				FontSize = ThemeUtils.FontSizeMedium(),
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
			};

            mvHeaderLayout = new StackLayout {
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = ThemeUtils.PageHeaderHeight,
				Padding = new Thickness(3, Device.OnPlatform<double>(3.5, 2, 2), 8, Device.OnPlatform<double>(3.5, 2, 2)),
				Spacing = 0,
				Children = {mvHeaderTitle}
            };

			// Scrolling and pull-to-refresh are off, so each list only shows its fixed rows inside
			// the outer vertical stack.
			mvServicesListTop = new XFListView {
				SeparatorColor = Theme.ThemeUtils.SeparatorColor(), 
				BackgroundColor = ThemeUtils.ContentViewColor(), 
				RowHeight = Theme.ThemeUtils.ListRowHeightSN(),
				ItemTemplate = new DataTemplate(() => {
					var mvCell = new MyServicesCenterViewCell();
					// Every cell the template creates subscribes its own tap event, so taps arrive
					// with the cell as sender instead of through the list's ItemTapped.
					mvCell.ViewCellTapEvent += OnTappedItemEvent;
					return mvCell;
				}),
				ItemsSource = GetsServivesCellDataTop(),
				IsPullToRefreshEnabled = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ScrollEnabled = false,
			};

			mvServicesListBottom = new XFListView {
				SeparatorColor = Theme.ThemeUtils.SeparatorColor(), 
				BackgroundColor = ThemeUtils.ContentViewColor(), 
				RowHeight = Theme.ThemeUtils.ListRowHeightSN(),
				ItemTemplate = new DataTemplate(() => {
					var listCell = new MyServicesCenterViewCell();
					listCell.ViewCellTapEvent += OnTappedItemEvent;
					return listCell;
				}),
				ItemsSource = GetsServivesCellDataBottom(),
				IsPullToRefreshEnabled = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ScrollEnabled = false,
			};

			StackLayout contentLayout = new StackLayout {
				BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 10,
				Padding = new Thickness(0),
				Margin = 0,
				Children = {
					mvHeaderLayout,
					mvServicesListTop,
					mvServicesListBottom
				},
			};
			Content = contentLayout;
		}

		/// <summary>
		/// The handler acts only when the sender is a MyServicesCenterViewCell whose binding
		/// context is a PageModel; it opens that page with an empty ArgumentInfo.
		/// </summary>
		private async void OnTappedItemEvent(object sender, EventArgs e) {
			
			if (sender is MyServicesCenterViewCell) {
				MyServicesCenterViewCell viewCell = sender as MyServicesCenterViewCell;
				if (viewCell.BindingContext is PageModel) {
					PageModel model = viewCell.BindingContext as PageModel;
					await OnPageStart(model.Code, new ArgumentInfo(), PushMode);
				}
			}
		}

		/// <summary>
		/// A new list is built on each call, once at creation and again on a language change. The
		/// order here is the row order.
		/// </summary>
		private List<PageModel> GetsServivesCellDataTop() {
			return new List<PageModel>() {
				App.svInstance.GetPageInfo("400010"),
				App.svInstance.GetPageInfo("100023"),
				App.svInstance.GetPageInfo("100019"),
			};
		}

		private List<PageModel> GetsServivesCellDataBottom() {
			return new List<PageModel>() {
				App.svInstance.GetPageInfo("100022"),
				App.svInstance.GetPageInfo("100008"),
				App.svInstance.GetPageInfo("100020"),
				App.svInstance.GetPageInfo("100004"),
			};
		}

		/// <summary>
		/// Message types other than the two handled below get only the base handling.
		/// </summary>
		protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel) {
			base.RefreshByMessenger(pObj, pMessageModel);

			switch (pMessageModel.MessageType) {
				case RefreshMessageType.CHANGE_LANGUAGE:
					// A language change reloads the header label and reassigns both item sources,
					// so the rows are rebuilt from freshly looked-up models.
					mvHeaderTitle.Text = ThemeUtils.GetLabel("LabelMore");

					mvServicesListTop.ItemsSource = GetsServivesCellDataTop();
					mvServicesListBottom.ItemsSource = GetsServivesCellDataBottom();
					break;
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
					mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
					break;
			}
		}
	}
}
