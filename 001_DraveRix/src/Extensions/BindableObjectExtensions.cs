/*
 * Typed GetValue that casts the stored value to T, throwing InvalidCastException on a mismatch.
 */
using Xamarin.Forms;

namespace DraveRix.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}
