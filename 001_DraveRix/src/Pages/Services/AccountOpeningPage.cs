/*
 * Shows a web page in an embedded web view below a custom header row, which replaces the base page
 * header. CreateComponents builds the header (back button, centered title, refresh label) and the
 * web view. It keeps the header, the two tappable controls and the web view in fields. The shared
 * tap handler uses those fields to tell which control was tapped, and the messenger callback uses
 * them to recolor the header. CreateComponents must therefore run before any tap or refresh
 * message arrives.
 */
using System;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.Theme;
using DraveRix.ViewModels;
using DraveRix.Enums;
using DraveRix.Models;
using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class AccountOpeningPage : AbsPage
	{
		private StackLayout mvHeaderLayout;

		private ImageButton mvBackImageBtn;
		private XFLabel mvRefreshMenu;

		private XFWebView mvAccountOpeningWebView;

		public AccountOpeningPage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
			// The header row is built by hand in CreateComponents, so the base header is switched
			// off in both constructors.
			HeaderVisible = false;
		}

		public AccountOpeningPage()
		{
			HeaderVisible = false;
		}

		public override void CreateComponents()
		{
			int middleW = ThemeUtils.MenuIconSizeN;
			double pageHeaderHeight = ThemeUtils.PageHeaderHeight;

			// The 15 subtracted below is the header's horizontal padding (3 + 8) plus two gaps of
			// Spacing 2 between its three children. The title margin makes up the width difference
			// between the right menu and the back icon, which keeps the title visually centered.
			// Example: middleW 40 and PageContentWidth 360 give a margin of 25 and titleWidth =
			// 360 - 15 - 25 - 40 - 65 = 215.
			double rightMenuWidth = 65d;
			double titleLabelMargin = rightMenuWidth - middleW;
			double titleWidth = PageContentWidth - 15d - titleLabelMargin - middleW - rightMenuWidth;

			mvBackImageBtn = new ImageButton
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				ImageFile = "back",
				DrawableSelector = "header_back_drawable_selector",
				WidthRequest = middleW,
				HeightRequest = middleW
			};
			// The back button and the refresh label share OnTapEvent, which tells them apart by
			// sender.
			mvBackImageBtn.OnTapEvent += OnTapEvent;

			var titleLabel = new Label
			{
				Text = ThemeUtils.GetLabel("TitleAccountOpening"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeMedium()
			};

			StackLayout roomTitleLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = pageHeaderHeight,
				WidthRequest = titleWidth,
				Padding = 0,
				Spacing = 0,
				Margin = new Thickness(titleLabelMargin, 0, 0, 0),
				Children = { titleLabel},
			};

			mvRefreshMenu = new XFLabel
			{
				IsClickable = true,
				Text = ThemeUtils.GetLabel("LabelRefresh"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
				FontSize = ThemeUtils.FontSizeSSMedium(),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End
			};
			// Xamarin passes the tapped view as sender, so OnTapEvent can match this recognizer's
			// events against mvRefreshMenu.
			TapGestureRecognizer btnTap = new TapGestureRecognizer();
			btnTap.Tapped += OnTapEvent;
			mvRefreshMenu.GestureRecognizers.Add(btnTap);

			StackLayout smsMenuLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				WidthRequest = rightMenuWidth,
				HeightRequest = pageHeaderHeight,
				Padding = 0,
				Spacing = 0,
				Margin = 0,
				Children = { mvRefreshMenu}
			};

			mvHeaderLayout = new StackLayout
			{
				HeightRequest = pageHeaderHeight,
				BackgroundColor = ThemeUtils.HeaderViewColor(),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(3, 2, 8, 2),
				Spacing = 2,
				Children = { mvBackImageBtn, roomTitleLayout, smsMenuLayout}
			};

			// FillAndExpand stretches the web view over all space left under the header; the 100
			// requests are only starting sizes.
			mvAccountOpeningWebView = new XFWebView
			{
				CookieEnable = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 100,
				HeightRequest = 100,
				Source = string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/{0}/front/account_opening", ThemeUtils.GetCurrentLanguage().Code)
			};

			Content = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(0, 0),
				Spacing = 0,
				Children = { mvHeaderLayout, mvAccountOpeningWebView}
			};
		}

		/// <summary>
		/// The method is async void because it is an event handler. The back button awaits
		/// OnPageFinish, the refresh label reloads the web view, and any other sender is ignored.
		/// </summary>
		private async void OnTapEvent(object sender, EventArgs e)
		{
			if (sender == mvBackImageBtn)
			{
				await OnPageFinish();
			} else if (sender == mvRefreshMenu)
			{
				mvAccountOpeningWebView.OnRefreshWebView();
			}
		}
			
		/// <summary>
		/// The base handling runs first. Only CHANGE_ACCOUNT_CATEGORY gets extra work here: the
		/// header background is re-read from HeaderViewColor so the header matches what ThemeUtils
		/// now reports.
		/// </summary>
		protected override void RefreshByMessenger(object pObj, BaseMessageModel pMessageModel)
		{
			base.RefreshByMessenger(pObj, pMessageModel);
			RefreshMessageType messageType = pMessageModel.MessageType;
			switch (messageType)
			{
				case RefreshMessageType.CHANGE_ACCOUNT_CATEGORY:
					mvHeaderLayout.BackgroundColor = ThemeUtils.HeaderViewColor();
					break;
			}
		}
	}
}
