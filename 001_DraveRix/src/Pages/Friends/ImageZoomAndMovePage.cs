/*
 * Shows a single image from a URL given as the page argument, filling a padded grid. The image
 * sits inside a container that supports pinch zoom and panning. Tapping the image closes the page.
 */
using System;

using Xamarin.Forms;
using DraveRix.Theme;
using DraveRix.Controls;
using DraveRix.Common;
using DraveRix.Models;

namespace DraveRix.Pages.Friends
{
    public class ImageZoomAndMovePage : AbsPage
    {
        private string mvImageIconUrl;

        public ImageZoomAndMovePage(ArgumentInfo argumentInfo) : base(argumentInfo)
        {
            HeaderVisible = false;
        }

        public ImageZoomAndMovePage() : base()
        {
            HeaderVisible = false;
        }

        public override void CreateComponents()
        {
            if (mvArgumentInfo != null && mvArgumentInfo.ArgumentValue != null)
            {
                // Takes the argument as a string; any non-string value leaves the URL null.
                mvImageIconUrl = mvArgumentInfo.ArgumentValue as string;
            }
            var gridLayout = new Grid
            {
                Padding = new Thickness(10)
            };
            var mvImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = ImageSource.FromUri(new Uri(mvImageIconUrl)),
            };

            var pinchContainer = new PinchZoomAndPanMoveContainer
            {
                Content = mvImage
            };
            // Tapping the image finishes the page and returns to the caller.
            pinchContainer.ImageTapEvent += async (object s, EventArgs e) =>
            {
                await OnPageFinish();
            };
            gridLayout.Children.Add(pinchContainer, 0, 0);

            this.Content = gridLayout;
        }
    }
}
