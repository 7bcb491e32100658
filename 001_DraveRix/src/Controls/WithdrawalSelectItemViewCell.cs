/*
 * Builds a fixed-height row for one withdrawal choice: a rounded box whose colour comes from the
 * bound ItemBackgroundColor, overlaid by a centred label bound to ItemDisplayText. Both sit in the
 * same grid cell on a separator-coloured background.
 */
using Xamarin.Forms;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class WithdrawalSelectItemViewCell : ViewCell
    {
        public WithdrawalSelectItemViewCell(double pHeight)
        {
            // border serves as both the box's corner radius and the text layout's margin, so the
            // text stays inside the rounded corners; with 3, the radius is 3 and the inset is 3 on
            // every side.
            double border = 3;
            CircleBoxView backgroundGridBox = new CircleBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pHeight,
                CornerRadius = border
            };
            backgroundGridBox.SetBinding(CircleBoxView.BackgroundColorProperty, new Binding("ItemBackgroundColor"));

            Label label = new Label
            {
                FontSize = ThemeUtils.FontSizeSMedium(),
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding("ItemDisplayText"));

            StackLayout contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = pHeight,
                Spacing = 5,
                Padding = 0,
                Margin = new Thickness(border),
                Children = { label }
            };

            // The separator colour shows wherever the rounded box leaves the grid uncovered, such
            // as at its corners.
            Grid cell = new Grid
            {
                BackgroundColor = ThemeUtils.SeparatorColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
            };
            // Both children go in row 0, column 0, so they overlap; the layout added second is
            // drawn above the box.
            cell.Children.Add(backgroundGridBox, 0, 0);
            cell.Children.Add(contentLayout, 0, 0);

            View = cell;

        }
    }
}
