/*
 * Builds a landscape stock chart screen with three parts: a two-row header of quote figures, a row
 * of six interval tabs, and a web view that hosts the chart script. CreateComponents forces
 * landscape, makes a ChartViewModel the binding context, sizes every part from the app area with
 * width and height swapped, and copies the figures of a QuoteRespModel argument into the view
 * model. The web view's Navigated event resets the view model's selected index to 0. The view
 * model's property changes push that index into the tab group and forward chart arguments to the
 * page script. Tab changes write the index back and run LoadChartDataCommand, and leaving the page
 * restores portrait.
 */
using System;
using System.ComponentModel;
using DraveRix.Common;
using DraveRix.Controls;
using DraveRix.Controls.RadioButton;
using DraveRix.Interface;
using DraveRix.Models;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using DraveRix.Utils;
using DraveRix.ViewModels.Market;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.Page;

namespace DraveRix.Pages.Market
{
	public class ChartPage : AbsPage
	{
        /// <summary>
        /// Binding context for every bound element on the page; its PropertyChanged event drives
        /// ViewModelPropertyChanged, so it must exist before any view model property is set.
        /// </summary>
        private ChartViewModel mvViewModel;
        /// <summary>
        /// Kept as a field so OnCancelTapped can confirm the tap came from this image.
        /// </summary>
        private XFImage mvCancelImage;
        /// <summary>
        /// Kept so OnCheckedChanged can check the sender, and so ViewModelPropertyChanged can
        /// compare and set SelectedIndex.
        /// </summary>
        private CustomRadioGroup mvChartTabGroup;
        /// <summary>
        /// Kept so ViewModelPropertyChanged can run script in it through Eval.
        /// </summary>
        private WebView mvChartWebView;

        /// <summary>
        /// The argument goes to the base page; CreateComponents reads mvArgumentInfo to fill the
        /// header.
        /// </summary>
        public ChartPage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {

        }

        /// <summary>
        /// With no argument, the header labels stay empty unless the view model fills them some
        /// other way.
        /// </summary>
        public ChartPage()
        {
            
        }

        public override void CreateComponents()
        {
            // Pads the layout into the iOS safe area, which matters in landscape where the device
            // edges cut into the sides.
            On<iOS>().SetUseSafeArea(true);
            // Landscape is forced before any sizes are taken; the sizes below rely on this
            // orientation.
            DependencyService.Get<ICrossPlatformServices>().ForceLandscape();
            mvViewModel = new ChartViewModel();
            // The view model gets a page reference before its events are wired and before it
            // becomes the binding context.
            mvViewModel.CurrentPage = this;
            mvViewModel.PropertyChanged += ViewModelPropertyChanged;
            BindingContext = mvViewModel;
            // Binds the page's busy indicator to the view model's IsBusy through the binding
            // context set just above.
            SetBinding(IsBusyProperty, new Binding("IsBusy"));
            // App.AppAreaWidth is used as the vertical extent because the page is now landscape.
            // App.AppAreaHeight is used as the horizontal one for the same reason.
            var clientHeight = App.AppAreaWidth;
            if (Device.RuntimePlatform.Equals("Android"))
            {
                // On Android the status bar height is also taken from the vertical space; other
                // platforms keep the full value.
                clientHeight = App.AppAreaWidth - App.StatusBarHeight;
            }
            var clientWidth = App.AppAreaHeight;

            var actionBarHeight = 30;
            var menuRadioHeight = ThemeUtils.MenuIconSizeN;

            // This is the width left for the header columns once the cancel icon, which is
            // menuRadioHeight wide, is set aside.
            var topContentHeight = clientWidth - menuRadioHeight;
            // The four fractions add to 1.00, so the columns fill topContentHeight. For example,
            // with a width of 800 and an icon size of 40, topContentHeight is 760 and the columns
            // are 288.8, 152, 129.2 and 190.
            var priceWidth = topContentHeight * 0.38;
            var maxMinWidth = topContentHeight * 0.20;
            var openCloseWidth = topContentHeight * 0.17;
            var volTOnverWidth = topContentHeight * 0.25;
            

            // Style for the caption side of each key/value pair: it keeps its requested width and
            // starts at the left.
            var style = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = ThemeUtils.GetColorByRscId("sys_label_font_color")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = ThemeUtils.FontSizeSSMicro()
                    },
                    new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Start
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.CenterAndExpand
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Start
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    }
                }
            };
            // Style for the value side: StartAndExpand lets the value take whatever width its
            // caption leaves.
            var styleValue = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = ThemeUtils.GetColorByRscId("sys_value_font_color")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = ThemeUtils.FontSizeSSMicro()
                    },
                    new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.StartAndExpand
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.CenterAndExpand
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Start
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    }
                }
            };
            // Shared by every key/value pair: caption and value sit side by side, 5 units apart,
            // with no padding or margin.
            var keyValueStyle = new Style(typeof(StackLayout))
            {
                Setters =
                    {
                        new Setter
                        {
                            Property = StackLayout.OrientationProperty,
                            Value = StackOrientation.Horizontal
                        },
                        new Setter
                        {
                            Property = StackLayout.HorizontalOptionsProperty,
                            Value = LayoutOptions.FillAndExpand
                        },
                        new Setter
                        {
                            Property = StackLayout.VerticalOptionsProperty,
                            Value = LayoutOptions.Start
                        },
                        new Setter
                        {
                            Property = StackLayout.PaddingProperty,
                            Value = new Thickness(0,0)
                        },
                        new Setter
                        {
                            Property = StackLayout.SpacingProperty,
                            Value = 5
                        },
                        new Setter
                        {
                            Property = StackLayout.MarginProperty,
                            Value = 0
                        },
                    }
            };
            // The local TextColor takes precedence over the style's caption color, so the stock
            // code gets its own color.
            var label1 = new Label
            {
                Style = style,
                TextColor =ThemeUtils.GetColorByRscId("stock_code_font_color")
            };
            label1.SetBinding(Label.TextProperty, "StockCode");
            var label2 = new Label
            {
                Style = styleValue
            };
            label2.SetBinding(Label.TextProperty, "StockName");

            var stockCodeLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = priceWidth,
                Padding = new Thickness(5,0,0,0),
                Children = { label1, label2}
            };

            // Fixed 15 by 15 arrow; its source is bound below so it can follow the direction of
            // the price change.
            var arrowImage = new Image
            {
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions =LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0,0,5,0)
            };
            arrowImage.SetBinding(Image.SourceProperty, "ArrowImageSouce");

            var label3 = new Label
            {
                Style = style,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color")
            };
            label3.SetBinding(Label.TextProperty, "PriceValue");
            // Price and percentage both bind RiseFallColor, so they share whatever color the view
            // model picks from the sign of the change.
            label3.SetBinding(Label.TextColorProperty, "RiseFallColor");
            var label4 = new Label
            {
                Style = styleValue
            };
            label4.SetBinding(Label.TextProperty, "ChangePricePctValue");
            label4.SetBinding(Label.TextColorProperty, "RiseFallColor");
            // Second header row, first column: arrow, price and change. Its width matches
            // stockCodeLayout so the rows line up.
            var  priceCChangeLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = priceWidth,
                Padding = new Thickness(5, 0, 0, 0),
                Children = { arrowImage, label3, label4 }
            };

            // Each caption takes 45% of its column and the value expands into the rest. For
            // example, a 152-wide column gives a caption of 68.4.
            var labelHightest = new Label
            {
                Style = style,
                WidthRequest = maxMinWidth*0.45,
                Text = ThemeUtils.GetLabel("LabelHightest")
            };
            var labelHighestValue = new Label
            {
                Style = styleValue
            };
            labelHighestValue.SetBinding(Label.TextProperty, "HighestValue");
            var maxLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = maxMinWidth,
                Children = { labelHightest, labelHighestValue }
            };

            var labelLowest = new Label
            {
                Style = style,
                WidthRequest = maxMinWidth * 0.45,
                Text = ThemeUtils.GetLabel("LabelLowest")
            };
            var labelLowestValue = new Label
            {
                Style = styleValue
            };
            labelLowestValue.SetBinding(Label.TextProperty, "LowestValue");
            var minLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = maxMinWidth,
                Children = { labelLowest, labelLowestValue }
            };

            var labelOpen = new Label
            {
                Style = style,
                WidthRequest = openCloseWidth * 0.45,
                Text = ThemeUtils.GetLabel("LabelQuoteChartOpen")
            };
            var labelOpenValue = new Label
            {
                Style = styleValue
            };
            labelOpenValue.SetBinding(Label.TextProperty, "OpenValue");
            var openLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = openCloseWidth,
                Children = { labelOpen, labelOpenValue }
            };

            var labelPrevClose = new Label
            {
                Style = style,
                WidthRequest = openCloseWidth * 0.45,
                Text = ThemeUtils.GetLabel("LabelQuoteChartPrevClose")
            };
            var labelPrevCloseValue = new Label
            {
                Style = styleValue
            };
            labelPrevCloseValue.SetBinding(Label.TextProperty, "PrevCloseValue");
            var prevCloseLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = openCloseWidth,
                Children = { labelPrevClose, labelPrevCloseValue }
            };

            var labelVolume = new Label
            {
                Style = style,
                WidthRequest = volTOnverWidth * 0.45,
                Text = ThemeUtils.GetLabel("LabelVolume")
            };
            var labelVolumeValue = new Label
            {
                Style = styleValue
            };
            labelVolumeValue.SetBinding(Label.TextProperty, "VolumeValue");
            var volumeLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = volTOnverWidth,
                Children = { labelVolume, labelVolumeValue }
            };

            var labelTurnover = new Label
            {
                Style = style,
                WidthRequest = volTOnverWidth * 0.45,
                Text = ThemeUtils.GetLabel("LabelTurnover")
            };
            var labelTurnoverValue = new Label
            {
                Style = styleValue
            };
            labelTurnoverValue.SetBinding(Label.TextProperty, "TurnoverValue");
            var turnoverLayout = new StackLayout
            {
                Style = keyValueStyle,
                WidthRequest = volTOnverWidth,
                Children = { labelTurnover, labelTurnoverValue }
            };

            // First header row: code/name, high, open and volume. Each row is half of the 30-unit
            // bar, so 15 tall.
            var topLayout1 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = actionBarHeight*0.5,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = { stockCodeLayout, maxLayout, openLayout, volumeLayout }
            };

            // Second header row: price/change, low, previous close and turnover. The column order
            // matches topLayout1, so each column pairs related figures.
            var topLayout2 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = actionBarHeight*0.5,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = { priceCChangeLayout, minLayout, prevCloseLayout, turnoverLayout }
            };

            // Stacks the two 15-unit rows into one block that is actionBarHeight tall.
            var topLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = actionBarHeight,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = { topLayout1, topLayout2 }
            };

            // Square icon, menuRadioHeight on a side, at the right end of the header; its width is
            // what topContentHeight left out.
            mvCancelImage = new XFImage()
            {
                IsClickable = true,
                Source = ThemeUtils.GetImageSource("search_cancle_icon"),
                Aspect = Aspect.AspectFit,
                WidthRequest = menuRadioHeight,
                HeightRequest = menuRadioHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };

            // The image takes taps through a gesture recognizer; the handler leaves the page.
            var tapCancelSearchGesture = new TapGestureRecognizer();
            tapCancelSearchGesture.Tapped += OnCancelTapped;
            mvCancelImage.GestureRecognizers.Add(tapCancelSearchGesture);

            // The header block and the cancel icon share one horizontal bar.
            var topLayout3 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = actionBarHeight,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = { topLayout, mvCancelImage }
            };

            // There are six interval tabs, so giving each button one sixth of App.AppAreaHeight
            // makes the tab row span the landscape width.
            var chartTabWidth = App.AppAreaHeight/6;

            // The tab row uses the same 30-unit height as the header bar.
            var height = actionBarHeight;

            
            // The six item keys give the tab order: index 0 is one minute and index 5 is monthly.
            // CurSelectIndex values refer to this order.
            mvChartTabGroup = new CustomRadioGroup()
            {
                Padding = new Thickness (0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = height,
                TextColor = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_font_color"),
                TextColorSelector = ThemeUtils.GetColorByRscId("radio_home_tabcontroller_select_font_color"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new[] { "TabOneMinute", "TabFiveMinute", "TabFifteenMinute", "TabOneHour", "TabDaily", "TabMonthly" }
            };

            // The loop styles the buttons the group holds once ItemsSource is set, giving each one
            // sixth of the width and the same height.
            foreach (CustomRadioButton button in mvChartTabGroup.Items)
            {
                button.WidthRequest = chartTabWidth;
                button.HeightRequest = height;
                button.FontSize = ThemeUtils.FontSizeSSMedium();
                button.ImageFileNormal = "home_tabcontroller";
                button.ImageFileSelected = "home_tabcontroller_s";
                button.DrawableSelector = "home_tabcontroller_selector";
            }

            // The handler is attached after the buttons are set up, so it only reacts to later
            // selection changes.
            mvChartTabGroup.CheckedChanged += OnCheckedChanged;

            // The chart takes the vertical space left after the 30-unit header bar and the 30-unit
            // tab row. For example, 400 leaves 340.
            var webHeight = clientHeight - height-actionBarHeight;
            // The view model gets a chart height 20 below the web view's height. With 340 above,
            // that is 320.
            mvViewModel.ChartHeight = webHeight-20;
            mvChartWebView = new WebView
            {
                BackgroundColor = Color.Yellow,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = webHeight,
                WidthRequest = clientWidth,
                Source = new UrlWebViewSource
                {
                    Url = "https://www.chart-server.example/api/chart.html"
                }
            };

            // The web view, activity indicator and no-data label each bind their own visibility
            // flag, so the view model decides which one shows.
            mvChartWebView.SetBinding(IsVisibleProperty, "ChartWebViewIsVisible");
            // The page only takes script calls once loaded, so the first selection is set when
            // navigation ends, not here.
            mvChartWebView.Navigated += ChartWebViewNavigated;
            var activityIndicator = new ActivityIndicator
            {
                IsVisible = true,
                IsRunning = true,
                Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 30,
                HeightRequest = 30,
            };
            activityIndicator.SetBinding(IsVisibleProperty, "ActivityIsVisible");

            var noDataLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = ThemeUtils.FontSizeSMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                Text = ThemeUtils.GetLabel("LabelNoData"),
                HorizontalTextAlignment = TextAlignment.Center,
            };
            noDataLabel.SetBinding(IsVisibleProperty, "ChartNoDataIsVisible");

            // From top to bottom: header bar, tabs, loading indicator, no-data message, chart.
            // Only the chart stretches into the space that remains.
            var content = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Children = { topLayout3, mvChartTabGroup, activityIndicator, noDataLabel, mvChartWebView }
            };

            // The header is filled only when an argument with a value was passed. The value is
            // cast with "as" to QuoteRespModel.
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                var quoteRespModel = mvArgumentInfo.ArgumentValue as QuoteRespModel;
                // The symbol is formatted with the width argument 5 before it is shown.
                var stockCode = Utility.FormatStockCode(quoteRespModel.Symbol, 5);
                mvViewModel.StockCode = stockCode;
                mvViewModel.StockName = quoteRespModel.Desp;
                mvViewModel.ArrowImageSouce = ThemeUtils.SetArrowImage(quoteRespModel.Change);
                // The change text is parsed into a big decimal so the color can be chosen from its
                // numeric value and not from the string.
                mvViewModel.RiseFallColor = ThemeUtils.GetRiseFallColor(Utility.ParseBigDecimal(quoteRespModel.Change));
                mvViewModel.PriceValue = Utility.FormatPrice(quoteRespModel.Nominal);
                // The text is the formatted change, two spaces, then the percentage string in
                // parentheses; 2 is passed as the second argument.
                mvViewModel.ChangePricePctValue = Utility.FormatPrice(quoteRespModel.Change) + "  (" + Utility.CalculatePercentageString(quoteRespModel.PctChange, 2) + ")";

                mvViewModel.HighestValue = Utility.FormatPrice(quoteRespModel.High);
                mvViewModel.LowestValue = Utility.FormatPrice(quoteRespModel.Low);
                mvViewModel.OpenValue = Utility.FormatPrice(quoteRespModel.Open);
                mvViewModel.PrevCloseValue = Utility.FormatPrice(quoteRespModel.PrevClose);

                // Volume and turnover go through Formatter.FormattedUnit; the price fields go
                // through Utility.FormatPrice.
                mvViewModel.VolumeValue = Formatter.FormattedUnit(quoteRespModel.Volume);
                mvViewModel.TurnoverValue = Formatter.FormattedUnit(quoteRespModel.Turnover);
            }


            // Content is assigned last, and the children take the page's BindingContext from it.
            Content = content;
        }

        /// <summary>
        /// Runs when the chart page has loaded. Setting index 0 starts the chain through
        /// ViewModelPropertyChanged into the tab group, so the first interval is selected only once
        /// the script can take updates.
        /// </summary>
        private void ChartWebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            mvViewModel.CurSelectIndex = 0;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the view model publishes new chart arguments, they are put into an updateChart
            // call as raw text. The view model must therefore supply valid script argument text,
            // and the page must have loaded for the call to reach anything.
            if (e.PropertyName.Equals("UpdateChartScriptArgs"))
            {
                mvChartWebView.Eval($"updateChart({mvViewModel.UpdateChartScriptArgs});");
            }

            // The index goes to the tab group only when it differs from the group's own
            // SelectedIndex. This stops a round trip, since OnCheckedChanged writes the same index
            // back into the view model.
            if (e.PropertyName.Equals("CurSelectIndex") && mvViewModel.CurSelectIndex != mvChartTabGroup.SelectedIndex)
            {
                mvChartTabGroup.SelectedIndex = mvViewModel.CurSelectIndex;
            }
        }

        /// <summary>
        /// async void, as event handlers must be; the sender check ignores taps from any other
        /// source.
        /// </summary>
        private async void OnCancelTapped(object sender, EventArgs e)
        {
            if (sender == mvCancelImage)
            {
                // Portrait is restored before the page finishes, so the previous screen comes back
                // in its usual orientation.
                DependencyService.Get<ICrossPlatformServices>().ForcePortrait();
                await OnPageFinish();
            }
        }

        /// <summary>
        /// A tab change stores the index in the view model first, so LoadChartDataCommand sees the
        /// new interval when it runs.
        /// </summary>
        private void OnCheckedChanged(object sender, AbsEventArgs<int> e)
        {
            if (sender == mvChartTabGroup)
            {
                // The guard in ViewModelPropertyChanged sees this index already matches the group,
                // so the group is not set again.
                mvViewModel.CurSelectIndex = e.Value;
                mvViewModel.LoadChartDataCommand.Execute(null);
            }
        }

        /// <summary>
        /// Forcing portrait here as well covers every way of leaving the page, not only the cancel
        /// icon.
        /// </summary>
        protected override void OnDisappearing()
	    {
            DependencyService.Get<ICrossPlatformServices>().ForcePortrait();
            base.OnDisappearing();
	    }
    }
}
