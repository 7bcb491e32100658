/*
 * Builds a fixed-height row for one broker, showing a logo on the left, the account state text
 * pushed to the right, and an arrow that can be hidden. All three are bound to LogoUrl,
 * AccountStateText and ArrowImgIsVisible on the item. The cell raises no events of its own, so any
 * tap handling belongs to the list that hosts it.
 */
using DraveRix.Extensions;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class BrokerBLViewCell : ViewCell
    {
        public BrokerBLViewCell(double pWidth, double pHeight)
        {
            double logoSize = 30;  //单位dp
            double arrowSize = ThemeUtils.ArrowSize;//单位dp

            // Only the logo height is set; AspectFit keeps the image's proportions inside that
            // height.
            var logoImg = new XFCachedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = logoSize,
            };

            // EndAndExpand lets the label take the spare width between the logo and the arrow,
            // with its text right-aligned against the arrow.
            var checkStateLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("theme_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };

            var arrowViewImg = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = arrowSize,
                HeightRequest = arrowSize,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
            };
            // When ArrowImgIsVisible is false the arrow is hidden and takes no space in the
            // horizontal stack.
            arrowViewImg.SetBinding(Image.IsVisibleProperty, new Binding("ArrowImgIsVisible"));

            //stack
            var brokerStack = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = pHeight,
                Margin = new Thickness(0),
                Spacing = 5,
                Padding = new Thickness(23, 0, 5, 0),
                Children = {
                    logoImg, 
                    checkStateLabel,
                    arrowViewImg
                }
            };

            // These bindings are set after the layout is built, and they resolve once the list
            // assigns the item as BindingContext.
            logoImg.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("LogoUrl"));
            checkStateLabel.SetBinding(Label.TextProperty, new Binding("AccountStateText"));

            View = brokerStack;        
        }


    }
}
