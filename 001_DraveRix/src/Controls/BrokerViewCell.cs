/*
 * Builds a list row for a broker: a circular logo, the broker's name, a right-aligned
 * binding-state text and a trailing arrow image, laid out left to right in one horizontal stack.
 * The constructor sizes the two text columns from the cell width. It then binds the logo, name and
 * state to the LogoUrl, Name and BindingState properties of whatever object becomes the cell's
 * BindingContext, so the row fills itself once a list assigns it an item.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class BrokerViewCell : ViewCell
    {
        XFCachedImage mvIconImage;

        Label mvContentLabel;

        Label mvAccountBindingState;

        public BrokerViewCell(double cellWidth, double cellHeight)
        {
            double topPadding = 5;
            double hPadding = 10;
            double innerSpacing = 5;
            double menuIconSize = ThemeUtils.MenuIconSizeN;
            double imgHOption = ThemeUtils.ArrowSize;
            // Width left for the two text columns: the cell width minus left and right padding,
            // minus the three spacing gaps between the four row children, minus the icon and the
            // arrow. For example, a 375-wide cell with a 30 icon and a 15 arrow leaves 375 - 20 -
            // 15 - 30 - 15 = 295.
            double totalWidth = cellWidth - 2 * hPadding - 3 * innerSpacing - menuIconSize - imgHOption;

            // The logo is held at the square icon size, and the circle transformation crops
            // whatever LogoUrl loads into a round icon.
            mvIconImage = new XFCachedImage()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = menuIconSize,
                HeightRequest = menuIconSize,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation> {
                    new CircleTransformation ()
                }
            };

            // The name column takes 65% of the text width (191.75 in the 295 example) and expands
            // into any leftover space.
            mvContentLabel = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = totalWidth * 0.65,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };

            mvAccountBindingState = new Label()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = totalWidth * 0.35,
                TextColor = ThemeUtils.GetColorByRscId("second_important_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };

            // Wraps the state label at the same 35% width (103.25 in the example) with end
            // alignment, so the state text sits against the arrow.
            StackLayout bindingStateContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = 0,
                Spacing = 0,
                WidthRequest = totalWidth * 0.35,
                Children =
                {
                    mvAccountBindingState
                }
            };

            Image jumpToNext = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = imgHOption,
                HeightRequest = imgHOption,
                Aspect = Aspect.AspectFit,
                Source = ThemeUtils.GetImageSource("checkmore_bg")
            };

            StackLayout contianer = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(hPadding, topPadding),
                Spacing = innerSpacing,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    mvIconImage,
                    mvContentLabel,
                    bindingStateContainer,
                    jumpToNext
                }
            };

            // Binding paths are plain strings resolved against the BindingContext, so renaming
            // those model properties means updating these strings as well.
            mvIconImage.SetBinding(XFCachedImage.SourceProperty, "LogoUrl");
            mvContentLabel.SetBinding(Label.TextProperty, "Name");
            mvAccountBindingState.SetBinding(Label.TextProperty, "BindingState");

            View = contianer;
        }
    }
}
