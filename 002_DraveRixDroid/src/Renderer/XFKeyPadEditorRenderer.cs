/*
 * Connects an XFKeyPadEditor to an Android EditText and, when IsUseCustomKeyPad is set, replaces
 * the system keyboard with an in-app CustomKeyboardView placed at the bottom of the activity's
 * content. Keys from that view go to OnKeyPressEvent, which edits the text at the selection. It
 * then reshapes the text by KeyboardMode: StockCode selects a wheel item, Price pads or trims
 * decimals, and Qty limits digits and groups them. Focus changes show the keypad with an animation
 * or hide it, and Price and Qty values are formatted on blur. mvIsKeyPressInput is raised on each
 * key and cleared after a Price or Qty update, and OnElementPropertyChanged reads it to tell typed
 * text from text set elsewhere.
 */
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using DraveRix.Utils;
using Android.Text;
using Android.Util;
 


using DraveRix.Controls;
using DraveRix.Droid;
using System.ComponentModel;
using DraveRix.Common;
using DraveRix.Droid.Theme;
using DraveRix.Droid.Controls;
using DraveRix.Enums;
using DraveRix.Droid.Renderer;
using DraveRix.Interface;
using DraveRix.Models;
using Android.Views.Animations; 
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Text.Method;

[assembly:ExportRenderer(typeof(XFKeyPadEditor), typeof(XFKeyPadEditorRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFKeyPadEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// Set on every custom key press and cleared by UpdateTextAndWheelDataSource; the StockCode
        /// path does not clear it, so it stays true after stock code typing.
        /// </summary>
        private bool mvIsKeyPressInput;
        private bool mvIsEnabled;
        private bool mvIsCustometKeyPad;
        private bool mvHasFocus;
        private EditText mvEditTextControl;
        private XFKeyPadEditor mvSourceView;
        private CustomKeyboardView mvKeyboardView;
        /// <summary>
        /// Text of the current wheel item, kept unformatted; passed back to the keypad when the
        /// wheel data source is replaced.
        /// </summary>
        private string mvWheelCurrentValue;
        public XFKeyPadEditorRenderer(Context context)
                : base(context)
        {

        }

        protected override void OnElementChanged (ElementChangedEventArgs<Xamarin.Forms.Editor> e)
		{
			// The base call must run first, because it creates the EditText that Control returns
			// and every later step uses.
			base.OnElementChanged (e);

            // The focus handler, the keypad view events and the keypad added to the container are
            // detached here.
            if (e.OldElement != null && Control != null)
            {
                mvEditTextControl.FocusChange -= ControlOnFocusChange;
                ReleaseKeyboardView();
            }
            
            if ((e.NewElement != null) && (Control != null))
		    {
                // The element is cast directly, so this renderer must only be registered for
                // XFKeyPadEditor, as the assembly attribute does.
                mvSourceView = (XFKeyPadEditor)e.NewElement;
                mvEditTextControl = this.Control;
                mvEditTextControl.SetSingleLine(true);
                mvIsCustometKeyPad = mvSourceView.IsUseCustomKeyPad;
                mvIsEnabled = mvSourceView.IsEnabled;

                if (mvIsCustometKeyPad)
                {
                    //自定义键盘初始化
                    this.UpdateInputFilters();
                    mvWheelCurrentValue = mvSourceView.WheelCurrentValue;
                    Activity activity = Context as Android.App.Activity;
                    Android.Views.View _root = activity.Window.DecorView.FindViewById(Android.Resource.Id.Content);
                    activity.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
                    // The keypad is added to the first child of the activity's content view, which
                    // is cast to ViewGroup; the RelativeLayout rule below only takes effect when
                    // that container is a RelativeLayout.
                    ViewGroup _container = (ViewGroup)((ViewGroup)_root).GetChildAt(0);
                    mvKeyboardView = new CustomKeyboardView(base.Context);
                    mvKeyboardView.KeyboardMode = mvSourceView.KeyboardType;
                    mvKeyboardView.FormatPattern = mvSourceView.FormatPattern; 
                    mvKeyboardView.SetWheelDataSource(mvSourceView.WheelDataSource);
                    mvKeyboardView.KeyPressEvent += OnKeyPressEvent;
                    mvKeyboardView.EditTextChangEvent += OnEditTextChangEvent;
                    mvKeyboardView.UpdateWheelDatasEvent += OnUpdateWheelDatasEvent;
                    Android.Widget.RelativeLayout.LayoutParams rl = new Android.Widget.RelativeLayout.LayoutParams(
                        ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    rl.AddRule(LayoutRules.AlignParentBottom); //放在底部
                    _container.AddView(mvKeyboardView, rl);
                    // The keypad starts hidden and is shown only when the field gains focus,
                    // through ControlOnFocusChange.
                    mvKeyboardView.Visibility = ViewStates.Gone;

                    // Disabling the soft input on focus, together with the StateAlwaysHidden mode
                    // above, keeps the system keyboard from covering the custom keypad.
                    mvEditTextControl.ShowSoftInputOnFocus = false;
                    mvEditTextControl.FocusChange += ControlOnFocusChange;
                    // The shared element can now ask this renderer to refresh the keypad's button
                    // captions.
                    mvSourceView.RefreshBtnTextAction = new Action(RefreshBtnText);
         
                }

                // Select-all on focus means the next key replaces the whole value, because
                // OnKeyPressEvent removes the selected range before inserting.
                mvEditTextControl.SetSelectAllOnFocus(true);
                SetBackgroundDrawable();

                if (!string.IsNullOrWhiteSpace(mvSourceView.Placeholder))
                {
                    mvEditTextControl.Hint = mvSourceView.Placeholder;
                }

                SetTextAlignment();
                UpdatePadding();
		    }
		}
        private void OnEditTextChangEvent(object sender, ArgumentInfo pArgInfo)
        {
            // ArgumentValue carries the "format required" flag and ArgumentValue2 the new text;
            // the event is ignored unless both are present and the flag is true.
            if (pArgInfo != null && pArgInfo.ArgumentValue != null && pArgInfo.ArgumentValue2 != null)
            {
                bool isFormatRequired = (bool)pArgInfo.ArgumentValue;
                string textValue = (string)pArgInfo.ArgumentValue2;
                if (isFormatRequired) {
                    //添加修改数量数组格式
                    if (string.IsNullOrWhiteSpace(mvSourceView.FormatPattern))
                    {
                        mvEditTextControl.Text = textValue;
                    }
                    else
                    {
                        // Blank text is assigned as it is, because formatting an empty value is
                        // skipped.
                        mvEditTextControl.Text=string.IsNullOrWhiteSpace(textValue)?textValue:Utility.FormatObject(textValue, mvSourceView.FormatPattern);
                    }
                    mvWheelCurrentValue = textValue;
                    // The caret moves to the end so the next key press appends after the new
                    // value.
                    mvEditTextControl.SetSelection(mvEditTextControl.Text.Length);
                }
            }
        }
        private void UpdateTextAndWheelDataSource(string pText)
        {
            // Because the flag is cleared only after this assignment, any Text property change
            // raised by the assignment still sees mvIsKeyPressInput as true.
            mvEditTextControl.Text = pText;
            mvEditTextControl.SetSelection(mvEditTextControl.Text.Length);
            mvSourceView.UpdateWheelDataSourceAction?.Invoke();
            mvIsKeyPressInput = false;
        }
        private void UpdateStockCodeAndSelectWheelItem(string pText)
        {
            // Unlike UpdateTextAndWheelDataSource, this does not clear mvIsKeyPressInput or reload
            // wheel data; it only selects the wheel item that matches the text.
            mvEditTextControl.Text = pText;
            mvEditTextControl.SetSelection(mvEditTextControl.Text.Length);
            mvKeyboardView.SetKeyBoardWheelItemByItem(false, pText);
        }
        private void OnUpdateWheelDatasEvent(object sender,EventArgs e)
        {
            mvSourceView.UpdateWheelDataSourceAction?.Invoke();
        }
        private void ReleaseKeyboardView()
        {
            if (mvKeyboardView == null) return;
            mvKeyboardView.KeyPressEvent -= OnKeyPressEvent;
            mvKeyboardView.EditTextChangEvent -= OnEditTextChangEvent;
            mvKeyboardView.UpdateWheelDatasEvent -= OnUpdateWheelDatasEvent;
            (mvKeyboardView.Parent as ViewGroup)?.RemoveView(mvKeyboardView);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseKeyboardView();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The handler applies each key to the text and selection itself, because the EditText has
        /// no system keyboard; every path writes back through UpdateTextAndWheelDataSource or
        /// UpdateStockCodeAndSelectWheelItem.
        /// </summary>
        private void OnKeyPressEvent(object sender, KeyEvent e)
        {
            if (mvIsCustometKeyPad)
            {
                string editTextValue = mvEditTextControl.Text;
                mvIsKeyPressInput = true;
                Keycode code = e.KeyCode;
                switch (code)
                {
                    case Keycode.Enter:
                        // Enter on blank text does nothing and does not raise Completed.
                        if (!string.IsNullOrWhiteSpace(editTextValue))
                        {
                            switch (mvSourceView.KeyboardType)
                            {
                                case KeyboardMode.Price:
                                    //隐藏自定义虚拟键盘点击输入键的时候
                                    mvEditTextControl.ClearFocus();
                                    mvKeyboardView.Visibility = Android.Views.ViewStates.Gone;
                                    if (!string.IsNullOrWhiteSpace(mvSourceView.FormatPattern))
                                    {
                                        editTextValue = Utility.FormatObject(editTextValue, mvSourceView.FormatPattern);
                                    }
                                    mvEditTextControl.Text = editTextValue;
                                    mvEditTextControl.SetSelection(mvEditTextControl.Text.Length);
                                    mvKeyboardView.SetKeyBoardWheelItemByItem(false, editTextValue);
                                    break;
                                case KeyboardMode.StockCode:
                                    // The "EnterKeyPadIsLock" user setting defaults to "N"; when
                                    // it is true, the keypad stays visible and focus is kept, so
                                    // several codes can be entered in a row.
                                    bool isLock = Utility.IsBoolean(Xamarin.Forms.DependencyService.Get<ICrossPlatformServices>().ReadUserShared("EnterKeyPadIsLock", "N"));
                                    mvKeyboardView.Visibility = isLock ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                                    if (!isLock) mvEditTextControl.ClearFocus();
                                    break;
                                case KeyboardMode.Qty:
                                    //隐藏自定义虚拟键盘点击输入键的时候
                                    mvEditTextControl.ClearFocus();
                                    mvKeyboardView.Visibility = Android.Views.ViewStates.Gone;
                                    if (!string.IsNullOrWhiteSpace(mvSourceView.FormatPattern))
                                    {
                                        editTextValue = Utility.FormatObject(editTextValue, mvSourceView.FormatPattern);
                                    }
                                    mvEditTextControl.Text = editTextValue;
                                    mvEditTextControl.SetSelection(mvEditTextControl.Text.Length);
                                    mvKeyboardView.SetKeyBoardWheelItemByItem(false, editTextValue);
                                    break;
                            }
                            ((IEditorController)base.Element).SendCompleted();
                        }
                        return;
                    case Keycode.Clear:
                        // Clear empties the text, and the break after it leads to the guard below,
                        // which stops the insert code from running.
                        UpdateTextAndWheelDataSource(string.Empty);
                        break;
                    case Keycode.Del:
                        string editTextValueTeArea1 = string.Empty;
                        int selectionStart1 = mvEditTextControl.SelectionStart;
                        int selectionEnd1 = mvEditTextControl.SelectionEnd;
                        // With no selection, the final character of the text is removed, whatever
                        // the caret position; with a selection, only the selected range is
                        // removed.
                        if (selectionStart1 == selectionEnd1)
                        {
                            if (editTextValue.Length > 0)
                                editTextValueTeArea1 = editTextValue.Substring(0, editTextValue.Length - 1);
                        }
                        else
                        {
                            editTextValueTeArea1 = editTextValue.Remove(selectionStart1, selectionEnd1 - selectionStart1);
                        }
                        switch (mvSourceView.KeyboardType)
                        {
                            case KeyboardMode.StockCode:
                                // For StockCode, deleting the last character clears the field and
                                // reloads the wheel data; otherwise only the matching wheel item
                                // is selected.
                                if (string.IsNullOrWhiteSpace(editTextValueTeArea1))
                                {
                                    UpdateTextAndWheelDataSource(string.Empty);
                                    return;
                                }
                                else {
                                    UpdateStockCodeAndSelectWheelItem(editTextValueTeArea1);
                                    return;
                                }
                            case KeyboardMode.Price:
                                // Group separators are stripped before reformatting, so deleting a
                                // digit regroups the rest: deleting the final 9 of "123,456,789"
                                // leaves "12345678" before FormatQty runs.
                                editTextValueTeArea1 = FormatPrice(editTextValueTeArea1.Replace(Utility.CurNumberBreakSign(), ""));
                                UpdateTextAndWheelDataSource(editTextValueTeArea1);
                                return;
                            case KeyboardMode.Qty:
                                editTextValueTeArea1 = FormatQty(editTextValueTeArea1.Replace(Utility.CurNumberBreakSign(), ""));
                                UpdateTextAndWheelDataSource(editTextValueTeArea1);
                                return;
                        }
                        return;
                    default:
                        break;
                }

                // Only Clear reaches here from a case that does not return, so this keeps Clear
                // from inserting e.Number.
                if (code == Keycode.Clear) return;

                string editTextValueTemp = string.Empty;
                int selectionStart = mvEditTextControl.SelectionStart;
                int selectionEnd = mvEditTextControl.SelectionEnd;
                if (selectionStart == selectionEnd)
                {
                    // With a collapsed selection, the key's character is inserted at the caret;
                    // otherwise it replaces the selected range.
                    editTextValueTemp = EditTextInsert(editTextValue, selectionStart, e.Number);
                }
                else
                {
                    string editTextTemp = editTextValue.Remove(selectionStart, selectionEnd - selectionStart);
                    editTextValueTemp = EditTextInsert(editTextTemp, selectionStart, e.Number);
                }
                


                switch (mvSourceView.KeyboardType)
                {
                    case KeyboardMode.StockCode:
                        UpdateStockCodeAndSelectWheelItem(editTextValueTemp);
                        return;
                    case KeyboardMode.Price:
                        // If the formatted result equals the current text (for example, an extra
                        // decimal digit trimmed by FormatPrice), nothing is written and the flag
                        // stays set.
                        editTextValueTemp = FormatPrice(editTextValueTemp); 
                        if (editTextValueTemp.Equals(editTextValue)) return;
                        UpdateTextAndWheelDataSource(editTextValueTemp);
                        break;
                    case KeyboardMode.Qty: 
                        editTextValueTemp = FormatQty(editTextValueTemp); 
                        if (!editTextValueTemp.Equals(editTextValue))
                        {
                            UpdateTextAndWheelDataSource(editTextValueTemp);
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Returns the text with the character inserted at pStartIndex of the original text,
        /// separators included. When StockCode already has 5 digits or Qty already has 9
        /// (separators not counted), the key is dropped and the text comes back with its separators
        /// removed.
        /// </summary>
        private string EditTextInsert(string pTextValue, int pStartIndex, char pChar)
        {
            string textValue_noBreakSign = pTextValue.Replace(Utility.CurNumberBreakSign(), "");
			switch (mvSourceView.KeyboardType)
			{
				case KeyboardMode.StockCode:
					if(textValue_noBreakSign.Length < 5)
					{
						textValue_noBreakSign = pTextValue.Insert(pStartIndex, pChar.ToString());
					}
					break;
				case KeyboardMode.Price:
					textValue_noBreakSign = pTextValue.Insert(pStartIndex, pChar.ToString());
					break;
				case KeyboardMode.Qty:
					if(textValue_noBreakSign.Length < 9)
					{
						textValue_noBreakSign = pTextValue.Insert(pStartIndex, pChar.ToString());
					}
					break;
			}
			return textValue_noBreakSign;
        }
		//输入过程即时格式化为 足输小数位, ex:'123' ==> '123.000'
		private string FormatPrice(string pPrice)
		{
			// Blank input is returned unchanged, including null.
			if (string.IsNullOrWhiteSpace(pPrice)) return pPrice;
            string _price = pPrice;
			//step1.确保 '.' 只有一个 : 解决2个小数点的问题 或者 多个
            //ex : '123.456.8' ==> '123.456'
			if (_price.Contains("."))
			{
				// When two or more dots are present, the text is cut at the last dot, dropping it
				// and everything after: '1.23.' becomes '1.23'.
				int _index1 = _price.IndexOf(".");
				int _index2 = _price.LastIndexOf(".");
				if (_index1 != _index2)
					_price = _price.Substring(0, _index2);
			}

			//step2.返回格式化结果:123  ==> 123.000 , 1.2345 ==> 1.234
            string _formatPttern = mvSourceView.FormatPattern;

			if (!string.IsNullOrWhiteSpace(_formatPttern))
			{
                // The fraction length counts the characters after the pattern's first dot; a
                // pattern with no dot gives 0.
                int _formatPtternFractionLength = _formatPttern.Contains(".") ? _formatPttern.Split('.')[1].Length : 0;
				int _priceFractionLength = _price.Contains(".") ? _price.Split('.')[1].Length : 0;

				//注意字符串格式化 : 12345 ==> 12345.000, 1.2345 ==> 1.234
                if (_priceFractionLength == 0)	//value为整数时 : 12345 ==> 12345.000
				{
					// An entry ending with a bare dot, such as '12.', has fraction length 0 but
					// contains a dot, so it is kept as typed and the user can go on to the
					// decimals.
					if (!_price.Contains("."))
					{
						string _format = _formatPttern.Split('.')[0];
						_price = Utility.FormatObject(_price, _format);
					}
				}
                else if (_priceFractionLength < _formatPtternFractionLength) //value为小数位数小时 : 1.2 ==> 1.200
				{
					//得到FORMAT长度
					int indexLength = _formatPttern.Split('.')[0].Length + 1 + _priceFractionLength;
					string _format = _formatPttern.Substring(0, indexLength);
                    // Values that parse to zero, such as '0.0', keep their typed text instead of
                    // going through FormatObject.
                    _price = Utility.ParseDouble(_price) == 0 ? _price : Utility.FormatObject(_price, _format);
                }
				else  //value小数位数多时 : 1.2345678 ==> 1.234
				{
					//得到FORMAT长度
					int indexLength = _price.Split('.')[0].Length + 1 + _formatPtternFractionLength;
					_price = _price.Substring(0, indexLength);
                    _price = Utility.ParseDouble(_price) == 0 ? _price : Utility.FormatObject(_price, _formatPttern);
                }
			}
			return _price;
        }
		//输入过程即时格式化为 千分位, ex:'123456789' ==> '123,456,789'
		private string FormatQty(string pQty)
		{
			if (string.IsNullOrWhiteSpace(pQty)) return pQty;

			string qty = pQty;
			// A leading zero empties the value, so a quantity cannot start with 0; typing 0 into
			// an empty field leaves it empty.
			qty = qty.StartsWith("0") ? string.Empty : qty;
			if (!string.IsNullOrWhiteSpace(qty))
			{
				string _formatPttern = mvSourceView.FormatPattern;
                string _qtyTemp = qty.Replace(Utility.CurNumberBreakSign(), "");
				// The limit of 9 digits is checked after removing separators; values within the
				// limit are passed on with their separators still present.
				if(_qtyTemp.Length > 9)
				{
					qty = _qtyTemp.Substring(0, 9);
				}
				if (!string.IsNullOrWhiteSpace(_formatPttern))
				{
					qty = Utility.FormatObject(qty, _formatPttern);
				}
			}
			return qty;
		}
        private void RefreshBtnText()
        {
            mvKeyboardView.RefreshBtnText();
        }
        /// <summary>
        /// Each focus change hides the system input method again, because focusing the EditText can
        /// bring the system keyboard back.
        /// </summary>
        private void ControlOnFocusChange(object sender, FocusChangeEventArgs e)
        {
            if (mvIsCustometKeyPad)
            {
                //自定义键盘点击的时候由于其获得了焦点所以输入"."的话会弹出刷新的系统键盘，在刷新功能中会隐藏
                Activity activity = Context as Activity;
                activity.Window.DecorView.FindViewById(Android.Resource.Id.Content);
                activity.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
                InputMethodManager _imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                if (_imm.IsActive)
                {
                    if (activity.CurrentFocus != null && activity.CurrentFocus.WindowToken != null)
                    {
                        _imm.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                }

                // Showing the keypad is posted to the EditText's message queue, so it runs after
                // the current focus change has finished; the wheel data is refreshed before the
                // keypad becomes visible.
                mvHasFocus = e.HasFocus;
                if (mvHasFocus)
                {
                    mvEditTextControl.Post(() =>
                    {
                        mvEditTextControl.RequestFocus();
                        mvSourceView.UpdateWheelDataSourceAction?.Invoke();
                        ShowKeyboardWithAnimation(); 

                    });
                }
                else
                {
                    // On blur, Price and Qty text is formatted with the full pattern and written
                    // to the element's Text, so partial entries such as '12.' are normalized when
                    // the field is left.
                    if (mvSourceView.KeyboardType== KeyboardMode.Price || mvSourceView.KeyboardType== KeyboardMode.Qty)
                    {
                        if (!string.IsNullOrWhiteSpace(mvEditTextControl.Text) && !string.IsNullOrWhiteSpace(mvSourceView.FormatPattern))
                        {
                            mvSourceView.Text = Utility.FormatObject(mvEditTextControl.Text, mvSourceView.FormatPattern);
                        }
                    }
                    mvKeyboardView.Visibility = Android.Views.ViewStates.Gone;
                }
            }
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == XFKeyPadEditor.ImageFileProperty.PropertyName)
            {
                SetBackgroundDrawable();
            }

            if (e.PropertyName == XFKeyPadEditor.PlaceholderProperty.PropertyName)
            {
                mvEditTextControl.Hint = mvSourceView.Placeholder;
            }

            if (e.PropertyName == XFKeyPadEditor.IsUseCustomKeyPadProperty.PropertyName)
            {
                // This only updates the flag; the keypad view, filters and focus handler are
                // created or attached only in OnElementChanged.
                mvIsCustometKeyPad = mvSourceView.IsUseCustomKeyPad;
            }

            if (e.PropertyName == XFKeyPadEditor.IsEnabledProperty.PropertyName)
            {
                mvIsEnabled = mvSourceView.IsEnabled;
                if (!mvIsEnabled)
                {
                    // Disabling hides the keypad at once, and ShowKeyboardWithAnimation checks
                    // mvIsEnabled, so it will not show again while disabled.
                    mvKeyboardView.Visibility = Android.Views.ViewStates.Gone;
                }
            }

            if (e.PropertyName == XFKeyPadEditor.PaddingProperty.PropertyName)
            {
                UpdatePadding();
            }

            if (e.PropertyName == XFKeyPadEditor.TextAlignProperty.PropertyName)
            {
                SetTextAlignment();
            }

            if (e.PropertyName == XFKeyPadEditor.FormatPatternProperty.PropertyName)
            {
                mvKeyboardView.FormatPattern = mvSourceView.FormatPattern;
            }

            if (e.PropertyName == XFKeyPadEditor.WheelDataSourceProperty.PropertyName)
            {
                mvKeyboardView.SetWheelDataSource(mvSourceView.WheelDataSource);
                // The first argument is false while the change came from typing, and true
                // otherwise; the last known wheel value is reselected in the new data.
                mvKeyboardView.SetKeyBoardWheelItemByItem(!mvIsKeyPressInput,mvWheelCurrentValue);
            }

            if (e.PropertyName == XFKeyPadEditor.WheelCurrentValueProperty.PropertyName)
            {
                mvWheelCurrentValue = mvSourceView.WheelCurrentValue;
            }

            if (e.PropertyName == XFKeyPadEditor.KeyboardTypeProperty.PropertyName)
            {
                this.UpdateInputFilters();
                // Filters are rebuilt before the keypad mode changes, so the length limits and
                // accepted characters match the new mode.
                mvKeyboardView.KeyboardMode = mvSourceView.KeyboardType;
            }
            if (e.PropertyName == Editor.TextProperty.PropertyName)
            {
                // Only text changes that follow a key press are reformatted here; text set by code
                // outside the keypad is left as it is.
                if (mvIsKeyPressInput)
                {
                   string editTextValue = mvSourceView.Text;
                    switch (mvSourceView.KeyboardType)
                    {
                        case KeyboardMode.StockCode:
                            UpdateStockCodeAndSelectWheelItem(editTextValue);
                            return;
                        case KeyboardMode.Price:
                            editTextValue = FormatPrice(editTextValue);
                            UpdateTextAndWheelDataSource(editTextValue);
                            break;
                        case KeyboardMode.Qty:
                            editTextValue = FormatQty(editTextValue);
                            UpdateTextAndWheelDataSource(editTextValue);
                            break;
                    }
                }
            }
        }

        private void SetBackgroundDrawable()
        {
            Android.Graphics.Drawables.Drawable _drawable = SkinEngineManager.GetInstance().GetDrawable(mvSourceView.ImageFile);
            if (_drawable != null)
            {
                // A missing drawable clears the background instead of keeping the platform
                // default.
                mvEditTextControl.SetBackground(_drawable);
            }
            else
            {
                mvEditTextControl.SetBackground(null);
            }
        }

		private void UpdatePadding()
		{
			var _element = Element as XFKeyPadEditor;
			if (_element != null)
			{
				// A zero Thickness keeps the EditText's own padding; other values are cast to
				// whole pixels with no density scaling.
				if (_element.Padding != new Thickness())
				{
					Control.SetPadding(
						(int)_element.Padding.Left,
						(int)_element.Padding.Top,
						(int)_element.Padding.Right,
						(int)_element.Padding.Bottom);
				}
			}
		}

        private void SetTextAlignment()
        {
            var _element = Element as XFKeyPadEditor;
            if (_element != null)
            {
                // Each enum name gives the horizontal position first and the vertical second;
                // Start_Start sets only the horizontal gravity.
                switch (_element.TextAlign)
                {
                    case EditorTextAlignEnum.Start_Start:
							Control.Gravity = GravityFlags.Start;
							break;
						case EditorTextAlignEnum.Start_Center:
							Control.Gravity = GravityFlags.Start | GravityFlags.CenterVertical;
							break;
						case EditorTextAlignEnum.Start_End:
							Control.Gravity = GravityFlags.Start | GravityFlags.Bottom;
							break;
						case EditorTextAlignEnum.Center_Start:
							Control.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Top;
							break;
						case EditorTextAlignEnum.Center_Center:
							Control.Gravity = GravityFlags.Center;
							break;
						case EditorTextAlignEnum.Center_End:
							Control.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Bottom;
							break;
						case EditorTextAlignEnum.End_Start:
							Control.Gravity = GravityFlags.End | GravityFlags.Top;
							break;
						case EditorTextAlignEnum.End_Center:
							Control.Gravity = GravityFlags.End | GravityFlags.CenterVertical;
							break;
						case EditorTextAlignEnum.End_End:
							Control.Gravity = GravityFlags.End | GravityFlags.Bottom;
							break;
					}
            }
        }

        public void ShowKeyboardWithAnimation()
        {
            // Checking that the keypad is Gone keeps a repeated focus event from replaying the
            // slide-in animation, and a disabled editor never shows it.
            if (mvIsEnabled && mvKeyboardView.Visibility == ViewStates.Gone)
            {
                mvKeyboardView.Visibility = ViewStates.Visible;
                Android.Views.Animations.Animation animation = AnimationUtils.LoadAnimation(Context, Resource.Animation.slide_in_up); 
                mvKeyboardView.ShowWithAnimation(animation);
            }
        }

		private void UpdateInputFilters()
		{
			if (mvIsCustometKeyPad)
			{
				KeyboardMode _keyboardMode = mvSourceView.KeyboardType;
				switch (_keyboardMode)
				{
					case KeyboardMode.StockCode:
						mvEditTextControl.SetFilters(new IInputFilter[] {
							new InputFiltersNumberKeyListener (KeyboardMode.StockCode),
							new InputFilterLengthFilter (5)
						});
						break;
					case KeyboardMode.Price:
						mvEditTextControl.SetFilters(new IInputFilter[] {
							new InputFiltersNumberKeyListener (KeyboardMode.Price)
						});
						break;
					case KeyboardMode.Qty:
						// Qty allows 9 characters raw, or 11 when a pattern is set, which leaves
						// room for two group separators around nine digits, as in '123,456,789'.
						int _maxLength = string.IsNullOrWhiteSpace(mvSourceView.FormatPattern) ? 9 : 11;
						mvEditTextControl.SetFilters(new IInputFilter[] {
							new InputFiltersNumberKeyListener (KeyboardMode.Qty),
							new InputFilterLengthFilter (_maxLength)
						});
						break;
				}
			}
        }

        /// <summary>
        /// Used as an input filter, this listener drops any character not returned by
        /// GetAcceptedChars. InputTypes.Null means it asks for no system keyboard type.
        /// </summary>
        class InputFiltersNumberKeyListener : Android.Text.Method.NumberKeyListener
        {
            KeyboardMode mvKeyboardMode;



            public InputFiltersNumberKeyListener(KeyboardMode pKeyboardMode)
            {
                mvKeyboardMode = pKeyboardMode;
            }



            public override InputTypes InputType
            {
                get
                {
                    return InputTypes.Null;
                }
            }



            protected override char[] GetAcceptedChars()
            {
                char[] chars = null;
                switch (mvKeyboardMode)
                {
                    case KeyboardMode.StockCode:
                        chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                        break;
                    case KeyboardMode.Price:
                        // Price accepts the group separator and the decimal point; Qty accepts
                        // only the group separator, and StockCode accepts digits only.
                        chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ',', '.' };
                        break;
                    case KeyboardMode.Qty:
                        chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9',','};
                        break;
                }   
                return chars;
            }
        }
    }
}
