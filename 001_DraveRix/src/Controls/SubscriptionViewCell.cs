/*
 * Builds one list row for a subscription. The row shows a round avatar, two stacked text lines and
 * a trailing arrow image, laid out horizontally on a padded background strip. The avatar URL and
 * both texts are bound to the AccountAvatar, NickName and SubName properties of the cell's binding
 * context. All sizes come from the height and width passed to the constructor, because nothing
 * here measures the parent. Taps on the avatar or anywhere on the row are forwarded through
 * CellTapEvent.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using FFImageLoading.Transformations;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class SubscriptionViewCell : ViewCell
    {
        /// <summary>
        /// Raised with the cell as sender and null event arguments, so subscribers must not read
        /// the EventArgs.
        /// </summary>
        public event System.EventHandler CellTapEvent;

        public SubscriptionViewCell(double pHeight, double pWidth)
        {
            double wInset = 10;
            double hInset = 5;

            double wLogo = ThemeUtils.MenuIconSizeM;
            double hLogo = ThemeUtils.ArrowSize;

            double SpacingSplit = 2;

            // Width left for the text column is the total width minus the avatar width, the arrow
            // size, the left inset and three spacing units. With pWidth 320, a 40 avatar, a 20
            // arrow, inset 10 and spacing 2, this gives 320-40-20-10-6 = 244.
            double wText = pWidth - wLogo - hLogo - wInset - SpacingSplit * 3;

            XFCachedImage mvAvatarImage = new XFCachedImage()
            {
                WidthRequest = wLogo,
                HeightRequest = wLogo,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Transformations = new List<FFImageLoading.Work.ITransformation>
                {
                    new CircleTransformation(),
                }
            };

            // The circle transformation crops the loaded image to a round avatar, and AspectFit
            // keeps its proportions inside the square request.
            mvAvatarImage.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("AccountAvatar"));

            // Each label takes half the cell height, so the nickname and sub-name together fill
            // the row height. Long text is cut off at the end rather than wrapped.
            Label wsrNicknameTitle = new Label
            {
                HeightRequest = pHeight / 2,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            wsrNicknameTitle.SetBinding(Label.TextProperty, new Binding("NickName"));

            Label wsrSubName = new Label
            {
                HeightRequest = pHeight / 2,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = ThemeUtils.FontSizeSmall(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            wsrSubName.SetBinding(Label.TextProperty, new Binding("SubName"));

            // The 4 subtracted from the width request offsets the 2-unit horizontal padding on
            // each side of this column.
            StackLayout mvChooseLayout = new StackLayout
            {
                
                Padding = new Thickness(2, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = wText - 4,
                HeightRequest = pHeight,
                Spacing = 0,
                Children =
                {
                    wsrNicknameTitle,
                   wsrSubName
                },
            };

            Image mvArrowImageView = new Image
            {
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = hLogo,
                WidthRequest = hLogo
            };

            // Padding applies wInset on the left only and hInset at top and bottom. Right padding
            // is zero, so the arrow sits against the right edge.
            StackLayout mvSubscriptionLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(wInset, hInset, 0, hInset),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = pHeight,
                WidthRequest = pWidth,
                Spacing = SpacingSplit,
                Children =
                {
                   mvAvatarImage,
                   mvChooseLayout,
                   mvArrowImageView
                }
            };

            View = mvSubscriptionLayout;

            // The same recognizer is attached to both the avatar and the row view, so a tap on
            // either reaches OnTappedEvent.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTappedEvent;
            mvAvatarImage.GestureRecognizers.Add(tapGestureRecognizer);
            View.GestureRecognizers.Add(tapGestureRecognizer);
        }

        void OnTappedEvent(object sender, EventArgs e)
        {
            CellTapEvent?.Invoke(this, null);
        }
    }
}
