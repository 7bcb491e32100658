/*
 * Shows one native page per ItemsSource item inside a ViewFlipper and switches pages on horizontal
 * flings. The inflated layout depends on Element.Orientation, and the flipper is found by id
 * inside it. Pages are rebuilt each time the flipper is attached to a window, and then the shown
 * child is set from Element.Position. The element drives the renderer through the InsertAction and
 * SetCurrentAction delegates. Swipes report back by writing Element.Position and raising
 * PositionSelected. Touches reach one GestureDetector, which uses the renderer itself as its
 * listener, through both DispatchTouchEvent and OnTouchEvent.
 */
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using DraveRix.Droid.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Xamarin.Forms.Rectangle;

[assembly: ExportRenderer(typeof(ViewPageControl), typeof(ViewPageControlRendererNew))]
namespace DraveRix.Droid.Renderer
{
	public class ViewPageControlRendererNew : ViewRenderer<ViewPageControl, Android.Views.View>, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Root of the inflated layout; the flipper that holds the pages is looked up inside it.
		/// </summary>
		private Android.Views.View nativeView;
		private ViewFlipper viewPager;
		private bool IsRemoving;
		private bool IsRemoveAt;
		private int _removeAt;
		private bool _disposed;

		private GestureDetector _detector;

		public ViewPageControlRendererNew(Context context) : base(context)
		{
			// The renderer is passed as the listener, so the gesture callbacks below receive this
			// detector's gestures.
			_detector = new GestureDetector(context, this);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<ViewPageControl> e)
		{
			base.OnElementChanged(e);

			// Control is null only the first time, so the layout is inflated once, and Orientation
			// is read only at that moment. Horizontal inflates widget_viewpager_layout1 and any
			// other value inflates widget_viewpager_layout.
			if (Control == null)
			{
				var mInflater = LayoutInflater.From(Forms.Context);
				if (this.Element.Orientation == DraveRix.Enums.PageOrientation.Horizontal)
				{
					
					nativeView = mInflater.Inflate(Resource.Layout.widget_viewpager_layout1, null);
				}
				else
				{
					nativeView = mInflater.Inflate(Resource.Layout.widget_viewpager_layout, null);
				}
				
				SetNativeControl(nativeView);
			}

			// On an element swap this clears the delegates on the current Element. The block below
			// then reassigns only InsertAction and SetCurrentAction.
			if (e.OldElement != null && Element != null)
			{
				Element.ItemsSourceChanged = null;
				Element.RemoveAction = null;
				Element.InsertAction = null;
				Element.SetCurrentAction = null;
			}

			if (e.NewElement != null)
			{
				int interPageSpacing = Element.InterPageSpacing;
				// Both layouts are expected to contain the dealViewFilpper id.
				viewPager = nativeView.FindViewById<ViewFlipper>(Resource.Id.dealViewFilpper);
				Element.InsertAction = InsertItem;
				Element.SetCurrentAction = SetCurrentItem;

				// Pages are built on attach, not here, because CreatePage sizes each page from
				// Element.Width and Element.Height, which are only laid out by then. Each attach
				// rebuilds the full set of pages.
				viewPager.ViewAttachedToWindow -= OnAttachedToWindow;
				// Unsubscribing first keeps a single handler when OnElementChanged runs again
				// against the same flipper.
				viewPager.ViewAttachedToWindow += OnAttachedToWindow;
			}
		}

		private void OnAttachedToWindow(object sender, Android.Views.View.ViewAttachedToWindowEventArgs e)
		{
			// Clearing first stops a second attach from duplicating pages, so child index keeps
			// matching item index.
			viewPager.RemoveAllViews();
			CreatePage();
			// ViewAnimator wraps an index past the end to 0 and a negative index to the last
			// child.
			this.viewPager.DisplayedChild = Element.Position;
			this.viewPager.Invalidate();
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			base.OnLayout(changed, l, t, r, b);
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			// Only logs the property name; no property change is acted on here.
			Console.WriteLine("*******:"+e.PropertyName);
		}



		/// <summary>
		/// Adds one native view per item, in ItemsSource order, so child index equals item index.
		/// </summary>
		private void CreatePage()
		{
			viewPager.DrawingCacheEnabled = true;

			for (var i = 0; i < Element.ItemsSource.Count; i++)
			{
				var itemValue = Element.ItemsSource.Cast<object>().ElementAt(i);

				viewPager.AddView(CreatePageView(itemValue));
				viewPager.Invalidate();

			}
		}

		/// <summary>
		/// The native page for one item. itemContent stays null when ItemTemplate is null, so a
		/// template is required.
		/// </summary>
		private ViewGroup CreatePageView(object itemValue)
		{
			Xamarin.Forms.View itemContent = null;
			if (Element.ItemTemplate != null)
			{
				var itemTemplate = Element.ItemTemplate as DataTemplateSelector;
				if (itemTemplate != null)
				{
					// A selector picks a template per item; otherwise the single ItemTemplate is
					// used for every item.
					itemContent = (Xamarin.Forms.View)itemTemplate.SelectTemplate(itemValue, Element).CreateContent();
				}
				else
				{
					itemContent = (Xamarin.Forms.View)Element.ItemTemplate.CreateContent();
				}
			}
			itemContent.BindingContext = itemValue;

			ViewGroup nativeView = FormsToNativeDroid.ConvertFormsToNative(itemContent,new Rect( 0d,0d,Element.Width,Element.Height));
			// -2 is WRAP_CONTENT in both directions.
			nativeView.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(-2, -2);
			return nativeView;
		}



		/// <summary>
		/// Reached through Element.InsertAction. The position must lie between 0 and ChildCount for
		/// AddView to accept it. Element.Position is not changed here.
		/// </summary>
		public void InsertItem(object item, int position)
		{
			if (Element != null && viewPager!=null)
			{
				// Builds a page for item the same way CreatePage does and adds it at position.
				viewPager.AddView(CreatePageView(item), position);
				viewPager.Invalidate();
			}
		}

		/// <summary>
		/// Reached through Element.SetCurrentAction. The value is stored on the element first and
		/// then read back, so the flipper shows whatever the element keeps. PositionSelected is
		/// raised even when the position is unchanged.
		/// </summary>
		public void SetCurrentItem(int position)
		{
			if (Element != null && viewPager != null)
			{
				Element.Position = position;
				this.viewPager.DisplayedChild = Element.Position;
				if (Element.PositionSelected != null)
					Element.PositionSelected(Element, EventArgs.Empty);
				this.viewPager.Invalidate();
			}
		}


		public override bool OnTouchEvent(MotionEvent e)
		{
			// The detector reports a down event as handled because OnDown returns true, so the
			// renderer keeps receiving the rest of the gesture.
			return _detector.OnTouchEvent(e);
		}

		#region IOnGestureListener

		public bool OnDown(MotionEvent e)
		{
			// Returning true here is what lets the later move and fling events reach this
			// listener.
			return true;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// The detector can pass a null first event; the fling is consumed without a page
			// change.
			if (e1 == null || e2 == null)
			{
				return true;
			}
			else
			{
				// do nothing for move only one page
				if (this.viewPager.ChildCount > 1)
				{
					// Only horizontal distance counts, and velocity is ignored. Example: a down at
					// x=500 and an up at x=250 give 250 > 200, so the next page is shown. An up at
					// x=650 gives -150, so neither branch runs.
					if (e1.GetX() - e2.GetX() > 200) // e1:point1 e2:point2
					{
							viewPager.InAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_left_in); // 设置动画效果
							viewPager.OutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_left_out); // 设置动画效果
						// ShowNext wraps from the last child to the first, and Position is read
						// back so it matches the wrapped index.
						viewPager.ShowNext();
						Element.Position = viewPager.DisplayedChild;
						if (Element.PositionSelected != null)
							Element.PositionSelected(Element, EventArgs.Empty);

						return true;
					}
					else if (e1.GetX() - e2.GetX() < -200)
					{
							viewPager.InAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_right_in); // 设置动画效果
							viewPager.OutAnimation = AnimationUtils.LoadAnimation(Context, Resource.Animation.push_right_out); // 设置动画效果
							viewPager.ShowPrevious();
						Element.Position = viewPager.DisplayedChild;
						if (Element.PositionSelected != null)
							Element.PositionSelected(Element, EventArgs.Empty);

						return true;
					}
				}
			}
			// A short swipe is still reported as consumed.
			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
			//nothing
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			// Drags do not move pages; only a completed fling does.
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
			//nothing
		}

		public bool OnSingleTapUp(MotionEvent e){
			return false;
		}

		#endregion
		/// <summary>
		/// Starts true and is cleared on an Up event. Nothing shown sets it back, so after the
		/// first Up every event is also fed to the detector below.
		/// </summary>
		protected bool lvflag = true;
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			// The mask strips the pointer index, so a PointerDown from any extra finger matches.
			switch (e.Action & MotionEventActions.Mask)
			{
				case MotionEventActions.PointerDown:
					{
						// A second finger returns without base dispatch, so neither the children
						// nor the detector see it.
						return true;
					}
				case MotionEventActions.Up:
					{
						lvflag = false;
						break;
					}
				case MotionEventActions.Down:
					{
						break;
					}
				case MotionEventActions.PointerUp:
					{
						
						break;
					}
			}
			// Children get the event first.
			bool flag = base.DispatchTouchEvent(e);

			if (!lvflag)
			{
				// Once lvflag is false, the detector's answer replaces the one from the children.
				return _detector.OnTouchEvent(e);
			}
			else
			{
				return flag;
			}
		}

	}
}
