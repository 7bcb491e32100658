/*
 * Callback fired when the wheel item at itemIndex is clicked.
 */
namespace DraveRix.Droid.Controls.Wheel.Widget
{
    public interface IOnWheelClickedListener
    {

        void OnItemClicked(WheelView wheel, int itemIndex);
    }
}
