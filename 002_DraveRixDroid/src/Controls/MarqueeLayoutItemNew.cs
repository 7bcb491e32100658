/*
 * Shows one index quote as a single marquee cell and reports how wide the cell needs to be.
 * GetItemWidthAndSetIndexInfo fills in the name, value and unsigned change, and colors them by
 * direction. It returns the measured width, which MarqueeLayoutNew uses as the cell's layout width
 * and adds into its total scroll distance.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using DraveRix.Droid.Theme;
using DraveRix.Models.RespModel;
using DraveRix.Utils;

namespace DraveRix.Droid.Controls
{
    public class MarqueeLayoutItemNew : LinearLayout
    {
        private TextView mvIndexName;
        private TextView mvPrice;
        private TextView mvPriceChanegeValueView;
        private ImageView mvImageRiseView;

        public MarqueeLayoutItemNew(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitView();
        }

        public MarqueeLayoutItemNew(Context context) : base(context)
        {
            InitView();
        }

        public void InitView()
        {
            // Exceptions here are swallowed, so a failed inflation leaves the view fields null.
            try
            {
                LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
                inflater.Inflate(Resource.Layout.item_of_marquee_new, this);
                mvIndexName = FindViewById<TextView>(Resource.Id.mvIndexName);
                mvPrice = FindViewById<TextView>(Resource.Id.mvPrice);
                mvPriceChanegeValueView = FindViewById<TextView>(Resource.Id.mvPriceChanegeValueView);
                mvImageRiseView = FindViewById<ImageView>(Resource.Id.mvImageRiseView);
                mvIndexName.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId("sys_font_color"));
            }
            catch (Exception ex)
            {
                
            }
        }

        public int GetItemWidthAndSetIndexInfo(IndexModel pInfo)
        {
            // A null quote fills nothing and returns a width of 0.
            int mvItemWidthSum = 0;
            if (pInfo != null)
            {
                // PrevClose is shown unless Last parses to a nonzero decimal; a Last that parses
                // to zero falls back to the previous close.
                string mvIndexLastVal=pInfo.PrevClose;
                if (Utility.ParseBigDecimal(pInfo.Last)!=decimal.Zero){
                    mvIndexLastVal=pInfo.Last;
                }
                mvIndexLastVal = Utility.FormatObject(mvIndexLastVal, "###,###,##0.00");
                string mvChangeVal = Utility.FormatObject(pInfo.Change, "###,###,##0.00");
                // Minus signs are stripped from the displayed change; direction is carried by the
                // arrow and color, which still use the signed Change.
                mvChangeVal = mvChangeVal.Replace("-", "");
                string mvPctChange = string.IsNullOrWhiteSpace(pInfo.PctChange) ? "-" : Utility.CalculatePercentageString(pInfo.PctChange, 2);

                mvIndexName.Text = pInfo.Desp;
                mvPrice.Text = mvIndexLastVal;
                mvPriceChanegeValueView.Text = mvChangeVal;
                mvImageRiseView.Background = SkinEngineManager.GetInstance().SetArrowImage(pInfo.Change);

                Android.Graphics.Color mvChangeColor = SkinEngineManager.GetInstance().GetRiseFallColor(Convert.ToDecimal(pInfo.Change));
                mvPrice.SetTextColor(mvChangeColor);
                mvPriceChanegeValueView.SetTextColor(mvChangeColor);

                // Width is the painted length of the name, value and change text plus 37
                // density-scaled units of spacing. With density 3, the spacing adds 111 px. The
                // sum is truncated to int.
                float mvIndexNameLength = mvIndexName.Paint.MeasureText(pInfo.Desp);
                float mvPriceLength = mvPrice.Paint.MeasureText(mvIndexLastVal);
                float mvMarginLength = App.AppDensity * 37;
                float mvValueLength = mvPriceChanegeValueView.Paint.MeasureText(mvChangeVal);
                mvItemWidthSum = (int)(mvIndexNameLength + mvPriceLength + mvMarginLength + mvValueLength);
            }
            return mvItemWidthSum;
        }
    }

}
