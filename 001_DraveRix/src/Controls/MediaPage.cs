/*
 * A content page that carries one integer bindable property, SoureType, which pages can set or
 * bind to mark their media message source.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class MediaPage : ContentPage
    {
        #region Media Message Source
        /// <summary>
        /// It defaults to 0, and OneWay binding copies values from the source to the page only.
        /// </summary>
        public static readonly BindableProperty SoureTypeProperty = BindableProperty.Create(
            propertyName: "SoureType",
            returnType: typeof(int),
            declaringType: typeof(MediaPage),
            defaultValue: (int)(0),
            defaultBindingMode: BindingMode.OneWay);
        public int SoureType
        {
            get { return (int)GetValue(SoureTypeProperty); }
            set { SetValue(SoureTypeProperty, value); }
        }
        #endregion
    }
}
