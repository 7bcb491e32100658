/*
 * Shows a modal popup where the user picks which custom watchlists hold one stock code, then saves
 * only the watchlists whose selection changed. The list is bound to the view model's
 * CustomWatchlists, and each item carries its old and new stock-code values. On Confirm, changed
 * items are written into RuntimeData and sent in one PUT request, and RefreshFavoriteStatusEvent
 * reports whether the stock is a favourite; Cancel closes without changes. Sizes are fixed
 * arithmetic on the width and height the caller passes in, and tapping the backdrop does not close
 * the popup.
 */
using System;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.ViewModels.Details;
using System.Collections.Generic;
using DraveRix.Models.ReqModel;
using DraveRix.Models;
using DraveRix.Services;
using DraveRix.Enums.String;
using DraveRix.Runtime;
using DraveRix.Extensions;
using DraveRix.Utils;
using DraveRix.Common;

namespace DraveRix.Pages.Market
{
	using Rg.Plugins.Popup.Pages;
	using Rg.Plugins.Popup.Services;

	public class SelectWatchlistPopup : PopupPage
	{
		/// <summary>
		/// Kept as fields so OnClickedButton can tell which button was tapped by comparing the
		/// sender reference.
		/// </summary>
		private XFButton mvCancelBtn;
		private XFButton mvComfirmBtn;
		private SelectWatchlistPopModel mvViewModel;

		/// <summary>
		/// Raised only after a confirm that changed something; the ArgumentInfo inside holds a bool
		/// saying whether the stock is in the favourite list.
		/// </summary>
		public event EventHandler RefreshFavoriteStatusEvent;

		public SelectWatchlistPopup(string pStockAndMarketCode, double pWidth, double pHeight)
		{

			{
				mvViewModel = new SelectWatchlistPopModel(pStockAndMarketCode);
				BindingContext = mvViewModel;
				BackgroundColor = Color.FromHex("#64000000");
				//上下边距
				var marginVertical = 3.0;
				//标题高度
				var spanHeight = 40.0;
				//ListViewCell高度
				int lvItemRowHeight = 35;
				//按钮行高度
				var btnContainerHeight = 40.0;

				// Thickness of both separators: the line above the buttons and the one between
				// them. The list gets whatever height remains after the top and bottom margins,
				// title, button row and this line, so pHeight 300 gives 300 - 6 - 40 - 40 - 2 =
				// 212.
				var lineHeight = 2.0;
				//计算整个ListView的高度;
				var listViewHeight = pHeight - marginVertical * 2 - spanHeight - btnContainerHeight - lineHeight;

				Label titleLabel = new Label
				{
					HeightRequest = spanHeight,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Start,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					Text = ThemeUtils.GetLabel("LabelAddToWatchlist"),
					FontSize = ThemeUtils.FontSizeLMedium(),
					TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
				};
				//创建
				var lvWatchlistListView = new ListView
				{
					BackgroundColor = ThemeUtils.ContentViewColor(),
					RowHeight = lvItemRowHeight,
					SeparatorVisibility = SeparatorVisibility.None,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					HeightRequest = listViewHeight,
					ItemTemplate = new DataTemplate(() =>
					{
						// Each cell receives the same height as RowHeight, so its layout matches
						// the list's fixed rows.
						return new SelectWatchlistViewCell(lvItemRowHeight);
					})
				};
				lvWatchlistListView.SetBinding(ListView.ItemsSourceProperty, new Binding("CustomWatchlists"));
				//添加行事件处理
				lvWatchlistListView.ItemSelected += (s, e) =>
				{
					// Clearing the selection drops the row highlight; the null assignment raises
					// ItemSelected again, and that call only sets null once more.
					lvWatchlistListView.SelectedItem = null;
				};

				//取消 & 确认按钮
				var btnWidth = (pWidth - lineHeight) / 2.0;
				//取消按钮
				mvCancelBtn = new XFButton
				{
					WidthRequest = btnWidth,
					HeightRequest = btnContainerHeight,
					TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
					FontSize = ThemeUtils.FontSizeMMedium(),
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill,
					Text = ThemeUtils.GetLabel("LabelCancel"),
					ImageFile = "personalInfo_bg",
					DrawableSelector = "personalInfo_bg_drawable_selector",
				};
				//确认按钮
				mvComfirmBtn = new XFButton
				{
					WidthRequest = btnWidth,
					HeightRequest = btnContainerHeight,
					TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
					FontSize = ThemeUtils.FontSizeMMedium(),
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Fill,
					Text = ThemeUtils.GetLabel("LabelConfirm"),
					ImageFile = "personalInfo_bg",
					DrawableSelector = "personalInfo_bg_drawable_selector",
				};
				//添加事件按钮
				mvCancelBtn.Clicked += OnClickedButton;
				mvComfirmBtn.Clicked += OnClickedButton;

				//按钮行
				var btnGroupContainner = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = pWidth,
					HeightRequest = btnContainerHeight,
					Padding = 0.0,
					Spacing = 0.0,
					Margin = 0.0
				};

				btnGroupContainner.Children.Add(mvCancelBtn);
				// Each button takes (pWidth - 2) / 2, with the 2-unit separator between them, so
				// pWidth 280 gives a row of 139 + 2 + 139 = 280.
				btnGroupContainner.Children.Add(new BoxView { WidthRequest = lineHeight, HeightRequest = btnContainerHeight, BackgroundColor = ThemeUtils.SeparatorColor(), VerticalOptions = LayoutOptions.Center });
				btnGroupContainner.Children.Add(mvComfirmBtn);
				//整体蒙板
				var cMaskContainer = new StackLayout
				{
					BackgroundColor = ThemeUtils.ContentViewColor(),
					Orientation = StackOrientation.Vertical,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness(0),
					Spacing = 0.0,
					Margin = new Thickness(0, marginVertical)
				};

				cMaskContainer.Children.Add(titleLabel);
				cMaskContainer.Children.Add(lvWatchlistListView);
				cMaskContainer.Children.Add(new BoxView { HeightRequest = lineHeight, BackgroundColor = ThemeUtils.SeparatorColor(), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand });
				cMaskContainer.Children.Add(btnGroupContainner);

				//外蒙板
				var outerMask = new CircleBoxView
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Start,
					BackgroundColor = Color.White,
					HeightRequest = pHeight,
					WidthRequest = pWidth,
					CornerRadius = 3
				};

				Grid g = new Grid
				{
					HeightRequest = pHeight,
					WidthRequest = pWidth,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					RowSpacing = 0.0,
					ColumnSpacing = 0.0
				};
				g.Children.Add(outerMask, 0, 0);
				// Both children share cell 0,0; the content added later is drawn over the white
				// rounded box, which serves as the popup's background.
				g.Children.Add(cMaskContainer, 0, 0);
				Content = g;
			}
        }

		private void OnClickedButton(object sender, EventArgs e)
		{
			if (sender == mvCancelBtn)
			{
				DimissPopup();
			}
			if (sender == mvComfirmBtn)
			{
				var isChange = false;
				List<FavoriteItemModel> watchlistItems = new List<FavoriteItemModel>();
				// OldStockCodes must not be null, because Equals is called on it; unchanged items
				// are skipped entirely.
				foreach (var item in mvViewModel.CustomWatchlists)
				{

					//对比check
					if (!item.OldStockCodes.Equals(item.NewStockCodes))
					{
						isChange = true;
						// RuntimeData is updated for each changed watchlist before any request is
						// sent, and only changed watchlists go into the request list.
						RuntimeData.GetInstance().UpdateCustomWatchlistsDic(item.Name, item.Title, item.NewStockCodes);
						//更新
						var itemModel = new FavoriteItemModel();
						itemModel.Name = item.Name;
						itemModel.StockCodes = item.NewStockCodes;
						watchlistItems.Add(itemModel);
                    }
				}
				//上传service
				if (isChange)
				{
					//exec service
					SaveFavoriteStocksAction(watchlistItems);
					//刷新股票备注状态
					if (RefreshFavoriteStatusEvent != null)
					{
						// Favourite status is checked after the loop has written the changes into
						// RuntimeData.
						var isFavorites = Utility.CheckStrIsExistedInStrs(mvViewModel.CurStockAndMarketCode, RuntimeData.GetInstance().GetFavoriteStocks());
						RefreshFavoriteStatusEvent(this, new AbsEventArgs<ArgumentInfo>(new ArgumentInfo(isFavorites)));
					}
				}
				// Closes on confirm whether or not anything changed.
				DimissPopup();
			}
		}

		/// <summary>
        /// 取消选择标签
        /// </summary>
		private void DimissPopup()
		{
			try
			{
				// The task is not awaited, so the catch covers only exceptions thrown while
				// starting the pop, not a later failure of the task.
				PopupNavigation.PopAsync();
			} catch(Exception) { }
		}

		/// <summary>
        /// 保存关注列表
        /// </summary>
        /// <param name="pWatchlistItems"></param>
		private void SaveFavoriteStocksAction(List<FavoriteItemModel> pWatchlistItems)
		{
			//组装参数
			var reqModel = new FavoriteReqDataModel();
			// Datas holds only the changed watchlists, sent as one PUT to the watchlist path with
			// JSON parser mode; IsReturnCodes is the literal "Y".
			reqModel.IsReturnCodes = "Y";
			reqModel.Datas = pWatchlistItems;

			//调接口
			var reqPostModel = new FavoriteItemsStockManageReqModel();
			reqPostModel.PathParameter = ReqOrRespArgType.WATCHLIST_TEMPLATE.GetStringValue();
			reqPostModel.ReqDataModel = reqModel;
			reqPostModel.ReqMode = AbsReqModel.RequstMode.Put;
			ServicesDispatcher.GetInstance().SendRequest(reqPostModel, null, ParserMode.Json);
		}

		protected override bool OnBackgroundClicked()
        {
            // In Rg.Plugins.Popup a false return keeps the popup open when the dimmed background
            // is tapped, so closing is left to the buttons.
            return false;
        }

	}

}
