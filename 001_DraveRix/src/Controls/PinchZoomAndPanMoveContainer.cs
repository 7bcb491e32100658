using System;
using Xamarin.Forms;
using ExifLib;
using System.Linq;
using DraveRix.Extensions;

namespace DraveRix.Controls
{
	/// <summary>
	/// Wraps one view and lets it be pinch-zoomed, panned within its bounds and tapped. xOffset and
	/// yOffset keep the translation between gestures.
	/// </summary>
	public class PinchZoomAndPanMoveContainer : ContentView
	{
		private double currentScale = 1;
		private double startScale = 1;
		private double xOffset = 0;
		private double yOffset = 0;

		public event System.EventHandler ImageTapEvent;

		public PinchZoomAndPanMoveContainer()
		{
			var pinchGesture = new PinchGestureRecognizer(); 
			pinchGesture.PinchUpdated += OnPinchUpdated;  
			this.GestureRecognizers.Add(pinchGesture);

			//Pan
			var panGesture = new PanGestureRecognizer();
			panGesture.PanUpdated += OnPanUpdated; 
			this.GestureRecognizers.Add(panGesture);

			//tapGesture
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += this.OnTapGesture;
			this.GestureRecognizers.Add(tapGestureRecognizer);
		}

		private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
		{
			if (e.Status == GestureStatus.Started)
			{
				// Store the current scale factor applied to the wrapped user interface element, 
				// and zero the components for the center point of the translate transform.
				startScale = Content.Scale;
				// With the anchor at the top-left corner, scaling grows right and down, so a
				// translation of zero or less keeps the content covering the container.
				Content.AnchorX = 0;
				Content.AnchorY = 0;
			}
			if (e.Status == GestureStatus.Running)
			{
				// Calculate the scale factor to be applied.
				currentScale += (e.Scale - 1) * startScale;
				// The scale never drops below 1, so the content cannot shrink smaller than its
				// laid-out size.
				currentScale = Math.Max(1, currentScale);
				// The ScaleOrigin is in relative coordinates to the wrapped user interface element,
 				// so get the X pixel coordinate.
				double renderedX = Content.X + xOffset;
				// The pinch origin is relative to the content, so the container-relative position
				// is turned into content units here.
				double deltaX = renderedX / Width;
				double deltaWidth = Width / (Content.Width * startScale);
				double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

				// The ScaleOrigin is in relative coordinates to the wrapped user interface element,
				// so get the Y pixel coordinate.
				double renderedY = Content.Y + yOffset;
				double deltaY = renderedY / Height;
				double deltaHeight = Height / (Content.Height * startScale);
				double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

				// Calculate the transformed element pixel coordinates.
				double targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
				double targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);

				// Apply translation based on the change in origin.
				Content.TranslationX = targetX.Clamp(-Content.Width * (currentScale - 1), 0);
				Content.TranslationY = targetY.Clamp(-Content.Height * (currentScale - 1), 0);

				// Apply scale factor.
				Content.Scale = currentScale;
			}

		  	if (e.Status == GestureStatus.Completed)
			{
				// Store the translation delta's of the wrapped user interface element.
				Content.WidthRequest = Content.Width * currentScale;
				Content.HeightRequest = Content.Height * currentScale;

				xOffset = Content.TranslationX;
				yOffset = Content.TranslationY;
			}
		}

		private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
		{
			switch (e.StatusType) {
				case GestureStatus.Started: // 手指第一次按下螢幕，只觸發一次

					// A size request below zero means none has been set yet, so the current size
					// is used to give the pan limits a real size.
					if (Content.HeightRequest < 0) {
						Content.HeightRequest = Content.Height;
						Content.WidthRequest = Content.Width;
					}
				    break;
				case GestureStatus.Running: // 手指在螢幕拖曳時，觸發多次
				// Panning is capped between zero and minus the difference between the content's
				// requested size and the container's size.
				Content.TranslationX = Math.Max(Math.Min(0, xOffset + e.TotalX), -Math.Abs(Content.WidthRequest - Width));
				Content.TranslationY = Math.Max(Math.Min(0, yOffset + e.TotalY), -Math.Abs(Content.HeightRequest - Height));
				    break;
				case GestureStatus.Completed: // 手指放開時，只觸發一次
					
					// The final translation is stored so the next pan or pinch continues from it.
					xOffset = Content.TranslationX;
					yOffset = Content.TranslationY;
				    break;
			}
		}

		private void OnTapGesture(object sender, System.EventArgs e)
		{
			// The tap event is raised with null event args.
			if (ImageTapEvent != null) {
				ImageTapEvent(this, null);
			}
		}
	}
}
