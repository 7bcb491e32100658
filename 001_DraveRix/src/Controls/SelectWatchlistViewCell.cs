/*
 * Builds one list row for picking watchlists: a single-line title on the left and a check image on
 * the right, both taking their content from the row's bound item. Tapping the title, the image or
 * any empty part of the row flips the item's IsCheck flag. The image source comes only from the
 * item's IsCheckImageSource binding, so a tap shows on screen only through that bound value.
 */
using System;
using DraveRix.Common;
using DraveRix.Theme;
using DraveRix.ViewModels.Details;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class SelectWatchlistViewCell : ViewCell
    {
        /// <summary>
        /// Kept as a field so the constructor can attach the tap recognizer to the image after it
        /// is built.
        /// </summary>
        private Image mvIsCheckImg;
        /// <summary>
        /// pHeight sets the label height, and the check icon is sized from it.
        /// </summary>
        public SelectWatchlistViewCell(double pHeight)
        {
            Label name_label = new XFLabel()
            {
                Margin = new Thickness(0, 1),
                HeightRequest = pHeight,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = ThemeUtils.FontSizeSMedium(),
                Lines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            name_label.SetBinding(Label.TextProperty, new Binding("Title"));
            name_label.SetBinding(Label.TextColorProperty, new Binding("TitleTextColor"));

            // The icon is a square at 60 percent of the row height, for example 30 by 30 when
            // pHeight is 50. AspectFit keeps the image's proportions inside that square.
            this.mvIsCheckImg = new Image()
            {
                HeightRequest = pHeight * 0.6,
                WidthRequest = pHeight * 0.6,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            mvIsCheckImg.SetBinding(Image.SourceProperty, new Binding("IsCheckImageSource"));

            StackLayout cell_layout = new StackLayout()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0),
                Spacing = 5,
                Margin = new Thickness(10, 0)
            };
            cell_layout.Children.Add(name_label);
            cell_layout.Children.Add(mvIsCheckImg);

            View = cell_layout;

            // One recognizer instance is shared by the image, the label and the whole layout, so a
            // tap on any of them runs the same toggle.
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnTapEvent;
            this.mvIsCheckImg.GestureRecognizers.Add(tap);
            name_label.GestureRecognizers.Add(tap);
            View.GestureRecognizers.Add(tap);

        }

        /// <summary>
        /// Reads the row's current BindingContext at tap time, so a recycled cell flips whichever
        /// item it is showing now.
        /// </summary>
        private void OnTapEvent(object sender, EventArgs e)
        {
            SelectWatchlistItemModel _item = this.BindingContext as SelectWatchlistItemModel;
            _item.IsCheck = !_item.IsCheck;
        }
    }
}
