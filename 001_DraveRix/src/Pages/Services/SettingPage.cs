/*
 * Builds a settings screen with four radio-style language images, two slide selectors for buy/sell
 * and rise/fall colour schemes, and a version section, all bound to a SettingViewModel that
 * supplies localized texts and visibility flags. Tapping a language image goes through
 * TapGestureEventTapped to ChangeLanguage, which switches the theme language, sets the view
 * model's CurLanguage and calls App.SetMainPage. When the view model reports a CurLanguage change,
 * ViewModelPropertyChanged redraws the radio images, header, texts and sliders. A slider change
 * stores the chosen item's DisplayValue under a shared key and then broadcasts a refresh message.
 * OnAppearing resyncs CurLanguage from the theme each time the page shows.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.ViewModels;
using DraveRix.ViewModels.Details;
using DraveRix.ViewModels.Services;
using DraveRix.Enums;
using DraveRix.Runtime;
using DraveRix.Models;
using DraveRix.Enums.Model;
using DraveRix.Interface;


namespace DraveRix.Pages.Services
{
	public class SettingPage : AbsPage
	{
		/// <summary>
		/// Created in CreateComponents and shared by every handler below; it is the page's
		/// BindingContext, so all the string bindings resolve against its properties.
		/// </summary>
		SettingViewModel
			mvViewModel;

		/// <summary>
		/// Radio-button images, one per language. After AdjustRadioButton runs, the active one
		/// shows "circle_selected" and the other three show "circle". Each is also a tap target for
		/// changing language.
		/// </summary>
		Image
			mvLanguageEn,
			mvLanguageCN,
			mvLanguageTW,
			mvLanguageVN;

		/// <summary>
		/// Selectors that each hold a Y item and an N item, rebuilt by the Refresh*SliderItems
		/// methods. OnSlideValueChangeEvent tells them apart by reference.
		/// </summary>
		HorizontalSlideSelector
			mvBuySellSlider,
			mvRiseFallSlider;

		/// <summary>
		/// Bound text and visibility from the view model. Tapping it asks the platform service to
		/// check for a new version.
		/// </summary>
		Label
			mvLastVersionText;

		public SettingPage (ArgumentInfo argumentInfo) : base (argumentInfo)
		{

		}

		public SettingPage () : base ()
		{

		}

		/// <summary>
		/// Builds the whole view tree once. The view model must exist before the images are made,
		/// because each image picks its initial source from mvViewModel.CurLanguage.
		/// </summary>
		public override void CreateComponents ()
		{
			mvViewModel = new SettingViewModel ();
			mvViewModel.CurrentPage = this;
			// Subscribed before anything else so the page sees every CurLanguage change the view
			// model raises from here on.
			mvViewModel.PropertyChanged += ViewModelPropertyChanged;
			BindingContext = mvViewModel;
			// The page's busy indicator follows the view model's IsBusy property.
			SetBinding (IsBusyProperty, new Binding ("IsBusy"));

			// lMargin is the outer padding on both sides of the content, lMargin2 the left padding
			// of each row, and lMargin3 the gap between a row's label and its slider. Together
			// they give the width that is split 40/60 between label and slider further down.
			double
				lRadioButtonHeight = 30,
				lMargin = 10,
				lMargin2 = 5,
				lMargin3 = 5;

			// Shared by the section titles (language, colour, version) so they share colour, size,
			// a fixed 25 height and a small vertical margin.
			var lLabelStyle = new Style (typeof (Label)) {
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = ThemeUtils.GetColorByRscId ("sys_label_font_color") },
					new Setter { Property = Label.FontSizeProperty, Value = ThemeUtils.FontSizeSMedium() },
					new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.HeightRequestProperty, Value = 25 },
					new Setter { Property = Label.MarginProperty, Value = new Thickness (0, 2) }
				}
			};
			// Thin one-unit separator, reused under each language row and between the lower
			// sections.
			var lBoxViewHorizontalStyle = new Style (typeof (BoxView)) {
				Setters =
				{
					new Setter { Property = BoxView.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = BoxView.VerticalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = BoxView.HeightRequestProperty, Value = 1 },
					new Setter { Property = BoxView.BackgroundColorProperty, Value = ThemeUtils.SeparatorColor() }
				}
			};
			var lHorizontalViewStyle = new Style (typeof (StackLayout)) {
				Setters =
				{
					new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
					new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness (lMargin2, 5, 0, 5) },
				}
			};
			var lColLayoutStyle = new Style (typeof (StackLayout)) {
				Setters =
				{
					new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical },
					new Setter { Property = StackLayout.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = StackLayout.VerticalOptionsProperty, Value = LayoutOptions.Start },
					new Setter { Property = StackLayout.PaddingProperty, Value = new Thickness (0, 0) },
				}
			};


			// Text comes from the view model, so it changes when RefreshText re-localizes after a
			// language switch.
			Label lbSelectLanguage = new Label {
				Style = lLabelStyle
			};
			lbSelectLanguage.SetBinding (Label.TextProperty, new Binding ("LanguageTitleText"));

			Label lbEn = new Label {
				Text = "English",
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
            };
            // Only the initial state: the selected circle appears when the view model's language
            // at build time is en_US. Later changes are redrawn by AdjustRadioButton.
            mvLanguageEn = new Image {
				Source = Language.en_US == mvViewModel.CurLanguage ?
					ThemeUtils.GetImageSource ("circle_selected") :
					ThemeUtils.GetImageSource ("circle"),
				WidthRequest = lRadioButtonHeight,
				HeightRequest = lRadioButtonHeight,
			};
			StackLayout lvLanguageEn = new StackLayout {
				Style = lColLayoutStyle,
				Children =
				{
					new StackLayout {
						Style = lHorizontalViewStyle,
						Children =
						{
							lbEn,
							mvLanguageEn
						}
					},
					new BoxView {
						Style = lBoxViewHorizontalStyle
					}
				}
			};
			// Each language row has its own visibility flag in the view model, so a language can
			// be hidden without changing this layout.
			lvLanguageEn.SetBinding (IsVisibleProperty, new Binding ("EnLayoutIsVisible"));

			Label lbTW = new Label {
				Text = "繁體中文",
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
			};
			mvLanguageTW = new Image {
				Source = Language.zh_TW == mvViewModel.CurLanguage ?
					ThemeUtils.GetImageSource ("circle_selected") :
					ThemeUtils.GetImageSource ("circle"),
				WidthRequest = lRadioButtonHeight,
				HeightRequest = lRadioButtonHeight,
			};
			StackLayout lvTw = new StackLayout {
				Style = lColLayoutStyle,
				Children =
				{
					new StackLayout {
						Style = lHorizontalViewStyle,
						Children =
						{
							lbTW,
							mvLanguageTW
						}
					},
					new BoxView {
						Style = lBoxViewHorizontalStyle
					}
				}
			};
			lvTw.SetBinding (IsVisibleProperty, new Binding ("TwLayoutIsVisible"));

			Label lbCN = new Label {
				Text = "简体中文",
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
			};
			mvLanguageCN = new Image {
				Source = Language.zh_CN == mvViewModel.CurLanguage ?
					ThemeUtils.GetImageSource ("circle_selected") :
					ThemeUtils.GetImageSource ("circle"),
				WidthRequest = lRadioButtonHeight,
				HeightRequest = lRadioButtonHeight
			};
			StackLayout lvCn = new StackLayout {
				Style = lColLayoutStyle,
				Children =
				{
					new StackLayout {
						Style = lHorizontalViewStyle,
						Children =
						{
							lbCN,
							mvLanguageCN
						}
					},
					new BoxView {
						Style = lBoxViewHorizontalStyle
					}
				}
			};
			lvCn.SetBinding (IsVisibleProperty, new Binding ("CnLayoutIsVisible"));

			XFLabel lbVN = new XFLabel {
				Text = "Tiếng Việt",
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
			};
			mvLanguageVN = new Image {
				Source = Language.vi_VN == mvViewModel.CurLanguage ?
					ThemeUtils.GetImageSource ("circle_selected") :
					ThemeUtils.GetImageSource ("circle"),
				WidthRequest = lRadioButtonHeight,
				HeightRequest = lRadioButtonHeight
			};
			StackLayout lvVn = new StackLayout {
				Style = lColLayoutStyle,
				Children =
				{
					new StackLayout {
						Style = lHorizontalViewStyle,
						Children =
						{
							lbVN,
							mvLanguageVN
						}
					},
					new BoxView {
						Style = lBoxViewHorizontalStyle
					}
				}
			};
			lvVn.SetBinding (IsVisibleProperty, new Binding ("VnLayoutIsVisible"));


			Label lbSelectColor = new Label {
				Style = lLabelStyle
			};
			lbSelectColor.SetBinding (Label.TextProperty, new Binding ("ColorTitleText"));

			// Width takes 60% of the row's usable width. For example, with PageContentWidth 360
			// the usable width is 360 - 2*10 - 5 - 5 = 330, giving 198 for the slider and 132 for
			// the label beside it.
			mvBuySellSlider = new HorizontalSlideSelector {
				HeightRequest = ThemeUtils.SlideSelectorHeight,
				WidthRequest = (PageContentWidth - 2 * lMargin - lMargin2 - lMargin3) * 0.6,
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				Padding = 0,
				BackgroundColor = Color.Transparent
			};
			// Filled right away so the selector already holds its two items and the stored
			// selection before it enters the layout.
			RefreshBuySellSliderItems ();
			Label lbBuySellColor = new Label {
				WidthRequest = (PageContentWidth - 2 * lMargin - lMargin2 - lMargin3) * 0.4,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
			};
			lbBuySellColor.SetBinding (Label.TextProperty, new Binding ("BuySellColorText"));
			StackLayout lvBuySellSlider = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness (lMargin2, 0),
				Spacing = lMargin3,
				Margin = 0,
				Children =
				{
					lbBuySellColor,
					mvBuySellSlider
				}
			};


			// Same sizing as the buy/sell selector so the two rows line up.
			mvRiseFallSlider = new HorizontalSlideSelector {
				HeightRequest = ThemeUtils.SlideSelectorHeight,
				WidthRequest = (PageContentWidth - 2 * lMargin - lMargin2 - lMargin3) * 0.6,
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				Padding = 0,
				BackgroundColor = Color.Transparent
			};
			RefreshRiseFallSliderItems ();
			Label lbRiseFallColor = new Label {
				WidthRequest = (PageContentWidth - 2 * lMargin - lMargin2 - lMargin3) * 0.4,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
			};
			lbRiseFallColor.SetBinding (Label.TextProperty, new Binding ("RiseFallColorText"));
			StackLayout lvRiseFallSlider = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness (lMargin2, 0),
				Spacing = lMargin3,
				Margin = 0,
				Children =
				{
					lbRiseFallColor,
					mvRiseFallSlider
				}
			};


			Label lbVersionLabelText = new Label {
				Style = lLabelStyle,
				HorizontalOptions = LayoutOptions.Start
			};
			lbVersionLabelText.SetBinding (Label.TextProperty, new Binding ("VersionLabelText"));
			// Drawn in red. Visibility comes from LastVersionTextIsVisible, and the shared tap
			// recognizer is attached to it at the end of CreateComponents.
			mvLastVersionText = new Label {
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = Color.Red,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalTextAlignment = TextAlignment.Start,
			};
			mvLastVersionText.SetBinding (Label.TextProperty, new Binding ("LastVersionText"));
			mvLastVersionText.SetBinding (IsVisibleProperty, new Binding ("LastVersionTextIsVisible"));
			StackLayout lvVersionText = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(0, 2),
				Spacing = 0,
				Margin = 0,
				Children =
				{
					lbVersionLabelText,
					mvLastVersionText
				}
			};

			Label lbDraveRix = new Label {
				Text = "DraveRix",
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Label lbCurVersionCode = new Label {
				FontSize = ThemeUtils.FontSizeSMedium (),
				TextColor = ThemeUtils.GetColorByRscId ("sys_value_font_color"),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.End,
				HorizontalTextAlignment = TextAlignment.End,
			};
			lbCurVersionCode.SetBinding (Label.TextProperty, new Binding ("CurVersionCode"));
			StackLayout lvVersion = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness (lMargin2, 0),
				Spacing = 0,
				Margin = 0,
				Children =
				{
					lbDraveRix,
					lbCurVersionCode,
				}
			};


			// The order of the children below is the top-to-bottom order on screen: the language
			// title and four rows, the colour title and two slider rows, then the version rows,
			// with separators between them.
			ScrollView
				lvMain = new ScrollView {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = ThemeUtils.ContentViewColor (),
					Content = new StackLayout {
						Padding = new Thickness (lMargin, 5),
						Orientation = StackOrientation.Vertical,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Children =
						{
							lbSelectLanguage,
							lvLanguageEn,
							lvTw,
							lvCn,
							lvVn,
							lbSelectColor,
							lvBuySellSlider,
							new BoxView { Style = lBoxViewHorizontalStyle },
							lvRiseFallSlider,
							new BoxView { Style = lBoxViewHorizontalStyle },
							lvVersionText,
							new BoxView { Style = lBoxViewHorizontalStyle },
							lvVersion
						}
					}
				};

			//---------------------------------------------------------------------------------
			AddContentView (lvMain);

			// One recognizer instance is shared by the four language images and the version label.
			// TapGestureEventTapped tells the taps apart by comparing sender with the fields.
			var lvTapGesture = new TapGestureRecognizer ();
			lvTapGesture.Tapped += TapGestureEventTapped;
			mvLanguageEn.GestureRecognizers.Add (lvTapGesture);
			mvLanguageTW.GestureRecognizers.Add (lvTapGesture);
			mvLanguageCN.GestureRecognizers.Add (lvTapGesture);
			mvLanguageVN.GestureRecognizers.Add (lvTapGesture);

			// Both selectors share one handler, which tells them apart by sender.
			mvBuySellSlider.OnSlideValueChangedEvent += OnSlideValueChangeEvent;
			mvRiseFallSlider.OnSlideValueChangedEvent += OnSlideValueChangeEvent;
			mvLastVersionText.GestureRecognizers.Add (lvTapGesture);
		}

		//--------------------------------------------------------------------------------
		private void RefreshBuySellSliderItems ()
		{
			// Builds two new items on each call: "Y" with IsBuyGreen true and "N" with false, both
			// using the same pair of theme colours. It is called at build time and again after
			// every language change, so the selector always gets a new list.
			var datas = new List<HorizontalSlideItem> ();

			var i0 = new BuySellHorizontalSlideItem {
				IsBuyGreen = true,
				BuySellGreen = ThemeUtils.GetColorByRscId ("price_blue_font_color"),
				BuySellRed = ThemeUtils.GetColorByRscId ("price_red_font_color"),
				DisplayValue = "Y"
			};
			var i1 = new BuySellHorizontalSlideItem {
				IsBuyGreen = false,
				BuySellGreen = ThemeUtils.GetColorByRscId ("price_blue_font_color"),
				BuySellRed = ThemeUtils.GetColorByRscId ("price_red_font_color"),
				DisplayValue = "N"
			};

			datas.Add (i0);
			datas.Add (i1);

			// The stored preference picks the current item. For example, if RuntimeData says buy
			// is green, i0 ("Y") becomes CurrentItem.
			BuySellHorizontalSlideItem
				lvHorizontalItem = RuntimeData.GetInstance().IsBuyGreen () ? i0 : i1;

			mvBuySellSlider.CurrentItem = lvHorizontalItem;
			mvBuySellSlider.ItemSource = datas;
		}

		private void RefreshRiseFallSliderItems ()
		{
			// Same pattern as the buy/sell refresh, using IsRiseGreen and the rise/fall colours.
			// RuntimeData's IsRiseGreen picks "Y" or "N" as the current item.
			var datas = new List<HorizontalSlideItem> ();

			var i0 = new RiseFallHorizontalSlideItem {
				IsRiseGreen = true,
				RiseFallGreen = ThemeUtils.GetColorByRscId ("raise_fall_green_font_color"),
				RiseFallRed = ThemeUtils.GetColorByRscId ("raise_fall_red_font_color"),
				DisplayValue = "Y"
			};
			var i1 = new RiseFallHorizontalSlideItem {
				IsRiseGreen = false,
				RiseFallGreen = ThemeUtils.GetColorByRscId ("raise_fall_green_font_color"),
				RiseFallRed = ThemeUtils.GetColorByRscId ("raise_fall_red_font_color"),
				DisplayValue = "N"
			};

			datas.Add (i0);
			datas.Add (i1);

			RiseFallHorizontalSlideItem
				lvHorizontalItem = RuntimeData.GetInstance().IsRiseGreen () ? i0 : i1;

			mvRiseFallSlider.CurrentItem = lvHorizontalItem;
			mvRiseFallSlider.ItemSource = datas;
		}

		/// <summary>
		/// Reacts only to CurLanguage. The first AdjustRadioButton argument becomes selected. Any
		/// language other than zh_CN, zh_TW or vi_VN falls to the last branch and selects English.
		/// </summary>
		private void ViewModelPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals ("CurLanguage")) {
				// Rebuild Raido button value
				if (Language.zh_CN == mvViewModel.CurLanguage) {
					AdjustRadioButton (mvLanguageCN, mvLanguageEn, mvLanguageTW, mvLanguageVN);
				} else if (Language.zh_TW == mvViewModel.CurLanguage) {
					AdjustRadioButton (mvLanguageTW, mvLanguageEn, mvLanguageCN, mvLanguageVN);
				} else if (Language.vi_VN == mvViewModel.CurLanguage) {
					AdjustRadioButton (mvLanguageVN, mvLanguageEn, mvLanguageTW, mvLanguageCN);
				} else {
					AdjustRadioButton (mvLanguageEn, mvLanguageTW, mvLanguageCN, mvLanguageVN);
				}

				RefreshUIForLanguage ();
			}
		}

		/// <summary>
		/// Re-reads the header title from the theme labels, asks the view model to re-localize its
		/// texts, and rebuilds both selectors' items. This relies on ThemeUtils already holding the
		/// new language.
		/// </summary>
		private void RefreshUIForLanguage ()
		{
			HeaderTitle = ThemeUtils.GetLabel ("labelSetting");

			mvViewModel.RefreshText ();

			RefreshBuySellSliderItems ();
			RefreshRiseFallSliderItems ();
		}

		//------------------------------------------------------------------------------------
		private void OnSlideValueChangeEvent (object sender, AbsEventArgs<HorizontalSlideItem> e)
		{
			HorizontalSlideItem lvItem = e.Value;

			if (sender == mvBuySellSlider) {
				DependencyService.Get<ICrossPlatformServices> ().SaveUserShared ("BuySellColor", lvItem.DisplayValue);
				SendChangeBuySellColorMessage ();
			} else if (sender == mvRiseFallSlider) {
				DependencyService.Get<ICrossPlatformServices> ().SaveUserShared ("RiseFallColor", lvItem.DisplayValue);
				SendChangeRiseFallColorMessage ();
			}
		}

		/// <summary>
		/// The first image gets the selected circle and every image in pRadioButtons gets the plain
		/// circle. Callers pass all four images, so exactly one ends up selected.
		/// </summary>
		private void AdjustRadioButton (Image pActiveTarget, params Image [] pRadioButtons)
		{
			try {
				pActiveTarget.Source = ThemeUtils.GetImageSource ("circle_selected");

				foreach (var lvRadioButton in pRadioButtons) {
					lvRadioButton.Source = ThemeUtils.GetImageSource ("circle");
				}
			} catch (Exception) {
				
			}
		}

		/// <summary>
		/// Does nothing when the tapped language is already current, so tapping the selected image
		/// does not rebuild the app. ThemeUtils is switched before CurLanguage is set, so if
		/// setting CurLanguage raises PropertyChanged, RefreshUIForLanguage already reads labels in
		/// the new language.
		/// </summary>
		private void ChangeLanguage (Language pLanguage)
		{
			if (pLanguage != mvViewModel.CurLanguage) {
				ThemeUtils.ChangeLanguage (pLanguage.Name);
				mvViewModel.CurLanguage = pLanguage;

				// The view model's ChangeLanguageCommand runs only for a logged-in user.
				if (LoginManager.GetInstance().IsLogin()) {
					mvViewModel.ChangeLanguageCommand.Execute (null);
				}

				// Runs last, after the theme and view model both hold the new language.
				App.GetInstance ().SetMainPage ();

			}
		}

		/// <summary>
		/// Maps each tapped view to its action: the four language images to their Language values,
		/// and the version label to a new-version check. Any other sender does nothing.
		/// </summary>
		private void TapGestureEventTapped (object sender, EventArgs e)
		{
			if (sender == mvLanguageEn) {
				ChangeLanguage (Language.en_US);
			} else if (sender == mvLanguageTW) {
				ChangeLanguage (Language.zh_TW);
			} else if (sender == mvLanguageCN) {
				ChangeLanguage (Language.zh_CN);
			} else if (sender == mvLanguageVN) {
				ChangeLanguage (Language.vi_VN);
			} else if (sender == mvLastVersionText) {
				DependencyService.Get<ICrossPlatformServices> ().CheckNewVersion ();
			}
		}

		//------------------------------------------------------------------------------------
		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			// Resyncs with the theme language each time the page shows. If the language changed
			// elsewhere and the view model reports the change, the radio images and texts are
			// redrawn.
			mvViewModel.CurLanguage = ThemeUtils.GetCurrentLanguage ();
		}

		//------------------------------------------------------------
		private void SendChangeLanguageMessage ()
		{
			Messenger.Send<BaseMessageModel> (new BaseMessageModel (RefreshMessageType.CHANGE_LANGUAGE), null);
		}

		private void SendChangeMarketMessage ()
		{
			Messenger.Send<BaseMessageModel> (new BaseMessageModel (RefreshMessageType.CHANGE_MARKET), null);
		}

		private void SendChangeBuySellColorMessage ()
		{
			// Sent after the buy/sell choice has been saved.
			Messenger.Send<BaseMessageModel> (new BaseMessageModel (RefreshMessageType.CHANGE_BUY_SELL_COLOR), null);
		}

		private void SendChangeRiseFallColorMessage ()
		{
			// Sent after the rise/fall choice has been saved.
			Messenger.Send<BaseMessageModel> (new BaseMessageModel (RefreshMessageType.CHANGE_RISE_FALL_COLOR), null);
		}

	}
}
