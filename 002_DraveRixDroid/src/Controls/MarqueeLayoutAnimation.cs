/*
 * Adds pause support to a TranslateAnimation by freezing its progress: while paused, each frame
 * moves the start time forward so the elapsed time stays fixed. The first frame after onPause
 * measures that elapsed time and hands it once to the registered listener. MarqueeLayout and
 * MarqueeLayoutNew use it to learn where in the cycle the marquee was.
 */
using Android.OS;
using Android.Views.Animations;
using Java.Lang;

namespace DraveRix.Droid.Controls
{
    public class MarqueeLayoutAnimation : TranslateAnimation
    {
        private long mvElapsedAtPause;
        /** Flag to indicate that the animation has been paused. */
        private bool mvPaused;
        private onMarqueeAnimationPauseListener mvListener;

        public interface onMarqueeAnimationPauseListener
        {
            void afterAnimationPause(long pElapsedAtPause);
        }

        public MarqueeLayoutAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
            : base(fromXDelta, toXDelta, fromYDelta, toYDelta)
        {
        }

        public override bool GetTransformation(long currentTime, Transformation outTransformation)
        {
            // onPause zeroes mvElapsedAtPause, so this block runs only on the first frame after
            // each pause.
            if (mvPaused && mvElapsedAtPause == 0)
            {
                mvElapsedAtPause = currentTime - this.StartTime;
                if (mvListener != null)
                {
                    mvListener.afterAnimationPause(mvElapsedAtPause);
                }
            }
            if (mvPaused)
            {
                // Shifting StartTime keeps currentTime minus StartTime equal to the captured
                // value, which holds the translation still.
                this.StartTime = currentTime - mvElapsedAtPause;
            }
            return base.GetTransformation(currentTime, outTransformation);
        }

        /** Pause the animation. */
        public void onPause()
        {
            mvElapsedAtPause = 0;
            mvPaused = true;
        }

        /** Resume the animation. */
        public void onResume()
        {
            mvPaused = false;
        }

        public bool isPause()
        {
            return mvPaused;
        }

        public void setAnimationPauseListener(onMarqueeAnimationPauseListener pListener)
        {
            mvListener = pListener;
        }
    }

}
