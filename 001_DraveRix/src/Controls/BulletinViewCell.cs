/*
 * Builds a tappable bulletin row with a two-line title truncated at the tail and a right-aligned
 * timestamp below it, bound to Title and Timestamp. The content stack is 16 units shorter than the
 * row height pHeight. A tap anywhere on it invokes ItemCellTapEvent with this cell as sender and
 * null arguments.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class BulletinViewCell : ViewCell
    {
        /// <summary>
        /// This is a public delegate field, not an event, so outside code can assign or invoke it
        /// directly, and handlers must not expect non-null EventArgs.
        /// </summary>
        public EventHandler ItemCellTapEvent;

        public BulletinViewCell(double pHeight)
        {
            double offsetHeight = 16;//偏移量
            // The title gets 78% of the remaining height. For example, pHeight 80 leaves a stack
            // of 64, so the title is about 49.9.
            var titleLabel = new XFLabel
            {
                HeightRequest = (pHeight - offsetHeight) * 0.78,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Lines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start
            };

            var timeLabel = new XFLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.End,
                Lines = 1,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
            };

            //stack
            var cellStack = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = pHeight - offsetHeight,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 8),
                Spacing = 0,
                Children = {
                    titleLabel, 
                    timeLabel,
                },
            };

            // The recognizer sits on the whole stack, so taps on either label or on the padding
            // reach OnTappedEvent.
            var cellItemTapGestureRecognizer = new TapGestureRecognizer();
            cellItemTapGestureRecognizer.Tapped += OnTappedEvent;
            cellStack.GestureRecognizers.Add(cellItemTapGestureRecognizer);

            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            timeLabel.SetBinding(Label.TextProperty, new Binding("Timestamp"));

            View = cellStack;
        }

        /// <summary>
        /// Does nothing when no handler has been assigned.
        /// </summary>
        void OnTappedEvent(object sender, EventArgs e)
        {
            if (ItemCellTapEvent != null)
            {
                ItemCellTapEvent(this, null);
            }
        }

    }
}
