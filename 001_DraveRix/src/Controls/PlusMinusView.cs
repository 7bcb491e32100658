/*
 * Provides a numeric stepper for order entry: a minus image button, a custom keypad editor and a
 * plus image button laid out in one horizontal row. It works on either prices or quantities,
 * depending on the PlusMinusType chosen at construction. The buttons step the editor's value down
 * ('L') or up ('N'). Prices move by the tick size looked up for the current spread table code, and
 * quantities move by multiples of the lot size. The result is written back through SetEntryValue
 * so it is formatted with the editor's pattern. UpdateWheelDataSource builds the editor's
 * scroll-wheel list from the same stepping helpers, and IsAllowInputValue gates the handlers and
 * accessors: when false, reads return empty, writes clear the editor and taps are ignored.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using DraveRix.Common;
using DraveRix.Enums.String;
using DraveRix.Models.RespModel;
using DraveRix.Runtime;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;

namespace DraveRix.Controls
{
    public class PlusMinusView : StackLayout
    {
        /// <summary>
        /// Upper bound for quantities: stepping up past it falls back one lot, and wheel building
        /// treats a larger typed value as invalid.
        /// </summary>
        private const int mvMaxQty = 999999999;
        private PlusMinusType mvPlusMinusType;
        private XFKeyPadEditor mvEntry;
        private ImageButton mvMinusBtn;
        private ImageButton mvPlusBtn;
        private int mvLotSize;
        private string mvSpreadTableCode;
        /// <summary>
        /// Number of steps placed on each side of the current value in the wheel; Device.OnPlatform
        /// gives 30 on iOS and 10 on Android and Windows Phone, so an iOS wheel holds up to 61
        /// entries.
        /// </summary>
        private int mvWheelHalfCount = Device.OnPlatform<int>(30, 10, 10);
        /// <summary>
        /// Tick size used when no spread table code is set or the lookup finds no row.
        /// </summary>
        private const int mvDefaultSpread = 1;
        /// <summary>
        /// Placeholder text shown only while input is disabled; see ResetPlaceholderText.
        /// </summary>
        private string mvDisPlaceholderText = string.Empty;
        /// <summary>
        /// Switch read by the handlers and accessors; change it through IsAllowInputValue so the
        /// editor, placeholder and button images stay in step.
        /// </summary>
        private bool mvIsEnableInputValue = true;

        /// <summary>
        /// Raised from EntryTextChanged with the editor's TextChangedEventArgs when the text
        /// changes while input is enabled; the sender is this view.
        /// </summary>
        public event EventHandler EntryValueChangeEvent;

        public PlusMinusView(double pWidth, PlusMinusType pPlusMinusType)
        {
            // The buttons are squares whose side is the editor height, so the editor gets the
            // remaining width, pWidth minus two heights.
            double vEntryHeight = ThemeUtils.EntryHeightN();
            mvPlusMinusType = pPlusMinusType;
            this.Orientation = StackOrientation.Horizontal;
            this.Padding = new Thickness(0, 0, 0, 0);
            this.VerticalOptions = LayoutOptions.Center;
            this.HorizontalOptions = LayoutOptions.Start;
            this.Spacing = 0;
            this.WidthRequest = pWidth;

            // Prices get a decimal keypad and three decimal places; quantities get an integer
            // keypad and grouped whole numbers.
            var vKeyboardType = mvPlusMinusType == PlusMinusType.Price
                             ? Enums.KeyboardMode.Numeric
                             : Enums.KeyboardMode.NumericInteger;
            var vFormatPattern = mvPlusMinusType == PlusMinusType.Price ? "###,###,##0.000" : "#,###0";

            this.mvEntry = new XFKeyPadEditor
            {
                IsUseCustomKeyPad = true,
                KeyboardType = vKeyboardType,
                FormatPattern = vFormatPattern,
                HeightRequest = vEntryHeight,
                WidthRequest = pWidth - vEntryHeight * 2.0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ThemeUtils.GetColorByRscId("sys_value_font_color"),
                FontSize = ThemeUtils.FontSizeMMedium(),
                TextAlign = EditorTextAlignEnum.Center_Center,
                Padding = new Thickness(4, 0),
                FontAttributes = FontAttributes.Bold
            };
            // Lets the editor ask this view to rebuild its wheel list; the wrapper method below
            // forwards to UpdateWheelDataSource.
            this.mvEntry.UpdateWheelDataSourceAction = new Action(this.UpdateWheelDataSourceAction);
            this.mvEntry.TextChanged += EntryTextChanged;
            this.mvMinusBtn = new ImageButton
            {
                WidthRequest = vEntryHeight,
                HeightRequest = vEntryHeight,
                ImageFile = "vtrade_minus",
                DrawableSelector = "vtrade_minus_drawable_selector",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill
            };
            this.mvMinusBtn.OnTapEvent += this.LastBtnOnTapEvent;

            this.mvPlusBtn = new ImageButton
            {
                WidthRequest = vEntryHeight,
                HeightRequest = vEntryHeight,
                ImageFile = "vtrade_plus",
                DrawableSelector = "vtrade_plus_drawable_selector",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.Fill
            };
            this.mvPlusBtn.OnTapEvent += this.NextBtnOnTapEvent;

            // Child order puts minus, editor and plus from left to right.
            this.Children.Add(this.mvMinusBtn);
            this.Children.Add(this.mvEntry);
            this.Children.Add(this.mvPlusBtn);
        }

        private void UpdateWheelDataSourceAction()
        {
            this.UpdateWheelDataSource();
        }
        
        /// <summary>
        /// Fills the editor's wheel with ascending values around the current text and sets which of
        /// them is selected, doing nothing while input is disabled. It reuses LastOrNextPrice and
        /// LastOrNextQty, so wheel entries match what the buttons would produce.
        /// </summary>
        private void UpdateWheelDataSource()
        {
            if (mvIsEnableInputValue)
            {
                // Quantity steps fall back to one when no positive lot size has been set.
                int vLotSize = 1;
                string vEntryValue = mvEntry.Text;
                switch (this.mvPlusMinusType)
                {
                    case PlusMinusType.Price:
                        // Blank price text is treated as zero; otherwise separators are stripped
                        // so the text parses as a number.
                        vEntryValue = string.IsNullOrWhiteSpace(vEntryValue) ? "0" : vEntryValue.Trim().Replace(Utility.CurNumberBreakSign(), "");
                        break;
                    case PlusMinusType.Quantity:
                        if (mvLotSize > 0)
                        {
                            vLotSize = mvLotSize;
                        }
                        if (!string.IsNullOrWhiteSpace(vEntryValue))
                        {
                            vEntryValue = vEntryValue.Trim().Replace(Utility.CurNumberBreakSign(), "");
                        }
                        break;
                }

                List<string> vDataSourceList = new List<string>();
                // Starts from the editor's current selection; the cases below overwrite it, and a
                // branch that sets nothing leaves the old selection in place.
                string vCurWheelValue = this.mvEntry.WheelCurrentValue;

                switch (mvPlusMinusType)
                {
                    case PlusMinusType.Price:
                        decimal vLRetPrice = Utility.ParseBigDecimal(vEntryValue);
                        string vLFormatPrice;
                        // Walks downwards from the typed price, keeping only positive steps, so
                        // near zero fewer than mvWheelHalfCount lower entries appear.
                        for (int i = 0; i < mvWheelHalfCount; i++)
                        {
                            vLRetPrice = this.LastOrNextPrice('L', vLRetPrice);
                            if (vLRetPrice > 0)
                            {
                                vLFormatPrice = Utility.FormatObject(vLRetPrice, mvEntry.FormatPattern).Replace(Utility.CurNumberBreakSign(), "");
                                vDataSourceList.Add(vLFormatPrice);
                            }
                        }

                        // Re-parsed because the loop above changed the variable.
                        vLRetPrice = Utility.ParseBigDecimal(vEntryValue);
                        

                        // Decides the centre entry: a zero or blank price puts an empty slot in
                        // the middle with nothing selected.
                        if (vLRetPrice == 0 || string.IsNullOrWhiteSpace(this.mvEntry.Text))
                        {
                            vCurWheelValue = string.Empty;
                            vDataSourceList.Add(string.Empty);
                        }
                        else if (vLRetPrice > 0)
                        {
                            decimal vLSpreadPriceFloor = this.GetSpreadPrice('L', vLRetPrice);
                            decimal vLSpreadPriceCeiling = this.GetSpreadPrice('N', vLRetPrice);
                            // Differing spreads for the down and up lookups mean the price is
                            // accepted as the centre as it stands. With a single spread of 0.05,
                            // 1.20 % 0.05 is 0, so 1.20 is centred and selected, while 0.03 lies
                            // below the spread and gets an empty slot. An off-tick price at or
                            // above the spread, such as 1.23, adds no centre entry and leaves the
                            // selection unchanged.
                            if(vLSpreadPriceFloor != vLSpreadPriceCeiling)
                            {
                                vCurWheelValue = vEntryValue;
                                vLFormatPrice = Utility.FormatObject(vLRetPrice, mvEntry.FormatPattern).Replace(Utility.CurNumberBreakSign(), "");
                                vDataSourceList.Add(vLFormatPrice);
                            }
                            else if (vLRetPrice % vLSpreadPriceFloor == 0)
                            {
                                vCurWheelValue = vEntryValue;
                                vLFormatPrice = Utility.FormatObject(vLRetPrice, mvEntry.FormatPattern).Replace(Utility.CurNumberBreakSign(), "");
                                vDataSourceList.Add(vLFormatPrice);
                            }
                            else if (vLRetPrice < vLSpreadPriceFloor)
                            {
                                vCurWheelValue = string.Empty;
                                vDataSourceList.Add(string.Empty);
                            }
                        }

                        // Walks upwards from the typed price the same number of steps.
                        vLRetPrice = Utility.ParseBigDecimal(vEntryValue);
                        string vNFormatPrice;
                        for (int i = 0; i < mvWheelHalfCount; i++)
                        {
                            vLRetPrice = this.LastOrNextPrice('N', vLRetPrice);
                            if (vLRetPrice > 0)
                            {
                                vNFormatPrice = Utility.FormatObject(vLRetPrice, mvEntry.FormatPattern).Replace(Utility.CurNumberBreakSign(), "");
                                vDataSourceList.Add(vNFormatPrice);
                            }
                        }

                        // Steps can format to the same text, so duplicates are dropped. Strings
                        // are then ordered by numeric value, since text order would put 10.000
                        // before 9.000.
                        vDataSourceList = vDataSourceList.Distinct().ToList();
                        vDataSourceList.Sort(delegate (string x, string y)
                          {
                              return Utility.ParseBigDecimal(x).CompareTo(Utility.ParseBigDecimal(y));
                          });
                        break;
                    case PlusMinusType.Quantity:
                        // Zero, a value off the lot grid or a value above mvMaxQty all reset the
                        // wheel to an empty slot plus the first mvWheelHalfCount lot multiples;
                        // with lot 100 and 10 steps that is empty, 100, 200 up to 1000, with
                        // nothing selected.
                        int vInitQty = Utility.ParseInt(vEntryValue);
                        int vMod = vInitQty % vLotSize;
                        if (vInitQty == 0 || vMod != 0 || vInitQty > mvMaxQty)
                        {
                            vCurWheelValue = string.Empty;
                            vDataSourceList.Add(string.Empty);
                            vInitQty = 0;
                            for (int i = 0; i < mvWheelHalfCount; i++)
                            {
                                vInitQty += vLotSize;
                                vDataSourceList.Add(vInitQty.ToString());
                            }
                        }
                        else
                        {
                            vInitQty = Utility.ParseInt(vEntryValue);
                            // Steps down from a valid quantity. Once the value reaches 0, the next
                            // step's negative result is clamped back to one lot, so with lot 100
                            // and 300 typed the loop gives 200, 100, 0, 100, 0 and so on. The
                            // zeros are skipped and the repeated 100s are removed by Distinct
                            // below.
                            for (int i = 0; i < mvWheelHalfCount; i++)
                            {
                                vInitQty = this.LastOrNextQty('L', vInitQty);
                                if (vInitQty > 0)
                                {
                                    vDataSourceList.Add(vInitQty.ToString());
                                }
                            }
                            vInitQty = Utility.ParseInt(vEntryValue);
                            if (vInitQty > 0)
                            {
                                vInitQty = Utility.ParseInt(vEntryValue);
                                // Only a valid positive quantity becomes the selected wheel value.
                                vCurWheelValue = vInitQty.ToString();
                                vDataSourceList.Add(vInitQty.ToString());
                            }
                            vInitQty = Utility.ParseInt(vEntryValue);
                            for (int i = 0; i < mvWheelHalfCount; i++)
                            {
                                vInitQty = this.LastOrNextQty('N', vInitQty);
                                if (vInitQty > 0)
                                {
                                    vDataSourceList.Add(vInitQty.ToString());
                                }
                            }

                            // Only this branch can produce repeats, so only it needs Distinct.
                            vDataSourceList = vDataSourceList.Distinct().ToList();
                        }

                        // Sorts by parsed integer rather than by text, so 1000 follows 900.
                        vDataSourceList.Sort(delegate (string x, string y)
                          {
                              return Utility.ParseInt(x).CompareTo(Utility.ParseInt(y));
                          });
                        break;
                }

                // Both wheel properties are written together once the list is complete.
                this.mvEntry.WheelCurrentValue = vCurWheelValue;
                mvEntry.WheelDataSource = vDataSourceList;
            }
        }

        /// <summary>
        /// Minus button: steps the current value down; empty text has nothing to step from, so the
        /// tap is ignored.
        /// </summary>
        private void LastBtnOnTapEvent(object sender, EventArgs e)
        {
            if (mvIsEnableInputValue)
            {
                string vEntryValue = this.mvEntry.Text;
                if (!string.IsNullOrEmpty(vEntryValue))
                {
                    switch (this.mvPlusMinusType)
                    {
                        case PlusMinusType.Price:
                            // Group separators are removed before parsing.
                            decimal vLastPrice = Utility.ParseBigDecimal(vEntryValue.Replace(Utility.CurNumberBreakSign(), ""));
                            this.ChangePrice('L', vLastPrice);
                            break;
                        case PlusMinusType.Quantity:
                            int vLastQty = Utility.ParseInt(vEntryValue.Replace(Utility.CurNumberBreakSign(), ""));
                            this.ChangeQty('L', vLastQty);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Plus button: with empty text it seeds a first value, price 1 or one lot (1 when no
        /// positive lot size is set); otherwise it steps the current value up.
        /// </summary>
        private void NextBtnOnTapEvent(object sender, EventArgs e)
        {
            if (mvIsEnableInputValue)
            {
                string vEntryValue = this.mvEntry.Text;
                if (string.IsNullOrEmpty(vEntryValue))
                {
                    switch (this.mvPlusMinusType)
                    {
                        case PlusMinusType.Price:
                            this.SetEntryValue("1");
                            break;
                        case PlusMinusType.Quantity:
                            string vInitQtyStr = mvLotSize > 0 ? mvLotSize.ToString() : "1";
                            this.SetEntryValue(vInitQtyStr);
                            break;
                    }
                }
                else
                {
                    switch (this.mvPlusMinusType)
                    {
                        case PlusMinusType.Price:
                            decimal vNextPrice = Utility.ParseBigDecimal(vEntryValue.Replace(Utility.CurNumberBreakSign(), ""));
                            this.ChangePrice('N', vNextPrice);
                            break;
                        case PlusMinusType.Quantity:
                            int vNextQty = Utility.ParseInt(vEntryValue.Replace(Utility.CurNumberBreakSign(), ""));
                            this.ChangeQty('N', vNextQty);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the neighbouring lot multiple below ('L') or above ('N') pEntryQty; any other
        /// char leaves the input subject only to the clamps. With lot 100, 250 gives 200 down and
        /// 300 up, while an aligned 200 gives 100 down and 300 up.
        /// </summary>
        private int LastOrNextQty(char pLastOrNext, int pEntryQty)
        {
            int vRetQty = pEntryQty;
            int vLotSize = 1;
            if (mvLotSize > 0)
            {
                vLotSize = mvLotSize;
            }

            int vMod = pEntryQty % vLotSize;
            switch (pLastOrNext)
            {
                case 'L':
                    vRetQty = vMod == 0 ? pEntryQty - vLotSize : pEntryQty - vMod;
                    break;
                case 'N':
                    vRetQty = pEntryQty + vLotSize - vMod;
                    break;
                default:
                    break;
            }

            // Results above mvMaxQty drop back one lot, and negative results become one lot.
            // Stepping down from 0 therefore yields the lot size, while stepping down from exactly
            // one lot still yields 0.
            if (vRetQty > mvMaxQty)
            {
                vRetQty = vRetQty - vLotSize;
            }
            else if (vRetQty < 0)
            {
                vRetQty = vLotSize;
            }

            return vRetQty;
        }

        /// <summary>
        /// Writes the stepped quantity, or clears the editor when the result is not positive, for
        /// example after stepping down from one lot.
        /// </summary>
        private void ChangeQty(char pLastOrNext, int pEntryQty)
        {
            int vRetQty = LastOrNextQty(pLastOrNext, pEntryQty);
            if (vRetQty > 0)
            {
                this.SetEntryValue(vRetQty.ToString());
            }
            else
            {
                this.mvEntry.Text = string.Empty;
            }
        }

        /// <summary>
        /// Moves to the tick below or above pCurPrice using the spread looked up for that
        /// direction. Down, with spread 0.05: 1.23 divides to 24.6, giving 24 × 0.05 = 1.20, and an
        /// on-tick 1.20 gives 1.15. Up: the price plus one spread is divided, so 1.23 gives 25.6
        /// and then 1.25, and 1.20 gives exactly 25 and then 1.25. A zero spread makes
        /// decimal.Divide throw DivideByZeroException.
        /// </summary>
        private decimal LastOrNextPrice(char pLastOrNext, decimal pCurPrice)
        {
            decimal vRetPice = pCurPrice;
            decimal vSpreadPrice = this.GetSpreadPrice(pLastOrNext, pCurPrice);
            decimal vDivide;
            decimal vRemain;
            switch (pLastOrNext)
            {
                case 'L':
                    vDivide = decimal.Divide(pCurPrice, vSpreadPrice);
                    vRemain = decimal.Subtract(vDivide, decimal.Truncate(vDivide));
                    if(vRemain.CompareTo(0) != 0)
                    {
                        vRetPice = decimal.Multiply(decimal.Subtract(vDivide, vRemain), vSpreadPrice);
                    }
                    else
                    {
                        vRetPice = decimal.Subtract(pCurPrice, vSpreadPrice);
                    }
                    break;
                case 'N':
                    vDivide = decimal.Divide(decimal.Add(pCurPrice, vSpreadPrice), vSpreadPrice);
                    vRemain = decimal.Subtract(vDivide, decimal.Truncate(vDivide));
                    if (vRemain.CompareTo(0) != 0)
                    {
                        vRetPice = decimal.Multiply(decimal.Subtract(vDivide, vRemain), vSpreadPrice);
                    }
                    else
                    {
                        vRetPice = decimal.Add(pCurPrice, vSpreadPrice);
                    }
                    break;
                default:
                    break;
            }
            return vRetPice;
        }

        /// <summary>
        /// Resolves the tick size for pCurPrice from the RuntimeData spread table named by
        /// mvSpreadTableCode, passing the direction through to the lookup. It falls back to
        /// mvDefaultSpread when the code is blank or no row is returned.
        /// </summary>
        private decimal GetSpreadPrice(char pLastOrNext, decimal pCurPrice)
        {
            decimal vSpreadPrice = Utility.ParseBigDecimal(mvDefaultSpread.ToString());
            if (!string.IsNullOrWhiteSpace(mvSpreadTableCode))
            {
                SpreadTableModel vSpreadTableModel = RuntimeData.GetInstance().GetSpreadPriceBy(mvSpreadTableCode, pCurPrice, pLastOrNext);
                if (vSpreadTableModel != null)
                {
                    vSpreadPrice = Utility.ParseBigDecimal(vSpreadTableModel.spread);
                }
            }
           
            return vSpreadPrice;
        }

        /// <summary>
        /// Writes the stepped price through SetEntryValue so it is reformatted. A non-positive
        /// result, such as stepping down from 1 with spread 1, clears the editor instead.
        /// </summary>
        private void ChangePrice(char pLastOrNext, decimal pCurPrice)
        {
            decimal vRetPrice = LastOrNextPrice(pLastOrNext, pCurPrice);
            if (vRetPrice > 0)
            {
                this.SetEntryValue(vRetPrice.ToString());
            }
            else
            {
                this.mvEntry.Text = string.Empty;
            }
        }

        /// <summary>
        /// Forwards text changes to EntryValueChangeEvent only while input is enabled; when input
        /// is disabled, any text that appears is wiped.
        /// </summary>
        private void EntryTextChanged(object sender, TextChangedEventArgs e)
        {
            if (mvIsEnableInputValue)
            {
                if (EntryValueChangeEvent != null)
                    EntryValueChangeEvent(this, e);
            }
            else
            {
                mvEntry.Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns the text without group separators, or empty when the text is blank or input is
        /// disabled.
        /// </summary>
        public string GetEntryValue()
        {
            if (mvIsEnableInputValue)
            {
                string vEntryValue = mvEntry.Text;
                if (string.IsNullOrWhiteSpace(vEntryValue))
                    return string.Empty;
                return vEntryValue.Replace(Utility.CurNumberBreakSign(), "");
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Formats the value with the editor's pattern before display, so callers can pass
        /// unformatted numbers such as the output of decimal.ToString.
        /// </summary>
        public void SetEntryValue(string pEntryValue)
        {
            if (mvIsEnableInputValue)
            {
                mvEntry.Text = string.IsNullOrEmpty(pEntryValue) ? string.Empty : Utility.FormatObject(pEntryValue, mvEntry.FormatPattern);
            }
            else
            {
                mvEntry.Text = string.Empty;
            }
        }

        /// <summary>
        /// Stores the lot size and rebuilds the wheel only for a positive value; a zero or negative
        /// value is kept but makes quantity steps use 1.
        /// </summary>
        public void SetLostSize(int pLotSize)
        {
            this.mvLotSize = pLotSize;
            if (mvLotSize > 0)
            {
                UpdateWheelDataSource();
            }
        }

        /// <summary>
        /// Stores the spread table code; a blank code skips the rebuild and makes later lookups use
        /// mvDefaultSpread.
        /// </summary>
        public void SetSpreadTableCode(string pSpreadTableCode)
        {
            this.mvSpreadTableCode = pSpreadTableCode;
            if (!string.IsNullOrWhiteSpace(mvSpreadTableCode))
            {
                UpdateWheelDataSource();
            }
        }

        public void ResetPlaceholderText()
        {
            this.mvEntry.Placeholder = mvIsEnableInputValue ? string.Empty : this.DisPlaceholderText;
        }

        public bool IsAllowInputValue
        {
            get
            {
                return this.mvIsEnableInputValue;
            }
            // Updates the field first because ResetPlaceholderText reads it. It then enables or
            // disables the editor, clears its text when disabling and swaps both buttons to their
            // _dis images.
            set
            {
                this.mvIsEnableInputValue = value;
                this.mvEntry.IsEnabled = mvIsEnableInputValue;
                this.ResetPlaceholderText();
                if (!mvIsEnableInputValue) {
                    this.mvEntry.Text = string.Empty;
                }
                this.mvMinusBtn.ImageFile = mvIsEnableInputValue ? "vtrade_minus" : "vtrade_minus_dis";
                this.mvMinusBtn.DrawableSelector = mvIsEnableInputValue ? "vtrade_minus_drawable_selector" : "vtrade_minus_dis_drawable_selector";
                this.mvPlusBtn.ImageFile = mvIsEnableInputValue ? "vtrade_plus" : "vtrade_plus_dis";
                this.mvPlusBtn.DrawableSelector = mvIsEnableInputValue ? "vtrade_plus_drawable_selector" : "vtrade_plus_dis_drawable_selector";
            }
        }

        public string DisPlaceholderText
        {
            get
            {
                return this.mvDisPlaceholderText;
            }
            // Setting it refreshes the placeholder at once, so a new text shows even while input
            // is already disabled.
            set
            {
                this.mvDisPlaceholderText = value;
                this.ResetPlaceholderText();
            }
        }
    }
}
