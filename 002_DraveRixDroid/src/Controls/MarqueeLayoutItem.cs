/*
 * Fills one marquee row with two index quotes, left and right. InitView inflates the row layout,
 * caches its text and image views, and gives both names the skin's font color. SetIndexInfo then
 * writes each quote's name, last value, change and percentage change. It also picks an arrow
 * background and a rise or fall color from the change, and blanks the right half when no second
 * quote is given.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

using DraveRix.Droid.Theme;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Droid.Controls
{
    public class MarqueeLayoutItem : LinearLayout
    {
        private TextView mvLeftIndexName;
        private TextView mvLeftPrice;
        private TextView mvLeftPriceChanegeValueView;
        private TextView mvLeftPriceChanegePercentValueView;
        private ImageView mvLeftImageRiseView;
        private TextView mvRightIndexName;
        private TextView mvRightPrice;
        private TextView mvRightPriceChanegeValueView;
        private TextView mvRightPriceChanegePercentValueView;
        private ImageView mvRightImageRiseView;

        public MarqueeLayoutItem(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            InitView();
        }

        public MarqueeLayoutItem(Context context) : base(context)
        {
            InitView();
        }

        public void InitView()
        {
            // Any exception from inflation or the lookups is caught and dropped, leaving the
            // fields not yet assigned null.
            try
            {
                LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
                inflater.Inflate(Resource.Layout.item_of_marquee, this);
                mvLeftIndexName = FindViewById<TextView>(Resource.Id.mvLeftIndexName);
                mvLeftPrice = FindViewById<TextView>(Resource.Id.mvLeftPrice);
                mvLeftPriceChanegeValueView = FindViewById<TextView>(Resource.Id.mvLeftPriceChanegeValueView);
                mvLeftImageRiseView = FindViewById<ImageView>(Resource.Id.mvLeftImageRiseView);
                mvLeftPriceChanegePercentValueView = FindViewById<TextView>(Resource.Id.mvLeftPriceChanegePercentValueView);
                // Only the name keeps this skin color; SetIndexInfo recolors the price and change
                // views for each quote.
                mvLeftIndexName.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId("sys_font_color"));

                mvRightIndexName = FindViewById<TextView>(Resource.Id.mvRightIndexName);
                mvRightPrice = FindViewById<TextView>(Resource.Id.mvRightPrice);
                mvRightPriceChanegeValueView = FindViewById<TextView>(Resource.Id.mvRightPriceChanegeValueView);
                mvRightImageRiseView = FindViewById<ImageView>(Resource.Id.mvRightImageRiseView);
                mvRightPriceChanegePercentValueView = FindViewById<TextView>(Resource.Id.mvRightPriceChanegePercentValueView);
                mvRightIndexName.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId("sys_font_color"));
            }
            catch (Exception ex)
            {
                
            }
        }

        public void SetIndexInfo(IndexModel pLeftInfo, IndexModel pRightInfo)
        {
            // A null left quote leaves the left views exactly as inflated, with nothing cleared.
            if (pLeftInfo != null)
            {
                // Last and Change are both formatted with the same grouped, two-decimal pattern.
                string mvIndexLastVal = Utility.FormatObject(pLeftInfo.Last, "###,###,##0.00");
                string mvChangeVal = Utility.FormatObject(pLeftInfo.Change, "###,###,##0.00");
                // A blank or whitespace percentage shows a dash instead of being passed to
                // CalculatePercentageString, which is asked for 2 places.
                string mvPctChange = string.IsNullOrWhiteSpace(pLeftInfo.PctChange) ? "-" : Utility.CalculatePercentageString(pLeftInfo.PctChange, 2);
                mvLeftIndexName.Text = pLeftInfo.Desp;
                mvLeftPrice.Text = mvIndexLastVal;
                mvLeftPriceChanegeValueView.Text = mvChangeVal;
                mvLeftPriceChanegePercentValueView.Text = mvPctChange;
                // The arrow and the color are both chosen from Change, so price, change and
                // percentage share one rise or fall color.
                mvLeftImageRiseView.Background = SkinEngineManager.GetInstance().SetArrowImage(pLeftInfo.Change);
                // Change goes through Convert.ToDecimal, so it must be a value that conversion
                // accepts.
                Android.Graphics.Color mvChangeColor = SkinEngineManager.GetInstance().GetRiseFallColor(Convert.ToDecimal(pLeftInfo.Change));
                mvLeftPrice.SetTextColor(mvChangeColor);
                mvLeftPriceChanegeValueView.SetTextColor(mvChangeColor);
                mvLeftPriceChanegePercentValueView.SetTextColor(mvChangeColor);
            }
            // The right side follows the same steps; it is null for the last row of an odd-sized
            // list in MarqueeLayout.
            if (pRightInfo != null)
            {
                string mvIndexLastVal = Utility.FormatObject(pRightInfo.Last, "###,###,##0.00");
                string mvChangeVal = Utility.FormatObject(pRightInfo.Change, "###,###,##0.00");
                string mvPctChange = string.IsNullOrWhiteSpace(pRightInfo.PctChange) ? "-" : Utility.CalculatePercentageString(pRightInfo.PctChange, 2);
                mvRightIndexName.Text = pRightInfo.Desp;
                mvRightPrice.Text = mvIndexLastVal;
                mvRightPriceChanegeValueView.Text = mvChangeVal;
                mvRightPriceChanegePercentValueView.Text = mvPctChange;
                mvRightImageRiseView.Background = SkinEngineManager.GetInstance().SetArrowImage(pRightInfo.Change);
                Android.Graphics.Color mvChangeColor = SkinEngineManager.GetInstance().GetRiseFallColor(Convert.ToDecimal(pRightInfo.Change));
                mvRightPrice.SetTextColor(mvChangeColor);
                mvRightPriceChanegeValueView.SetTextColor(mvChangeColor);
                mvRightPriceChanegePercentValueView.SetTextColor(mvChangeColor);
            }
            else
            {
                // Blanking the texts and removing the arrow leaves the right half empty instead of
                // showing what the inflated layout holds.
                mvRightIndexName.Text = "";
                mvRightPrice.Text = "";
                mvRightPriceChanegeValueView.Text = "";
                mvRightPriceChanegePercentValueView.Text = "";
                mvRightImageRiseView.Background = null;
            }
        }
    }

}
