/*
 * Wraps the FFImageLoading CachedImage with fixed loading settings: downsampling, three retries
 * 250 ms apart, a shared cache duration and a fallback image. It adds a string URL property that
 * maps null or empty to that fallback. When IsClickable is true, a tap briefly dims the image
 * through IsSelected as press feedback. The tap recognizer is added once in the constructor, and
 * IsClickable only attaches or detaches its handler.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

using System;
using DraveRix.Utils;
using System.Threading.Tasks;
namespace DraveRix.Controls
{
    public class XFCachedImage : CachedImage
    {
        /// <summary>
        /// One recognizer per instance; the IsClickable callback toggles its Tapped handler instead
        /// of adding more recognizers.
        /// </summary>
        TapGestureRecognizer mvStateTap = new TapGestureRecognizer();

        public XFCachedImage()
        {
            this.DownsampleToViewSize = true;
            this.RetryCount = 3;
            this.RetryDelay = 250;
            this.CacheDuration = Utility.CacheDuration;
            this.BitmapOptimizations = false;
            this.ErrorPlaceholder = "default_icon.png";

            GestureRecognizers.Add(mvStateTap);
        }

        /// <summary>
        /// Sets IsSelected, waits 30 ms and clears it, so opacity goes to 0.5 and back to 1.0;
        /// async void fits the event-handler signature.
        /// </summary>
        async void OnStateTapped(object sender, EventArgs e)
        {
            IsSelected = true;
            await Task.Delay(30);
            IsSelected = false; 
        }

        public static readonly BindableProperty IsClickableProperty = BindableProperty.Create(
            "IsClickable", typeof(bool), typeof(XFCachedImage), false, defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var view = bindable as XFCachedImage;
                if (view != null)
                {
                    if (view.IsClickable)
                    {
                        // Removing before adding keeps at most one subscription when IsClickable
                        // is set to true again.
                        view.mvStateTap.Tapped -= view.OnStateTapped;
                        view.mvStateTap.Tapped += view.OnStateTapped;
                    }
                    else
                    {
                        view.mvStateTap.Tapped -= view.OnStateTapped;
                    }
                }
            });

        public bool IsClickable
        {
            get { return (bool)GetValue(IsClickableProperty); }
            set { SetValue(IsClickableProperty, value); }
        }

        /// <summary>
        /// Each change to IsSelected sets Opacity: true gives 0.5, false gives 1.0.
        /// </summary>
        static BindableProperty IsSelectedProperty = BindableProperty.Create(
            "IsSelected", typeof(bool), typeof(XFCachedImage), default(bool),
            BindingMode.Default, null,
            (sender, o1, o2) => {
                var view = sender as XFCachedImage;
                if (view != null)
                {
                    view.Opacity = view.IsSelected ? 0.5 : 1.0;
                }
            });

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public static readonly BindableProperty ImageSourceUrlProperty = BindableProperty.Create(
            "ImageSourceUrl", typeof(string), typeof(XFCachedImage), "default_icon.png",
            BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) =>
            {
                var view = bindable as XFCachedImage;
                if (view != null)
                {
                    // A null or empty value, for example one arriving through a binding that skips
                    // the setter, is replaced by the fallback before Source is set; only the local
                    // newValue changes, not the stored property.
                    if (newValue == null || string.Empty.Equals(newValue)) newValue = "default_icon.png";
                    view.Source = (string)newValue;
                }
            });

		public string ImageSourceUrl
		{
			get { return (string)GetValue(ImageSourceUrlProperty); }
            // The setter also substitutes the fallback and assigns Source directly, so Source is
            // refreshed even when the value is unchanged and no change callback fires.
            set { 
                if (string.IsNullOrEmpty(value))
                {
                    value = "default_icon.png";
                }
                    
                SetValue(ImageSourceUrlProperty, value);
                this.Source = value; 
            }
		}

    }
}
