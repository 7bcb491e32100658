// Stands in for android.view.ViewGroup (Mono.Android): children, layout params, and passing
// window attachment, view lookup, touches and keys down the tree.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View
    {
        private readonly List<View> mvChildren = new List<View>();

        protected ViewGroup(Context pContext) : base(pContext)
        {
        }

        protected ViewGroup(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        protected ViewGroup(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr) : base(pContext, pAttrs, pDefStyleAttr)
        {
        }

        protected ViewGroup(Context pContext, IAttributeSet pAttrs, int pDefStyleAttr, int pDefStyleRes) : base(pContext, pAttrs, pDefStyleAttr, pDefStyleRes)
        {
        }

        public int ChildCount => mvChildren.Count;

        public View GetChildAt(int pIndex)
        {
            return pIndex >= 0 && pIndex < mvChildren.Count ? mvChildren[pIndex] : null;
        }

        public void AddView(View pChild)
        {
            AddView(pChild, pChild.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public void AddView(View pChild, int pIndex)
        {
            AddView(pChild);
            mvChildren.Remove(pChild);
            mvChildren.Insert(pIndex < 0 ? mvChildren.Count : pIndex, pChild);
        }

        public virtual void AddView(View pChild, LayoutParams pParams)
        {
            if (pChild.Parent != null)
            {
                throw new Java.Lang.Exception("The specified child already has a parent.");
            }
            pChild.LayoutParameters = pParams;
            pChild.Parent = this;
            mvChildren.Add(pChild);
            if (IsAttachedToWindow)
            {
                pChild.DispatchAttachedToWindow(true);
            }
        }

        public void RemoveView(View pChild)
        {
            if (mvChildren.Remove(pChild))
            {
                pChild.Parent = null;
                pChild.DispatchAttachedToWindow(false);
            }
        }

        public void RemoveAllViews()
        {
            foreach (View lvChild in mvChildren.ToArray())
            {
                RemoveView(lvChild);
            }
        }

        protected LayoutParams GenerateDefaultLayoutParams()
        {
            return GenerateLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        /// <summary>
        /// The layout params of this group's kind.
        /// </summary>
        internal virtual LayoutParams GenerateLayoutParams(int pWidth, int pHeight)
        {
            return new LayoutParams(pWidth, pHeight);
        }

        internal override View FindViewTraversal(int pId)
        {
            if (Id == pId)
            {
                return this;
            }
            foreach (View lvChild in mvChildren)
            {
                View lvFound = lvChild.FindViewTraversal(pId);
                if (lvFound != null)
                {
                    return lvFound;
                }
            }
            return null;
        }

        internal override void DispatchAttachedToWindow(bool pAttached)
        {
            base.DispatchAttachedToWindow(pAttached);
            foreach (View lvChild in mvChildren.ToArray())
            {
                lvChild.DispatchAttachedToWindow(pAttached);
            }
        }

        protected virtual bool DrawChild(Canvas pCanvas, View pChild, long pDrawingTime)
        {
            // The canvas is not moved or clipped to the child's bounds, as Android does before
            // drawing it.
            pChild.Draw(pCanvas);
            return false;
        }

        public override void Draw(Canvas pCanvas)
        {
            base.Draw(pCanvas);
            foreach (View lvChild in mvChildren.ToArray())
            {
                if (lvChild.Visibility == ViewStates.Visible)
                {
                    DrawChild(pCanvas, lvChild, Java.Lang.JavaSystem.CurrentTimeMillis());
                }
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent pEvent)
        {
            return false;
        }

        /// <summary>
        /// Offers the touch to the topmost visible child under it, unless this group intercepts.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent pEvent)
        {
            if (!OnInterceptTouchEvent(pEvent))
            {
                var lvHit = new Rect();
                // Each event is hit-tested anew; Android picks the target on Down and sends the
                // rest of the gesture to it, with a Cancel when the group starts to intercept.
                for (int i = mvChildren.Count - 1; i >= 0; i--)
                {
                    View lvChild = mvChildren[i];
                    lvChild.GetHitRect(lvHit);
                    if (lvChild.Visibility == ViewStates.Visible && lvHit.Left <= pEvent.GetX() && pEvent.GetX() < lvHit.Right && lvHit.Top <= pEvent.GetY() && pEvent.GetY() < lvHit.Bottom)
                    {
                        pEvent.OffsetLocation(-lvHit.Left, -lvHit.Top);
                        bool lvHandled = lvChild.DispatchTouchEvent(pEvent);
                        pEvent.OffsetLocation(lvHit.Left, lvHit.Top);
                        if (lvHandled)
                        {
                            return true;
                        }
                    }
                }
            }
            return base.DispatchTouchEvent(pEvent);
        }

        /// <summary>
        /// Keys go to the child that holds the focus.
        /// </summary>
        public override bool DispatchKeyEvent(KeyEvent pEvent)
        {
            View lvTarget = mvChildren.Find(c => c.HasFocusWithin);
            return lvTarget != null ? lvTarget.DispatchKeyEvent(pEvent) : base.DispatchKeyEvent(pEvent);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int pWidth, int pHeight)
            {
                Width = pWidth;
                Height = pHeight;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            /// <summary>
            /// Carries no margins, unlike Android's, which keeps left, top, right and bottom
            /// margins.
            /// </summary>
            public MarginLayoutParams(int pWidth, int pHeight) : base(pWidth, pHeight)
            {
            }
        }
    }
}
