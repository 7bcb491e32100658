/*
 * A numeric keypad with a wheel picker beside it. Each button click is turned into a synthesized
 * key-down KeyEvent and sent through this view's DispatchKeyEvent, which raises KeyPressEvent for
 * the host. SetWheelDataSource rebuilds the wheel's adapter. Wheel changes raise
 * EditTextChangEvent with the selected text and the scroll-or-click flag, and in calculator and
 * number modes, positions near either end of the list raise UpdateWheelDatasEvent. KeyboardMode
 * decides what the period key does ('.', '000', or toggling a lock setting kept in user shared
 * storage) and what the quote key says. InitView runs in both constructors and must finish before
 * KeyboardMode is set, because the setter writes to the buttons.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Views.Animations;
using Java.Lang;
using System.Collections.Generic;
using DraveRix.Enums;
using Xamarin.Forms.Platform.Android;
using DraveRix.Theme;
using DraveRix.Droid.Controls.Wheel;
using DraveRix.Droid.Controls.Wheel.Widget;
using Xamarin.Forms;
using DraveRix.Interface;
using DraveRix.Utils;
using DraveRix.Models;
using DraveRix.Droid.Theme;
using Animation = Android.Views.Animations.Animation;
using Button = Android.Widget.Button;
using Exception = System.Exception;
using View = Android.Views.View;

namespace DraveRix.Droid.Controls
{
    public class CustomKeyboardView : LinearLayout,
        View.IOnClickListener,
        Wheel.Widget.IOnWheelChangedListener,
        Wheel.Widget.IOnWheelClickedListener,
        Wheel.Widget.IOnWheelScrollListener
    {
        /// <summary>
        /// Chooses the period key's behaviour and the quote key's label; KEYBOARD_CASH also changes
        /// the flag passed to the adapter's GetPosition.
        /// </summary>
        private KeyboardMode mvKeyboardMode;
        private string mvFormatPattern;
        /// <summary>
        /// Copy of the stored "EnterKeyPadIsLock" setting; it is read and toggled only in modes
        /// other than calculator and number.
        /// </summary>
        private bool mvKeyPadIsLock;
        private WheelView mvWheelView;
        /// <summary>
        /// Replaced with a new instance on every data update and null until the first one.
        /// </summary>
        private OrderPriceQtyWheelAdapter mvOrderPriceQtyWheelAdapter;
        /// <summary>
        /// Forwarded as ArgumentValue in EditTextChangEvent. It is set to true when scrolling
        /// starts, or to the caller's flag in SetKeyBoardWheelItemByItem, and otherwise keeps its
        /// last value.
        /// </summary>
        private bool mvIsScrollOrClick;
        /// <summary>
        /// Button sizes in pixels, computed once in InitView from the app's area width and density.
        /// </summary>
        private int mvBtnWidth;
        private int mvQuoteBtnWidth;
        private int mvBtnHeight;
        private Button mvBtnNum1;
        private Button mvBtnNum2;
        private Button mvBtnNum3;
        private Button mvBtnNum4;
        private Button mvBtnNum5;
        private Button mvBtnNum6;
        private Button mvBtnNum7;
        private Button mvBtnNum8;
        private Button mvBtnNum9;
        private Button mvBtnNum0;
        private Button mvBtnPeriod;
        private Button mvBtnDele;
        private Button mvBtnAc;
        private Button mvBtnQuote;
        /// <summary>
        /// Raised for every key event that reaches this view, including the synthesized key-down
        /// events from the buttons.
        /// </summary>
        public event EventHandler<KeyEvent> KeyPressEvent;
        /// <summary>
        /// Raised with null arguments so the host can reload the wheel's data.
        /// </summary>
        public event EventHandler UpdateWheelDatasEvent;
        /// <summary>
        /// The raised ArgumentInfo carries the scroll-or-click flag in ArgumentValue and the
        /// selected item's text in ArgumentValue2.
        /// </summary>
        public event EventHandler<ArgumentInfo> EditTextChangEvent;

        public CustomKeyboardView(Context pContext) : base(pContext)
        {
            InitView();
        }
        public CustomKeyboardView(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
            InitView();
        }
        public void ShowWithAnimation(Animation pAnimation)
        {
            // Visibility is set only when the animation ends. Each call adds another handler to
            // the same Animation object.
            pAnimation.AnimationEnd += (sender, e) =>
            {
                this.Visibility = ViewStates.Visible;
            };
            this.Animation = pAnimation;
        }
        public KeyboardMode KeyboardMode
        {
            get
            {
                return mvKeyboardMode;
            }
            set
            {
                mvKeyboardMode = value;
                // In calculator and number modes, only the texts change; the period key's
                // background stays as it was. In every other mode, the period key keeps its text
                // and shows the lock or unlock drawable that matches the stored setting.
                switch (mvKeyboardMode)
                {
                    case KeyboardMode.KEYBOARD_CALCULATOR:
                        mvBtnPeriod.Text = ".";
                        mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadOK");
                        break;
                    case KeyboardMode.KEYBOARD_NUMBER:
                        mvBtnPeriod.Text = "000";
                        mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadOK");
                        break;
                    default:
                        mvKeyPadIsLock = Utility.IsBoolean(DependencyService.Get<ICrossPlatformServices>().ReadUserShared("EnterKeyPadIsLock", "N"));
                        mvBtnPeriod.Background = mvKeyPadIsLock ? SkinEngineManager.GetInstance().GetDrawable("keyboard_lock_drawable_selector") : SkinEngineManager.GetInstance().GetDrawable("keyboard_unlock_drawable_selector");
                        mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadQuote");
                        break;
                }
            }
        }
        public string FormatPattern
        {
            get
            {
                return mvFormatPattern;
            }
            set
            {
                mvFormatPattern = value;
            }
        }
        public void SetWheelDataSource(List<string> pWheelDataSource)
        {
            UpdateWheelDataSource(pWheelDataSource);
        }
        public void InitView()
        {
            // The layout is inflated with this view as its parent, so the buttons it finds belong
            // to this view.
            View lvView = LayoutInflater.From(this.Context).Inflate(Resource.Layout.layout_direct_price_keyboard, this);
            lvView.FindViewById<LinearLayout>(Resource.Id.layout_operation_bar).SetBackgroundColor(ThemeUtils.GetColorByRscId("keyboard_background_color").ToAndroid());
            int lvMargin = (int)(3 * App.AppDensity);
            // The keypad gets 65% of the width left after five margins, split into three columns.
            // Example with width 360 and density 2: the margin is 6, (720 - 30) * 0.65 = 448.5,
            // the cast gives 448, and 448 / 3 = 149.
            mvBtnWidth = (int)((App.AppAreaWidth * App.AppDensity - lvMargin * 5) * 0.65) / 3;
            // The quote key spans two columns plus the margin between them: 149 * 2 + 6 = 304.
            mvQuoteBtnWidth = mvBtnWidth * 2 + lvMargin;
            // The height keeps a 70:47 ratio to the width: 149 * 47 / 70 = 100 with integer
            // division.
            mvBtnHeight = mvBtnWidth * 47 / 70;
            lvView.FindViewById<LinearLayout>(Resource.Id.layout_keyPad).SetPadding(lvMargin, lvMargin, lvMargin, lvMargin);
            FindViewByID(lvView);
            lvView.FindViewById<LinearLayout>(Resource.Id.layout_price_suggest).SetPadding(0, lvMargin, lvMargin, lvMargin);
            mvWheelView = lvView.FindViewById<WheelView>(Resource.Id.wheelview_price);
            // This view listens for value changes, item clicks, selected-item clicks and scrolling
            // on the wheel.
            mvWheelView.AddChangingListener(this);
            mvWheelView.AddClickingListener(this);
            mvWheelView.SelectItemClickingListener = this;
            mvWheelView.AddScrollingListener(this);
        }

        private void FindViewByID(View pView)
        {
            mvBtnNum1 = (Button)pView.FindViewById(Resource.Id.btn_num_1);
            mvBtnNum2 = (Button)pView.FindViewById(Resource.Id.btn_num_2);
            mvBtnNum3 = (Button)pView.FindViewById(Resource.Id.btn_num_3);
            mvBtnNum4 = (Button)pView.FindViewById(Resource.Id.btn_num_4);
            mvBtnNum5 = (Button)pView.FindViewById(Resource.Id.btn_num_5);
            mvBtnNum6 = (Button)pView.FindViewById(Resource.Id.btn_num_6);
            mvBtnNum7 = (Button)pView.FindViewById(Resource.Id.btn_num_7);
            mvBtnNum8 = (Button)pView.FindViewById(Resource.Id.btn_num_8);
            mvBtnNum9 = (Button)pView.FindViewById(Resource.Id.btn_num_9);
            mvBtnNum0 = (Button)pView.FindViewById(Resource.Id.btn_num_0);
            mvBtnPeriod = (Button)pView.FindViewById(Resource.Id.btn_period);
            mvBtnDele = (Button)pView.FindViewById(Resource.Id.btn_delect);
            mvBtnAc = (Button)pView.FindViewById(Resource.Id.btn_ac);
            mvBtnQuote = (Button)pView.FindViewById(Resource.Id.btn_quote);
            List<Button> lvList = new List<Button>();
            lvList.Add(mvBtnNum1);
            lvList.Add(mvBtnNum2);
            lvList.Add(mvBtnNum3);
            lvList.Add(mvBtnNum4);
            lvList.Add(mvBtnNum5);
            lvList.Add(mvBtnNum6);
            lvList.Add(mvBtnNum7);
            lvList.Add(mvBtnNum8);
            lvList.Add(mvBtnNum9);
            lvList.Add(mvBtnNum0);
            lvList.Add(mvBtnAc);
            // The digits and AC share one size, background, 25dip text and click handler. AC's
            // text is then shrunk to 20dip after the loop. The inflated layout must already give
            // each button LayoutParameters, because they are changed in place.
            foreach (Button lvBtnItem in lvList)
            {
                lvBtnItem.LayoutParameters.Width = mvBtnWidth;
                lvBtnItem.LayoutParameters.Height = mvBtnHeight;
                lvBtnItem.Background = SkinEngineManager.GetInstance().GetDrawable("keyboard_defalut_drawable_selector");
                lvBtnItem.SetTextSize(ComplexUnitType.Dip, 25);
                lvBtnItem.SetOnClickListener(this);
            }
            mvBtnAc.Text = ThemeUtils.GetLabel("LabelKeyPadAC");
            mvBtnAc.SetTextSize(ComplexUnitType.Dip, 20);
            mvBtnPeriod.LayoutParameters.Width = mvBtnWidth;
            mvBtnPeriod.LayoutParameters.Height = mvBtnHeight;
            mvBtnPeriod.Background = SkinEngineManager.GetInstance().GetDrawable("keyboard_defalut_drawable_selector");
            mvBtnPeriod.SetTextSize(ComplexUnitType.Dip, 25);
            mvBtnPeriod.SetOnClickListener(this);
            mvBtnDele.LayoutParameters.Width = mvBtnWidth;
            mvBtnDele.LayoutParameters.Height = mvBtnHeight;
            mvBtnDele.Background = SkinEngineManager.GetInstance().GetDrawable("keyboard_cancle_drawable_selector");
            mvBtnDele.SetTextSize(ComplexUnitType.Dip, 25);
            mvBtnDele.SetOnClickListener(this);
            // The quote key is the only double-width button.
            mvBtnQuote.LayoutParameters.Width = mvQuoteBtnWidth;
            mvBtnQuote.LayoutParameters.Height = mvBtnHeight;
            mvBtnQuote.Background = SkinEngineManager.GetInstance().GetDrawable("keyboard_ok_drawable_selector");
            mvBtnQuote.SetTextSize(ComplexUnitType.Dip, 20);
            mvBtnQuote.SetOnClickListener(this);
        }
        public void OnClick(View pView)
        {
            switch (pView.Id)
            {
                case Resource.Id.btn_num_1:
                    OnKeyBoardKeyEvent(Keycode.Num1);
                    break;
                case Resource.Id.btn_num_2:
                    OnKeyBoardKeyEvent(Keycode.Num2);
                    break;
                case Resource.Id.btn_num_3:
                    OnKeyBoardKeyEvent(Keycode.Num3);
                    break;
                case Resource.Id.btn_num_4:
                    OnKeyBoardKeyEvent(Keycode.Num4);
                    break;
                case Resource.Id.btn_num_5:
                    OnKeyBoardKeyEvent(Keycode.Num5);
                    break;
                case Resource.Id.btn_num_6:
                    OnKeyBoardKeyEvent(Keycode.Num6);
                    break;
                case Resource.Id.btn_num_7:
                    OnKeyBoardKeyEvent(Keycode.Num7);
                    break;
                case Resource.Id.btn_num_8:
                    OnKeyBoardKeyEvent(Keycode.Num8);
                    break;
                case Resource.Id.btn_num_9:
                    OnKeyBoardKeyEvent(Keycode.Num9);
                    break;
                case Resource.Id.btn_num_0:
                    OnKeyBoardKeyEvent(Keycode.Num0);
                    break;
                case Resource.Id.btn_period:
                    // In number mode, three Num0 events are sent in a row to type "000".
                    switch (mvKeyboardMode)
                    {
                        case KeyboardMode.KEYBOARD_CALCULATOR:
                            OnKeyBoardKeyEvent(Keycode.Period);
                            break;
                        case KeyboardMode.KEYBOARD_NUMBER:
                            OnKeyBoardKeyEvent(Keycode.Num0);
                            OnKeyBoardKeyEvent(Keycode.Num0);
                            OnKeyBoardKeyEvent(Keycode.Num0);
                            break;
                        default:
                            // The opposite of the current state is saved, then read back, so the
                            // field and the drawable follow whatever the storage returns.
                            string lvKeyPadIsLock = mvKeyPadIsLock ? "N" : "Y";
                            DependencyService.Get<ICrossPlatformServices>().SaveUserShared("EnterKeyPadIsLock", lvKeyPadIsLock);
                            mvKeyPadIsLock = Utility.IsBoolean(DependencyService.Get<ICrossPlatformServices>().ReadUserShared("EnterKeyPadIsLock", "N"));
                            mvBtnPeriod.Background = mvKeyPadIsLock ? SkinEngineManager.GetInstance().GetDrawable("keyboard_lock_drawable_selector") : SkinEngineManager.GetInstance().GetDrawable("keyboard_unlock_drawable_selector");
                            break;
                    }
                    break;
                case Resource.Id.btn_delect:
                    OnKeyBoardKeyEvent(Keycode.Del);
                    break;
                case Resource.Id.btn_ac:
                    OnKeyBoardKeyEvent(Keycode.Clear);
                    break;
                case Resource.Id.btn_quote:
                    OnKeyBoardKeyEvent(Keycode.Enter);
                    break;
            }
        }

        private void OnKeyBoardKeyEvent(Keycode pKeyCode)
        {
            long nowTime = JavaSystem.CurrentTimeMillis();
            // Only a key-down action is created, with down time and event time both set to now and
            // a repeat count of 0; no key-up event is sent.
            KeyEvent lvEvent = new KeyEvent(nowTime, nowTime, KeyEventActions.Down, pKeyCode, 0, MetaKeyStates.None, 0, 0, KeyEventFlags.SoftKeyboard | KeyEventFlags.KeepTouchMode);
            DispatchKeyEvent(lvEvent);
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // The host hears about the key before the base dispatch runs. The base result is still
            // returned.
            KeyPressEvent?.Invoke(this, e);
            return base.DispatchKeyEvent(e);
        }

        private void UpdateWheelDataSource(List<string> pWheelDataSource)
        {
            mvWheelView.InvalidateWheel(true);
            List<string> lvData = pWheelDataSource;
            // A null source becomes an empty list, so the wheel always gets an adapter.
            if (lvData == null)
            {
                lvData = new List<string>();
            }
            UpadteWheelAdapter(lvData);
        }

        /// <summary>
        /// In calculator and number modes the host is asked for fresh data once the selection is
        /// within 8 items of either end.
        /// </summary>
        public void OnChanged(WheelView wheel, int oldValue, int newValue)
        {
            // The text is read from wheel.CurrentItem, not from newValue.
            string lvCurValue = mvOrderPriceQtyWheelAdapter.GetItemContent(wheel.CurrentItem);
            ArgumentInfo agrs = new ArgumentInfo();
            agrs.ArgumentValue = mvIsScrollOrClick;
            agrs.ArgumentValue2 = lvCurValue;
            EditTextChangEvent?.Invoke(this, agrs);
            switch (mvKeyboardMode)
            {
                case KeyboardMode.KEYBOARD_CALCULATOR:
                case KeyboardMode.KEYBOARD_NUMBER:
                    // Example: with 100 items this fires at indexes 0–7 and 93–99. With fewer than
                    // 16 items it fires at every position; with 10 items, for example, any index
                    // is either below 8 or above 2.
                    if (wheel.CurrentItem > mvOrderPriceQtyWheelAdapter.GetItemsCount() - 8 || wheel.CurrentItem < 8)
                    {
                        UpdateWheelDatasEvent?.Invoke(this, null);
                    }
                    break;
            }
        }
        public void OnItemClicked(WheelView wheel, int itemIndex)
        {
            string lvCurValue = mvOrderPriceQtyWheelAdapter.GetItemContent(itemIndex);
            // The flag is set to true before the clicked item becomes current, so the resulting
            // change is reported as user-driven.
            SetKeyBoardWheelItemByItem(true, lvCurValue);
        }
        public void OnScrollingStarted(WheelView wheel)
        {
            // Every wheel change from here on is reported as user-driven until the flag is set
            // again.
            mvIsScrollOrClick = true;
        }
        public void OnScrollingFinished(WheelView wheel)
        {
            switch (mvKeyboardMode)
            {
                case KeyboardMode.KEYBOARD_CALCULATOR:
                case KeyboardMode.KEYBOARD_NUMBER:
                    // This is the same near-end check as in OnChanged, so one scroll can raise
                    // UpdateWheelDatasEvent several times.
                    if (wheel.CurrentItem > mvOrderPriceQtyWheelAdapter.GetItemsCount() - 8 || wheel.CurrentItem < 8)
                    {
                        UpdateWheelDatasEvent?.Invoke(this, null);
                    }
                    break;
            }
        }

        private void UpadteWheelAdapter(List<string> pItems)
        {
            // Each update builds a fresh adapter with 20-size text instead of changing the old
            // one.
            mvOrderPriceQtyWheelAdapter = new OrderPriceQtyWheelAdapter(Context);
            mvOrderPriceQtyWheelAdapter.ItemTextSize = 20;
            mvOrderPriceQtyWheelAdapter.Items = pItems;
            mvWheelView.ViewAdapter = null;
            mvWheelView.ViewAdapter = mvOrderPriceQtyWheelAdapter;
            // The format is applied only when it is not blank, and after the adapter is attached.
            // A change to FormatPattern therefore takes effect only at the next data update.
            if (!string.IsNullOrWhiteSpace(mvFormatPattern))
            {
                mvOrderPriceQtyWheelAdapter.ContentFormat = mvFormatPattern;
            }
        }

        public void SetKeyBoardWheelItemByItem(bool pIsUpdateWheelCurValue, string pItem)
        {
            // The number break sign is removed before matching against the wheel items; null or
            // blank input is passed on unchanged.
            string lvItem = string.IsNullOrWhiteSpace(pItem) ? pItem : pItem.Replace(Utility.CurNumberBreakSign(), "");
            // Nothing happens before the first SetWheelDataSource call.
            if (mvOrderPriceQtyWheelAdapter != null)
            {
                try
                {
                    bool lvFlag = true;
                    if (mvKeyboardMode == KeyboardMode.KEYBOARD_CASH)
                    {
                        lvFlag = false;
                    }
                    int lvCurItemPosition = mvOrderPriceQtyWheelAdapter.GetPosition(lvItem, lvFlag);
                    // If the item is not found, the selection and mvIsScrollOrClick both stay
                    // unchanged. Any exception during the lookup is swallowed, so a failed lookup
                    // also leaves the wheel unchanged.
                    if (lvCurItemPosition >= 0)
                    {
                        mvIsScrollOrClick = pIsUpdateWheelCurValue;
                        mvWheelView.CurrentItem = lvCurItemPosition;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Reapplies the AC and quote labels for the current mode, without touching the period key
        /// or the lock state.
        /// </summary>
        public void RefreshBtnText()
        {
            mvBtnAc.Text = ThemeUtils.GetLabel("LabelKeyPadAC");
            switch (mvKeyboardMode)
            {
                case KeyboardMode.KEYBOARD_CALCULATOR:
                    mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadOK");
                    break;
                case KeyboardMode.KEYBOARD_NUMBER:
                    mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadOK");
                    break;
                default:
                    mvBtnQuote.Text = ThemeUtils.GetLabel("LabelKeyPadQuote");
                    break;
            }
        }
    }
}
