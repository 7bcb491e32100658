// Stands in for android.view.View (Mono.Android): a view keeps its id, tag, layout params,
// padding, size, focus, listeners and attachment to a window; nothing is drawn on this host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = int.MinValue,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
    }

    public class View : Java.Lang.Object
    {
        /// <summary>
        /// The view that has the device's input focus.
        /// </summary>
        private static View svFocused;

        private readonly List<IOnAttachStateChangeListener> mvAttachListeners = new List<IOnAttachStateChangeListener>();
        private IOnClickListener mvClickListener;
        private IOnTouchListener mvTouchListener;
        private Animation mvAnimation;
        private int mvLeft;
        private int mvTop;
        private int mvRight;
        private int mvBottom;

        public View(Context pContext)
        {
            Context = pContext;
        }

        /// <summary>
        /// The attribute set is ignored, unlike Android, which reads the view's XML attributes from
        /// it.
        /// </summary>
        public View(Context pContext, IAttributeSet pAttrs) : this(pContext)
        {
        }

        public View(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr) : this(pContext)
        {
        }

        public View(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr, int pDefStyleRes) : this(pContext)
        {
        }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;

        public Context Context { get; }

        public Resources Resources => Context.Resources;

        public virtual int Id { get; set; } = -1;

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewStates Visibility { get; set; }

        public Drawable Background { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public bool Pressed { get; set; }

        public bool DrawingCacheEnabled { get; set; }

        public bool VerticalScrollBarEnabled { get; set; } = true;

        public bool HorizontalScrollBarEnabled { get; set; } = true;

        internal int PaddingLeft { get; private set; }

        internal int PaddingTop { get; private set; }

        internal int PaddingRight { get; private set; }

        internal int PaddingBottom { get; private set; }

        public int Width => mvRight - mvLeft;

        public int Height => mvBottom - mvTop;

        internal int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int ScrollX { get; private set; }

        public int ScrollY { get; private set; }

        public ViewGroup Parent { get; internal set; }

        internal bool IsAttachedToWindow { get; private set; }

        /// <summary>
        /// The window's token while the view is attached to one.
        /// </summary>
        public IBinder WindowToken => IsAttachedToWindow ? RootView as IBinder : null;

        internal View RootView
        {
            get
            {
                View lvView = this;
                while (lvView.Parent != null)
                {
                    lvView = lvView.Parent;
                }
                return lvView;
            }
        }

        internal bool IsFocused => svFocused == this;

        internal bool HasFocusWithin
        {
            get
            {
                for (View lvView = svFocused; lvView != null; lvView = lvView.Parent)
                {
                    if (lvView == this)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public Animation Animation
        {
            get => mvAnimation;
            set
            {
                mvAnimation?.Cancel();
                mvAnimation = value;
                mvAnimation?.Start();
            }
        }

        public View FindViewById(int pId)
        {
            return FindViewTraversal(pId);
        }

        public T FindViewById<T>(int pId) where T : View
        {
            return (T)FindViewTraversal(pId);
        }

        internal virtual View FindViewTraversal(int pId)
        {
            return Id == pId ? this : null;
        }

        public virtual void SetPadding(int pLeft, int pTop, int pRight, int pBottom)
        {
            PaddingLeft = pLeft;
            PaddingTop = pTop;
            PaddingRight = pRight;
            PaddingBottom = pBottom;
        }

        public void SetBackground(Drawable pBackground)
        {
            Background = pBackground;
        }

        public void SetBackgroundDrawable(Drawable pBackground)
        {
            Background = pBackground;
        }

        public virtual void SetBackgroundColor(Color pColor)
        {
            Background = new ColorDrawable(pColor);
        }

        public void SetOnClickListener(IOnClickListener pListener)
        {
            mvClickListener = pListener;
        }

        public void SetOnTouchListener(IOnTouchListener pListener)
        {
            mvTouchListener = pListener;
        }

        public void AddOnAttachStateChangeListener(IOnAttachStateChangeListener pListener)
        {
            mvAttachListeners.Add(pListener);
        }

        /// <summary>
        /// A click, as a tap on the screen gives one: the click listener and the Click event.
        /// </summary>
        public bool PerformClick()
        {
            // The listener and the Click event are kept apart and both run; in Xamarin.Android the
            // Click event rides on the view's click listener, so SetOnClickListener would replace
            // its handlers.
            mvClickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return mvClickListener != null || Click != null;
        }

        /// <summary>
        /// Empty: no redraw is scheduled, unlike Android.
        /// </summary>
        public void Invalidate()
        {
        }

        public void SetWillNotDraw(bool pWillNotDraw)
        {
        }

        public virtual void Draw(Canvas pCanvas)
        {
            OnDraw(pCanvas);
        }

        protected virtual void OnDraw(Canvas pCanvas)
        {
        }

        public void Measure(int pWidthMeasureSpec, int pHeightMeasureSpec)
        {
            // Nothing checks that OnMeasure set a size; Android throws when it does not.
            OnMeasure(pWidthMeasureSpec, pHeightMeasureSpec);
        }

        protected virtual void OnMeasure(int pWidthMeasureSpec, int pHeightMeasureSpec)
        {
            // Asks for 0 where Android's default uses the suggested minimum size from the
            // background and the minimum width and height.
            SetMeasuredDimension(DefaultSize(0, pWidthMeasureSpec), DefaultSize(0, pHeightMeasureSpec));
        }

        protected void SetMeasuredDimension(int pWidth, int pHeight)
        {
            MeasuredWidth = pWidth;
            MeasuredHeight = pHeight;
        }

        /// <summary>
        /// pWanted, bounded by the spec: capped for AtMost, replaced for Exactly.
        /// </summary>
        internal static int DefaultSize(int pWanted, int pMeasureSpec)
        {
            int lvSize = MeasureSpec.GetSize(pMeasureSpec);
            switch (MeasureSpec.GetMode(pMeasureSpec))
            {
                case MeasureSpecMode.Exactly:
                    return lvSize;
                case MeasureSpecMode.AtMost:
                    // Android's getDefaultSize gives the spec size for AtMost too; here the
                    // smaller one wins, so the default OnMeasure measures 0 under AtMost.
                    return Math.Min(pWanted, lvSize);
                default:
                    return pWanted;
            }
        }

        public void Layout(int pLeft, int pTop, int pRight, int pBottom)
        {
            int lvOldWidth = Width;
            int lvOldHeight = Height;
            bool lvChanged = pLeft != mvLeft || pTop != mvTop || pRight != mvRight || pBottom != mvBottom;
            mvLeft = pLeft;
            mvTop = pTop;
            mvRight = pRight;
            mvBottom = pBottom;
            if (Width != lvOldWidth || Height != lvOldHeight)
            {
                OnSizeChanged(Width, Height, lvOldWidth, lvOldHeight);
            }
            OnLayout(lvChanged, pLeft, pTop, pRight, pBottom);
        }

        protected virtual void OnLayout(bool pChanged, int pLeft, int pTop, int pRight, int pBottom)
        {
        }

        protected virtual void OnSizeChanged(int pW, int pH, int pOldw, int pOldh)
        {
        }

        public void GetHitRect(Rect pOutRect)
        {
            pOutRect.Left = mvLeft + (int)TranslationX;
            pOutRect.Top = mvTop + (int)TranslationY;
            pOutRect.Right = mvRight + (int)TranslationX;
            pOutRect.Bottom = mvBottom + (int)TranslationY;
        }

        public bool RequestFocus()
        {
            // Any visible view may take focus, and one focus serves the whole process; Android
            // also requires the view to be focusable.
            if (svFocused == this || Visibility != ViewStates.Visible)
            {
                return svFocused == this;
            }
            View lvOld = svFocused;
            svFocused = this;
            lvOld?.OnFocusChanged(false);
            OnFocusChanged(true);
            return true;
        }

        public void ClearFocus()
        {
            if (svFocused == this)
            {
                svFocused = null;
                OnFocusChanged(false);
            }
        }

        internal static View Focused => svFocused;

        private void OnFocusChanged(bool pHasFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(pHasFocus));
        }

        /// <summary>
        /// Runs the action on the main thread's queue.
        /// </summary>
        public bool Post(Action pAction)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(pAction);
            return true;
        }

        public void StartAnimation(Animation pAnimation)
        {
            Animation = pAnimation;
        }

        public void ClearAnimation()
        {
            Animation = null;
        }

        public virtual void ScrollTo(int pX, int pY)
        {
            // Only stores the offsets; Android also raises OnScrollChanged when they change.
            ScrollX = pX;
            ScrollY = pY;
        }

        public virtual bool DispatchTouchEvent(MotionEvent pEvent)
        {
            if (mvTouchListener != null && mvTouchListener.OnTouch(this, pEvent))
            {
                return true;
            }
            return OnTouchEvent(pEvent);
        }

        public virtual bool OnTouchEvent(MotionEvent pEvent)
        {
            // Any Up clicks; Android's View clicks only when the view is clickable and the touch
            // that began on it is released still inside it.
            if (pEvent.Action == MotionEventActions.Up)
            {
                return PerformClick();
            }
            return mvClickListener != null || Click != null;
        }

        public virtual bool DispatchKeyEvent(KeyEvent pEvent)
        {
            // Always false: Android's View passes keys to its key listener and to OnKeyDown or
            // OnKeyUp.
            return false;
        }

        internal virtual void DispatchAttachedToWindow(bool pAttached)
        {
            if (IsAttachedToWindow == pAttached)
            {
                return;
            }
            IsAttachedToWindow = pAttached;
            foreach (IOnAttachStateChangeListener lvListener in mvAttachListeners.ToArray())
            {
                if (pAttached)
                {
                    lvListener.OnViewAttachedToWindow(this);
                }
                else
                {
                    lvListener.OnViewDetachedFromWindow(this);
                }
            }
            if (pAttached)
            {
                ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this));
            }
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View pV);
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View pV, MotionEvent pE);
        }

        public interface IOnAttachStateChangeListener : Android.Runtime.IJavaObject
        {
            void OnViewAttachedToWindow(View pAttachedView);

            void OnViewDetachedFromWindow(View pDetachedView);
        }

        public sealed class MeasureSpec
        {
            private const int MODE_MASK = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int pSize, MeasureSpecMode pMode)
            {
                return (pSize & ~MODE_MASK) | ((int)pMode & MODE_MASK);
            }

            public static int GetSize(int pMeasureSpec)
            {
                return pMeasureSpec & ~MODE_MASK;
            }

            public static MeasureSpecMode GetMode(int pMeasureSpec)
            {
                return (MeasureSpecMode)(pMeasureSpec & MODE_MASK);
            }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool pHandled)
            {
                Handled = pHandled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool pHasFocus)
            {
                HasFocus = pHasFocus;
            }

            public bool HasFocus { get; }
        }

        public class ViewAttachedToWindowEventArgs : EventArgs
        {
            public ViewAttachedToWindowEventArgs(View pAttachedView)
            {
                AttachedView = pAttachedView;
            }

            public View AttachedView { get; }
        }
    }

    /// <summary>
    /// A plain colour as a drawable.
    /// </summary>
    internal sealed class ColorDrawable : Drawable
    {
        internal ColorDrawable(Color pColor)
        {
            Color = pColor;
        }

        internal Color Color { get; }
    }
}
