/*
 * Cycles a set of child views inside a fixed-size box and shows one at a time. Each child is
 * hidden and parked above the box when it is added. A loop started by Begin then, every Interval
 * milliseconds, hides the shown child and slides the next one up from below. Children come from
 * ItemsSource through ItemTemplate, and an observable source keeps them in step by inserting,
 * removing or rebuilding on each change. The loop runs only while the view has a parent; Current,
 * the index of the shown child, is shared across its steps and wraps to 0 past the last child. The
 * constructor also builds a labelled quote panel, which SetIndexMarqueeViewData fills.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Theme;

namespace DraveRix.Controls
{
	public class IndexMarqueeView : AbsoluteLayout
	{
		#region Components

		private RelativeLayout rLayout;
		private Label stockNameLabel;
		private Label lastPriceLabel;
		private Label changePriceLabel;
		private Label changePctPriceLabel;
		private Image arrowImage;
		/// <summary>
		/// Set by Run while the loop is alive and cleared when Run finds no parent; Begin reads it
		/// so a second loop is not started beside a live one.
		/// </summary>
		private bool IsRunning;

		#endregion

		#region Bindable Properties

		/// <summary>
		/// Changing the source rebuilds all children. When the new value raises collection-change
		/// events, the view subscribes to them so later edits are applied one by one.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(IndexMarqueeView), null, BindingMode.TwoWay, propertyChanged: ItemsSourceChanged);
		public IEnumerable ItemsSource
		{
			// Returned as IEnumerable, so any enumerable source can be read.
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}
		static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var iView = (IndexMarqueeView)bindable;
			iView.UpdateChildren();
			if (newValue is INotifyCollectionChanged)
			{
				var collection = newValue as INotifyCollectionChanged;
				iView.InitCollection(collection);
			}
		}

		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(IndexMarqueeView), null, BindingMode.TwoWay);
		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		/// <summary>
		/// Pause in milliseconds between steps of the loop, 4000 by default. It is read again on
		/// each step, so a change takes effect from the next delay.
		/// </summary>
		public static readonly BindableProperty IntervalProperty = BindableProperty.Create("Interval", typeof(int), typeof(IndexMarqueeView), 4000, BindingMode.TwoWay);
		public int Interval
		{
			get { return (int)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		#endregion

		#region prop

		private int? _current;
		private int? Current
		{
			get
			{
				return _current;
			}
			set
			{
				// Any value below 0, or at or past Children.Count, becomes 0, so with 3 children 2
				// + 1 = 3 wraps to 0; null passes through unchanged.
				_current = (value < 0) ? 0 : (value >= Children.Count) ? 0 : value;
			}
		}
		#endregion
		/// <summary>
		/// The fixed-size root layout is added as a child in this constructor, so OnChildAdded
		/// hides it and calls Begin before any ItemsSource is set.
		/// </summary>
		public IndexMarqueeView(double viewWidth, double viewHeight)
		{
			rLayout = new RelativeLayout ();

			var rootLayout = new StackLayout
			{
				Padding = new Thickness(5, 3, 5, 3),
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical,
				HeightRequest = viewHeight,
				WidthRequest = viewWidth,
			};

			// The position flag is proportional while the size stays absolute, so the box keeps
			// the given width and height.
			AbsoluteLayout.SetLayoutBounds(rootLayout, new Rectangle(0, 0, viewWidth, viewHeight));
			AbsoluteLayout.SetLayoutFlags(rootLayout, AbsoluteLayoutFlags.PositionProportional);
			Children.Add(rootLayout);

			#region Components

			stockNameLabel = new Label
			{
                TextColor = ThemeUtils.GetColorByRscId("stock_code_font_color"),
				FontSize = ThemeUtils.FontSizeFixMicro(),
				VerticalTextAlignment = TextAlignment.Center,
			};

			lastPriceLabel = new Label
			{
			    FontSize = ThemeUtils.FontSizeLLLarge(),
				TextColor = Color.Lime,
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
			};

			arrowImage = new Image
			{
				Aspect = Aspect.AspectFit,
			};

			changePriceLabel = new Label
			{
				FontSize = ThemeUtils.FontSizeSLarge(),
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			changePctPriceLabel = new Label
			{
				FontSize = ThemeUtils.FontSizeSLarge(),
                HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var rightStackLayout = new StackLayout {Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Vertical, WidthRequest = viewWidth * 0.65};
			rightStackLayout.Children.Add(changePriceLabel);
			rightStackLayout.Children.Add(changePctPriceLabel);

			var labelLayout = new StackLayout {Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Horizontal, WidthRequest = viewWidth};
			labelLayout.Children.Add(arrowImage);
			labelLayout.Children.Add(rightStackLayout);

			rootLayout.Children.Add(stockNameLabel);
			rootLayout.Children.Add(lastPriceLabel);
			rootLayout.Children.Add(labelLayout);

			#endregion
		}

		/// <summary>
		/// Fills the quote panel with one of two fixed sets of values: rise colours and image when
		/// pData's text equals "Raise", fall colours and image for anything else. pData must not be
		/// null, since ToString is called on it.
		/// </summary>
		public void SetIndexMarqueeViewData(object pData)
		{
			if (pData.ToString().Equals("Raise"))
			{
				stockNameLabel.Text = "HSI";
				lastPriceLabel.Text = "21964.27";
                changePriceLabel.Text = "2.200";
                changePctPriceLabel.Text = "8.33%";
				lastPriceLabel.TextColor = ThemeUtils.GetRiseColor();
				arrowImage.Source = ThemeUtils.GetRiseFallImage(3);
				changePriceLabel.TextColor = ThemeUtils.GetRiseColor ();
				changePctPriceLabel.TextColor = ThemeUtils.GetRiseColor ();
			}
			else
			{
				stockNameLabel.Text = "HSCEI";
				lastPriceLabel.Text = "9031.93";
                changePriceLabel.Text = "25.15";
                changePctPriceLabel.Text = "0.28%";
				lastPriceLabel.TextColor = ThemeUtils.GetFallColor();
				arrowImage.Source = ThemeUtils.GetRiseFallImage(-2);
				changePriceLabel.TextColor = ThemeUtils.GetFallColor ();
				changePctPriceLabel.TextColor = ThemeUtils.GetFallColor ();
			}
		}

		/// <summary>
		/// Every added child, including the constructor's root layout and each templated item, is
		/// cast to View, hidden and parked, and the loop is asked to start; Begin ignores the
		/// request while a loop is alive.
		/// </summary>
		protected override void OnChildAdded(Element child)
		{
			base.OnChildAdded(child);
			var view = (View)child;
			InitChildView(view);
			Begin();
		}

		/// <summary>
		/// Attaching to a parent starts the loop; detaching needs nothing here, because the next
		/// step of Run sees the null parent and stops.
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();
			if (Parent != null)
			{
				Begin();
			}
		}

		private void InitChildView(View view)
		{
			view.IsVisible = false;
			view.VerticalOptions = LayoutOptions.CenterAndExpand;
			view.HorizontalOptions = LayoutOptions.StartAndExpand;
			// Places the child one box height above the top edge, out of sight; Bounds can still
			// be zero if this view has not been laid out yet.
			view.Layout(new Rectangle(0, -Bounds.Height, Bounds.Width, Bounds.Height));
		}

		private void Begin()
		{
			if (IsRunning)
			{
				return;
			}
			Run();
		}

		/// <summary>
		/// Hides the shown child, moves to the next one, wrapping to 0, and slides it in. Then it
		/// schedules itself again on the UI context after Interval. The loop keeps polling even
		/// when there are no children, and stops, resetting IsRunning, once the view has no parent.
		/// </summary>
		private async void Run()
		{
			if (Parent == null)
			{
				IsRunning = false;
				return;
			}
			IsRunning = true;
			if (Children.Count > 0)
			{
				View currentView;
				// The bound check matters after removals: if the saved index now points past the
				// end, the loop restarts at child 0 without hiding anything.
				if (Current != null && Current.Value < Children.Count) // 如果有前一項目是顯示的，就要把他歸位(以便再次出現時可以作 Animate)
				{
					await Animate(Children[Current.Value], false);
					Current = Current + 1;
				}
				else // begin
				{
					Current = 0;
				}
				currentView = Children[Current.Value];

				// current view 一定要 visible
				await Animate(currentView, true);
			}

			// The continuation runs on the captured UI synchronization context, so every step
			// touches Children and layouts on the UI thread.
			await Task.Delay(Interval).ContinueWith(t =>
				{
					Run();
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Shows the view, lays it out at the start rectangle, moves it to the end rectangle
		/// linearly over 250 ms, then sets visibility. The incoming view starts one box height
		/// below and slides up to 0. For the outgoing view, start and end are both at 0,0, so it
		/// stays put for 250 ms and is then hidden.
		/// </summary>
		private async Task Animate(View view, bool isCurrent)
		{
			view.IsVisible = true;
			Rectangle fromBound = Rectangle.Zero;
			Rectangle toBound = Rectangle.Zero;
			if (isCurrent)
			{
				fromBound = new Rectangle(0, Bounds.Height, Bounds.Width, Bounds.Height);
				toBound = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
			}
			else
			{
				fromBound = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
				toBound = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
			}
			view.Layout(fromBound);
			await view.LayoutTo(toBound, length: 250, easing: Easing.Linear).ContinueWith(t =>
				{
					view.IsVisible = isCurrent;
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void UpdateChildren()
		{
			// Clears every child, including the root layout the constructor added, then adds one
			// view per item in source order; each Add passes through OnChildAdded.
			Children.Clear();
			if (ItemsSource == null)
			{
				return;
			}
			ItemsSource.Cast<Object>();
			foreach (var item in ItemsSource)
			{
				var childView = GetChildView(item);
				Children.Add(childView);
			}
		}

		/// <summary>
		/// Uses ItemTemplate's content with the item as BindingContext, and that content must be a
		/// View or the cast throws. Without a template, or when it yields null, a Label shows the
		/// item's full type name, or no text for a null item.
		/// </summary>
		private View GetChildView(object data)
		{
			View view = null;
			if (ItemTemplate != null)
			{
				if (ItemTemplate != null)
				{
					view = (View)ItemTemplate.CreateContent();
				}
				if (view != null)
				{
					view.BindingContext = data;
				}
			}
			if (view == null)
			{
				view = new Label { Text = data?.GetType().FullName };
			}
			return view;
		}

		private void InitCollection(INotifyCollectionChanged collection)
		{
			if (collection != null)
			{
				collection.CollectionChanged += Collection_CollectionChanged;
			}
		}

		private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					InsertChildren(e.NewItems, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Remove:
					RemoveChildren(e.OldItems, e.OldStartingIndex);
					break;
				case NotifyCollectionChangedAction.Move:
					// Move and Replace rebuild all children from the source.
					UpdateChildren();
					break;
				case NotifyCollectionChangedAction.Replace:
					UpdateChildren();
					break;
				case NotifyCollectionChangedAction.Reset:
					UpdateChildren();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Inserts views one after another from startIdx, so two items added at index 2 land at 2
		/// and 3 in source order; OnChildAdded hides and parks each one.
		/// </summary>
		private void InsertChildren(IEnumerable datas, int startIdx = 0)
		{
			if (datas == null)
			{
				return;
			}
			foreach (var item in datas)
			{
				var childView = GetChildView(item);
				Children.Insert(startIdx, childView);
				startIdx++;
			}
		}

		/// <summary>
		/// Removes one child per old item, by position starting from startIdx; the old items are
		/// only counted, never compared with the children.
		/// </summary>
		private void RemoveChildren(IList datas, int startIdx)
		{
			if (datas == null)
			{
				return;
			}
			foreach (var item in datas)
			{
				Children.RemoveAt(startIdx);
				startIdx++;
			}
		}
	}
}
