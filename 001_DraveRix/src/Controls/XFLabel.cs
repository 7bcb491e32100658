/*
 * Extends the Xamarin.Forms Label with a line count, image name, padding, a font-resize flag and a
 * clickable mode that gives brief visual feedback. Setting IsClickable to true subscribes
 * OnStateTapped to the Tapped event of the label's private TapGestureRecognizer. When that handler
 * runs, it sets IsSelected, whose change callback drops Opacity to 0.5. About 30 ms later it
 * clears IsSelected, which restores Opacity to 1.0. OnSizeAllocated pins WidthRequest to each
 * allocated width and animates the label to its new bounds.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFLabel : Label
	{
		private TapGestureRecognizer StateTapped = new TapGestureRecognizer();

		public XFLabel()
		{

		}

		public static readonly BindableProperty LinesProperty =
			BindableProperty.Create("Lines", typeof(int), typeof(XFLabel), 0, BindingMode.TwoWay);
		public int Lines
		{
			get { return (int)GetValue(LinesProperty); }
			set { SetValue(LinesProperty, value); }
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// Copies the allocated width into WidthRequest. LayoutTo then animates over 250 ms to
			// the same X and Y at the new size, and InvalidateMeasure asks the parent layout to
			// measure the label again.
			WidthRequest = width;
			this.LayoutTo(new Rectangle(X, Y, width, height), 250);
			InvalidateMeasure();
		}

		public const string ImageFilePropertyName = "ImageFile";
		public readonly static BindableProperty ImageFileProperty =
			BindableProperty.Create(ImageFilePropertyName, typeof(string), typeof(XFLabel), "",
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public string ImageFile
		{
			get
			{
				return (string)GetValue(XFLabel.ImageFileProperty);
			}
			set
			{
				SetValue(XFLabel.ImageFileProperty, value);
			}
		}
		public static BindableProperty PaddingProperty =
			BindableProperty.Create("Padding", typeof(Thickness), typeof(XFLabel), new Thickness(), BindingMode.OneWay);
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		public static readonly BindableProperty IsClickableProperty =
			BindableProperty.Create(nameof(IsClickable), typeof(bool), typeof(XFLabel), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
				{
					// The callback is static, so it casts the bindable object back to XFLabel and
					// ignores any other type.
					var label = bindable as XFLabel;
					if (label != null)
					{
						if (label.IsClickable)
						{
							// Removing the handler before adding it keeps at most one
							// subscription. Without that, setting IsClickable to true twice would
							// run OnStateTapped twice per tap.
							label.StateTapped.Tapped -= label.OnStateTapped;
							label.StateTapped.Tapped += label.OnStateTapped;
						}
						else
						{
							label.StateTapped.Tapped -= label.OnStateTapped;
						}
					}
				});

		public bool IsClickable
		{
			get { return (bool)GetValue(IsClickableProperty); }
			set { SetValue(IsClickableProperty, value); }
		}

		/// <summary>
		/// Sets IsSelected, waits 30 ms without blocking the UI thread, then clears it. Because the
		/// method is async void, the raiser of Tapped does not wait for the delay to finish.
		/// </summary>
		private async void OnStateTapped(object sender, System.EventArgs e)
		{
			// Show that its been clicked
			IsSelected = true;
			await Task.Delay(30);
			IsSelected = false;
		}

		/// <summary>
		/// The change callback maps IsSelected true to Opacity 0.5 and false to Opacity 1.0.
		/// </summary>
		private static BindableProperty IsSelectedProperty =
			BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(XFLabel), false, BindingMode.Default, propertyChanged: (sender, o1, o2) =>
				{
					var label = sender as XFLabel;
					if (label != null)
					{
						if (label.IsSelected)
						{
							label.Opacity = 0.5;
						}
						else
						{
							label.Opacity = 1.0;
						}
					}
				});

		public bool IsSelected
		{
			get
			{
				return (bool)GetValue(XFLabel.IsSelectedProperty);
			}
			set
			{
				SetValue(XFLabel.IsSelectedProperty, value);
			}
		}

		/// <summary>
		/// Defaults to false and binds two-way.
		/// </summary>
		public static readonly BindableProperty ResizeFontProperty =
			BindableProperty.Create("ResizeFont", typeof(bool), typeof(XFLabel), false, BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});

		public bool ResizeFont
		{
			get { return (bool)GetValue(XFLabel.ResizeFontProperty); }
			set { SetValue(XFLabel.ResizeFontProperty, value); }
		}
	}

}
