/*
 * Builds a light-grey horizontal header bar holding a back button, a centred title and an optional
 * text action on the right, and reports taps on either control through one delegate. Both tap
 * sources feed OnHeaderImageViewTapped, which swaps the incoming event args for an
 * AbsEventArgs<int> carrying 1 for back or 2 for the option, then calls OnTappedHeader. The option
 * starts hidden; OptionVisible both toggles it and shifts the title's right margin to keep it
 * balanced.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using DraveRix.Common;
using DraveRix.Theme;
using System.Threading.Tasks;

namespace DraveRix.Controls
{
    public class PageHeader : StackLayout
    {
        public delegate void TappedHeaderDelegate(object sender, EventArgs args);
        /// <summary>
        /// Public field rather than event, so it is null until a caller assigns it; the tap handler
        /// checks for null before calling.
        /// </summary>
        public TappedHeaderDelegate OnTappedHeader;

        private Label mvHeaderTitleView;
        private ImageButton mvBackView;

        private Label mvOptionView;
        /// <summary>
        /// Set only while OnTappedHeader is running and cleared again afterwards.
        /// </summary>
        private bool mvTabed = false;
        private string mvPageTitle = "";
        private string mvPageOptionTitle = "";

        private bool mvOptionVisible = false;

        public PageHeader()
        {
            int itemIconSize = ThemeUtils.MenuIconSizeN;
            HeightRequest = ThemeUtils.PageHeaderHeight;
            BackgroundColor = Color.FromRgb(242, 242, 242);
            Orientation = StackOrientation.Horizontal;
            Padding = new Thickness(3, 3, 8, 3);
            VerticalOptions = LayoutOptions.Center;

            mvBackView = new ImageButton
            {
                ImageFile = "back",
                DrawableSelector = "header_back_drawable_selector",
                WidthRequest = itemIconSize,
                HeightRequest = itemIconSize,
                VerticalOptions = LayoutOptions.Center
            };

            // Placeholder text stays until PageTitle is assigned.
            mvHeaderTitleView = new Label
            {
                Text = "Page Title",
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            // Defaults to the themed "LabelSave" text; PageOptionTitle replaces it.
            mvOptionView = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Text = ThemeUtils.GetLabel("LabelSave"),
                FontSize = ThemeUtils.FontSizeMedium(),
                TextColor = ThemeUtils.GetColorByRscId("header_title_font_color"),
            };

            Children.Add(mvBackView);
            Children.Add(mvHeaderTitleView);
            Children.Add(mvOptionView);

            // The back button raises its own OnTapEvent, while the option label needs a gesture
            // recognizer; both are routed to the same handler, which tells them apart by sender.
            var tSave = new TapGestureRecognizer();
            tSave.Tapped += OnHeaderImageViewTapped;
            mvBackView.OnTapEvent += OnHeaderImageViewTapped;
            mvOptionView.GestureRecognizers.Add(tSave);
            // Runs the setter, not just the field, so the option is hidden and the title gets its
            // initial 30 right margin.
            OptionVisible = false;
        }

        public string PageTitle
        {
            set
            {
                mvPageTitle = value;
                // Only the text update is posted to the main thread, so the getter returns the new
                // value at once even before the label shows it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    mvHeaderTitleView.Text = mvPageTitle;
                });
            }
            get
            {
                return mvPageTitle;
            }
        }

        public string PageOptionTitle
        {
            set
            {
                mvPageOptionTitle = value;
                // Unlike PageTitle, this writes the label directly on the calling thread.
                mvOptionView.Text = mvPageOptionTitle;
            }
            get
            {
                return mvPageOptionTitle;
            }
        }

        public bool OptionVisible
        {
            set
            {
                mvOptionVisible = value;

                mvOptionView.IsVisible = mvOptionVisible;
                // When the option is hidden the title gets a 30 right margin, otherwise 0.
                var margin = 30;
                if (mvOptionVisible) margin = 0;
                mvHeaderTitleView.Margin = new Thickness(0, 0, margin, 0);
            }
            get
            {
                return mvOptionVisible;
            }
        }


        /// <summary>
        /// async void because the option branch awaits a short delay; callers cannot await it.
        /// </summary>
        private async void OnHeaderImageViewTapped(Object sender, EventArgs args)
        {
            if (sender == mvBackView)
            {
                // The original args are replaced: 1 means the back button was tapped.
                args = new AbsEventArgs<int>(1);
            } else if (sender == mvOptionView)
            {
                // 2 means the option was tapped; the label dims to half opacity for 30 ms as tap
                // feedback before the delegate runs.
                args = new AbsEventArgs<int>(2);
                mvOptionView.Opacity = 0.5;
                await Task.Delay(30);
                mvOptionView.Opacity = 1;
            }

            // The flag is raised for the duration of the delegate call, so a tap arriving while it
            // runs does not call the delegate again.
            if (!mvTabed)
            {
                mvTabed = true;
                if (OnTappedHeader != null)
                {
                    OnTappedHeader(sender, args);
                }
            }
            mvTabed = false;
        }
    }
}
