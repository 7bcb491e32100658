/*
 * Shows a disclaimer web page in a single web view sized to the page content area, with its
 * address built from the company's website location and the current language code.
 */
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Models;

using Xamarin.Forms;

namespace DraveRix.Pages.Services
{
	public class DisclaimerPage : AbsPage {
		public DisclaimerPage(ArgumentInfo argumentInfo) : base (argumentInfo) { }
		public DisclaimerPage() { }

		public override void CreateComponents() {

			// The base location is concatenated directly in front of "pages/...", so it must end
			// with a path separator; the language code fills the {0} segment.
			var mvDisclaimerWebView = new WebView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = PageContentWidth,
				HeightRequest = PageContentHeight,
				Source = string.Format(App.svInstance.GetCompanyProperty<string>("WebSiteLocation") + "pages/basic_page/{0}/disclaimer.html", Theme.ThemeUtils.GetCurrentLanguage().Code),
			};

			var contentLaayout = new StackLayout {
				Padding = new Thickness(0, 5, 0, 0),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = 0,
				Children = { mvDisclaimerWebView },
			};
			AddContentView(contentLaayout);
		}
	}
}
