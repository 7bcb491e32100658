/*
 * Builds one list row for a followed user with the same layout as the follower cell: a circular
 * cached avatar, a name and description column, and an arrow, in one horizontal stack. The
 * displayed values come from the binding context through UserAvatar, NickName and UserDesc. Taps
 * on the avatar or anywhere on the row go through one recognizer to FollowingCellTapEvent. The
 * only layout difference is that the text column is centred vertically instead of filling the row.
 */
using System;

using Xamarin.Forms;
using DraveRix.Models.RespModel;
using DraveRix.Pages;
using DraveRix.Controls;
using DraveRix.Theme;

namespace DraveRix.Controls
{
    public class ListOfFollowingViewCell : ViewCell
    {
        /// <summary>
        /// Delegate subscribe event
        /// </summary>
        public event EventHandler FollowingCellTapEvent;

        /// <summary>
        /// List of following view cell
        /// </summary>
        /// <param name="pHeight"></param>
        /// <param name="pWidth"></param>
        public ListOfFollowingViewCell(double pHeight, double pWidth)
        {
            // leftMagin gives the row's left padding and, divided by 5, the text column's side
            // padding.
            const double leftMagin = 10;
            const double verticalSpace = 5;
            double profileIconSize = ThemeUtils.MenuIconSizeM;
            double arrowSize = ThemeUtils.ArrowSize;
            double stackLayoutSpacing = 2;
            // Width remaining for the text after the avatar, the arrow, the left padding and three
            // spacing units. For example, pWidth 360 with icon 40 and arrow 20 gives 360 - 40 - 20
            // - 10 - 6 = 284.
            double txtWidth = pWidth - profileIconSize - arrowSize - leftMagin - (stackLayoutSpacing * 3);
            // The cached image is cropped to a circle by CircleTransformation and fitted inside a
            // profileIconSize square.
            var userProfileAvatarImage = new XFCachedImage
            {
                WidthRequest = profileIconSize,
                HeightRequest = profileIconSize,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation>
                {
                    new FFImageLoading.Transformations.CircleTransformation()
                }
            };
            // The URL is read from UserAvatar on whichever item is bound to the cell.
            userProfileAvatarImage.SetBinding(XFCachedImage.ImageSourceUrlProperty, new Binding("UserAvatar"));
            // The name takes the upper half of the row height and is truncated at the end when it
            // is too long for one line.
            var userNameText = new Label
            {
                HeightRequest = pHeight / 2,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = ThemeUtils.FontSizeSSMedium(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            userNameText.SetBinding(Label.TextProperty, new Binding("NickName"));
            // The description takes the lower half of the row, in the smaller label font and
            // colour.
            var userDescText = new Label
            {
                HeightRequest = pHeight / 2,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = ThemeUtils.FontSizeSmall(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            userDescText.SetBinding(Label.TextProperty, new Binding("UserDesc"));
            // With 2 units of padding on each side the request subtracts 4, so the example above
            // asks for 280. CenterAndExpand centres the two labels vertically within the row.
            var userInfoStackLayout = new StackLayout
            {
                Padding = new Thickness(leftMagin / 5, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                WidthRequest = txtWidth - (leftMagin / 5 * 2),
                HeightRequest = pHeight
            };
            userInfoStackLayout.Children.Add(userNameText);
            userInfoStackLayout.Children.Add(userDescText);
            // The arrow's square size arrowSize is part of the txtWidth subtraction.
            var arrowImage = new Image
            {
                Source = ThemeUtils.GetImageSource("checkmore_bg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                HeightRequest = arrowSize,
                WidthRequest = arrowSize
            };

            // Outer row with left and vertical padding only. Its width and height requests match
            // the sizes the cell was built for.
            var followingStackLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(leftMagin, verticalSpace, 0, verticalSpace),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = pHeight,
                WidthRequest = pWidth,
                Spacing = stackLayoutSpacing
            };
            // The add order fixes the visual order: avatar, text, arrow.
            followingStackLayout.Children.Add(userProfileAvatarImage);
            followingStackLayout.Children.Add(userInfoStackLayout);
            followingStackLayout.Children.Add(arrowImage);

            // The cell shows this stack, and the recognizer below attaches to it through View.
            View = followingStackLayout;


            // The same recognizer is added to the avatar and to the row, so both routes raise the
            // same event.
            var imageTapGestureRecognizer = new TapGestureRecognizer();
            imageTapGestureRecognizer.Tapped += OnTappedEvent;
            userProfileAvatarImage.GestureRecognizers.Add(imageTapGestureRecognizer);
            View.GestureRecognizers.Add(imageTapGestureRecognizer);
        }

        /// <summary>
        /// On the tapped event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTappedEvent(object sender, EventArgs e)
        {
            // The cell is passed as sender with null args; handlers find the item through its
            // BindingContext.
            FollowingCellTapEvent?.Invoke(this, null);
        }
    }
}
