/*
 * Builds a list cell for a portfolio chart: a heading and a notice line whose text comes from
 * bindings (MostProfitableStockText, NoticeText), above a container that holds a pie chart. The
 * constructor lays out only the fixed parts and keeps the width it was given. The chart itself is
 * created later, in OnPropertyChanged, from the bound PortfolioChartItemModel's ChartDatas. Taps
 * on the chart are raised again through ChartViewTapEvent, with this cell as the sender.
 */
using System;
using Xamarin.Forms;

using DraveRix.ViewModels.Details;
using DraveRix.Controls.Chart;
using DraveRix.Theme;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;


namespace DraveRix.Controls
{
	public class PortfolioChartViewCell : ViewCell
	{

		/// <summary>
		/// Width passed in by whoever creates the cell. The chart's square size is 60% of it, so a
		/// width of 375 gives a chart of 225 by 225.
		/// </summary>
		private Double mvWidth;
		public event EventHandler ChartViewTapEvent;

		/// <summary>
		/// Empty after construction; OnPropertyChanged puts the chart into it.
		/// </summary>
		private StackLayout portfolioChartLayout;

		public PortfolioChartViewCell(Double pWidth,Double pHeight)
		{
			mvWidth = pWidth;

			Label lMostProfitable = new Label()
			{
				Margin = new Thickness(10, 19, 10, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = 20,
				FontSize = ThemeUtils.FontSizeSSMedium()
			};
			lMostProfitable.SetBinding(Label.TextProperty, "MostProfitableStockText");

			Label lNotice = new Label()
			{
				Margin = new Thickness(10, 5, 10, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = 15,
				FontSize = ThemeUtils.FontSizeSMicro(),
				TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color")
			};
			lNotice.SetBinding(Label.TextProperty, "NoticeText");



			portfolioChartLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(10,7,10,0),
				Spacing = 0,
			};




			StackLayout sLayout = new StackLayout()
			{
				BackgroundColor = ThemeUtils.ContentViewColor(),
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				Children = { lMostProfitable,lNotice,portfolioChartLayout }
			};

			View = sLayout;
		}


		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (BindingContext != null)
			{
				if (BindingContext is PortfolioChartItemModel)
				{
					PortfolioChartItemModel model = (PortfolioChartItemModel)BindingContext;

					// This override runs on every property change, not only on BindingContext
					// changes, so the chart is rebuilt each time. Clearing first keeps at most one
					// chart in the layout.
					portfolioChartLayout.Children.Clear();

					DonutChartView chartView = new DonutChartView
					{
						Color = ThemeUtils.ContentViewColor(),
						WidthRequest = mvWidth * 0.6,
						HeightRequest = mvWidth * 0.6,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						IsDonut = false,
						DataSource = model.ChartDatas
					};
					// The handler closes over this cell, so subscribers receive the cell rather
					// than the chart as sender. The null check skips raising the event when
					// nothing is subscribed.
					chartView.OnTapEvent += (sender, e) =>
					{
						if (ChartViewTapEvent != null)
						{
							ChartViewTapEvent(this, e);
						}
					};
					portfolioChartLayout.Children.Add(chartView);
				}
			}
		}

		void onChartTap(Object sender, EventArgs e)
		{
			if (ChartViewTapEvent != null)
			{
				ChartViewTapEvent(this, e);
			}
		}
	}
}
