/*
 * Builds a screen for one news article, stacked top to bottom: two text-size buttons, a loading
 * spinner, a bold headline, a source-and-time row and a hybrid web view for the body. Every
 * displayed value and the spinner state come through bindings to a NewsDetailViewModel, which is
 * created from the news id passed in as the page argument. The text-size buttons only set a
 * direction flag on that view model and ask it to resize. The data load starts from OnAppearing,
 * so CreateComponents must have run before the page appears, or the view model is still null.
 */
using System;
using Xamarin.Forms;
using DraveRix.Models;
using DraveRix.Controls;
using ImageButton = DraveRix.Controls.ImageButton;
using DraveRix.ViewModels.Market;
using DraveRix.ViewModels;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Pages.Market
{
	public class NewsDetailPage : AbsPage
	{

		/// <summary>
		/// Created in CreateComponents and also used as the binding context; the tap handlers and
		/// OnAppearing call into it.
		/// </summary>
		NewsDetailViewModel mvViewModel;

		public NewsDetailPage(ArgumentInfo argumentInfo) : base(argumentInfo)
		{
		}

		public NewsDetailPage() {
		}

		public override void CreateComponents()
		{
			// Falls back to an empty id when there is no argument or no argument value; a non-null
			// value that is not a string makes the cast throw InvalidCastException.
			var newsId = string.Empty;

			if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
			{
				newsId = (string)mvArgumentInfo.ArgumentValue;
			}

			mvViewModel = new NewsDetailViewModel(newsId);
			mvViewModel.CurrentPage = this;

			BindingContext = mvViewModel;

            // With the view model as binding context, the page's own IsBusy follows the view
            // model's IsBusy property.
            SetBinding(Page.IsBusyProperty, new Binding("IsBusy"));

			//放大按钮
			var ivBtnOfMessageTextIncrease = new ImageButton
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				ImageFile = "t_increase",
				DrawableSelector = "t_increase_drawable_selector",
			};
			ivBtnOfMessageTextIncrease.OnTapEvent += TextIncreaseOnTapEvent;

			//缩小按钮
			var ivBtnOfMessageTextReduce = new ImageButton
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Aspect = Aspect.AspectFit,
				ImageFile = "t_reduce",
				DrawableSelector = "t_reduce_drawable_selector",
			};
			ivBtnOfMessageTextReduce.OnTapEvent += TextReduceOnTapEvent;

			var ivOfTextReduceOrIncreaseContainer = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = 0.0,
				Spacing = 16.0,
				Margin = new Thickness(4.0, 0, 0, 0)
			};
			ivOfTextReduceOrIncreaseContainer.Children.Add(ivBtnOfMessageTextIncrease);
			ivOfTextReduceOrIncreaseContainer.Children.Add(ivBtnOfMessageTextReduce);

			//文章标题
			Label labelHead = new Label
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
				FontAttributes = FontAttributes.Bold,
				Margin = new Thickness(7, 0)
			};
			labelHead.SetBinding(Label.TextProperty, new Binding("Headline"));
            // Font sizes are bound rather than fixed, so size changes the view model makes to
            // HeadlineFontSize show up here.
            labelHead.SetBinding(Label.FontSizeProperty, new Binding("HeadlineFontSize"));

			//文章来源
			Label newsOrigin = new Label
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")
			};
			newsOrigin.SetBinding(Label.TextProperty, new Binding("NewsSource"));
            // Source and time share SourceAndTimeFontSize, so they resize together.
            newsOrigin.SetBinding(Label.FontSizeProperty, new Binding("SourceAndTimeFontSize"));
			//文章发布时间
			Label releaseTimeLabel = new Label
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.End,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.End,
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")
			};
			releaseTimeLabel.SetBinding(Label.TextProperty, new Binding("LastUpdate"));
            releaseTimeLabel.SetBinding(Label.FontSizeProperty, new Binding("SourceAndTimeFontSize"));

			//文章来源容器
			var ivOfNewsSourceContainer = new StackLayout
			{
				Padding = new Thickness(0, 5, 0, 5),
				Margin = new Thickness(7, 0, 9, 0),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
			};

			ivOfNewsSourceContainer.Children.Add(newsOrigin);
			ivOfNewsSourceContainer.Children.Add(releaseTimeLabel);

			//文章内容
			var htmlHandleView = new XFHybridWebView
			{
				Margin = new Thickness(0),
				IsVisible = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};

			// The web content calls back with a string that is opened as a URI in the system
			// handler. A string that is not an absolute URI is not opened.
			htmlHandleView.RegisterCallback("dataCallback", (t) =>
			{
				// Opening is posted to the main thread, so it runs on the UI thread whatever
				// thread the callback is invoked on.
				Device.BeginInvokeOnMainThread(() =>
				{
					Uri uri;
					if (Uri.TryCreate(t, UriKind.Absolute, out uri))
					{
						Device.OpenUri(uri);
					}
				});
			});
			htmlHandleView.SetBinding(XFHybridWebView.SourceProperty, new Binding("ContentWebViewSource"));
			htmlHandleView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ContentWebViewIsVisible"));

			//loading
			var indicator = new ActivityIndicator
			{
				Color = Device.OnPlatform<Color>(Color.Black, Color.Default, Color.Default),
				WidthRequest = 30,
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start
			};

			indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("NewsIsLoading"));
			// Visibility and running state share NewsIsLoading, so the spinner shows and animates
			// only while that flag is true.
			indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("NewsIsLoading"));

			//容器
			StackLayout containerStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(8, 5)
			};
			// Child order sets the order on screen: size buttons, spinner, headline, source row,
			// then the web view, which expands to fill the rest.
			containerStackLayout.Children.Add(ivOfTextReduceOrIncreaseContainer);
			containerStackLayout.Children.Add(indicator);
			containerStackLayout.Children.Add(labelHead);
			containerStackLayout.Children.Add(ivOfNewsSourceContainer);
			containerStackLayout.Children.Add(htmlHandleView);
			AddContentView(containerStackLayout);
		}

		private void TextIncreaseOnTapEvent(object sender, EventArgs e)
		{
			// TextIncreaseOrReduce takes no argument, so the direction travels through view-model
			// state and IsIncrease must be set before the call.
			mvViewModel.IsIncrease = true;
			mvViewModel.TextIncreaseOrReduce();
		}
		private void TextReduceOnTapEvent(object sender, EventArgs e)
		{
			mvViewModel.IsIncrease = false;
			// Same pattern with the flag cleared, for shrinking.
			mvViewModel.TextIncreaseOrReduce();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, so returning to this page issues the load command again;
			// it needs mvViewModel, which only CreateComponents sets.
			mvViewModel.LoadNewsDetailCommand.Execute(null);
		}
	}
}
