/*
 * Two push methods skip the push when the page on top already has the same runtime type.
 * ShowProgressDisplay wraps a page's content in a grid with a busy-indicator overlay that shows
 * while the binding context's IsWorking is true.
 */
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DraveRix.Extensions
{
    public static class NavigationExtensions
    {
        public static async Task PushModalAsyncSingle(this INavigation nav, Page page, bool animated = false)
        {
            // Only the top page is checked, so a page type deeper in the stack can still be pushed
            // again; when the push is skipped, the task completes without navigating.
            if (nav.ModalStack.Count == 0 || nav.ModalStack.Last().GetType() != page.GetType())
            {
                await nav.PushModalAsync(page, animated);
            }
        }

        public static async Task PushAsyncSingle(this INavigation nav, Page page, bool animated = false)
        {
            if (nav.NavigationStack.Count == 0 || nav.NavigationStack.Last().GetType() != page.GetType())
            {
                await nav.PushAsync(page, animated);
            }
        }

        public static void ShowProgressDisplay(this ContentPage page)
        {
            var copy = page.Content;
            var container = new Grid();

            // The original content goes in first and the overlay second, so the overlay draws
            // above it in the same cell; each call wraps the current content again.
            container.Children.Add(copy);

            //Activityindicator Overlay container
            var grid = new Grid
            {
                BackgroundColor = Color.FromHex("#64FFE0B2"),
                Padding = new Thickness(50)
            };

            //fixed container padding and rows
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Star, Auto, Star rows centre the indicator, placed in row 1, vertically.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Binds to IsWorking on the BindingContext the grid inherits from the page.
            grid.SetBinding(VisualElement.IsVisibleProperty, "IsWorking");

            var indicator = new ActivityIndicator { IsEnabled = true, IsVisible = true, HorizontalOptions = LayoutOptions.FillAndExpand };
            indicator.IsRunning = true;
            indicator.Color = Device.OnPlatform(Color.Black, Color.Default, Color.Default);

            grid.Children.Add(indicator, 0, 1);

            container.Children.Add(grid);

            container.ClassId = "ProgressDisplay";

            //Set content onto container page
            page.Content = container;
        }
    }
}
