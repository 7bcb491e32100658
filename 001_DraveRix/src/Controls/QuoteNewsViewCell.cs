/*
 * Builds a fixed-size news quote cell: a headline limited to two lines above a row with the source
 * on the left and the last-update time on the right. Every size is derived from the width and
 * height passed to the constructor. Text comes from the bound item's Headline, Source and
 * LastUpdateDateTime properties. All parts share one tap recognizer, and a tap anywhere invokes
 * ItemCellTapEvent with the cell as sender and null arguments.
 */
using System;
using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Models;
using DraveRix.Common;
using DraveRix.Extensions;

namespace DraveRix.Controls
{
    public class QuoteNewsViewCell : ViewCell
    {
        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can also assign or
        /// invoke it directly; OnTappedEvent passes null EventArgs, so handlers must not read e.
        /// </summary>
        public EventHandler ItemCellTapEvent;
        public QuoteNewsViewCell(double pWidth, double pHeight)
        {         
            // Subtracts the 10-unit left and right padding of layoutMain so the children fit its
            // inner width; for pWidth 320, w is 300.
            double w = pWidth - 20;
            // Equals the 8-unit top plus bottom padding of layoutMain; what remains is split 78%
            // to the headline and 22% to the source row, so pHeight 100 leaves 84, split into
            // 65.52 and 18.48.
            double layoutPaddingWH = 16;
            var headLines = new XFLabel
            {
                HeightRequest = (pHeight - layoutPaddingWH) * 0.78,
                WidthRequest = w,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeSMedium(),
                Lines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            double lH = (pHeight - layoutPaddingWH) * 0.22;
            var source = new XFLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.Start,
                Lines = 1,
                Margin = 0,
                Padding = 0,
            };
            var lastUpdate = new XFLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ThemeUtils.GetColorByRscId("sys_label_font_color"),
                FontSize = ThemeUtils.FontSizeMicro(),
                HorizontalTextAlignment = TextAlignment.End,
                Lines = 1,
                Margin = 0,
                Padding = 0,
            };
            // Source and time share one row: source expands from the start, time from the end, so
            // they sit at opposite edges of width w.
            var srcAndTime = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = lH,
                WidthRequest = w,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0,
                Padding = 0,
                Children = 
                {
                    source,
                    lastUpdate,
                }
            };
            StackLayout layoutMain = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest =pHeight-layoutPaddingWH,
                WidthRequest = w,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ThemeUtils.ContentViewColor(),
                Padding = new Thickness(10,8),
                Spacing = 0,
                Children = 
                {
                    headLines,
                    srcAndTime,
                }
            };

            // Attached to every child and to the container, so a tap on text or on padding reaches
            // OnTappedEvent the same way.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTappedEvent;
            headLines.GestureRecognizers.Add(tapGestureRecognizer);
            source.GestureRecognizers.Add(tapGestureRecognizer);
            lastUpdate.GestureRecognizers.Add(tapGestureRecognizer);
            srcAndTime.GestureRecognizers.Add(tapGestureRecognizer);
            layoutMain.GestureRecognizers.Add(tapGestureRecognizer);

            headLines.SetBinding(Label.TextProperty, "Headline");
            source.SetBinding(Label.TextProperty, "Source");
            lastUpdate.SetBinding(Label.TextProperty, "LastUpdateDateTime");

            View = layoutMain;
        }
        /// <summary>
        /// The sender is ignored because every tap means the same item action.
        /// </summary>
        private void OnTappedEvent(object sender, EventArgs e)
        {
            if (ItemCellTapEvent != null)
            {

                ItemCellTapEvent(this, null);
            }
        }
    }
}
