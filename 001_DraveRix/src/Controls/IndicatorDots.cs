/*
 * Draws a horizontal row of round page-indicator dots and marks the current one by opacity.
 * Setting DotCount rebuilds the row from DotColor and PointSize as they are at that moment.
 * Setting PageIndex dims every dot to half opacity and then raises the chosen dot to full opacity.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class IndicatorDots : StackLayout
    {
        private int mvSelectedIndex;
        private double mvDotCount;

        public IndicatorDots()
        {
            HorizontalOptions = LayoutOptions.End;
            VerticalOptions = LayoutOptions.Center;
            Orientation = StackOrientation.Horizontal;
            DotColor = Color.Black;
            Padding = new Thickness(2);
        }

        public Color DotColor
        {
            get;
            set;
        }

        public double PointSize
        {
            get;
            set;

        }

        public double DotCount
        {
            get
            {
                return mvDotCount;
            }
            set
            {
                // Dot styling is read only while dots are created here, so DotColor and PointSize
                // must be set before DotCount. New dots start at full opacity until PageIndex is
                // set.
                mvDotCount = value;
                Children.Clear();
                if (mvDotCount > 0)
                {
                    for (int i = 0; i < mvDotCount; i++)
                    {
                        CreateDot();
                    }
                }
            }
        }

        public int PageIndex
        {
            get
            {
                return mvSelectedIndex;
            }

            set
            {
                // Indexes past the end clamp to the last dot. With 4 dots, 9 becomes 3. With 0
                // dots, any value becomes -1 and no dot is selected.
                mvSelectedIndex = value >= (int)mvDotCount ? (int)mvDotCount - 1 : value;

                SelectedItemChanged(mvSelectedIndex);
            }
        }

        private void CreateDot()
        {
            // Using half the size as the corner radius makes the button a circle; PointSize 12
            // gives radius 6.
            var dot = new Button
            {
                BorderRadius = System.Convert.ToInt32(PointSize / 2),
                HeightRequest = PointSize,
                WidthRequest = PointSize,
                BackgroundColor = DotColor,
            };

            Children.Add(dot);
        }

        private void SelectedItemChanged(int pIndex)
        {
            // Every child is cast to Button, so the row must hold only the dots made by CreateDot.
            var dots = Children.Cast<Button>().ToList();

            foreach (var dot in dots)
            {
                UnselectDot(dot);
            }

            if (pIndex > -1)
            {
                SelectDot(dots[pIndex]);
            }
        }

        private void UnselectDot(Button dot)
        {
            dot.Opacity = 0.5;
        }

        private void SelectDot(Button dot)
        {
            dot.Opacity = 1;
        }
    }
}
