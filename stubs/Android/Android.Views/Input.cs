// Stands in for android.view's input classes (Mono.Android): touch and key events, gravity and
// the gesture detector.
using System;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
        Center = 17,
        Start = 8388611,
        End = 8388613,
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    [Flags]
    public enum KeyEventFlags
    {
        SoftKeyboard = 2,
        KeepTouchMode = 4,
    }

    [Flags]
    public enum MetaKeyStates
    {
        None = 0,
    }

    public enum Keycode
    {
        Num0 = 7,
        Num1 = 8,
        Num2 = 9,
        Num3 = 10,
        Num4 = 11,
        Num5 = 12,
        Num6 = 13,
        Num7 = 14,
        Num8 = 15,
        Num9 = 16,
        Clear = 28,
        Period = 56,
        Enter = 66,
        Del = 67,
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float mvX;
        private float mvY;

        private MotionEvent(long pDownTime, long pEventTime, MotionEventActions pAction, float pX, float pY)
        {
            DownTime = pDownTime;
            EventTime = pEventTime;
            Action = pAction;
            mvX = pX;
            mvY = pY;
        }

        public MotionEventActions Action { get; }

        internal long DownTime { get; }

        internal long EventTime { get; }

        /// <summary>
        /// A touch at (pX, pY) px in the receiving view, as the touch screen reports one.
        /// </summary>
        internal static MotionEvent Obtain(long pDownTime, long pEventTime, MotionEventActions pAction, float pX, float pY, MetaKeyStates pMetaState)
        {
            // The meta state is dropped, unlike Android's MotionEvent.obtain, which keeps it.
            return new MotionEvent(pDownTime, pEventTime, pAction, pX, pY);
        }

        public float GetX()
        {
            return mvX;
        }

        public float GetY()
        {
            return mvY;
        }

        public void SetLocation(float pX, float pY)
        {
            mvX = pX;
            mvY = pY;
        }

        internal void OffsetLocation(float pDeltaX, float pDeltaY)
        {
            mvX += pDeltaX;
            mvY += pDeltaY;
        }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(long pDownTime, long pEventTime, KeyEventActions pAction, Keycode pCode, int pRepeat, MetaKeyStates pMetaState, int pDeviceId, int pScancode, KeyEventFlags pFlags)
        {
            // Only the key code is kept; Android's KeyEvent also keeps the action, repeat count,
            // meta state, device, scan code and flags.
            KeyCode = pCode;
        }

        public Keycode KeyCode { get; }

        /// <summary>
        /// The character a number key types: a digit, or '.' for the period key; '\0' otherwise.
        /// </summary>
        public char Number
        {
            get
            {
                if (KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9)
                {
                    return (char)('0' + (KeyCode - Keycode.Num0));
                }
                return KeyCode == Keycode.Period ? '.' : '\0';
            }
        }
    }

    /// <summary>
    /// Turns a stream of touches into down, tap, scroll, long-press and fling callbacks.
    /// </summary>
    public class GestureDetector : Java.Lang.Object
    {
        private const float TOUCH_SLOP = 24;
        private const long LONG_PRESS_MS = 500;
        private readonly IOnGestureListener mvListener;
        private MotionEvent mvDown;
        private MotionEvent mvLast;
        private bool mvMoved;

        public GestureDetector(Context pContext, IOnGestureListener pListener)
        {
            mvListener = pListener;
        }

        public bool OnTouchEvent(MotionEvent pEvent)
        {
            switch (pEvent.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    mvDown = Copy(pEvent);
                    mvLast = mvDown;
                    mvMoved = false;
                    return mvListener.OnDown(pEvent);
                case MotionEventActions.Move:
                    if (mvDown == null)
                    {
                        return false;
                    }
                    mvMoved |= Math.Abs(pEvent.GetX() - mvDown.GetX()) > TOUCH_SLOP || Math.Abs(pEvent.GetY() - mvDown.GetY()) > TOUCH_SLOP;
                    bool lvScrolled = mvMoved && mvListener.OnScroll(mvDown, pEvent, mvLast.GetX() - pEvent.GetX(), mvLast.GetY() - pEvent.GetY());
                    mvLast = Copy(pEvent);
                    return lvScrolled;
                case MotionEventActions.Up:
                    if (mvDown == null)
                    {
                        return false;
                    }
                    MotionEvent lvDown = mvDown;
                    mvDown = null;
                    mvMoved |= Math.Abs(pEvent.GetX() - lvDown.GetX()) > TOUCH_SLOP || Math.Abs(pEvent.GetY() - lvDown.GetY()) > TOUCH_SLOP;
                    if (!mvMoved)
                    {
                        // A long press is judged only when the finger lifts; Android raises
                        // OnLongPress from a timer while the finger is still down, and OnShowPress
                        // is never called here.
                        if (pEvent.EventTime - lvDown.EventTime >= LONG_PRESS_MS)
                        {
                            mvListener.OnLongPress(lvDown);
                            return true;
                        }
                        return mvListener.OnSingleTapUp(pEvent);
                    }
                    // Any Up past the slop is a fling, with the velocity averaged over the whole
                    // gesture; Android uses a velocity tracker and a minimum fling speed. For
                    // example, 300 px in 250 ms gives 1200 px/s.
                    float lvSeconds = Math.Max(pEvent.EventTime - lvDown.EventTime, 1) / 1000f;
                    return mvListener.OnFling(lvDown, pEvent, (pEvent.GetX() - lvDown.GetX()) / lvSeconds, (pEvent.GetY() - lvDown.GetY()) / lvSeconds);
            }
            return false;
        }

        private static MotionEvent Copy(MotionEvent pEvent)
        {
            return MotionEvent.Obtain(pEvent.DownTime, pEvent.EventTime, pEvent.Action, pEvent.GetX(), pEvent.GetY(), MetaKeyStates.None);
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent pE);

            bool OnFling(MotionEvent pE1, MotionEvent pE2, float pVelocityX, float pVelocityY);

            void OnLongPress(MotionEvent pE);

            bool OnScroll(MotionEvent pE1, MotionEvent pE2, float pDistanceX, float pDistanceY);

            void OnShowPress(MotionEvent pE);

            bool OnSingleTapUp(MotionEvent pE);
        }
    }
}
