/*
 * Renders XFButton on Android. On element change it attaches a shared touch listener and sets the
 * text color and background by enabled state. It then clears padding and places optional left and
 * right skin icons, with horizontal padding that centers icons and text inside WidthRequest.
 * Property changes rerun the same helpers. Drawables and backgrounds are resolved by name through
 * SkinEngineManager. RequestToPixels converts dp to pixels with a density cached in a static field
 * that all instances share.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using XButton = DraveRix.Controls.XFButton;

namespace DraveRix.Droid.Renderer
{
	public class XFButtonRenderer : ButtonRenderer
	{

		public XFButtonRenderer(Context context) : base(context)
		{
		}

		private XButton SourceButton
		{
			get { return (XButton)Element; }
		}

		private Android.Widget.Button TargetButton
		{
			get { return Control; }
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
		{
			base.OnElementChanged(e);

			// Density is set directly here, so the fallback in RequestToPixels matters only before
			// the first element change.
			_density = Resources.DisplayMetrics.Density;

			if (TargetButton != null)
			{
				// Every button shares one listener instance.
				TargetButton.SetOnTouchListener(TouchListener.Instance.Value);

				UpadteTextColor();

				UpadteBackgroundDrawable();

				// Padding is cleared first; SetLeftOrRightDrawable replaces it only when an icon
				// exists.
				TargetButton.SetPadding(0, 0, 0, 0);
				SetLeftOrRightDrawable();
			}
		}

		#region UIUtils

		public int RequestToPixels(int sizeRequest)
		{
			// I believe Density is set when the app is initialized, so this if block is taking care of the following case:
			// the app is loading a control from a layout file for the first time, so the Resources.DisplayMetrics will be
			// null because we haven't gotten that far in the setup.
			if (float.MinValue == _density)
			{
				if (this.Resources.Handle == IntPtr.Zero || this.Resources.DisplayMetrics.Handle == IntPtr.Zero)
				{
					//Stay in dp
					_density = 1;
				}
				else
				{
					_density = this.Resources.DisplayMetrics.Density;
				}
			}

			// Example: 24 dp at density 2.5 gives 60 px, with the cast truncating any fraction.
			return (int)((float)sizeRequest * _density);
		}
		private static float _density = float.MinValue;
		#endregion
		private Drawable GetScaleDrawable(Drawable drawable, int width, int height)
		{
			// Drawable returns the wrapped drawable, so the pixel bounds are set on the drawable
			// that was passed in.
			Drawable drawable1 = new ScaleDrawable(drawable, GravityFlags.NoGravity, 100, 100).Drawable;
			drawable1.SetBounds(0, 0, this.RequestToPixels(width), this.RequestToPixels(height));
			return drawable1;
		}

		#region VisualElementRenderer
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && Control != null)
			{
				Control.Dispose();
			}
		}
		#endregion

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (TargetButton == null) return;

			if (e.PropertyName == Xamarin.Forms.Button.TextColorProperty.PropertyName)
			{
				// This color is set regardless of enabled state. The later TextColor branch reruns
				// UpadteTextColor, so a disabled button ends with DisableTextColor.
				TargetButton.SetTextColor(SourceButton.TextColor.ToAndroid());
			}

			if (e.PropertyName == XFButton.DrawableSelectorProperty.PropertyName
				|| e.PropertyName == XFButton.DisableImageFileProperty.PropertyName
				)
			{
				UpadteBackgroundDrawable();
			}

			// Enabling or disabling swaps both the text color and the background.
			if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
			{
				UpadteTextColor();

				UpadteBackgroundDrawable();
			}

			if (e.PropertyName == Xamarin.Forms.Button.TextColorProperty.PropertyName
				|| e.PropertyName == XFButton.DisableTextColorProperty.PropertyName
				)
			{
				UpadteTextColor();
			}

			if (e.PropertyName == XFButton.RightDrawableFileProperty.PropertyName
				|| e.PropertyName == XFButton.LeftDrawableFileProperty.PropertyName)
			{
				SetLeftOrRightDrawable();
			}

			if (e.PropertyName == XFButton.DrawablePaddingProperty.PropertyName)
			{
				SetLeftOrRightDrawable();
			}

			//按钮文本发生变化 需要重设两侧Drawable间距! 
			if (e.PropertyName == Xamarin.Forms.Button.TextProperty.PropertyName)
			{
				SetLeftOrRightDrawable();
			}
		}

		/// <summary>
		/// 设置两侧图标
		/// </summary>
		private void SetLeftOrRightDrawable()
		{
			if (SourceButton != null)
			{
				Drawable leftDrawable = null;
				Drawable rightDrawable = null;

				if (!string.IsNullOrEmpty(SourceButton.LeftDrawableFile))
				{
					leftDrawable = SkinEngineManager.GetInstance().GetDrawable(SourceButton.LeftDrawableFile);
				}

				if (!string.IsNullOrEmpty(SourceButton.RightDrawableFile))
				{
					rightDrawable = SkinEngineManager.GetInstance().GetDrawable(SourceButton.RightDrawableFile);
				}

				//计算标记位的长度:

				float textLength = 0;
				if (!string.IsNullOrEmpty(SourceButton.Text))
				{
					// Text width in pixels, measured with the button's own Paint.
					textLength = TargetButton.Paint.MeasureText(SourceButton.Text);
				}

				if (leftDrawable != null || rightDrawable != null)
				{
					int padding;//两侧图标与文本内边距

					if (leftDrawable != null && rightDrawable!=null)
					{
						// WidthRequest and padding are in dp and converted with App.AppDensity,
						// then text and icon widths in pixels are subtracted and the rest is split
						// between two sides. Example: width 200, padding 10, density 2, text 150
						// px and two 40 px icons give (360 - 150 - 80) / 2 = 65.
						padding = (int)((((SourceButton.WidthRequest-2* SourceButton.DrawablePadding) * App.AppDensity - textLength)
							- leftDrawable.MinimumWidth - rightDrawable.MinimumWidth)
							/ 2);
						leftDrawable.SetBounds(0, 0
							, leftDrawable.MinimumWidth, leftDrawable.MinimumHeight);
						rightDrawable.SetBounds(0, 0
							, rightDrawable.MinimumWidth, rightDrawable.MinimumHeight);
					}
					else if (leftDrawable != null)
					{
						padding = (int)((((SourceButton.WidthRequest- SourceButton.DrawablePadding ) * App.AppDensity - textLength)
							- leftDrawable.MinimumWidth) 
							/ 2);
						leftDrawable.SetBounds(0, 0
						, (leftDrawable.MinimumWidth), (leftDrawable.MinimumHeight));
					}
					else
					{
						padding = (int)((((SourceButton.WidthRequest - SourceButton.DrawablePadding) * App.AppDensity - textLength) 
							- rightDrawable.MinimumWidth) 
							/ 2);
						rightDrawable.SetBounds(0, 0
							, (rightDrawable.MinimumWidth), (rightDrawable.MinimumHeight));
					}

					// SetCompoundDrawables uses the bounds already set, which here are each icon's
					// minimum size.
					TargetButton.SetCompoundDrawables(leftDrawable, null, rightDrawable, null);

					// A negative WidthRequest, meaning no width was requested, gives zero padding.
					if (SourceButton.WidthRequest < 0)
					{
						padding = 0;
					}

					TargetButton.SetPadding(padding, 0, padding, 0);
				}
			}
		}


		/// <summary>
		/// 更新按钮背景
		/// </summary>
		private void UpadteBackgroundDrawable()
		{
			// When enabled, the background changes only if DrawableSelector is non-empty. When
			// disabled, DisableImageFile is looked up directly. A null drawable leaves the
			// background as it was.
			if (SourceButton.IsEnabled)
			{
				if (Element != null && !string.IsNullOrEmpty(SourceButton.DrawableSelector))
				{
					Drawable drawable = SkinEngineManager.GetInstance().GetDrawable(SourceButton.DrawableSelector);

					if (drawable != null)
					{
						TargetButton.SetBackground(drawable);
					}
				}
			}
			else
			{
				Drawable drawable = SkinEngineManager.GetInstance().GetDrawable(SourceButton.DisableImageFile);

				if (drawable != null)
				{
					TargetButton.SetBackground(drawable);
				}
			}
		}

		/// <summary>
		/// 更新按钮文字颜色
		/// </summary>
		private void UpadteTextColor()
		{
			if (SourceButton.IsEnabled)
			{
				TargetButton.SetTextColor(SourceButton.TextColor.ToAndroid());
			}
			else
			{
				TargetButton.SetTextColor(SourceButton.DisableTextColor.ToAndroid());
			}
		}

		class TouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
		{
			TouchListener()
			{ }

			/// <summary>
			/// On a down event, when the view's Tag is a ButtonRenderer, the control's text is
			/// reassigned from Element.Text. Returning false lets normal click handling go on.
			/// </summary>
			public bool OnTouch(Android.Views.View v, MotionEvent e)
			{
				var tag = v.Tag as Xamarin.Forms.Platform.Android.ButtonRenderer;
				if (tag != null && e.Action == MotionEventActions.Down)
				{
					((TextView)tag.Control).Text = ((Xamarin.Forms.Platform.Android.VisualElementRenderer<Xamarin.Forms.Button>)tag).Element.Text;
				}

				return false;
			}

			/// <summary>
			/// Lazy plus the private constructor give one listener for all buttons.
			/// </summary>
			public static readonly Lazy<TouchListener> Instance = new Lazy<TouchListener>(() => new TouchListener());
		}
	}
}
