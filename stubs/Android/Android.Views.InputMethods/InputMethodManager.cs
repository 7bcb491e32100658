// Stands in for Android.Views.InputMethods (Mono.Android): the soft keyboard, which is up while
// an editable view has the focus until it is hidden.
using Android.OS;
using Android.Widget;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();
        private View mvHiddenFor;

        public bool IsActive
        {
            get
            {
                View lvFocused = View.Focused;
                return lvFocused is EditText lvEdit && lvEdit.ShowSoftInputOnFocus && lvFocused != mvHiddenFor;
            }
        }

        public bool HideSoftInputFromWindow(IBinder pWindowToken, HideSoftInputFlags pFlags)
        {
            if (!IsActive)
            {
                return false;
            }
            mvHiddenFor = View.Focused;
            return true;
        }
    }
}
