/*
 * Shows a vertically scrolling ticker of index quotes, two quotes per row. UpdateIndex pairs the
 * incoming quotes into row models and gives them to the inner list, while a repeating timer
 * scrolls one row at a time. After the last row, the timer replaces the list with a fresh one
 * pushed down by one row height, slides it back into place and starts a new timer, so the ticker
 * restarts from the first row. The row list, the scroll counter and the isNotFirstTime flag are
 * shared by UpdateIndex, the timer callbacks and CreateListView.
 */
using System;
using System.Collections.Generic;

namespace DraveRix.Controls
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using DraveRix.Models.RespModel;
    using DraveRix.Theme;

    public class MarqueeView : StackLayout
    {
        MarqueeListView marqueeListView;

        /// <summary>
        /// Seconds between scroll steps.
        /// </summary>
        float animationDuration = 2.0F;

        /// <summary>
        /// When true, CreateListView starts the new list shifted down by one row height so that it
        /// can slide in.
        /// </summary>
        bool isNotFirstTime = false;

        List<MarqueeViewModel> mvMarqueeRows;

        double mqvWidth;

        double mqvHeight;

        /// <summary>
        /// Index of the next row to scroll to. Reaching the row count triggers the rebuild.
        /// </summary>
        int listCountNum = 0;

        public MarqueeView(double mqWidth, double mqHeight)
        {
            // Only Android and iOS build the list and start the timer; on other platforms the
            // stack stays empty.
            switch (Device.OS)
            {
                case TargetPlatform.Android:
                    mqvWidth = mqWidth;
                    mqvHeight = mqHeight;
                    CreateListView(mqWidth, mqHeight);
                    MarketIndexTimerAction();
                    break;
                case TargetPlatform.iOS:
                    mqvWidth = mqWidth;
                    mqvHeight = mqHeight;
                    CreateListView(mqWidth, mqHeight);
                    MarketIndexTimerAction();
                    break;
                default:
                    break;
            }
        }

        void CreateListView(double mqWidth, double mqHeight)
        {
            marqueeListView = new MarqueeListView()
            {
                BackgroundColor = ThemeUtils.ContentViewColor(),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = mqWidth,
                HeightRequest = mqHeight,
                RowHeight = Convert.ToInt32(mqHeight),
                SeparatorColor = Color.FromRgba(0, 0, 0, 1),
                ItemsSource = mvMarqueeRows,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new MarqueeViewCell(mqWidth, mqHeight);
                })
            };

            Children.Add(marqueeListView);

            // A duration of 0 moves the list at once, so it sits one row lower until the slide-in
            // animation.
            if (isNotFirstTime)
            {
                marqueeListView.TranslateTo(0, mqHeight, 0);
            }
        }

        public void UpdateIndex(List<IndexModel> pIndexs)
        {
            if (pIndexs == null)
            {
                return;
            }

            mvMarqueeRows = new List<MarqueeViewModel>();
            MarqueeViewModel lvRow = null;
            // This is 1 when the count is odd, which means the last quote gets a row with only its
            // left side filled.
            int remainder = pIndexs.Count % 2;

            for (int i = 0; i < pIndexs.Count; i++)
            {
                // Even positions start a new row on the left, and odd positions fill its right
                // side and add it. With five quotes the rows are (0,1), (2,3) and (4) alone.
                int remainderTemp = (i + 1) % 2;
                if(0 == remainderTemp)
                {
                    lvRow.RightDesp = pIndexs[i].Desp;
                    lvRow.RightChange = pIndexs[i].Change;
                    lvRow.RightPctChange = pIndexs[i].PctChange;
                    lvRow.RightLast = pIndexs[i].Last;
                    mvMarqueeRows.Add(lvRow);
                }
                else
                {
                    lvRow = new MarqueeViewModel();
                    lvRow.LeftDesp = pIndexs[i].Desp;
                    lvRow.LeftChange = pIndexs[i].Change;
                    lvRow.LeftPctChange = pIndexs[i].PctChange;
                    lvRow.LeftLast = pIndexs[i].Last;

                    if(1 == remainder && ((pIndexs.Count - 1) == i))
                    {
                        mvMarqueeRows.Add(lvRow);
                    }
                }
            }

            // The counter is not reset here; if it is already at or past the new row count, the
            // next tick rebuilds the list.
            marqueeListView.ItemsSource = mvMarqueeRows;
        }

        void MarketIndexTimerAction()
        {
            Device.StartTimer(TimeSpan.FromSeconds(animationDuration), () =>
            {
                // While there are no rows the timer keeps ticking and waits for UpdateIndex.
                if (mvMarqueeRows != null && mvMarqueeRows.Count > 0)
                {
                    if (listCountNum >= mvMarqueeRows.Count)
                    {
                        isNotFirstTime = true;

                        listCountNum = 0;
                        Children.Remove(marqueeListView);
                        CreateListView(mqvWidth, mqvHeight);

                        Device.StartTimer(TimeSpan.FromSeconds(0.2), () =>
                        {
                            marqueeListView.TranslateTo(0, 0, 250);
                            MarketIndexTimerAction();

                            return false;
                        });
                        // Returning false ends this timer. The 0.2 s timer starts the slide and
                        // then a fresh repeating timer.
                        return false;

                    }
                    else
                    {
                        isNotFirstTime = false;
                        // Scrolls row listCountNum to the top. With two rows the ticks go to row
                        // 0, then row 1, and the third tick rebuilds.
                        marqueeListView.ScrollTo(mvMarqueeRows[listCountNum], ScrollToPosition.Start, true);
                        listCountNum++;

                        return true;
                    }
                }
                return true;

            });
        }

    }
}
