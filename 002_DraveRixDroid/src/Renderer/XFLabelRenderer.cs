/*
 * Renders XFLabel on Android with one of two text layouts: ResizeFont keeps the text on one line
 * and shrinks the font until it fits the requested width, and a nonzero Lines fixes the line
 * count. ResizeFont takes precedence when both are set. InitTextSize must run before AdjustText,
 * because AdjustText measures with the copied Paint and the size bounds that InitTextSize sets.
 * Skin backgrounds and padding, both scaled by App.AppDensity, are applied when the element is
 * attached and again when their properties change.
 */
using System;
using Android.Text;
using Android.Util;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Graphics; 

using DraveRix.Controls;
using DraveRix.Droid;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using DraveRix.Utils;

[assembly: ExportRenderer(typeof(XFLabel), typeof(XFLabelRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFLabelRenderer : LabelRenderer
    {
        private XFLabel mvSourceView;
        private TextView mvTargetView;
        /// <summary>
        /// Minimum and fallback maximum sizes, in density-independent units; they are multiplied by
        /// App.AppDensity to get pixels.
        /// </summary>
        private const float DEFAULT_MIN_TEXT_SIZE = 7;    // 最小文字大小
        private const float DEFAULT_MAX_TEXT_SIZE = 20;   // 最大文字大小

        private Paint mvPaint;
        private float mvMinTextSize;
        private float mvMaxTextSize;

        public XFLabelRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control != null)
            {
                mvSourceView = (XFLabel)e.NewElement;
                mvTargetView = Control;
                if (mvSourceView.ResizeFont)
                {
                    mvTargetView.SetSingleLine(true);
                    InitTextSize();
                    if (!string.IsNullOrWhiteSpace(mvSourceView.Text))
                    {
                        // The target width comes from WidthRequest in dp, converted to pixels; a
                        // WidthRequest that is unset or not positive gives a width of 0 or less,
                        // and AdjustText then leaves the font unchanged.
                        int _labelWidth = (int)(mvSourceView.WidthRequest * App.AppDensity);
                        AdjustText(mvSourceView.Text,_labelWidth);
                    }
                }
                else if (mvSourceView.Lines != 0)
                {
                    //注意自身设置Text过大的时候 唯一lines用法 :lines默认在最后
                    mvTargetView.SetSingleLine(false);
                    mvTargetView.SetLines(mvSourceView.Lines);
                }


                if (!String.IsNullOrEmpty(mvSourceView.ImageFile))
                {
                    mvTargetView.SetBackground(null);
                    mvTargetView.SetBackground(SkinEngineManager.GetInstance().GetDrawable(mvSourceView.ImageFile));
                }

            }
            // This runs even when there is no new element; UpdatePadding does nothing when Element
            // is not an XFLabel.
            UpdatePadding();
        }
        private void UpdatePadding()
        {
            var _element = Element as XFLabel;
            if (_element != null)
            {
                // Zero padding keeps the TextView's own padding; other values are converted from
                // dp to pixels.
                if (_element.Padding != new Thickness())
                {
                    Control.SetPadding(
                        (int)(_element.Padding.Left * App.AppDensity),
                        (int)(_element.Padding.Top * App.AppDensity),
                        (int)(_element.Padding.Right * App.AppDensity),
                        (int)(_element.Padding.Bottom * App.AppDensity));
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                string text = mvSourceView.Text;
                if (mvSourceView.ResizeFont)
                {
                    int _labelWidth = (int)(mvSourceView.WidthRequest * App.AppDensity);
                    // Appending "" turns a null Text into an empty string before it is measured;
                    // only the font size is set here.
                    AdjustText(text + "", _labelWidth);
                }
                else
                {
                    mvTargetView.Text = mvSourceView.Text;
                }
            }
            if (e.PropertyName == XFLabel.ResizeFontProperty.PropertyName)
            {
                mvTargetView.SetSingleLine(mvSourceView.ResizeFont);
                // The Paint and the size bounds are captured only the first time ResizeFont is
                // enabled, from the view's text size at that moment.
                if (mvSourceView.ResizeFont && mvPaint == null)
                {
                    InitTextSize();
                }
            }
            if (e.PropertyName == XFLabel.LinesProperty.PropertyName)
            {
                if (mvSourceView.Lines != 0 && !mvSourceView.ResizeFont)
                {
                    //注意自身设置Text过大的时候 唯一lines用法 :lines默认在最后
                    mvTargetView.SetSingleLine(false);
                    mvTargetView.SetLines(mvSourceView.Lines);
                }
            }
            if (e.PropertyName == XFLabel.ImageFileProperty.PropertyName)
            {
                if (!String.IsNullOrEmpty(mvSourceView.ImageFile))
                {
                    mvTargetView.SetBackground(null);
                    mvTargetView.SetBackground(SkinEngineManager.GetInstance().GetDrawable(mvSourceView.ImageFile));
                }
            }
            if (e.PropertyName == XFLabel.PaddingProperty.PropertyName)
            {
                UpdatePadding();
            }
        }
        /// <summary>
        /// 初始化最大最小text size
        /// </summary>
        private void InitTextSize()
        {
            mvPaint = new Paint();
            // Measuring on a copy keeps the trial sizes in AdjustText from changing the TextView's
            // own paint.
            mvPaint.Set(mvTargetView.Paint);
            mvMaxTextSize = mvTargetView.TextSize;
            // A starting size at or below the minimum falls back to the default maximum: at
            // density 2 the minimum is 14 px, so a 12 px view text starts shrinking from 40 px
            // instead.
            if (mvMaxTextSize <= DEFAULT_MIN_TEXT_SIZE * App.AppDensity)
            {
                mvMaxTextSize = DEFAULT_MAX_TEXT_SIZE * App.AppDensity;
            }
            mvMinTextSize = DEFAULT_MIN_TEXT_SIZE * App.AppDensity;
        }

        /// <summary>
        /// 根据原始文字大小作为最大值，根据view的大小作为宽度限制不断自动向下衰减，
        /// 直到文字显示的宽度小于宽度限制，使title可以完全显示
        /// </summary>
        /// <param name="pText">标题文字</param>
        /// <param name="pTextWidth">textview的宽度</param>
        private void AdjustText(string pText, int pTextWidth)
        {
            bool _toShrink = mvSourceView.ResizeFont;
            if (pTextWidth > 0 & _toShrink)
            {
                var _element = Element as XFLabel;
                double _leftPadding = _element.Padding.Left * App.AppDensity;
                double _rightPadding = _element.Padding.Right * App.AppDensity;
                // Worked example: a 100 dp label at density 2 with 5 dp padding on each side gives
                // 200 - 10 - 10 = 180 px of usable width.
                double _newTitleTextWidth = Math.Floor(pTextWidth - _leftPadding - _rightPadding); 
                float _currentTextSize = mvMaxTextSize;
                mvPaint.TextSize = _currentTextSize;
                // The size drops 1 px at a time from the maximum until the measured text fits or
                // the minimum is reached; the minimum is used even if the text still overflows.
                while (_currentTextSize > mvMinTextSize && mvPaint.MeasureText(pText) > _newTitleTextWidth)
                {
                    _currentTextSize -= 1;
                    if (_currentTextSize <= mvMinTextSize)
                    {
                        _currentTextSize = mvMinTextSize;
                        break;
                    }
                    mvPaint.TextSize = _currentTextSize;
                }
                // The size is set in raw pixels, because the bounds were already multiplied by the
                // density.
                mvTargetView.SetTextSize(ComplexUnitType.Px, _currentTextSize);
            }
        }
    }
}
