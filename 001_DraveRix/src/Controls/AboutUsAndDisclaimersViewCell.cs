/*
 * Builds one table row with a localized text on the left and an arrow image on the right, laid out
 * in a horizontal StackLayout that becomes the cell's View. Colours, font size, arrow size and the
 * image all come from ThemeUtils by resource id. The text is not bound. Instead, OnPropertyChanged
 * re-reads it from the bound PageModel's LabelID whenever any cell property changes, including
 * BindingContext.
 */
using DraveRix.Models;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class AboutUsAndDisclaimersViewCell : ViewCell
    {
        private Label contentLabel;
        private XFImage arrowImage;

        public AboutUsAndDisclaimersViewCell()
        {
            contentLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 0, 0)
            };

            // Width and height share one value, so the arrow stays square and AspectFit scales it
            // without cropping.
            double arrowSize = ThemeUtils.ArrowSize;

            arrowImage = new XFImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = arrowSize,
                HeightRequest = arrowSize,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                Margin = new Thickness(5, 0)
            };
            var childLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 5),
                Spacing = 0,
                Margin = 0
            };

            childLayout.Children.Add(contentLabel);
            childLayout.Children.Add(arrowImage);

            View = childLayout;
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a PageModel context updates the text; a null or other context leaves whatever
            // text the cell showed before, which matters when cells are reused.
            if (this.BindingContext != null && this.BindingContext is PageModel)
            {
                var model = this.BindingContext as PageModel;

                contentLabel.Text = ThemeUtils.GetLabel(model.LabelID);
            }
        }
    }
}
