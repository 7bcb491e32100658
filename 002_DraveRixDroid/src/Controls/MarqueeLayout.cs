/*
 * Shows index quotes two per row and scrolls the rows upward in an endless loop, pausing the loop
 * when the user drags the inner scroll view and restarting it later. AddMarqueeItems rebuilds the
 * rows through ExtractIndex and starts a new MarqueeLayoutAnimation only when the row count
 * changes. A touch that goes down, moves and comes up cancels any pending restart and captures the
 * animation's elapsed time through the pause listener. One second later, ScrollAction estimates
 * how much of the cycle was left and schedules RestartAnimationAction, which scrolls back to the
 * top and replays the animation.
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
    public class MarqueeLayout : LinearLayout , MarqueeLayoutAnimation.onMarqueeAnimationPauseListener
    {
        private ScrollView mvHorizontalScrollView;
        private LinearLayout mvLinearLayout;
        private CallbackHandler mvMarqueeHandler;
        /// <summary>
        /// Marker values stored in modeDown and modeMove; they only need to differ from the initial
        /// 0.
        /// </summary>
        private const int ACTION_DOWN = 2;
        private const int ACTION_MOVE = 3;
        /// <summary>
        /// Set on Down and Move and never cleared in this class, so once a down-and-move has
        /// happened, every later Up passes the drag test.
        /// </summary>
        private int modeDown = 0;
        private int modeMove = 0;
        /// <summary>
        /// Row count the current animation was built for; AddMarqueeItems compares against it to
        /// decide whether to restart, and StartMarqueeAnimation derives duration and travel from
        /// it.
        /// </summary>
        private int mvFalgItemNumber = 0;
        /// <summary>
        /// These defaults are replaced on every StartMarqueeAnimation call.
        /// </summary>
        private int mvDURATION_TIME = 10000;
        private int mvSTARTOFF = 200;
        private int mvENDOFF = -100;
        private int mvSTARTOFFSET = 100;
        private Handler scrollHandler = new Handler();
        private Handler restartHandler = new Handler();
        private MarqueeLayoutAnimation mvAnimation;
        /// <summary>
        /// Milliseconds into the current cycle at the last pause, set by afterAnimationPause and
        /// subtracted in ScrollAction.
        /// </summary>
        long mvElapsed;
        /// <summary>
        /// Both runnables are kept so a new Down can remove them from their handlers.
        /// </summary>
        Java.Lang.Runnable scrollRunnable;
        Java.Lang.Runnable restartRunnable;

        public MarqueeLayout(Android.Content.Context context)
            : base(context)
        {
            InitView();
        }

        public MarqueeLayout(Android.Content.Context context, Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
            InitView();
        }

        void InitView()
        {
            LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.MarqueeLayout, this);
            mvHorizontalScrollView = FindViewById<ScrollView>(Resource.Id.mvHorizontalScrollView);
            mvHorizontalScrollView.HorizontalScrollBarEnabled = false;
            mvLinearLayout = FindViewById<LinearLayout>(Resource.Id.mvLinearLayout);
            HandlerThread mvHandlerThread = new HandlerThread("MarqueeThread");
            mvHandlerThread.Start();
            CallbackDelegate mvCallbackDelegate = new CallbackDelegate(ExtractIndex);
            this.mvMarqueeHandler = new CallbackHandler(mvCallbackDelegate);
        }

        private void ExtractIndex(object pMessage)
        {
            List<IndexModel> pIndexs = pMessage as List<IndexModel>;
            // Two quotes per row, rounding up: 5 quotes give 3 rows, the last holding only index
            // 4. The list must be non-null, since Count is read directly.
            int mvItemNumber = (pIndexs.Count % 2 == 0) ? (pIndexs.Count / 2) : (pIndexs.Count / 2 + 1);
            // Old rows are removed first, so each call replaces the rows rather than appending to
            // them.
            mvLinearLayout.RemoveAllViews();
            for (int i = 0; i < mvItemNumber; i++)
            {
                //获取资讯数据
                IndexModel leftInfo = pIndexs[i * 2];
                // The right slot is null only in the last row of an odd-sized list; otherwise
                // index i*2+1 exists.
                IndexModel rightInfo = (((pIndexs.Count % 2 != 0) && (i == (mvItemNumber - 1))) ? null : pIndexs[i * 2 + 1]);
                MarqueeLayoutItem item = new MarqueeLayoutItem(this.Context);
                // Each row takes this control's own width and height, so one row fills the visible
                // window and the animation travel below is a multiple of this height.
                item.LayoutParameters = new LinearLayout.LayoutParams(this.LayoutParameters.Width, this.LayoutParameters.Height);
                item.SetIndexInfo(leftInfo, rightInfo);
                mvLinearLayout.AddView(@item);
            }
        }

        public void AddMarqueeItems(List<Models.RespModel.IndexModel> pIndexs)
        {
            ExtractIndex(pIndexs);
            // Row count uses the same rounding as ExtractIndex. When it is unchanged, the running
            // animation keeps going over the new rows. An empty list gives 0, which matches the
            // initial value, so no animation starts.
            int mvItemNumber = (pIndexs.Count % 2 == 0) ? (pIndexs.Count / 2) : (pIndexs.Count / 2 + 1);
            if (mvFalgItemNumber != mvItemNumber)
            {
                mvFalgItemNumber = mvItemNumber;
                StartMarqueeAnimation();
            }
        }

        /// <summary>
        /// 竖向启动跑马灯动画
        /// </summary>
        public void StartMarqueeAnimation()
        {
            // Five seconds per row, with travel from one row height below the top to the whole
            // stack above it: 3 rows at height 100 give 15000 ms from 100 to -300. Height is read
            // from LayoutParameters as pixels, so it needs a concrete value before this runs.
            mvDURATION_TIME = mvFalgItemNumber * 5000;
            mvSTARTOFF = this.LayoutParameters.Height;
            mvENDOFF = 0 - mvFalgItemNumber * mvSTARTOFF;
            mvAnimation = new MarqueeLayoutAnimation(0, 0, mvSTARTOFF, mvENDOFF);
            mvAnimation.Interpolator = new LinearInterpolator();
            mvAnimation.Duration = mvDURATION_TIME;
            // -1 repeats indefinitely, and each repeat runs the listener below.
            mvAnimation.RepeatCount = -1;
            mvAnimation.RepeatMode = RepeatMode.Restart;
            mvAnimation.FillAfter = true;
            mvAnimation.StartOffset = mvSTARTOFFSET;
            mvAnimation.SetAnimationListener(new AnimationListenerEndCallback((animation) =>
            {
                // On each repeat, any manual scroll left over from a drag is undone so the rows
                // line up with the animation again.
                if (mvHorizontalScrollView.ScrollY > 0)
                {
                    mvHorizontalScrollView.ScrollTo(0, 0);
                    mvHorizontalScrollView.SmoothScrollTo(0, 0);
                }
            }));
            mvLinearLayout.StartAnimation(mvAnimation);
        }
        
        /// <summary>
        /// 垂直滑动速度必须按照像素大小计算出
        /// </summary>
        public float GetSpeedAverage()
        {
            // Pixels per millisecond over one cycle: (100 - -300) / 15000 ≈ 0.027 for the
            // three-row example.
            return ((float)(mvSTARTOFF - mvENDOFF)) / (float)mvDURATION_TIME;
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            switch (ev.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    // A new touch cancels the delayed ScrollAction and any restart scheduled by a
                    // previous drag.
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
                    modeMove= ACTION_MOVE;
                    break;
                case MotionEventActions.Up:
                    // Only a drag triggers the pause. ScrollAction is queued before pausing, so it
                    // runs one second after release.
                    if ((modeDown == ACTION_DOWN) && (modeMove == ACTION_MOVE) && (mvAnimation != null))
                    {
                        DetectScrollY();
                        // onPause makes the animation report its elapsed time on its next frame
                        // through afterAnimationPause.
                        mvAnimation.setAnimationPauseListener(this);
                        mvAnimation.onPause();
                    }
                    break;
            }
            // The event always reaches the base class, so the scroll view still scrolls under the
            // finger.
            return base.DispatchTouchEvent(ev);
        }

        /// <summary>
        /// Called from MarqueeLayoutAnimation.GetTransformation on the first frame after onPause.
        /// Elapsed time is folded into one cycle, so 37000 ms with a 15000 ms duration becomes
        /// 7000. onResume clears the pause flag within that same frame, so progress continues and
        /// the pause only captures the elapsed time.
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

        public void DetectScrollY()
        {
            scrollRunnable = new Java.Lang.Runnable(ScrollAction);
            // Waits one second after release before measuring; ScrollAction subtracts the same
            // 1000 ms.
            scrollHandler.PostDelayed(scrollRunnable, 1000);
        }

        private void ScrollAction()
        {
            //竖向 首先算出ScrollView已滑动的Y，再根据速度算出waitTime
            //连续的快速滑动，会使滚动Y不准确，因此以停顿动画的形式
            //停顿过后的，不会继续执行过度动画
            long completedTime = (long)((float)mvHorizontalScrollView.ScrollY / GetSpeedAverage());
            //减去时间
            long waitTime = mvDURATION_TIME - completedTime - mvElapsed - 1000;
            // Example: ScrollY 80 at 0.027 px/ms is about 3000 ms. With duration 15000 and elapsed
            // 7000, the wait is 15000 - 3000 - 7000 - 1000 = 4000 ms. A zero or negative wait
            // restarts at once.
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
            // Stored in restartRunnable so a later Down can cancel it.
            restartRunnable = new Java.Lang.Runnable(RestartAnimationAction);
            restartHandler.PostDelayed(restartRunnable, waitTime);
        }

        private void RestartAnimationAction()
        {
            // Replays the same animation object from its start, after first returning the scroll
            // view to the top.
            mvLinearLayout.ClearAnimation();
            if (mvHorizontalScrollView.ScrollY > 0)
            {
                mvHorizontalScrollView.ScrollTo(0, 0);
                mvHorizontalScrollView.SmoothScrollTo(0, 0);
            }
            mvLinearLayout.StartAnimation(mvAnimation);
        }


        /// <summary>
        /// Adapts a delegate to Android's animation listener and forwards only repeat events.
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
