/*
 * An image control that can flash half-transparent when tapped. The constructor attaches one tap
 * recognizer. The IsClickable change handler adds or removes the tap handler on that recognizer. A
 * tap sets IsSelected true and then false 30 ms later. The IsSelected change handler sets Opacity
 * to 0.5 or 1, which produces the flash.
 */
using System;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class XFImage : Image
    {
        /// <summary>
        /// One recognizer per instance, added once in the constructor. IsClickable only subscribes
        /// or unsubscribes the handler, so the recognizer stays attached either way.
        /// </summary>
        TapGestureRecognizer mvStateTap = new TapGestureRecognizer();

        public XFImage()
        {
            GestureRecognizers.Add(mvStateTap);
        }

        async void OnStateTapped(object sender, EventArgs e)
        {
            IsSelected = true;
            // Keeps the dimmed state on screen for 30 ms. Overlapping taps each run their own
            // delay, so the earliest one to finish restores full opacity.
            await System.Threading.Tasks.Task.Delay(30);
            IsSelected = false;
        }

        public static readonly BindableProperty DynamicImageUrlProperty = BindableProperty.Create(propertyName: "DynamicImageUrl", returnType: typeof(string), declaringType: typeof(XFImage), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) =>{});

        public string DynamicImageUrl
        {
            get { return (string)GetValue(DynamicImageUrlProperty); }
            set { SetValue(DynamicImageUrlProperty, value); }
        }

        public static readonly BindableProperty CornerRadiusEnableProperty = BindableProperty.Create(propertyName: "CornerRadiusEnable", returnType: typeof(bool), declaringType: typeof(XFImage), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) => {});

        public bool CornerRadiusEnable
        {
            get { return (bool)GetValue(CornerRadiusEnableProperty); }
            set { SetValue(CornerRadiusEnableProperty, value); }
        }

        public static readonly BindableProperty IsClickableProperty = BindableProperty.Create(propertyName: "IsClickable", returnType: typeof(bool), declaringType: typeof(XFImage), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, validateValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is XFImage component)
            {
                if(component.IsClickable)
                {
                    // Unsubscribing first keeps the handler to a single subscription if this runs
                    // with true more than once. Removing a handler that was never added does
                    // nothing.
                    component.mvStateTap.Tapped -= component.OnStateTapped;
                    component.mvStateTap.Tapped += component.OnStateTapped;
                }
                else
                {
                    component.mvStateTap.Tapped -= component.OnStateTapped;
                }
            }
        });
        
        public bool IsClickable
        {
            get { return (bool)GetValue(IsClickableProperty); }
            set { SetValue(IsClickableProperty, value); }
        }


        private static BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(XFImage), false, BindingMode.Default, propertyChanged: (sender, o1, o2) =>
        {
            if (sender is XFImage cartButton)
            {
                // Both branches set Opacity outright, so any Opacity set elsewhere is replaced
                // each time IsSelected changes.
                if (cartButton.IsSelected)
                    cartButton.Opacity = 0.5;
                else
                    cartButton.Opacity = 1;
            }
        });

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        
    }
}
