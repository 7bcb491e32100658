/*
 * Declares a view with no content of its own; its only state is the bindable Camera property, a
 * CameraDevice that defaults to Rear.
 */
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class CameraView : View
    {
        public CameraView()
        {
        }

        /// <summary>
        /// The default binding mode is OneWay, so changes flow from the source into the view.
        /// </summary>
        public static readonly BindableProperty CameraProperty = BindableProperty.Create("Camera", typeof(CameraDevice), typeof(CameraView), CameraDevice.Rear, BindingMode.OneWay);
        public CameraDevice Camera
        {
            get { return (CameraDevice)GetValue(CameraProperty); }
            set { SetValue(CameraProperty, value); }
        }

    }
}
