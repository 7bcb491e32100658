/*
 * A scroll view that runs LoadMoreCommand whenever a scroll event finds the viewport at or past
 * the bottom of its content. For example, content 1000 high, a viewport 600 high and ScrollY 400
 * give 1000 <= 1000, so the command fires.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class InfiniteScrollView : ScrollView
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(InfiniteScrollView), null, BindingMode.OneWay, null, null, null, null, null);

        private bool mvDataLoading;

        public ICommand LoadMoreCommand
        {
            get
            {
                return (ICommand)GetValue(LoadMoreCommandProperty);
            }
            set
            {
                SetValue(LoadMoreCommandProperty, value);
            }
        }

        public InfiniteScrollView()
        {
            Scrolled += InfiniteScrollView_Scrolled;
        }

        void InfiniteScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            double contentHeight = Content.Height;
            double scrolledY = ScrollY + Height;
            if (contentHeight <= scrolledY)
            {
                if (mvDataLoading)
                {
                    return;
                }

                // The flag is cleared as soon as Execute returns. It only blocks calls that
                // re-enter while Execute is still running, and later scroll events at the bottom
                // fire again.
                mvDataLoading = true;

                if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
                {
                    LoadMoreCommand.Execute(null);
                }

                mvDataLoading = false;
            }
        }
    }

}
