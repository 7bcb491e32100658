/*
 * Builds a list cell for a two-column legend, where each half shows a small coloured circle
 * followed by a label. Colours and texts are bound to LeftFieldColor, LeftFieldDesc,
 * RightFieldColor and RightFieldDesc on the cell's binding context, and sizes are derived from the
 * width passed in so both halves fit side by side.
 */
using DraveRix.Common;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class PortfolioChartIndustriaViewCell : ViewCell
    {

        public PortfolioChartIndustriaViewCell(double pWidth, double pHeight)
        {
            // Base size: circles are drawn at 60% of it, 12 units with corner radius 6 so they
            // appear round, and each half is this tall.
            double vBoxViewWidth = 20.0;
            // Label width is half of the width left after the grid's 10 + 10 padding and 5 column
            // spacing, minus the stack's 5 spacing and the 12-unit circle; with pWidth 345 that is
            // 320 × 0.5 − 17 = 143.
            double vLabelWidth = (pWidth - 25.0) * 0.5 - (5.0 + vBoxViewWidth * 0.6);


            CircleBoxView vLeftFieldColorCircleBoxView = new CircleBoxView()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = vBoxViewWidth * 0.6,
                WidthRequest = vBoxViewWidth * 0.6,
                CornerRadius = vBoxViewWidth * 0.3,
            };
            // The colour comes from the binding context, so each row's item supplies its own.
            vLeftFieldColorCircleBoxView.SetBinding(CircleBoxView.BackgroundColorProperty, "LeftFieldColor");
            // HeadTruncation trims long descriptions at the start, keeping the end of the text
            // visible.
            XFLabel vLeftFieldDescLabel = new XFLabel()
            {
                LineBreakMode = LineBreakMode.HeadTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = vLabelWidth,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
            };
            vLeftFieldDescLabel.SetBinding(Label.TextProperty, "LeftFieldDesc");
            var vLeftStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = vBoxViewWidth,
                WidthRequest = pWidth * 0.5,
                Spacing = 5,
                Padding = new Thickness(0),
                Children ={
                                vLeftFieldColorCircleBoxView,
                                vLeftFieldDescLabel,
                        }
            };

            // The right half mirrors the left one and binds to the Right* properties.
            CircleBoxView vRightFieldColorCircleBoxView = new CircleBoxView()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = vBoxViewWidth * 0.6,
                WidthRequest = vBoxViewWidth * 0.6,
                CornerRadius = vBoxViewWidth * 0.3,
            };
            vRightFieldColorCircleBoxView.SetBinding(CircleBoxView.BackgroundColorProperty, "RightFieldColor");
            XFLabel vRightFieldDescLabel = new XFLabel()
            {
                LineBreakMode = LineBreakMode.HeadTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = vLabelWidth,
                FontSize = ThemeUtils.FontSizeFixMicro(),
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
            };
            vRightFieldDescLabel.SetBinding(Label.TextProperty, "RightFieldDesc");
            var vRightStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = vBoxViewWidth,
                WidthRequest = pWidth * 0.5,
                Spacing = 5,
                Padding = new Thickness(0),
                Children ={
                                vRightFieldColorCircleBoxView,
                                vRightFieldDescLabel,
                        }
            };

            // The left stack goes to column 0 and the right stack to column 1 of row 0, on the
            // themed content background.
            View = new Grid
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(10, 5, 10, 0),
                ColumnSpacing = 5,
                RowSpacing = 5,
                Children = {
                                 {vLeftStackLayout,0,0}, {vRightStackLayout,1,0},
                           }
            };
        }
    }
}
