/*
 * Wraps a ViewFlipper and moves between its children on horizontal flings, writing the shown index
 * to Element.SelectedIndex. Both touch interception and the renderer's own touches feed one
 * GestureDetector whose listener is the renderer itself. With fewer than two children a fling
 * changes nothing.
 */
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.ViewModels;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ViewPage), typeof(ViewPageRenderer))]
namespace DraveRix.Droid.Renderer
{
	public class ViewPageRenderer : ViewRenderer<ViewPage, ViewFlipper>, GestureDetector.IOnGestureListener
	{
		private ViewFlipper mvViewFlipper;

		private GestureDetector _detector;

		public ViewPageRenderer(Context context) : base(context)
		{
			_detector = new GestureDetector(context, this);
		}

		/// <summary>
		/// OnDown returns true, so the detector marks the down event handled. This returns true and
		/// the renderer takes the whole gesture from its children.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{

			return _detector.OnTouchEvent(ev);
		}
		public override bool OnTouchEvent(MotionEvent e)
		{

			return _detector.OnTouchEvent(e);
		}
		#region IOnGestureListener
		public bool OnDown(MotionEvent e)
		{
			return true;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1 == null || e2 == null)
			{
				return true;
			}
			else
			{
				// do nothing for move only one page
				if (this.mvViewFlipper.ChildCount > 1)
				{
					// The threshold is 200 pixels of horizontal travel, and speed is ignored.
					if (e1.GetX() - e2.GetX() > 200) // e1:point1 e2:point2
					{
						mvViewFlipper.InAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_left_in); // 设置动画效果
						mvViewFlipper.OutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_left_out); // 设置动画效果
						mvViewFlipper.ShowNext();
						// ShowNext wraps past the last child to 0, and SelectedIndex takes the
						// wrapped value from the flipper.
						Element.SelectedIndex = mvViewFlipper.DisplayedChild;
						return true;
					}
					else if (e1.GetX() - e2.GetX() < -200)
					{
						mvViewFlipper.InAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_right_in); // 设置动画效果
						mvViewFlipper.OutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_right_out); // 设置动画效果
						mvViewFlipper.ShowPrevious();
						Element.SelectedIndex = mvViewFlipper.DisplayedChild;
						return true;
					}
				}
			}
			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
			//nothing
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
			//nothing
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			return false;
		}

		#endregion
		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<ViewPage> e)
		{
			base.OnElementChanged(e);

			if (Control == null)
			{

				// The flipper is created only for the first element and reused afterwards.
				mvViewFlipper = new ViewFlipper(Context);

				// Element.BindingContext must be a PageViewModel here, or the cast throws.
				foreach (var page in ((PageViewModel)Element.BindingContext).Pages)
				{
				}
			}
			// Layout parameters fill the parent in both directions and are reapplied on every
			// element change.
			mvViewFlipper.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
			SetNativeControl(mvViewFlipper);
		}



		private void CreatePage()
		{

		}

	}
}
