/*
 * Builds a fixed-size list row that shows a two-line headline, a small left-hand label, and a
 * footer with source and date, all bound to named properties of the cell's binding context. Every
 * size is derived from the width and height passed to the constructor. Four nested stack layouts
 * hold the labels, and a 1-unit separator line sits under them. One tap recognizer is shared by
 * the labels and the inner layouts, and it turns any tap on them into ItemCellTapEvent with the
 * cell as sender and null event arguments.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class HeadlinesViewCell : ViewCell
    {

        /// <summary>
        /// Public delegate field rather than an event, so callers can assign it as well as add to
        /// it; it stays null until someone subscribes.
        /// </summary>
        public EventHandler ItemCellTapEvent;

        public HeadlinesViewCell(double pWidth, double pHeight)
        {
            double divImageWidth = 38;
            // The row is 44 units narrower than the given width, and the left label's 38 units
            // come out of what is left; for example, pWidth 400 gives divWidth 356 and a content
            // width of 318.
            double divWidth = pWidth - 44;
            double divContentWidth = divWidth - divImageWidth;
            double divMargin = 16;
            // Height after the 16-unit margin and the 1-unit separator is split 22/78 between
            // footer and headline; for example, pHeight 100 leaves 83, giving a footer of 18.26
            // and content of 64.74.
            double divFooterHeight = (pHeight - divMargin - 1) * 0.22;
            double divContentHeight = (pHeight - divMargin - 1) * 0.78;
            Label HeadlineMark = new Label
            {
                HeightRequest = divContentHeight,
                WidthRequest = divImageWidth,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSSmall(),
                HorizontalTextAlignment = TextAlignment.Start
            };
            // Second reference to the same Label instance; the rest of the constructor uses this
            // name.
            var MarkLabel = HeadlineMark;
            XFLabel Headline = new XFLabel
            {
                HeightRequest = divContentHeight,
                WidthRequest = divContentWidth,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Lines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Label Source = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = 0
            };
            Label LastUpdateDate = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.End,
                Margin = 0
            };
            StackLayout HeadlineMarkAndTimeCell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = divFooterHeight,
                WidthRequest = divContentWidth,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Padding = 0,
                Children = {
                    Source,
                    LastUpdateDate
                }
            }; 
            StackLayout HeadlineContentAndTimeCell = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = pHeight - divMargin -1,
                WidthRequest = divContentWidth,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Children = {
                    Headline,
                    HeadlineMarkAndTimeCell
                }
            };
            // Padding is 10 horizontally and 8 vertically, and the 24-unit spacing separates the
            // left label from the text column.
            StackLayout HeadlineCellHoriztontal = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = pHeight - divMargin - 1,
                WidthRequest = divWidth,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 8),
                Spacing = 24,
                Margin = 0,
                Children = {
                    MarkLabel,
                    HeadlineContentAndTimeCell
                }
            };
            StackLayout HeadlineItemLayout = new StackLayout
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HeightRequest = pHeight,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                Children = { 
                    HeadlineCellHoriztontal,
                    new BoxView() {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        BackgroundColor = ThemeUtils.GetColorByRscId("separator_line_color")
                    }
                }
            };
            // A single recognizer instance is attached to each tappable child, so one handler
            // serves them all; the outer layout and the separator get none.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += On_TappedEvent;
            MarkLabel.GestureRecognizers.Add(tapGestureRecognizer);
            Headline.GestureRecognizers.Add(tapGestureRecognizer);
            Source.GestureRecognizers.Add(tapGestureRecognizer);
            LastUpdateDate.GestureRecognizers.Add(tapGestureRecognizer);
            HeadlineContentAndTimeCell.GestureRecognizers.Add(tapGestureRecognizer);
            HeadlineMarkAndTimeCell.GestureRecognizers.Add(tapGestureRecognizer);
            HeadlineCellHoriztontal.GestureRecognizers.Add(tapGestureRecognizer);
            // The left-hand label shows LastUpdateTime, while the footer's date label shows
            // LastUpdateDate.
            MarkLabel.SetBinding(Label.TextProperty, new Binding("LastUpdateTime"));
            Headline.SetBinding(Label.TextProperty, new Binding("Headline"));
            Source.SetBinding(Label.TextProperty, new Binding("Source"));
            LastUpdateDate.SetBinding(Label.TextProperty, new Binding("LastUpdateDate"));
            View = HeadlineItemLayout;
        }
        void On_TappedEvent(Object sender, EventArgs e)
        {
            // When nothing is subscribed the tap is ignored; subscribers receive the cell itself
            // and null arguments.
            if (ItemCellTapEvent != null) { ItemCellTapEvent(this, null); }
        }
    }
}
