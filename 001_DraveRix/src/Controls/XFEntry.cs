/*
 * Extends the Xamarin.Forms Entry with extra bindable settings and a text-confirm event. The
 * settings cover padding, image names, alignment, keyboard mode, casing flags and a picker list.
 * The constructor gives an unset height a platform-dependent default. Each property is a thin
 * wrapper that reads or writes its BindableProperty through GetValue and SetValue, so it can be
 * data-bound and observed like the built-in Entry properties. OK_ClickEvent raises OKClick_Event
 * with a text value, but the class does not call it itself.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using DraveRix.Common;
using DraveRix.Enums;

namespace DraveRix.Controls
{
	public class XFEntry : Entry
	{
		public XFEntry()
		{
			// HeightRequest is -1 in Xamarin.Forms until a height is requested, so the platform
			// value below is applied only when no height has been set. For example, an entry on
			// Android with no requested height gets 45.5 units.
			if (HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						HeightRequest = 30;
						break;
					case TargetPlatform.Android:
						HeightRequest = 45.5;
						break;
					// Any platform value other than iOS and Android falls back to 32.
					default:
						HeightRequest = 32;
						break;
				}
			}
		}

		public event EventHandler<AbsEventArgs<string>> OKClick_Event;

		/// <summary>
		/// Raises OKClick_Event with this entry as sender and the given text wrapped in
		/// AbsEventArgs&lt;string&gt;. With no subscribers it does nothing.
		/// </summary>
		public void OK_ClickEvent(string currentText)
		{
			// Copying the event into a local first means that an unsubscribe on another thread
			// between the null check and the call cannot lead to invoking null.
			var handler = OKClick_Event;
			if (handler != null)
			{
				handler(this, new AbsEventArgs<string>(currentText));
			}
		}

		public event OK_ClickHandler OnClick;

		public Action RequestFocusAction;

		/// <summary>
		/// The default is a zero Thickness, so there is no padding on any side. One-way binding
		/// only pushes values from the source to the control.
		/// </summary>
		public static BindableProperty PaddingProperty =
			BindableProperty.Create("Padding", typeof(Thickness), typeof(XFEntry), new Thickness(), BindingMode.OneWay);
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		public const string ImageFilePropertyName = "ImageFile";
		/// <summary>
		/// Binds two-way by default, so changes made on the control flow back to a bound source.
		/// The default is the empty string, not null.
		/// </summary>
		public readonly static BindableProperty ImageFileProperty =
			BindableProperty.Create(ImageFilePropertyName, typeof(string), typeof(XFEntry), "",
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public string ImageFile
		{
			get
			{
				return (string)GetValue(XFEntry.ImageFileProperty);
			}
			set
			{
				SetValue(XFEntry.ImageFileProperty, value);
			}
		}

		public static readonly BindableProperty TextAlignProperty =
			BindableProperty.Create("TextAlign", typeof(TextAlignment), typeof(XFEntry), TextAlignment.Start, BindingMode.OneWay);
		public TextAlignment TextAlign
		{
			get
			{
				return (TextAlignment)GetValue(XFEntry.TextAlignProperty);
			}
			set
			{
				SetValue(XFEntry.TextAlignProperty, value);
			}
		}

		public const string LeftDrawableFilePropertyName = "LeftDrawableFile";
		public readonly static BindableProperty LeftDrawableFileProperty =
			BindableProperty.Create(LeftDrawableFilePropertyName, typeof(string), typeof(XFEntry), "",
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public string LeftDrawableFile
		{
			get
			{
				return (string)GetValue(XFEntry.LeftDrawableFileProperty);
			}
			set
			{
				SetValue(XFEntry.LeftDrawableFileProperty, value);
			}
		}

		public const string IsUseCustomNumberPadPropertyName = "IsUseCustomNumberPad";
		public readonly static BindableProperty IsUseCustomNumberPadProperty =
			BindableProperty.Create("IsUseCustomNumberPadProperty", typeof(bool), typeof(XFEntry), false,
									  BindingMode.TwoWay,
									  null, (bindable, oldValue, newValue) =>
									  {
									  });
		public bool IsUseCustomNumberPad
		{
			get { return (bool)GetValue(IsUseCustomNumberPadProperty); }
			set { SetValue(IsUseCustomNumberPadProperty, value); }
		}

		/// <summary>
		/// A new entry uses KeyboardMode.PRICE_MODE unless another mode is set or bound.
		/// </summary>
		public static readonly BindableProperty KeyboardTypeProperty =
			BindableProperty.Create("KeyboardType", typeof(KeyboardMode), typeof(XFEntry), KeyboardMode.PRICE_MODE, BindingMode.OneWay);
		public KeyboardMode KeyboardType
		{
			get { return (KeyboardMode)GetValue(KeyboardTypeProperty); }
			set { SetValue(KeyboardTypeProperty, value); }
		}

		public static readonly BindableProperty IsCornerRadiusProperty =
			BindableProperty.Create("IsCornerRadiusProperty", typeof(bool), typeof(XFEntry), false, BindingMode.OneWay);
		public bool IsCornerRadius
		{
			get { return (bool)GetValue(XFEntry.IsCornerRadiusProperty); }
			set { SetValue(XFEntry.IsCornerRadiusProperty, value); }
		}

		public static readonly BindableProperty IsKeepUpperProperty =
			BindableProperty.Create("IsKeepUpper", typeof(bool), typeof(XFEntry), false, BindingMode.OneWay);

		public bool IsKeepUpper
		{
			get { return (bool)GetValue(XFEntry.IsKeepUpperProperty); }
			set { SetValue(XFEntry.IsKeepUpperProperty, value); }
		}

		/// <summary>
		/// Defaults to null rather than an empty list, so code reading PickerDataSource has to
		/// check for null before enumerating it.
		/// </summary>
		public static readonly BindableProperty PickerDataSourceProperty =
			BindableProperty.Create("PickerDataSourceProperty", typeof(List<string>), typeof(XFEntry), null, BindingMode.OneWay);

		public List<string> PickerDataSource
		{
			get { return (List<string>)GetValue(XFEntry.PickerDataSourceProperty); }
			set { SetValue(XFEntry.PickerDataSourceProperty, value); }
		}

		public static readonly BindableProperty IsAllCapProperty =
			BindableProperty.Create("IsAllCapProperty", typeof(bool), typeof(XFEntry), false, BindingMode.OneWay);

		public bool IsAllCap
		{
			get { return (bool)GetValue(XFEntry.IsAllCapProperty); }
			set { SetValue(XFEntry.IsAllCapProperty, value); }
		}
	}
}
