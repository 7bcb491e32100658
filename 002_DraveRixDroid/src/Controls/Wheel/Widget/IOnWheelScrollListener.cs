namespace DraveRix.Droid.Controls.Wheel.Widget
{
    /// <summary>
    /// Notified when a wheel starts and stops scrolling, so listeners can defer work until
    /// scrolling ends.
    /// </summary>
    public interface IOnWheelScrollListener
    {
        /// <summary>
        /// Callback method to be invoked when scrolling started.
        /// </summary>
        /// <param name="wheel">the wheel view whose state has changed.</param>
        void OnScrollingStarted(WheelView wheel);

        /// <summary>
        /// Callback method to be invoked when scrolling ended.
        /// </summary>
        /// <param name="wheel">the wheel view whose state has changed.</param>
        void OnScrollingFinished(WheelView wheel);
    }
}
