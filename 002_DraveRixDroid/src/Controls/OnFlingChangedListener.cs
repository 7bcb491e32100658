/*
 * Callback reporting the current position after a fling changes it.
 */
namespace DraveRix.Droid.Controls
{
    public interface OnFlingChangedListener
    {
        void OnChanged(int pCurrentPosition);
    }
}
