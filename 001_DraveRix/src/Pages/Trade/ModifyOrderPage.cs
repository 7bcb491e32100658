/*
 * Shows a form for changing the price of an existing buy or sell order. CreateComponents builds
 * the header, a read-only summary bound to a ModifyOrderViewModel, plus/minus editors for price
 * and quantity, and a back/confirm footer, then fills the view model from the
 * OrderHistoryItemModel passed in the page argument. Edits in either editor recompute a reference
 * amount (price times quantity) shown in the summary. Confirm compares the entries with the
 * original values kept in mvOldPrice and mvOldQty and runs the view model's ConfirmCommand only
 * when something changed. View-model property changes are forwarded to the editors, and an
 * account-category message recolours the header.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.ViewModels.Trade;
using DraveRix.Models;
using DraveRix.Interface;
using DraveRix.Runtime;
using DraveRix.Utils;
using Newtonsoft.Json.Linq;
using DraveRix.Extensions;
using DraveRix.Enums.String;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.Enums.Model;
using DraveRix.ViewModels.Market;

namespace DraveRix.Pages.Trade
{
    /// <summary>
    /// Page for amending an order; it owns its view model and the two editors, and all of them are
    /// created in CreateComponents.
    /// </summary>
    public class ModifyOrderPage : AbsPage
    {
        /// <summary>
        /// Kept as a field so RefreshByMessenger can recolour the header after it has been built.
        /// </summary>
        private StackLayout mvHeaderLayout;
        /// <summary>
        /// The order's price and quantity strings as received, before the number break sign is
        /// removed. They are the baseline for change detection on confirm, and mvOldQty is also
        /// used for the reference amount while quantity is read-only.
        /// </summary>
        private string mvOldPrice;
        private string mvOldQty;

        private ModifyOrderViewModel mvViewModel;
        /// <summary>
        /// Created in CreateComponents. The value-change handler, the property-change handler and
        /// the confirm handler all use them, so those handlers rely on CreateComponents having run
        /// first.
        /// </summary>
        private PlusMinusView mvPriceView, mvQuantityView;

        /// <summary>
        /// The argument's ArgumentValue is expected to be an OrderHistoryItemModel. When it or the
        /// argument is null, CreateComponents skips filling in the order.
        /// </summary>
        public ModifyOrderPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
        }

        public ModifyOrderPage() : base()
        {
        }

        /// <summary>
        /// Builds the whole view tree, creates the view model and binds it, fills in the order from
        /// the argument, and sets Content last. Shared label and row styles are defined first so
        /// every summary row looks the same.
        /// </summary>
        public override void CreateComponents()
        {
			//style
			Style label_left_bold_style = new Style(typeof(Label))
			{
				Setters = {
					 new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_label_font_color") },
					 new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
					 new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Start },
					 new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					 new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
					 new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
				}
			};

			Style label_right_style = new Style(typeof(Label))
			{
				Setters = {
					 new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId("sys_value_font_color") },
					 new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
					 new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					 new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
					 new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End },
					 new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }
				}
			};

			Style stacklayout_container_style = new Style(typeof(StackLayout))
			{
				Setters = {
						new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
						new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
						new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Start },
						new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness(10, 2) },
						new Setter { Property = StackLayout.SpacingProperty, Value = 1 },
						new Setter { Property = StackLayout.MarginProperty, Value = 0 }
					},
			};

			//Header
			int headerBtnSize = ThemeUtils.MenuIconSizeN;
			// Used as the header content's right margin, equal to the back button's width, so the
			// centred title is centred across the full header rather than in the space to the
			// right of the button.
			double headerRightSize = headerBtnSize;

			ImageButton mvBackBtn = new ImageButton
			{
				ImageFile = "back",
				DrawableSelector = "header_back_drawable_selector",
				WidthRequest = headerBtnSize,
				HeightRequest = headerBtnSize,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			// Both this icon and the footer back button end the page through OnPageFinish.
			mvBackBtn.OnTapEvent += async (object sender, EventArgs e) =>
			{
				await OnPageFinish();
			};

			Label mvTitle = new Label()
			{
				FontSize = ThemeUtils.FontSizeMedium(),
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The title comes from the view model's Title, set below according to the order's
			// side.
			mvTitle.SetBinding(Label.TextProperty, new Binding("Title"));

			StackLayout mvHeaderContent = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 0, headerRightSize, 0)
            };
            mvHeaderContent.Children.Add(mvBackBtn);
            mvHeaderContent.Children.Add(mvTitle);

			mvHeaderLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = ThemeUtils.HeaderViewColor(),
                Spacing = 0,
				Padding = new Thickness(10, 2),
                HeightRequest = ThemeUtils.PageHeaderHeight,
			};
            mvHeaderLayout.Children.Add(mvHeaderContent);

            //Content
			//Account type info
            Label mvAccTypeLab = new Label
            {
				Style = label_left_bold_style,
                TextColor = Color.Red,
                Text = ThemeUtils.GetLabel("LabelAccType"),
			};
            // Both labels in the account type row override the shared style's colour with red.
            Label mvAccTypeValueLabel = new Label
            {
                Style = label_right_style,
                TextColor = Color.Red,
            };
            StackLayout mvAccTypeLayout = new StackLayout
            {
                Style = stacklayout_container_style,
                Children = { mvAccTypeLab, mvAccTypeValueLabel }
            };

            Label mvMarketLab = new Label
            {
                Style = label_left_bold_style,
                Text = ThemeUtils.GetLabel("LabelMarket")
            };
			Label mvMarketValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvMarketLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvMarketLab, mvMarketValue }
			};

            Label mvStockCodeLab = new Label
            {
				Style = label_left_bold_style,
                Text = ThemeUtils.GetLabel("LabelStockCode")
            };
			Label mvStockCodeValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvStockCodeLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvStockCodeLab, mvStockCodeValue }
			};

			Label mvStockNameLab = new Label
			{
				Style = label_left_bold_style,
				Text = ThemeUtils.GetLabel("LabelStockName")
			};
			Label mvStockNameValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvStockNameLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvStockNameLab, mvStockNameValue }
			};

			Label mvOrderTypeLab = new Label
			{
				Style = label_left_bold_style,
				Text = ThemeUtils.GetLabel("LabelOrderType")
			};
			Label mvOrderTypeValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvOrderTypeLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvOrderTypeLab, mvOrderTypeValue }
			};

			Label mvOrderValidityLab = new Label
			{
				Style = label_left_bold_style,
				Text = ThemeUtils.GetLabel("LabelOrderValidity")
			};
			Label mvOrderValidityValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvOrderValidityLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvOrderValidityLab, mvOrderValidityValue }
			};

			Label mvOrderIDLab = new Label
			{
				Style = label_left_bold_style,
				Text = ThemeUtils.GetLabel("LabelOrderID")
			};
			Label mvOrderIDValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvOrderIDLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvOrderIDLab, mvOrderIDValue }
			};

			Label mvRefAmountLab = new Label
			{
				Style = label_left_bold_style,
				Text = ThemeUtils.GetLabel("LabelReferenceAmount")
			};
			Label mvRefAmountValue = new Label
			{
				Style = label_right_style
			};
			StackLayout mvRefAmountLayout = new StackLayout
			{
				Style = stacklayout_container_style,
				Children = { mvRefAmountLab, mvRefAmountValue }
			};

			// These paths resolve against mvViewModel once it becomes the BindingContext further
			// down.
			mvAccTypeValueLabel.SetBinding(Label.TextProperty, new Binding("AccTypeText"));
			mvMarketValue.SetBinding(Label.TextProperty, new Binding("MarketText"));
			mvStockCodeValue.SetBinding(Label.TextProperty, new Binding("StockCode"));
			mvStockNameValue.SetBinding(Label.TextProperty, new Binding("StockName"));
			mvOrderTypeValue.SetBinding(Label.TextProperty, new Binding("OrderTypeValueText"));
			mvOrderValidityValue.SetBinding(Label.TextProperty, new Binding("OrderValidityText"));
			mvOrderIDValue.SetBinding(Label.TextProperty, new Binding("OrderID"));
			mvRefAmountValue.SetBinding(Label.TextProperty, new Binding("RefAmountValue"));

			StackLayout mvTopListLayout = new StackLayout
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10),
				Spacing = 2
			};
			mvTopListLayout.Children.Add(mvAccTypeLayout);
            mvTopListLayout.Children.Add(mvMarketLayout);
			mvTopListLayout.Children.Add(mvStockCodeLayout);
			mvTopListLayout.Children.Add(mvStockNameLayout);
            mvTopListLayout.Children.Add(mvOrderTypeLayout);
			mvTopListLayout.Children.Add(mvOrderValidityLayout);
            mvTopListLayout.Children.Add(mvOrderIDLayout);
            mvTopListLayout.Children.Add(mvRefAmountLayout);

			/*
			 * Modify area(Price / Quantity)
			 */
			double modifyViewHeightRequest = 40;
			// Sized to the 0.6-star column the editors sit in, less 14. With a PageContentWidth of
			// 360 this gives 360 * 0.6 - 14 = 202.
			double modifyViewWidth = PageContentWidth * 0.6 - 14;

			Label modifyPriceLabel = new Label
			{
				Style = label_left_bold_style,
				Margin = new Thickness(14, 0, 0, 0),
				Text = ThemeUtils.GetLabel("LabelPrice")
			};
			// The editor type decides how the entry steps; the spread table code and lot size
			// reach the editors later through ViewModelPropertyChanged.
			mvPriceView = new PlusMinusView(modifyViewWidth, PlusMinusType.Price);

			Label modifyQuantityLabel = new Label
			{
				Style = label_left_bold_style,
				Margin = new Thickness(14, 0, 0, 0),
				Text = ThemeUtils.GetLabel("LabelQuantity")
			};
			mvQuantityView = new PlusMinusView(modifyViewWidth, PlusMinusType.Quantity);

			// Both editors share one handler, which tells them apart by sender.
			mvPriceView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent;
			mvQuantityView.EntryValueChangeEvent += PriceOrQuantityValueChangeEvent; 

			// Two fixed 40-unit rows, so HeightRequest is 80. Labels take the 0.4 column and
			// editors the 0.6 column.
			Grid modifyOrderContent = new Grid()
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				HeightRequest = modifyViewHeightRequest * 2,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0),
				Margin = new Thickness(0),
				RowSpacing = 0,
				ColumnSpacing = 0,
				RowDefinitions = {
					new RowDefinition{ Height = new GridLength(modifyViewHeightRequest, GridUnitType.Absolute)},
					new RowDefinition{ Height = new GridLength(modifyViewHeightRequest, GridUnitType.Absolute)},
				},
				ColumnDefinitions = {
					new ColumnDefinition{ Width = new GridLength(0.4, GridUnitType.Star)},
					new ColumnDefinition{ Width = new GridLength(0.6, GridUnitType.Star)},
				}
			};
			modifyOrderContent.Children.Add(modifyPriceLabel, 0, 0);
			modifyOrderContent.Children.Add(mvPriceView, 1, 0);
			modifyOrderContent.Children.Add(modifyQuantityLabel, 0, 1);
			modifyOrderContent.Children.Add(mvQuantityView, 1, 1);

            StackLayout mvPageContent = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Spacing = 10
            };
            mvPageContent.Children.Add(mvTopListLayout);
            mvPageContent.Children.Add(modifyOrderContent);

			//Footer
			XFButton mvBackBtn2 = new XFButton
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.White,
				FontSize = ThemeUtils.FontSizeSLarge(),
				ImageFile = "back_btn_bg",
				DrawableSelector = "back_btn_bg_drawable_selector",
				Text = ThemeUtils.GetLabel("LabelBack")
			};
			mvBackBtn2.Clicked += async (object sender, EventArgs e) =>
			{
				await OnPageFinish();
			};
			
			XFButton mvModifOrderBtn = new XFButton
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeSLarge(),
				ImageFile = "place_order_short_bg",
				DrawableSelector = "place_order_short_bg_drawable_selector",
				Text = ThemeUtils.GetLabel("LabelConfirm")
			};
		
			// The 3:7 star split gives the back button about 30% and the confirm button about 70%
			// of the width left after the 10-unit column spacing.
			Grid mvFooterGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				ColumnSpacing = 10,
				RowSpacing = 10,
				Margin = new Thickness(10, 0),
				ColumnDefinitions = {
					new ColumnDefinition{Width = new GridLength(3, GridUnitType.Star)},
					new ColumnDefinition{Width = new GridLength(7, GridUnitType.Star)}
				}
			};
			mvFooterGrid.Children.Add(mvBackBtn2, 0, 0);
			mvFooterGrid.Children.Add(mvModifOrderBtn, 1, 0);

			//Create Layout
			StackLayout mvLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.GetColorByRscId("page_background_color"),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 10),
                Spacing = 0
            };
            mvLayout.Children.Add(mvHeaderLayout);
            mvLayout.Children.Add(mvPageContent);
            mvLayout.Children.Add(mvFooterGrid);

			// CurrentPage hands the view model a reference back to this page.
			mvViewModel = new ModifyOrderViewModel();
			mvViewModel.CurrentPage = this;
			// Setting the context here makes every binding declared above start reading from this
			// view model.
			BindingContext = mvViewModel;

			//Binding
			mvViewModel.PropertyChanged += ViewModelPropertyChanged;

			SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));
			// Confirm is enabled only while the view model's IsEnable is true;
			// ModifyOrderConfirmClicked checks the same flag again.
			mvModifOrderBtn.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnable"));

			mvModifOrderBtn.Clicked += ModifyOrderConfirmClicked;

			//Initial
			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
			{   // Modify Order
                // The as-cast gives null for any other argument type, and the lines below
                // dereference the result without a check.
                OrderHistoryItemModel omTemp = mvArgumentInfo.ArgumentValue as OrderHistoryItemModel;

                // Any side other than Side.Buy gets the sell title.
                mvViewModel.Title = omTemp.BuySellSide == Side.Buy ? ThemeUtils.GetLabel("LabelModifyBuy") : ThemeUtils.GetLabel("LabelModifySell");

                mvViewModel.StockCode = omTemp.InstrumentID;
                mvViewModel.StockName = omTemp.InstrumentName;
                mvViewModel.MarketText = ThemeUtils.GetLabel(MarketID.MarketLabelID(omTemp.CurMarketID));
                mvViewModel.OrderGroupID = omTemp.OrderGroupID;
                mvViewModel.OrderID = omTemp.OrderID;

                // Stored unchanged, while the view model gets copies with the break sign removed,
                // for example "1,000" becomes "1000" when the sign is a comma.
                mvOldPrice = omTemp.Price;
                mvOldQty = omTemp.Qty;

                mvViewModel.Qty = omTemp.Qty.Replace(Utility.CurNumberBreakSign(), "");
                mvViewModel.Price = omTemp.Price.Replace(Utility.CurNumberBreakSign(), "");
                // Assigned after Price and Qty; PriceIsAllowModify is read straight afterwards, so
                // the order type is the input it is expected to reflect.
                mvViewModel.OrderTypeValue = omTemp.CurOrderType;

				//Price
				mvPriceView.IsAllowInputValue = mvViewModel.PriceIsAllowModify;
				// An editable price is preloaded into the entry. Otherwise the entry takes no
				// input and shows the market-order label as placeholder text.
				if(mvViewModel.PriceIsAllowModify)
				{
					mvPriceView.IsAllowInputValue = true;
					mvPriceView.SetEntryValue(mvViewModel.Price);
				} else {
					mvPriceView.IsAllowInputValue = false;
					mvPriceView.DisPlaceholderText = ThemeUtils.GetLabel(EnumExtensions.GetLabelID(OrderType.MARKET_ORDER));
				}
				//Quantatity
				mvViewModel.QtyIsAllowModify = false; //quantity always readonly
				// With QtyIsAllowModify forced to false just above, the else branch runs: the
				// quantity shows only as formatted placeholder text, and reads later fall back to
				// mvOldQty.
				if(mvViewModel.QtyIsAllowModify)
				{
					mvQuantityView.IsAllowInputValue = true;
					mvQuantityView.SetEntryValue(mvViewModel.Qty);
				} else  {
					mvQuantityView.IsAllowInputValue = false;
					mvQuantityView.DisPlaceholderText = Utility.FormatQty(mvViewModel.Qty);
				}

                // Computes the initial reference amount from the original, unstripped strings,
                // before the user edits anything.
                UpdateRefAmountValue(mvOldPrice, mvOldQty);
			}

            Content = mvLayout;
        }

        /// <summary>
        /// Recomputes the reference amount whenever either editor reports a new value.
        /// </summary>
        private void PriceOrQuantityValueChangeEvent(object sender, EventArgs e)
		{
			if (sender == mvPriceView || sender == mvQuantityView)
			{
                // Market Order prohibit Change input Qty
                if (OrderType.MARKET_ORDER == mvViewModel.OrderTypeValue)
                {
					// A market order has no fixed price, so the amount is shown as "--" and no
					// calculation is made.
					mvViewModel.RefAmountValue = "--";
                    return;
                }

				string CurPrice = mvPriceView.GetEntryValue();
				// While quantity is read-only its entry is empty, so the original quantity string
				// is used instead.
				string CurQty = mvViewModel.QtyIsAllowModify ? mvQuantityView.GetEntryValue() : mvOldQty;
				UpdateRefAmountValue(CurPrice, CurQty);
			}
		}

		/// <summary>
		/// Writes a currency-prefixed product of price and quantity into RefAmountValue, or "--"
		/// when either input is null or empty.
		/// </summary>
		private void UpdateRefAmountValue(string pPrice, string pQty)
		{
			if (string.IsNullOrEmpty(pPrice) || string.IsNullOrEmpty(pQty))
			{
				mvViewModel.RefAmountValue = "--";
				return;
			}

			// Price is parsed as a double and quantity as an int. If they parse to 12.5 and 1000,
			// the product is 12500.
			double TempValue = Utility.ParseDouble(pPrice) * Utility.ParseInt(pQty);
            // The currency label comes from the market ID held in RuntimeData, not from the
            // order's own market.
            string curr_label_text = ThemeUtils.GetLabel(MarketID.CurrencyLabelID(RuntimeData.GetInstance().GetMarketID()));
			// The pattern adds group separators and always shows three decimals, so 12500 is shown
			// as "12,500.000" after the currency label and a space.
			mvViewModel.RefAmountValue = curr_label_text + " " + Utility.FormatObject(TempValue, "###,###,##0.000");
        }

		/// <summary>
		/// Forwards view-model changes that affect editing to the editors. Other property names are
		/// ignored.
		/// </summary>
		private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("SpreadTableCode"))
			{
				// The spread table code determines the price editor's step behaviour.
				mvPriceView.SetSpreadTableCode(mvViewModel.SpreadTableCode);
			}
			else if (e.PropertyName.Equals("LotSizeInt"))
			{
				// The lot size determines the quantity editor's step behaviour.
				mvQuantityView.SetLostSize(mvViewModel.LotSizeInt);
			}
			else if (e.PropertyName.Equals("PriceIsAllowModify"))
			{
				// Permission changes made after setup still switch the editors between editable
				// and read-only.
				mvPriceView.IsAllowInputValue = mvViewModel.PriceIsAllowModify;
			}
			else if(e.PropertyName.Equals("QtyIsAllowModify"))
			{
				mvQuantityView.IsAllowInputValue = mvViewModel.QtyIsAllowModify;
			}
		}

		/// <summary>
		/// Validates the editable fields, detects whether any of them differs from the original,
		/// and only then runs ConfirmCommand. Nothing happens while IsEnable is false.
		/// </summary>
		private void ModifyOrderConfirmClicked(object sender, EventArgs e)
		{
			if (mvViewModel.IsEnable)
			{
				bool pricesChanged = false;
				bool qtyChanged = false;
				// A non-editable price is neither read nor compared, so it can never count as a
				// change.
				if(mvViewModel.PriceIsAllowModify)
				{
					string newPrice = mvPriceView.GetEntryValue();
					// An empty editable price stops the confirm with a toast and leaves the view
					// model unchanged.
					if(String.IsNullOrEmpty(newPrice)) 
					{
						DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceEmptyMsg"));
						return;
					}
					// Values are compared as numbers, so "10.0" against an original "10" counts as
					// unchanged. The view model's Price is overwritten only when the value really
					// differs.
					if (Utility.ParseDouble(newPrice) != Utility.ParseDouble(mvOldPrice))
					{
						pricesChanged = true;
						mvViewModel.Price = newPrice;
					}
				}
				// Skipped while QtyIsAllowModify stays false, as CreateComponents sets it, so in
				// that state only a price change can trigger the confirm.
				if (mvViewModel.QtyIsAllowModify)
				{				
					string newQuantity = mvQuantityView.GetEntryValue();
					if(String.IsNullOrEmpty(newQuantity)) 
					{
						DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelQuantityEmptyMsg"));
						return;
					}
					// The new quantity is parsed as a double here, although UpdateRefAmountValue
					// parses quantity as an int.
					if (Utility.ParseDouble(newQuantity) != Utility.ParseDouble(mvOldQty))
					{
						qtyChanged = true;
						mvViewModel.Qty = newQuantity;
					}
				}

				if (pricesChanged || qtyChanged)
				{
					// The command is given no parameter; the changed values travel through the
					// view model's Price and Qty.
					mvViewModel.ConfirmCommand.Execute(null);
				}
				else
				{
					// When nothing differs from the original values, a toast is shown instead of
					// sending the order.
					DependencyService.Get<ICrossPlatformServices>().ToastAlert(ThemeUtils.GetLabel("LabelPriceQtyNotModified"));
				}
			}
		}

		/// <summary>
		/// The base handling runs first, and then the page reacts to the message types it cares
		/// about.
		/// </summary>
		protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
		{
			base.RefreshByMessenger(pObj, pMessageModel);

			switch (pMessageModel.MessageType)
			{
				case Enums.RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
					// HeaderViewColor is read again so the header matches the newly selected
					// account category; other message types leave the page as it is.
					mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
				break;
			}
		}
	}
}
