/*
 * Scrolls a row of index quote cells horizontally in an endless loop, from just past the right
 * edge until the whole row has left on the left. AddMarqueeItems clears the old cells, builds one
 * MarqueeLayoutItemNew per quote while summing their measured widths, and always restarts the
 * animation. Dragging the horizontal scroll view pauses the loop to capture its elapsed time. One
 * second after release, ScrollAction works out how much of the cycle remained and schedules
 * RestartAnimationAction, which scrolls back to the start and replays the animation.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using DraveRix.Models.RespModel;

namespace DraveRix.Droid.Controls
{
    public class MarqueeLayoutNew : LinearLayout , MarqueeLayoutAnimation.onMarqueeAnimationPauseListener
    {
        private HorizontalScrollView mvHorizontalScrollView;
        private LinearLayout mvLinearLayout;
        private CallbackHandler mvMarqueeHandler;
        private const int ACTION_DOWN = 2;
        private const int ACTION_MOVE = 3;
        /// <summary>
        /// Drag flags are set on Down and Move and are never reset, so after the first drag every
        /// Up counts.
        /// </summary>
        private int modeDown = 0;
        private int modeMove = 0;
        /// <summary>
        /// Quote count from the last AddMarqueeItems call; it sets the duration.
        /// </summary>
        private int mvFalgItemNumber = 0;
        /// <summary>
        /// Sum of the cell widths from ExtractIndex. It is the travel past the left edge, so it
        /// must be reset before each rebuild.
        /// </summary>
        private int itemWidthSum = 0;
        private int mvDURATION_TIME = 10000;
        private int mvSTARTOFF = 200;
        private int mvENDOFF = -100;
        private int mvSTARTOFFSET = 100;
        private Handler scrollHandler = new Handler();
        private Handler restartHandler = new Handler();
        private MarqueeLayoutAnimation mvAnimation;
        /// <summary>
        /// Milliseconds into the current cycle at the last pause, subtracted in ScrollAction.
        /// </summary>
        long mvElapsed;
        Java.Lang.Runnable scrollRunnable;
        Java.Lang.Runnable restartRunnable;

        public MarqueeLayoutNew(Android.Content.Context context)
            : base(context)
        {
            InitView();
        }

        public MarqueeLayoutNew(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
            InitView();
        }

        void InitView()
        {
            LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.MarqueeLayoutNew, this);
            mvHorizontalScrollView = FindViewById<HorizontalScrollView>(Resource.Id.mvHorizontalScrollView);
            // Unlike MarqueeLayout, the scroll bar stays enabled here.
            mvHorizontalScrollView.HorizontalScrollBarEnabled = true;
            mvLinearLayout = FindViewById<LinearLayout>(Resource.Id.mvLinearLayout);
            HandlerThread mvHandlerThread = new HandlerThread("MarqueeThread");
            mvHandlerThread.Start();
            CallbackDelegate mvCallbackDelegate = new CallbackDelegate(ExtractIndex);
            this.mvMarqueeHandler = new CallbackHandler(mvCallbackDelegate);
        }

        private void ExtractIndex(object pMessage)
        {
            List<IndexModel> pIndexs = pMessage as List<IndexModel>;
            // Cells are appended without clearing the layout or the width sum; AddMarqueeItems
            // does both before calling this.
            for (int i = 0; i < pIndexs.Count; i++)
            {
                //获取资讯数据
                MarqueeLayoutItemNew item = new MarqueeLayoutItemNew(this.Context);
                int mvItemWidth = item.GetItemWidthAndSetIndexInfo(pIndexs[i]);
                // Each cell is as wide as its measured content and as tall as this control.
                item.LayoutParameters = new LinearLayout.LayoutParams(mvItemWidth, this.LayoutParameters.Height);
                itemWidthSum += mvItemWidth;
                mvLinearLayout.AddView(@item);
            }
        }

        public void AddMarqueeItems(List<IndexModel> pIndexs)
        {
            if (pIndexs == null)
            {
                return;
            }
            // The old animation is stopped before the cells it moves are removed and rebuilt.
            mvLinearLayout.ClearAnimation();
            itemWidthSum = 0;
            mvLinearLayout.RemoveAllViews();
            ExtractIndex(pIndexs);
            // Unlike MarqueeLayout, the animation restarts on every call, not only when the count
            // changes.
            mvFalgItemNumber = pIndexs.Count;
            StartMarqueeAnimation();
        }

        /// <summary>
        /// 横向启动跑马灯动画
        /// </summary>
        public void StartMarqueeAnimation()
        {
            // Five seconds per quote, with travel from this control's width to minus the sum of
            // the cell widths. With width 1080 and four cells totaling 1600 px, that is 20000 ms
            // from 1080 to -1600. An empty list gives a zero duration.
            mvDURATION_TIME = mvFalgItemNumber * 5000;
            mvSTARTOFF = this.LayoutParameters.Width;
            mvENDOFF = 0 - itemWidthSum;
            mvAnimation = new MarqueeLayoutAnimation(mvSTARTOFF, mvENDOFF, 0, 0);
            mvAnimation.Interpolator = new LinearInterpolator();
            mvAnimation.Duration = mvDURATION_TIME;
            mvAnimation.RepeatCount = -1;
            mvAnimation.RepeatMode = RepeatMode.Restart;
            mvAnimation.FillAfter = true;
            mvAnimation.StartOffset = mvSTARTOFFSET;
            mvAnimation.SetAnimationListener(new AnimationListenerEndCallback((animation) =>
            {
                // Each repeat undoes any leftover manual scroll.
                if (mvHorizontalScrollView.ScrollX > 0)
                {
                    mvHorizontalScrollView.ScrollTo(0, 0);
                    mvHorizontalScrollView.SmoothScrollTo(0, 0);
                }
            }));
            mvLinearLayout.StartAnimation(mvAnimation);
        }

        /// <summary>
        /// 横向滑动速度必须按照像素大小计算出
        /// </summary>
        public float GetSpeedAverage()
        {
            // For the example above: (1080 + 1600) / 20000 = 0.134 px per ms.
            return ((float)(mvSTARTOFF - mvENDOFF)) / (float)mvDURATION_TIME;
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            switch (ev.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    modeDown = ACTION_DOWN;
                    if (scrollRunnable != null)
                    {
                        scrollHandler.RemoveCallbacks(scrollRunnable);
                    }
                    if (restartRunnable != null)
                    {
                        restartHandler.RemoveCallbacks(restartRunnable);
                    }
                    break;
                case MotionEventActions.Move:
                    modeMove = ACTION_MOVE;
                    break;
                case MotionEventActions.Up:
                    // A down-then-move drag queues ScrollAction for one second after release and
                    // pauses the animation to capture its elapsed time.
                    if ((modeDown == ACTION_DOWN) && (modeMove == ACTION_MOVE) && mvAnimation != null)
                    {
                        DetectScrollX();
                        mvAnimation.setAnimationPauseListener(this);
                        mvAnimation.onPause();
                    }
                    break;
            }
            return base.DispatchTouchEvent(ev);
        }

        /// <summary>
        /// Folds the elapsed time into one cycle, so 45000 ms with a 20000 ms cycle becomes 5000,
        /// then resumes in the same frame.
        /// </summary>
        public void afterAnimationPause(long pElapsedAtPause)
        {
            mvElapsed = pElapsedAtPause;
            if (mvDURATION_TIME > 0 && mvElapsed > mvDURATION_TIME)
            {
                mvElapsed = mvElapsed % mvDURATION_TIME;
            }
            mvAnimation.onResume();
        }

        public void DetectScrollX()
        {
            scrollRunnable = new Java.Lang.Runnable(ScrollAction);
            scrollHandler.PostDelayed(scrollRunnable, 1000);
        }

        private void ScrollAction()
        {
            //横向 首先算出ScrollView已滑动的X，再根据速度算出waitTime
            //连续的快速滑动，会使滚动X不准确，因此以停顿动画的形式
            //停顿过后的，不会继续执行过度动画
            long completedTime = (long)((float)mvHorizontalScrollView.ScrollX / GetSpeedAverage());
            //减去时间
            long waitTime = mvDURATION_TIME - completedTime - mvElapsed - 1000;
            // Example: ScrollX 268 at 0.134 px/ms is 2000 ms. With elapsed 5000, the wait is 20000
            // - 2000 - 5000 - 1000 = 12000 ms; a zero or negative wait restarts immediately.
            if (waitTime > 0)
            {
                RestartAnimation(waitTime);
            }
            else
            {
                RestartAnimationAction();
            }
        }

        private void RestartAnimation(long waitTime)
        {
            // Kept so a later Down can cancel it.
            restartRunnable = new Java.Lang.Runnable(RestartAnimationAction);
            restartHandler.PostDelayed(restartRunnable, waitTime);
        }

        private void RestartAnimationAction()
        {
            // Replays the same animation from its start, after scrolling back to X 0.
            mvLinearLayout.ClearAnimation();
            if (mvHorizontalScrollView.ScrollX > 0)
            {
                mvHorizontalScrollView.ScrollTo(0, 0);
                mvHorizontalScrollView.SmoothScrollTo(0, 0);
            }
            mvLinearLayout.StartAnimation(mvAnimation);
        }

        /// <summary>
        /// Stops the animation and removes all cells; itemWidthSum and mvFalgItemNumber keep their
        /// values until the next AddMarqueeItems resets them.
        /// </summary>
        public void ClearChildrens()
        {
            mvLinearLayout.ClearAnimation();
            mvLinearLayout.RemoveAllViews();
        }


        /// <summary>
        /// Forwards only repeat events to the delegate.
        /// </summary>
        private class AnimationListenerEndCallback
        : Java.Lang.Object, Animation.IAnimationListener
        {
            public delegate void Callback(Animation animation);
            private Callback callback;
            public AnimationListenerEndCallback(Callback callback)
            {
                this.callback = callback;
            }

            public void OnAnimationEnd(Animation animation)
            {
                //不会调用.RepeatMode = RepeatMode.Restart;
            }

            public void OnAnimationRepeat(Animation animation)
            {
                callback(animation);
            }

            public void OnAnimationStart(Animation animation)
            {
            }
        }
    }


}
