using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using DraveRix.Droid.Controls.Wheel.Widget.Adapters;
using DraveRix.Droid.Theme;
using DraveRix.Utils;

namespace DraveRix.Droid.Controls.Wheel.Widget
{
    /// <summary>
    /// Price or quantity suggestions for the keypad wheel. Items are kept unformatted; the views
    /// show them with ContentFormat.
    /// </summary>
    public class OrderPriceQtyWheelAdapter : AbstractWheelAdapter
    {
        private readonly Context mvContext;
        private List<string> mvItems = new List<string>();
        private string mvContentFormat;

        public OrderPriceQtyWheelAdapter(Context pContext)
        {
            mvContext = pContext;
        }

        /// <summary>
        /// Text size of the item views, in dp.
        /// </summary>
        public int ItemTextSize { get; set; }

        public List<string> Items
        {
            set
            {
                // A null list is stored as empty, so GetItemsCount and GetItem never see null.
                mvItems = value ?? new List<string>();
                NotifyDataChangedEvent();
            }
        }

        public string ContentFormat
        {
            set
            {
                mvContentFormat = value;
                // A format change alters every item's text without changing the count, so it
                // signals invalidation instead of a data change.
                NotifyDataInvalidatedEvent();
            }
        }

        public override int GetItemsCount()
        {
            return mvItems.Count;
        }

        public string GetItemContent(int pIndex)
        {
            // Out-of-range indexes give null instead of throwing.
            return pIndex >= 0 && pIndex < mvItems.Count ? mvItems[pIndex] : null;
        }

        /// <summary>
        /// The index of pItem, or -1. pCompareValue matches by numeric value (so "12.50" finds
        /// "12.5"); otherwise the text must be equal.
        /// </summary>
        public int GetPosition(string pItem, bool pCompareValue)
        {
            for (int i = 0; i < mvItems.Count; i++)
            {
                if (pCompareValue ? Utility.ParseBigDecimal(mvItems[i]) == Utility.ParseBigDecimal(pItem) : mvItems[i] == pItem)
                {
                    return i;
                }
            }
            return -1;
        }

        public override View GetItem(int pIndex, View pConvertView, ViewGroup pParent)
        {
            if (pIndex < 0 || pIndex >= mvItems.Count)
            {
                return null;
            }
            // A recycled TextView is reused. Size, colour and gravity are set again on every call,
            // so nothing stale carries over from its earlier item.
            TextView lvView = pConvertView as TextView ?? new TextView(mvContext);
            lvView.SetTextSize(ComplexUnitType.Dip, ItemTextSize);
            lvView.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId("sys_font_color"));
            lvView.Gravity = GravityFlags.Center;
            string lvItem = mvItems[pIndex];
            // Blank items and a missing format show the raw text. Only non-blank items are passed
            // to FormatObject, for example "12.5" with the set format.
            lvView.Text = string.IsNullOrWhiteSpace(mvContentFormat) || string.IsNullOrWhiteSpace(lvItem) ? lvItem : Utility.FormatObject(lvItem, mvContentFormat);
            return lvView;
        }
    }
}
