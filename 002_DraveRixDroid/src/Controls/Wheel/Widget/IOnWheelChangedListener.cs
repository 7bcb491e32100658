/*
 * Callback fired when a wheel's value moves from oldValue to newValue.
 */
namespace DraveRix.Droid.Controls.Wheel.Widget
{
    public interface IOnWheelChangedListener
    {

        void OnChanged(WheelView wheel, int oldValue, int newValue);
    }
}
