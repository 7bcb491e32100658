/*
 * Styles the DatePicker's EditText from XFDatePicker: skin background and text color looked up by
 * resource name, initial text from CurrentValue, font size, alignment, padding and border style.
 * OnElementChanged applies all of them once and caches sourceView and targetView. The property
 * handler uses those cached views to reapply one setting at a time.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using DraveRix.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Renderer
{
	public class XFDatePickerRenderer : DatePickerRenderer
	{
		XFDatePicker sourceView;
		EditText targetView;

		public XFDatePickerRenderer(Context context) : base(context)
		{
		}


		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
		{
			base.OnElementChanged(e);

			//基于源按钮 初始化目标按钮
			if (e.NewElement != null && Control != null)
			{
				// The new element must be an XFDatePicker, or the cast throws.
				sourceView = (XFDatePicker)e.NewElement;

				targetView = Control;

				if (!string.IsNullOrEmpty(sourceView.ImageFile))
				{
					//必须先设置背景为空(返回按钮状态前状态的背景) 再设置背景 才能持续保持背景色!
					targetView.SetBackground(null);

					targetView.SetBackground(SkinEngineManager.GetInstance().GetDrawable(sourceView.ImageFile)
						);
				}

				if (!string.IsNullOrEmpty(sourceView.TextColor))
				{
					// TextColor holds a resource name, and the skin engine resolves it to a color.
					targetView.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId(sourceView.TextColor));
				}

				if (!string.IsNullOrEmpty(sourceView.CurrentValue))
				{
					// A non-empty CurrentValue replaces the EditText's text; an empty one leaves
					// the text unchanged.
					targetView.Text = sourceView.CurrentValue;
				}

				// The TextSize setter takes sp units.
				Control.TextSize = (float)sourceView.FontSize;//设置字体大小
            }

            // Border style runs after the ImageFile background, so BorderStyle.None removes even a
            // skin background.
            UpdateBorderStyle(sourceView.BorderStyle);
            //设置对齐方式
            SetTextAlignment();

			UpdatePadding();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			//设置字体大小
			if (e.PropertyName == XFDatePicker.FontSizeProperty.PropertyName)
			{
				// Uses the views cached in OnElementChanged.
				targetView.TextSize = (float)sourceView.FontSize;
			}

			//设置输入框背景
			if (e.PropertyName == XFDatePicker.ImageFileProperty.PropertyName
				&& !string.IsNullOrEmpty(sourceView.ImageFile)
				)
			{
				//必须先设置背景为空(返回按钮状态前状态的背景) 再设置背景 才能持续保持背景色!
				targetView.SetBackground(null);

				targetView.SetBackground(
					SkinEngineManager.GetInstance().GetDrawable(sourceView.ImageFile));
			}

			//设置输入框文本色
			if (e.PropertyName == XFDatePicker.TextColorProperty.PropertyName
				&& !string.IsNullOrEmpty(sourceView.TextColor)
				)
			{
				targetView.SetTextColor(SkinEngineManager.GetInstance().GetColorByRscId(sourceView.TextColor));
			}

			//设置输入文本值 
			if (e.PropertyName == XFDatePicker.CurrentValueProperty.PropertyName
				&& !string.IsNullOrEmpty(sourceView.CurrentValue)
				)
			{
				targetView.Text = null;

				targetView.Text = sourceView.CurrentValue;
			}

			//设置对齐方式
			if (e.PropertyName == XFDatePicker.TextAlignProperty.PropertyName)
			{
				SetTextAlignment();
			}


			//设置文本距离
			if (e.PropertyName == XFDatePicker.PaddingProperty.PropertyName)
			{
				UpdatePadding();
			}

            if (e.PropertyName == XFPicker.BorderStyleProperty.PropertyName)
            {
                UpdateBorderStyle(sourceView.BorderStyle);
            }
        }

        /// <summary>
        /// 设置文本距离
        /// </summary>
        private void UpdatePadding()
        {
            var customDroid = Element as XFDatePicker;
            if (customDroid == null)
                return;

            var thickness = customDroid.Padding;
            // Unlike the label renderer, zero padding leaves the existing padding unchanged.
            // Nonzero sides are applied as pixels with fractions truncated.
            if (thickness != new Thickness(0))
                Control.SetPadding((int)thickness.Left, (int)thickness.Top, (int)thickness.Right, (int)thickness.Bottom);
        }

        //设置对齐方式
        private void SetTextAlignment()
		{
			var customDroid = Element as XFDatePicker;

			if (customDroid != null)
			{
				// Center centers on both axes, while Start and End also center vertically; any
				// other value leaves gravity unchanged.
				switch (customDroid.TextAlign)
				{
					case Xamarin.Forms.TextAlignment.Center:
						Control.Gravity = Android.Views.GravityFlags.Center;
						break;
					case Xamarin.Forms.TextAlignment.End:
						Control.Gravity = Android.Views.GravityFlags.End | Android.Views.GravityFlags.CenterVertical;
						break;
					case Xamarin.Forms.TextAlignment.Start:
						Control.Gravity = Android.Views.GravityFlags.Start | Android.Views.GravityFlags.CenterVertical;
						break;
					default:
						break;
				}
			}
		}
        private void UpdateBorderStyle(BorderStyle Style)
        {
            // Only None changes anything, by removing the background; every other style keeps the
            // current background.
            switch (Style)
            {
                case BorderStyle.None:
                    targetView.SetBackground(null);
                    break;
                case BorderStyle.Input:
                    break;
                case BorderStyle.Pickup:
                    break;
                case BorderStyle.Login:
                    break;
                default:
                    break;
            }
        }
    }
}
