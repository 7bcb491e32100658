/*
 * Builds a message list row: the bound Message text above a smaller, right-aligned DateTime stamp,
 * stacked in a padded vertical container with the content background color.
 */
using System;
using DraveRix.Theme;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class MessageViewCell : ViewCell
    {
        public MessageViewCell()
        {
            // Lines is set to 3 with tail truncation inside a 60-unit height request, which keeps
            // message rows at a fixed size however long the text is.
            XFLabel messageLabel = new XFLabel()
            {
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Lines = 3,
                LineBreakMode =  LineBreakMode.TailTruncation,
                Padding = 0,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Message and DateTime are binding paths read from each item set as the cell's
            // BindingContext; the binding converts the time value to label text.
            messageLabel.SetBinding(Label.TextProperty, "Message");

            Label timeLabel = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeSSMicro(),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = 0
            };
            timeLabel.SetBinding(Label.TextProperty, "DateTime");

            // Start alignment keeps the block at the top of the row. Padding of 10 left and right,
            // 8 on top and 3 at the bottom places the time close to the lower edge.
            StackLayout mainContainer = new StackLayout
            {
                BackgroundColor =  ThemeUtils.ContentViewColor(),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(10, 8, 10 ,3),
                Children =
                {
                    messageLabel,
                    timeLabel
                }
            };
            View = mainContainer;
        }
    }
}
