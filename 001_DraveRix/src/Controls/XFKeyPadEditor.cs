/*
 * Extends the Xamarin.Forms Editor with bindable properties for keypad-style input. These cover
 * keyboard mode, a custom key pad flag, a wheel list with its current value, a format pattern,
 * image, placeholder, padding and alignment. As in XFEntry, the constructor gives an unset height
 * a per-platform default, and each property only reads or writes its BindableProperty. Two public
 * Action fields are slots for other code to assign. RefreshBtnText runs RefreshBtnTextAction when
 * one has been assigned.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using DraveRix.Enums;

namespace DraveRix.Controls
{
	public class XFKeyPadEditor : Editor
	{
		public XFKeyPadEditor()
		{
			// -1 means no height has been requested. In that case iOS gets 36.5, which is taller
			// than the 30 XFEntry uses, Android gets 45.5 and every other platform gets 32.
			if (HeightRequest == -1)
			{
				switch (Device.OS)
				{
					case TargetPlatform.iOS:
						HeightRequest = 36.5;
						break;
					case TargetPlatform.Android:
						HeightRequest = 45.5;
						break;
					default:
						HeightRequest = 32;
						break;
				}
			}
		}

		public static readonly BindableProperty KeyboardTypeProperty =
			BindableProperty.Create("KeyboardType", typeof(KeyboardMode), typeof(XFKeyPadEditor), KeyboardMode.PRICE_MODE, BindingMode.OneWay);
		public KeyboardMode KeyboardType
		{
			get { return (KeyboardMode)GetValue(KeyboardTypeProperty); }
			set { SetValue(KeyboardTypeProperty, value); }
		}

		public static readonly BindableProperty IsUseCustomKeyPadProperty =
			BindableProperty.Create("IsUseCustomKeyPad", typeof(bool), typeof(XFKeyPadEditor), false,
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public bool IsUseCustomKeyPad
		{
			get { return (bool)GetValue(IsUseCustomKeyPadProperty); }
			set { SetValue(IsUseCustomKeyPadProperty, value); }
		}

		/// <summary>
		/// Defaults to null, so WheelDataSource returns null until a list is assigned or bound.
		/// </summary>
		public static readonly BindableProperty WheelDataSourceProperty =
			BindableProperty.Create("WheelDataSource", typeof(List<string>), typeof(XFKeyPadEditor), null, BindingMode.OneWay);
		public List<string> WheelDataSource
		{
			get { return (List<string>)GetValue(WheelDataSourceProperty); }
			set { SetValue(WheelDataSourceProperty, value); }
		}

		/// <summary>
		/// Defaults to null, meaning there is no current wheel value until one is set.
		/// </summary>
		public static readonly BindableProperty WheelCurrentValueProperty =
			BindableProperty.Create("WheelCurrentValue", typeof(string), typeof(XFKeyPadEditor), null, BindingMode.OneWay);
		public string WheelCurrentValue
		{
			get { return (string)GetValue(WheelCurrentValueProperty); }
			set { SetValue(WheelCurrentValueProperty, value); }
		}

		/// <summary>
		/// Defaults to null and binds one-way from the source only.
		/// </summary>
		public static readonly BindableProperty FormatPatternProperty =
			BindableProperty.Create("FormatPattern", typeof(string), typeof(XFKeyPadEditor), null, BindingMode.OneWay);
		public string FormatPattern
		{
			get { return (string)GetValue(FormatPatternProperty); }
			set { SetValue(FormatPatternProperty, value); }
		}

		public Action UpdateWheelDataSourceAction;

		public Action RefreshBtnTextAction;
		/// <summary>
		/// Invokes RefreshBtnTextAction if one has been assigned. Calling it before any assignment
		/// does nothing.
		/// </summary>
		public void RefreshBtnText()
		{
			if (RefreshBtnTextAction != null)
			{
				RefreshBtnTextAction();
			}
		}

		public static readonly BindableProperty ImageFileProperty =
			BindableProperty.Create("ImageFile", typeof(string), typeof(XFKeyPadEditor), "",
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public string ImageFile
		{
			get { return (string)GetValue(ImageFileProperty); }
			set { SetValue(ImageFileProperty, value); }
		}

		/// <summary>
		/// The default is the empty string and the binding is two-way.
		/// </summary>
		public static readonly BindableProperty PlaceholderProperty =
			BindableProperty.Create("Placeholder", typeof(string), typeof(XFKeyPadEditor), "",
									BindingMode.TwoWay,
									null, (bindable, oldValue, newValue) =>
									{
									});
		public string Placeholder
		{
			get { return (string)GetValue(PlaceholderProperty); }
			set { SetValue(PlaceholderProperty, value); }
		}
		public static BindableProperty PaddingProperty =
			BindableProperty.Create("Padding", typeof(Thickness), typeof(XFKeyPadEditor), new Thickness(), BindingMode.OneWay);
		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		/// <summary>
		/// Uses the project's EditorTextAlignEnum instead of Xamarin.Forms TextAlignment, with
		/// Start_Center as the default.
		/// </summary>
		public static readonly BindableProperty TextAlignProperty =
			BindableProperty.Create("TextAlign", typeof(Common.EditorTextAlignEnum), typeof(XFKeyPadEditor), Common.EditorTextAlignEnum.Start_Center, BindingMode.OneWay);
		public Common.EditorTextAlignEnum TextAlign
		{
			get { return (Common.EditorTextAlignEnum)GetValue(TextAlignProperty); }
			set { SetValue(TextAlignProperty, value); }
		}
	}
}
