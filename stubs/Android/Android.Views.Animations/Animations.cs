// Stands in for Android.Views.Animations (Mono.Android): animations run on the clock (each
// cycle raises repeat or end, through the main-thread queue) but move nothing on screen;
// AnimationUtils reads res/anim from Resources/anim beside the running assembly.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Xamarin.Forms;

namespace Android.Views.Animations
{
    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    public interface IInterpolator
    {
    }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
    }

    public class Transformation : Java.Lang.Object
    {
    }

    public abstract class Animation : Java.Lang.Object
    {
        private IAnimationListener mvListener;
        private int mvRun;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public IInterpolator Interpolator { get; set; }

        public long Duration { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;

        public bool FillAfter { get; set; }

        public long StartOffset { get; set; }

        public long StartTime { get; set; } = -1;

        public void SetAnimationListener(IAnimationListener pListener)
        {
            mvListener = pListener;
        }

        /// <summary>
        /// True while the animation has more to run at pCurrentTime.
        /// </summary>
        public virtual bool GetTransformation(long pCurrentTime, Transformation pOutTransformation)
        {
            // pOutTransformation is left untouched, unlike Android, which fills it for the current
            // time.
            long lvElapsed = pCurrentTime - StartTime - StartOffset;
            return RepeatCount < 0 || lvElapsed < Duration * (RepeatCount + 1);
        }

        internal void Start()
        {
            int lvRun = ++mvRun;
            StartTime = Java.Lang.JavaSystem.CurrentTimeMillis();
            mvListener?.OnAnimationStart(this);
            Schedule(lvRun, StartOffset + Math.Max(Duration, 1));
        }

        internal void Cancel()
        {
            mvRun++;
        }

        private void Schedule(int pRun, long pDelay)
        {
            Device.StartTimer(TimeSpan.FromMilliseconds(pDelay), () =>
            {
                if (pRun != mvRun)
                {
                    return false;
                }
                if (GetTransformation(Java.Lang.JavaSystem.CurrentTimeMillis(), new Transformation()))
                {
                    mvListener?.OnAnimationRepeat(this);
                    Schedule(pRun, Math.Max(Duration, 1));
                }
                else
                {
                    mvRun++;
                    mvListener?.OnAnimationEnd(this);
                    AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
                }
                return false;
            });
        }

        public interface IAnimationListener : Android.Runtime.IJavaObject
        {
            void OnAnimationEnd(Animation pAnimation);

            void OnAnimationRepeat(Animation pAnimation);

            void OnAnimationStart(Animation pAnimation);
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation pAnimation)
            {
                Animation = pAnimation;
            }

            public Animation Animation { get; }
        }
    }

    public class TranslateAnimation : Animation
    {
        /// <summary>
        /// The four deltas are ignored, so nothing moves; Android's TranslateAnimation shifts the
        /// view by them over the duration.
        /// </summary>
        public TranslateAnimation(float pFromXDelta, float pToXDelta, float pFromYDelta, float pToYDelta)
        {
        }
    }

    public class AnimationUtils : Java.Lang.Object
    {
        private static readonly XNamespace svAndroid = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// The animation of res/anim/&lt;name&gt;.xml; a set lasts as long as its longest part.
        /// </summary>
        public static Animation LoadAnimation(Context pContext, int pId)
        {
            string lvName = pContext.Resources.GetEntryName(pId, "anim");
            XElement lvRoot = XDocument.Load(Path.Combine(Content.Res.Resources.ResourcesDir, "anim", lvName + ".xml")).Root;
            long lvDuration = lvRoot.DescendantsAndSelf()
                .Select(e => long.TryParse((string)e.Attribute(svAndroid + "duration"), out long d) ? d + (long.TryParse((string)e.Attribute(svAndroid + "startOffset"), out long o) ? o : 0) : 0)
                .DefaultIfEmpty(0).Max();
            // Whatever the XML describes, a TranslateAnimation that moves nothing comes back;
            // Android builds the named animation classes and sets. A set with parts of 300 ms and
            // of 200 ms after a 150 ms offset gets 350 ms.
            return new TranslateAnimation(0, 0, 0, 0) { Duration = lvDuration };
        }
    }
}
