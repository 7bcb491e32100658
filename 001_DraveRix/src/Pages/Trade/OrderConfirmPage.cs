/*
 * Builds a trade order confirmation screen in code and fills it from an order model handed in by
 * the calling page. CreateComponents lays out a header with a back button and bound title, a
 * column of label/value rows, a red notice and a back/confirm button pair. It then creates an
 * OrderConfirmViewModel as the binding context and copies the order fields into it, so every value
 * label, the notice visibility and the confirm button read from that one view model.
 * RefreshByMessenger later recolors the kept header layout when the account category changes.
 */
using System.Runtime.CompilerServices;
using DraveRix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Trade;
using DraveRix.Enums;
using DraveRix.Enums.String;
using System;
using DraveRix.ViewModels.Details;

namespace DraveRix.Pages.Trade
{
    public class OrderConfirmPage : AbsPage
    {
        /// <summary>
        /// The argument goes to the base constructor; CreateComponents later reads it through
        /// mvArgumentInfo, and skips filling the view model when that is null or carries no value.
        /// </summary>
        public OrderConfirmPage(ArgumentInfo argumentInfo) : base(argumentInfo) { }
        public OrderConfirmPage() { }

		//user define
		OrderConfirmViewModel mvViewModel;
		/// <summary>
		/// Kept after CreateComponents so RefreshByMessenger can repaint the header background
		/// without rebuilding the page.
		/// </summary>
		StackLayout mvHeaderLayout;

        /// <summary>
        /// Order matters: the views and bindings are built first, the view model becomes the
        /// BindingContext, the order data is copied in, and only then is the finished tree assigned
        /// to Content.
        /// </summary>
        public override void CreateComponents()
        {
			//Style
			Style labelName = new Style(typeof(Label))
			{
				Setters =
				{
					new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color")},
					new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
					new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start },
					new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
					new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start},
					new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
				}
			};

			// Value labels use EndAndExpand with end alignment so that, inside a horizontal row,
			// the name sits at the left edge and the value is pushed to the right edge.
			Style labelValue = new Style(typeof(Label))
			{
				Setters =
				{
					new Setter {Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color")},
					new Setter {Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
					new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
					new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End},
					new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
				}
			};

			// Shared by every label/value row; a horizontal orientation is what lets the name and
			// value styles pull their labels to opposite sides.
			Style layoutItems = new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter {Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal},
					new Setter {Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter {Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Start},
					new Setter {Property = StackLayout.PaddingProperty, Value = new Thickness(0,2)},
					new Setter {Property = StackLayout.SpacingProperty, Value = 1},
					new Setter {Property = StackLayout.MarginProperty, Value = 0 },
				}
			};

			//對Header會連動改的部份做處理
			int menuIconSize = ThemeUtils.MenuIconSizeN;
			// Used as the right margin of the back/title row, reserving the same width as the back
			// icon on the left so the centered title stays centered across the header, e.g. a 40
			// wide icon gets a 40 wide margin.
			double right_menu_icon_size = menuIconSize;

			var ic_back = new ImageButton
			{
				ImageFile = "back",
				DrawableSelector = "header_back_drawable_selector",
				WidthRequest = menuIconSize,
				HeightRequest = menuIconSize,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// The header back icon and the Back button both end the page through OnPageFinish.
			ic_back.OnTapEvent += async (sender, e) =>
			{
				await OnPageFinish();
			};

			var page_title = new Label
			{
				FontSize = ThemeUtils.FontSizeMedium(),
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Resolves against the view model only once BindingContext is set further down; the
			// title text is chosen there from the buy/sell side.
			page_title.SetBinding(Label.TextProperty, "Title", BindingMode.OneWay);

			//left
			var ic_back_layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Padding = 0,
				Margin = new Thickness(0, 0, right_menu_icon_size, 0)
			};
			ic_back_layout.Children.Add(ic_back);
			ic_back_layout.Children.Add(page_title);

			//header
			var headerStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,

				BackgroundColor = ThemeUtils.HeaderViewColor(),

				Spacing = 0,
				Padding = new Thickness(10, 2),
				HeightRequest = ThemeUtils.PageHeaderHeight,
			};
			headerStackLayout.Children.Add(ic_back_layout);
			// Stored before pageLayout is built, which adds this same instance as its first child.
			mvHeaderLayout = headerStackLayout;

			// A local TextColor takes precedence over the style setter, so the account row alone
			// is drawn in red.
			Label labelAccHeader = new Label { Style = labelName, TextColor = Color.Red, Text = ThemeUtils.GetLabel("LabelAccType") };
			Label labelAccValue = new Label { Style = labelValue, TextColor = Color.Red };
			StackLayout layoutAcc = new StackLayout { Style = layoutItems, Children = { labelAccHeader, labelAccValue } };

			Label labelMarketHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelMarket") };
			Label labelMarketValue = new Label { Style = labelValue };
			StackLayout layoutMarket = new StackLayout { Style = layoutItems, Children = { labelMarketHeader, labelMarketValue } };

			Label labelStkCodeHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelStockCode") };
			Label labelStkCodeValue = new Label { Style = labelValue};
			StackLayout layoutStkCode = new StackLayout { Style = layoutItems, Children = { labelStkCodeHeader, labelStkCodeValue } };

			Label labelStkNameHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelStockName") };
			Label labelStkNameValue = new Label { Style = labelValue };
			StackLayout layoutStkName = new StackLayout { Style = layoutItems, Children = { labelStkNameHeader, labelStkNameValue } };

			Label labelPriceHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelPrice") };
			Label labelPriceValue = new Label { Style = labelValue };
			StackLayout layoutPrice = new StackLayout { Style = layoutItems, Children = { labelPriceHeader, labelPriceValue } };

			Label labelQtyHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelQuantity") };
			Label labelQtyValue = new Label { Style = labelValue };
			StackLayout layoutQty = new StackLayout { Style = layoutItems, Children = { labelQtyHeader, labelQtyValue } };

			Label labelOrderTypeHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelOrderType") };
			Label labelOrderTypeValue = new Label { Style = labelValue };
			StackLayout layoutOrderType = new StackLayout { Style = layoutItems, Children = { labelOrderTypeHeader, labelOrderTypeValue } };

			Label labelOrderValidityHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelOrderValidity") };
			Label labelOrderValidityValue = new Label { Style = labelValue };
			StackLayout layoutOrderValidity = new StackLayout { Style = layoutItems, Children = { labelOrderValidityHeader, labelOrderValidityValue } };

			Label labelReferenceAmountHeader = new Label { Style = labelName, Text = ThemeUtils.GetLabel("LabelReferenceAmount") };
			Label labelReferenceAmountValue = new Label { Style = labelValue };
			StackLayout layoutReferenceAmount = new StackLayout { Style = layoutItems, Children = { labelReferenceAmountHeader, labelReferenceAmountValue } };

			//binding
			labelAccValue.SetBinding(Label.TextProperty, "AccTypeText");
			// Each binding path names a view model property; an unknown path leaves the label
			// blank instead of throwing.
			labelMarketValue.SetBinding(Label.TextProperty, "MarketText");
			labelStkCodeValue.SetBinding(Label.TextProperty, "StockCode");
			labelStkNameValue.SetBinding(Label.TextProperty, "StockName");
			labelPriceValue.SetBinding(Label.TextProperty, "PriceText");
			labelQtyValue.SetBinding(Label.TextProperty, "QtyText");
			labelOrderTypeValue.SetBinding(Label.TextProperty, "OrderTypeValueText");
			labelOrderValidityValue.SetBinding(Label.TextProperty, "OrderValidityText");
			labelReferenceAmountValue.SetBinding(Label.TextProperty, "ReferenceAmountText");

			// StartAndExpand here and EndAndExpand on noticeLayout split the spare height so the
			// detail rows stay at the top and the notice sits low, above the buttons.
			StackLayout centerLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10, 10),
				Spacing = 2,
				Children = { layoutAcc, layoutMarket, layoutStkCode, layoutStkName, layoutPrice, layoutQty, layoutOrderType, layoutOrderValidity, layoutReferenceAmount, }
			};

            //Notice
			var labelNotice = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Red,
				FontSize = ThemeUtils.FontSizeSMedium(),
				Text = ThemeUtils.GetLabel("LabelOrderAmountNotice")
            };

			var noticeLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0, 10),
				Padding = 0,
				Spacing = 0
			};
			noticeLayout.Children.Add(labelNotice);
			// The notice stays hidden unless the view model sets NoticeLayoutIsVisible to true.
			noticeLayout.SetBinding(VisualElement.IsVisibleProperty, "NoticeLayoutIsVisible", BindingMode.OneWay);

            //Buttons
			XFButton btn_cancel = new XFButton
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.White,
				FontSize = ThemeUtils.FontSizeSLarge(),
				ImageFile = "back_btn_bg",
				DrawableSelector = "back_btn_bg_drawable_selector",
				Text = ThemeUtils.GetLabel("LabelBack")
			};
			// Back only leaves the page and sends nothing; submitting happens only through the
			// confirm button's bound command.
			btn_cancel.Clicked += async (sender, e) =>
			{
				await OnPageFinish();
			};

			XFButton btn_submit = new XFButton
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeSLarge(),
				ImageFile = "place_order_short_bg",
				DrawableSelector = "place_order_short_bg_drawable_selector",
				Text = ThemeUtils.GetLabel("LabelConfirm")
			};

			// Star widths split the free space 3 to 7: with 300 wide, 20 of margins and 10 of
			// column spacing, 270 remains, giving 81 to Back and 189 to Confirm.
			Grid button_grid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				ColumnSpacing = 10,
				RowSpacing = 10,
				Margin = new Thickness(10, 0, 10, 0),
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) }
				}
			};
			button_grid.Children.Add(btn_cancel, 0, 0);
			button_grid.Children.Add(btn_submit, 1, 0);

			var pageLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Padding = new Thickness(0, 0, 0, 10),
				Children =
				{
					mvHeaderLayout,
					centerLayout,
                    noticeLayout,
					button_grid,
				}
			};

			//prepare binding context
            var viewModel = new OrderConfirmViewModel();
			// Gives the view model a reference to this page, so page and view model refer to each
			// other.
			viewModel.CurrentPage = this;
            mvViewModel = viewModel;

			BindingContext = viewModel;

			// Ties the page busy indicator to the view model's IsBusy flag.
			this.SetBinding(IsBusyProperty, "IsBusy", BindingMode.OneWay);
			// The "." path binds the whole binding context, so ConfirmCommand receives the view
			// model itself as its parameter.
			btn_submit.SetBinding(Button.CommandParameterProperty, ".");
			btn_submit.SetBinding(Button.CommandProperty, "ConfirmCommand", BindingMode.OneWay);
			// Lets the view model disable the confirm button through IsEnable.
			btn_submit.SetBinding(VisualElement.IsEnabledProperty, "IsEnable", BindingMode.OneWay);

			//mvArgumentInfo is conataining info if this page is called by other page
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
			{
				// Precondition: ArgumentValue is expected to hold an OrderComfirmModel; the as
				// cast yields null for any other type.
				var orderModel = mvArgumentInfo.ArgumentValue as OrderComfirmModel;
				// Side.Buy picks the buy title; every other value, not just sell,
				// gets the sell title.
				mvViewModel.Title = ((orderModel.BuySell == Side.Buy) ? ThemeUtils.GetLabel("TitleBuyOrderConfrim") : ThemeUtils.GetLabel("TitleSellOrderConfirm"));
				// The side is stored as well as shown in the title, so the view model keeps it for
				// its own use.
				mvViewModel.OrderBuySell = orderModel.BuySell;
				mvViewModel.AccTypeText = orderModel.AccType;
				mvViewModel.StockCode = orderModel.StockCode;
				mvViewModel.StockName = orderModel.StockName;
				mvViewModel.MarketText = orderModel.MarketValue;
				// Qty and Price are assigned as raw values, while the labels bind QtyText and
				// PriceText, so those texts come from the view model.
				mvViewModel.Qty = orderModel.Qty;
				mvViewModel.Price = orderModel.Price;
                mvViewModel.OrderTypeValue = orderModel.OrderTypeValue;
                mvViewModel.IsAuctionOrder = orderModel.IsAuctionOrder;
                // Called last, once quantity, price, order type and the auction flag have all been
                // assigned, so the reference amount text is built from this order's values.
                mvViewModel.UpdateReferenceAmountText();
			}

			// Assigning Content only now shows the page with its bindings already filled from the
			// order.
			Content = pageLayout;
        }

        /// <summary>
        /// Message handling: the base class reacts first, then this page adds its own header
        /// update.
        /// </summary>
        protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
        {
            base.RefreshByMessenger(pObj, pMessageModel);

            // Only CHANGE_ACCOUNT_CATEGORY is handled; any other message type changes nothing here
            // beyond what the base does.
            switch (pMessageModel.MessageType)
            {
                case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
                    // Reads HeaderViewColor again so the header takes whatever color it returns
                    // now, the same call that set the first color in CreateComponents.
                    mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
                    break;
            }
        }
    }
}
