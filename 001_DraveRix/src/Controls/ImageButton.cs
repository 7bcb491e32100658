/*
 * An Image that also carries bindable settings: an image file name, a drawable selector name, a
 * dynamic background URL and a round-corner flag. It raises OnTapEvent when OnTapped is called.
 * None of these properties has change logic here, so the values are only stored and bound. The
 * public name constants equal the names the properties are registered under, so PropertyChanged
 * handlers can compare against them.
 */
using System;
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class ImageButton : Image
	{
		public const string ImageFilePropertyName = "ImageFile";
		public const string DrawableSelectorPropertyName = "DrawableSelector";
		public const string DynamicBackgroundUrlPropertyName = "DynamicBackgroundUrl";
		public const string RoundCornerEnablePropertyName = "RoundCornerEnable";

		public static readonly BindableProperty ImageFileProperty = BindableProperty.Create("ImageFile", typeof(string), typeof(ImageButton), "",
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public string ImageFile
		{
			get { return (string)GetValue(ImageFileProperty); }
			set { SetValue(ImageFileProperty, value); }
		}

		public static readonly BindableProperty DrawableSelectorProperty = BindableProperty.Create("DrawableSelector", typeof(string), typeof(ImageButton), "",
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public string DrawableSelector
		{
			get { return (string)GetValue(DrawableSelectorProperty); }
			set { SetValue(DrawableSelectorProperty, value); }
		}

		/// <summary>
		/// Unlike the two other string properties, which default to an empty string, this one
		/// defaults to null. RoundCornerEnable defaults to false.
		/// </summary>
		public static readonly BindableProperty DynamicBackgroundUrlProperty = BindableProperty.Create("DynamicBackgroundUrl", typeof(string), typeof(ImageButton), default(string),
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public string DynamicBackgroundUrl
		{
			get { return (string)GetValue(DynamicBackgroundUrlProperty); }
			set { SetValue(DynamicBackgroundUrlProperty, value); }
		}

        public static readonly BindableProperty RoundCornerEnableProperty = BindableProperty.Create("RoundCornerEnable", typeof(bool), typeof(ImageButton), false,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => { });

		public bool RoundCornerEnable
		{
			get { return (bool)GetValue(RoundCornerEnableProperty); }
			set { SetValue(RoundCornerEnableProperty, value); }
		}

        public event EventHandler OnTapEvent;

        public ImageButton()
		{
			
		}

        /// <summary>
        /// Raises OnTapEvent with this image as the sender and does nothing when no handler is
        /// attached; HomePageItemView listens here for its icon taps.
        /// </summary>
        public void OnTapped(EventArgs e)
        {
            if (OnTapEvent != null)
            {
                OnTapEvent(this, e);
            }
        }
    }
}
