/*
 * Renders XFAllowCopyLabel as a selectable TextView with a skin background, an optional fixed line
 * count and padding. When Lines is 0, the code sizes the element's HeightRequest to fit the text
 * in two steps. ResetTextHeight runs on Text changes and estimates the line count from text width
 * over view width, times a cached one-line height, then sets mvIsResetTextHeight. OnLayout then
 * compares the real laid-out line count and raises HeightRequest if more lines are needed.
 * mvPerLineHeight and mvLineSum carry this state between the two steps.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Renderer
{
	public class XFAllowCopyLabelRenderer : LabelRenderer
	{
		///改源控件
		private XFAllowCopyLabel mvSourceView = null;
		///目标控件
		private TextView mvTargetView = null;
		///是否重设了文本高度
		private bool mvIsResetTextHeight = false;

		/// <summary>
		/// 单行时的高度
		/// </summary>
		private double mvPerLineHeight = -1;

		/// <summary>
		/// Line count last used to set HeightRequest; OnLayout compares the real count with it.
		/// </summary>
		private int mvLineSum = 1;//行数

		public XFAllowCopyLabelRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			// A Lines value of 0 means no fixed count, so the line setters are skipped; 1 also
			// turns on single-line mode.
			if (e.NewElement != null && Control != null)
			{
				mvTargetView = Control;
				mvSourceView = (XFAllowCopyLabel)e.NewElement;

				//设置背景
				SetBackgroundDrawable();
				//设置行数
				if (mvSourceView.Lines != 0)
				{
					mvTargetView.SetSingleLine(mvSourceView.Lines == 1);
					mvTargetView.SetLines(mvSourceView.Lines);
				}

				mvTargetView.SetIncludeFontPadding(false);
				mvTargetView.SetTextIsSelectable(true);
			}
			// Runs on every element change and resets padding to zero when the element has none.
			UpdatePadding();

		}

		/// <summary>
		/// 重设文本高度
		/// </summary>
		private void ResetTextHeight()
		{
			if (mvPerLineHeight < 0)
			{
				// The first measured height, divided by its laid-out line count, is kept as the
				// one-line height; it must be taken before HeightRequest is changed by this method.
				mvPerLineHeight = mvSourceView.Height / System.Math.Max(1, mvTargetView.LineCount);
			}

			// Example: with a cached height of 20, text measuring 750 px in a 300 px view gives
			// ceil(2.5) = 3 lines, HeightRequest 60 and mvLineSum 3. Null or empty text gives 0
			// lines and a HeightRequest of 0.
			int lines = mvSourceView.Lines;
			//行数与宽度均满足重设条件 
			double ViewWidth = mvTargetView.Width;
			// A width of 0 before layout skips the estimate, which avoids dividing by zero.
			if (lines == 0 && ViewWidth > 0)
			{
				//设置目标高度不起作用
				Paint paint = new Paint();
				// A copy of the TextView's Paint makes the measurement use its font and size.
				paint.Set(mvTargetView.Paint);

				double txtAdaptTotalWidth = System.Math.Ceiling((paint.MeasureText(mvSourceView.Text ?? string.Empty) / ViewWidth));
				mvSourceView.HeightRequest = (mvPerLineHeight * txtAdaptTotalWidth);

				mvLineSum = (int)txtAdaptTotalWidth;

				mvIsResetTextHeight = true;//此代码必须在设置完目标高度后才设置 不要紧挨上一行代码！
			}

			/* 		配置策略分析
                    要想判断文本行数 您必须进行大量计算(包含了子函数中 大量的循环) 至少在iOS平台要这样(因为其文本行数值并非基于行均高的……)！
                    经测试 在安卓平台 只要将标的控件设置的高度差不多合适(在include padding为false时无效) 其文本行数不足该标的高度时 行数自然就显示了！
                     */
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);

			//布局改变时 测试是否自适应行了 Not bad!
			if (mvIsResetTextHeight)
			{
				int lines = mvSourceView.Lines;

				// Real wrapping can need more lines than the width estimate. Example: an estimate
				// of 3 and a layout of 4 at 20 per line raises HeightRequest to 80. The next
				// layout then finds equal counts and stops.
				int lineTotal = mvTargetView.Layout.LineCount;

				if (lines == 0 && lineTotal > mvLineSum)
				{
					if (mvPerLineHeight < 0)
					{
						// Fallback when no one-line height was cached: the whole current height is
						// used as one line.
						mvPerLineHeight = mvSourceView.Height;
					}

					mvLineSum = lineTotal;
					mvSourceView.HeightRequest = (mvPerLineHeight * mvLineSum);
				}

				//经测试：自动调节高度 在某些情况下仍没有将其调到最佳 所以此方法还是无法彻底替代指定行高度的方法 只能在指定行数的情况下争取一点性能！
			}

		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Only a Text change re-fits the height; changing Lines or the width alone does not.
			if (e.PropertyName == Label.TextProperty.PropertyName)
			{
				ResetTextHeight();
			}

			//设置间距
			if (e.PropertyName == XFAllowCopyLabel.PaddingProperty.PropertyName)
			{
				UpdatePadding();
			}

			//设置背景
			if (e.PropertyName == XFAllowCopyLabel.ImageFileProperty.PropertyName)
			{
				SetBackgroundDrawable();
			}

			//设置行数
			if (e.PropertyName == XFAllowCopyLabel.LinesProperty.PropertyName)
			{
				var baseView = Element as XFAllowCopyLabel;

				// Setting Lines back to 0 leaves the earlier line settings on the TextView.
				if (baseView.Lines > 0)
				{
					mvTargetView.SetSingleLine((baseView.Lines == 1));
					mvTargetView.SetLines(baseView.Lines);
				}
			}
		}

		/// <summary>
		/// 设置背景
		/// </summary>
		private void SetBackgroundDrawable()
		{
			Drawable drawable = Theme.SkinEngineManager.GetInstance().GetDrawable(mvSourceView.ImageFile);

			// A name that yields no drawable keeps the current background.
			if (drawable != null)
			{
				mvTargetView.SetBackground(drawable);
			}
		}

		/// <summary>
		/// 设置文本间距
		/// </summary>
		private void UpdatePadding()
		{
			var customDroid = Element as XFAllowCopyLabel;
			if (customDroid != null)
			{
				var thickness = customDroid.Padding;
				// Any nonzero side applies all four sides as pixels, with fractions truncated;
				// otherwise padding is reset to zero.
				if (thickness != new Thickness(0))
				{
					Control.SetPadding((int)thickness.Left, (int)thickness.Top, (int)thickness.Right, (int)thickness.Bottom);
					return;
				}
			}

			Control.SetPadding(0, 0, 0, 0);
		}

	}
}
