/*
 * Builds a fixed-size list cell row that shows a bound Title on the left, a bound Value aligned to
 * the right, and a "checkmore" arrow at the end. Widths come from the cell width passed in, so the
 * caller decides the row geometry rather than the layout measuring it. The cell holds no logic of
 * its own: text flows in only through the two bindings against the cell's BindingContext.
 */
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using DraveRix.Utils;
using DraveRix.Enums;

namespace DraveRix.Controls
{
    public class PersonalInfoViewCell : ViewCell
    {

        private XFLabel mvInfoTitelLabel;
        private XFLabel mvInfoValueLabel;
        private XFImage mvArrowImage;
        private StackLayout mvRootStackLayout;
        /// <summary>
        /// cellWidth and cellHeight are taken as given; the labels and root layout request sizes
        /// derived from them.
        /// </summary>
        public PersonalInfoViewCell(double cellWidth, double cellHeight)
        {
            // 20 is taken off before the split, then title gets 33% and value 57%; for cellWidth
            // 320 that gives 300, so the title requests 99 and the value 171, with the rest left
            // for the arrow, spacing and padding.
            var newWidth = cellWidth - 20;
            mvInfoTitelLabel = new XFLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                HeightRequest = cellHeight,
                WidthRequest = newWidth * 0.33
            };

            // Bound by path, so the BindingContext needs a Title property for the label to show
            // anything.
            mvInfoTitelLabel.SetBinding(Label.TextProperty, "Title");

            mvInfoValueLabel = new XFLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                HeightRequest = cellHeight,
                WidthRequest = newWidth * 0.57,
                Lines = 0,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // Needs a Value property on the BindingContext; long text is cut at the end.
            mvInfoValueLabel.SetBinding(Label.TextProperty, "Value");

            var imgSize = ThemeUtils.ArrowSize;
            mvArrowImage = new XFImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = imgSize,
                HeightRequest = imgSize,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg")
            };


            // The root carries the themed content background colour and a 10 left padding; spacing
            // between the three children is 5.
            mvRootStackLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 5,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = cellHeight,
                WidthRequest = cellWidth,
            };

            mvRootStackLayout.Children.Add(mvInfoTitelLabel);
            mvRootStackLayout.Children.Add(mvInfoValueLabel);
            mvRootStackLayout.Children.Add(mvArrowImage);

            View = mvRootStackLayout;
        }



        /// <summary>
        /// Only forwards to the base; the cell reacts to nothing beyond its bindings.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

    }
}
