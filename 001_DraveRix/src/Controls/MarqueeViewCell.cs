/*
 * Shows two quotes side by side in one list row, split by a thin vertical separator. Each half
 * shows a name, a last price, and an arrow beside a stacked change and percentage change. The
 * constructor builds the left half, the separator and the right half into fields, then places them
 * in one horizontal container. The labels are not bound. Instead, OnPropertyChanged copies the
 * Left* and Right* values of a MarqueeViewModel into them and recolors the prices and arrows
 * through the theme helpers whenever a property of the cell changes while a context is set.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class MarqueeViewCell : ViewCell
    {
        StackLayout mvContainer;

        StackLayout mvLeftContainer;

        StackLayout mvRightContainer;

        Label leftStockNameLabel;

        Label leftLastPriceLabel;

        Label leftChangePriceLabel;

        Label leftChangePctPriceLabel;

        Image leftArrowImage;

        Label rightStockNameLabel;

        Label rightLastPriceLabel;

        Label rightChangePriceLabel;

        Label rightChangePctPriceLabel;

        Image rightArrowImage;

        BoxView centerBV;

        public MarqueeViewCell(double viewWidth, double viewHeight)
        {
            // Both halves must be built before mvContainer, because its Children list reads
            // mvLeftContainer and mvRightContainer, which stay null until the builder methods
            // assign them.
            CreateLeftComponent(viewWidth, viewHeight);

            // A one-unit-wide separator, 15 units shorter than the row and centered, so it stops
            // short of both edges; with a row height of 60 it is 45 tall with 7.5 free above and
            // below.
            centerBV = new BoxView()
            {
                BackgroundColor = ThemeUtils.SeparatorColor(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 1,
                HeightRequest = viewHeight - 15
            };

            CreateRightComponent(viewWidth, viewHeight);

            // Zero spacing keeps the separator flush against both halves, and the order of the
            // children fixes left half, separator, right half.
            mvContainer = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = viewWidth,
                HeightRequest = viewHeight,
                Children =
                {
                    mvLeftContainer,
                    centerBV,
                    mvRightContainer
                }
            };

            View = mvContainer;
        }

        /// <summary>
        /// 实例化左边部分的组件
        /// </summary>
        /// <param name="viewWidth">View width.</param>
        /// <param name="viewHeight">View height.</param>
        private void CreateLeftComponent(double viewWidth, double viewHeight)
        {
            // The quote name sits on the first line of the left half and is cut with a trailing
            // ellipsis when it is wider than the half.
            leftStockNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            // Lime is only the starting color; OnPropertyChanged replaces it with the change-based
            // color as soon as a context is applied.
            leftLastPriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeLLLarge(),
                TextColor = Color.Lime,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };

            // The arrow has no source here; OnPropertyChanged sets it from the change value.
            leftArrowImage = new Image()
            {
                Aspect = Aspect.AspectFit
            };

            // The change and percentage labels fill their stack and align text to the end, so the
            // two numbers line up on their right edges.
            leftChangePriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            leftChangePctPriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // Stacks the change over the percentage change at 65% of viewWidth, for example 195
            // for a 300-wide view.
            StackLayout leftBottomStackLayout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = viewWidth * 0.65,
                Children =
                {
                    leftChangePriceLabel,
                    leftChangePctPriceLabel
                }
            };

            // Puts the arrow to the left of the stacked change values on the third line of the
            // half.
            StackLayout leftStackLayout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = viewWidth,
                Children =
                {
                    leftArrowImage,
                    leftBottomStackLayout
                }
            };

            // A top-anchored column of name, last price and the arrow row, padded 5 horizontally
            // and 3 vertically, at the size the constructor was given.
            mvLeftContainer = new StackLayout()
            {
                Padding = new Thickness(5, 3, 5, 3),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                HeightRequest = viewHeight,
                WidthRequest = viewWidth,
                Children =
                {
                    leftStockNameLabel,
                    leftLastPriceLabel,
                    leftStackLayout
                }
            };
        }


        /// <summary>
        /// Mirrors CreateLeftComponent with the right-side fields. The change stack here, also
        /// named leftBottomStackLayout, fills vertically rather than centering.
        /// </summary>
        private void CreateRightComponent(double viewWidth, double viewHeight)
        {
            rightStockNameLabel = new Label
            {
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
                FontSize = ThemeUtils.FontSizeFixMicro(),
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };

            rightLastPriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeLLLarge(),
                TextColor = Color.Lime,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };

            rightArrowImage = new Image()
            {
                Aspect = Aspect.AspectFit
            };

            rightChangePriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            rightChangePctPriceLabel = new Label
            {
                FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            StackLayout leftBottomStackLayout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = viewWidth * 0.65,
                Children =
                {
                    rightChangePriceLabel,
                    rightChangePctPriceLabel
                }
            };

            StackLayout rightStackLayout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                WidthRequest = viewWidth,
                Children =
                {
                    rightArrowImage,
                    leftBottomStackLayout
                }
            };

            // This right-hand column is the one the constructor places after the separator.
            mvRightContainer = new StackLayout()
            {
                Padding = new Thickness(5, 3, 5, 3),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                HeightRequest = viewHeight,
                WidthRequest = viewWidth,
                Children =
                {
                    rightStockNameLabel,
                    rightLastPriceLabel,
                    rightStackLayout
                }
            };
        }

        /// <summary>
        /// Raises the property changed event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            // The base call runs first, so the normal property-change notification still fires
            // before the labels are refreshed.
            base.OnPropertyChanged(propertyName);

            // This runs on every property change of the cell, including assignment of
            // BindingContext, which is when the quote values first appear. Changes made inside the
            // model object afterwards do not reach here, because nothing subscribes to it. A null
            // context leaves the labels showing whatever they last held.
            if (BindingContext != null)
            {
                // The as-cast gives null for any other type, so the reads below expect the context
                // to be a MarqueeViewModel.
                var mModel = BindingContext as MarqueeViewModel;

                leftStockNameLabel.Text = mModel.LeftDesp;
                // Both prices go through the shared FormatPrice helper, so the two halves format
                // numbers the same way.
                leftLastPriceLabel.Text = Utils.Utility.FormatPrice(mModel.LeftLast);
                leftChangePriceLabel.Text = Utils.Utility.FormatPrice(mModel.LeftChange);
                leftChangePctPriceLabel.Text = Utils.Utility.CalculatePercentageString(mModel.LeftPctChange, 2);

                // The change value picks one color, and the next two lines copy it to the
                // percentage and last-price labels, so all three numbers in a half always share
                // the color chosen from the change.
                leftChangePriceLabel.TextColor = ThemeUtils.GetRiseFallColor(Convert.ToDecimal(mModel.LeftChange));//change value font color
                leftChangePctPriceLabel.TextColor = leftChangePriceLabel.TextColor; //ChangePercentage font color
                leftLastPriceLabel.TextColor = leftChangePriceLabel.TextColor;//Last price font Color
                // The arrow is chosen from the same change value, which keeps the arrow and the
                // colors in agreement.
                leftArrowImage.Source = ThemeUtils.SetArrowImage(mModel.LeftChange);

                // The right half repeats the same steps with the Right* values; each half is
                // colored on its own, so the two halves can end up in different colors.
                rightStockNameLabel.Text = mModel.RightDesp;
                rightLastPriceLabel.Text = Utils.Utility.FormatPrice(mModel.RightLast);
                rightChangePriceLabel.Text = Utils.Utility.FormatPrice(mModel.RightChange);
                rightChangePctPriceLabel.Text = Utils.Utility.CalculatePercentageString(mModel.RightPctChange, 2);


                rightChangePriceLabel.TextColor = ThemeUtils.GetRiseFallColor(Convert.ToDecimal(mModel.RightChange));//change value font color
                rightChangePctPriceLabel.TextColor = rightChangePriceLabel.TextColor; //ChangePercentage font color
                rightLastPriceLabel.TextColor = rightChangePriceLabel.TextColor;//Last price font Color
                rightArrowImage.Source = ThemeUtils.SetArrowImage(mModel.RightChange);
            }
        }
    }
}
