/*
 * Shows an image button element as a native ImageView. The image comes from DynamicBackgroundUrl
 * when that is set, downloaded on a background task and optionally cropped to a rounded shape.
 * Otherwise it comes from DrawableSelector through the skin engine. Clicks and long clicks are
 * passed to the element's OnTapped, with a flag telling them apart. The rounded-corner setting is
 * cached in a field and read by the background download when it decodes the image.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using DraveRix.Droid.Renderer;
using DraveRix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;
using Action = System.Action;
using DraveRix.Controls;
using DraveRix.Droid.Theme;
using ImageButton = DraveRix.Controls.ImageButton;

[assembly: ExportRenderer(typeof(ImageButton), typeof(ImageButtonRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class ImageButtonRenderer : ViewRenderer<ImageButton, Android.Widget.ImageView>, Android.Views.View.IOnAttachStateChangeListener
    {
        /// <summary>
        /// Read on the download thread at decode time, so the value in force when the download
        /// finishes is the one applied.
        /// </summary>
        private bool mvRoundCornerEnable;
        private Android.Widget.ImageView mvImageView;
        public ImageButtonRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<ImageButton> e)
        {
            base.OnElementChanged(e);

            if (this.Control == null)
            {
                mvImageView = new Android.Widget.ImageView(this.Context);

                // Both attach-state callbacks below are empty, so registering has no effect on
                // behaviour.
                mvImageView.AddOnAttachStateChangeListener(this);
            }
            // Handlers are removed from the old element before being added for the new one, so
            // each tap is delivered once.
            if (e.OldElement != null)
            {
                mvImageView.Click -= Button_Click;
                mvImageView.LongClick -= Button_LongClick;
            }

            if (e.NewElement != null)
            {
                mvImageView.Click += Button_Click;
                mvImageView.LongClick += Button_LongClick;
                mvRoundCornerEnable = e.NewElement.RoundCornerEnable;

                if (!string.IsNullOrEmpty(e.NewElement.DynamicBackgroundUrl))
                {
                    // The download runs in the background and the bitmap is set when it arrives.
                    LoadBitmapFromUrl(Element.DynamicBackgroundUrl);
                }
                else if (!string.IsNullOrEmpty(e.NewElement.DrawableSelector))
                {
                    var drawable = SkinEngineManager.GetInstance().GetDrawable(e.NewElement.DrawableSelector);
                    mvImageView.SetImageDrawable(drawable);
                }
            }
            SetNativeControl(mvImageView);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ImageButton.RoundCornerEnableProperty.PropertyName)
            {
                mvRoundCornerEnable = Element.RoundCornerEnable;
            }
            if (e.PropertyName == ImageButton.DynamicBackgroundUrlProperty.PropertyName)
            {
                // Clearing the URL removes the downloaded bitmap and falls back to the selector
                // drawable, if there is one.
                if (string.IsNullOrEmpty(Element.DynamicBackgroundUrl))
                {
                    mvImageView.SetImageBitmap(null);
                    if (!string.IsNullOrEmpty(this.Element.DrawableSelector))
                    {
                        var drawable = SkinEngineManager.GetInstance().GetDrawable(this.Element.DrawableSelector);
                        mvImageView.SetImageDrawable(drawable);
                    }
                }
                else
                {
                    LoadBitmapFromUrl(Element.DynamicBackgroundUrl);
                }
            }
            if (e.PropertyName == ImageButton.DrawableSelectorProperty.PropertyName)
            {
                if (!string.IsNullOrEmpty(this.Element.DrawableSelector))
                {
                    // The URL takes precedence, so a selector change is ignored while a URL is
                    // set.
                    if (string.IsNullOrEmpty(Element.DynamicBackgroundUrl))
                    {
                        var drawable = SkinEngineManager.GetInstance().GetDrawable(this.Element.DrawableSelector);
                        mvImageView.SetImageDrawable(drawable);
                    }
                }
            }
        }

        void Button_Click(object sender, EventArgs e)
        {
            // False marks a short tap; the long-click handler passes true.
            this.Element.OnTapped(new ClickEventArgs(false));
        }

        void Button_LongClick(object sender, Android.Views.View.LongClickEventArgs e)
        {
            this.Element.OnTapped(new ClickEventArgs(true));
        }

        public void OnViewAttachedToWindow(Android.Views.View attachedView)
        {
        }

        public void OnViewDetachedFromWindow(Android.Views.View detachedView)
        {

        }

        private void LoadBitmapFromUrl(string url)
        {
            Task.Run(() =>
            {
                var bitmap = GetImageBitmapFromUrl(url);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The URL check drops a bitmap whose URL was replaced while it downloaded, so
                    // a slow earlier download cannot overwrite a newer image.
                    if (Element != null && Element.DynamicBackgroundUrl == url)
                        mvImageView.SetImageBitmap(bitmap);
                });
            });
        }

        Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (WebClient client = new WebClient())
            {
                byte[] imgBytes;
                try
                {
                    // Only WebException is turned into a null result; any other failure surfaces
                    // inside the background task.
                    imgBytes = client.DownloadData(url);
                }
                catch (WebException)
                {
                    return null;
                }

                if (imgBytes != null && imgBytes.Length > 0)
                {
                    // DecodeByteArray returns null for bytes it cannot decode, and the null is
                    // then set as the image.
                    imageBitmap = BitmapFactory.DecodeByteArray(imgBytes, 0, imgBytes.Length);
                    if (imageBitmap != null && mvRoundCornerEnable)
                    {
                        return MakeRoundCorner(imageBitmap);
                    }
                }
            }
            return imageBitmap;
        }

        Bitmap MakeRoundCorner(Bitmap pBitmap)
        {
            if (pBitmap == null)
                return pBitmap;
            int width = pBitmap.Width;
            int height = pBitmap.Height;
            int left = 0, top = 0, right = width, bottom = height;
            // Integer division happens before the float conversion, so a height of 101 gives 50.
            float cornerDiameter = height / 2;
            // A 200x100 image gives left 50 and right 150, a centred 100x100 square with radius
            // 50, which draws a circle. A 100x200 image crops vertically the same way.
            if (width > height)
            {
                left = (width - height) / 2;
                top = 0;
                right = left + height;
                bottom = height;
            }
            else if (height > width)
            {
                left = 0;
                top = (height - width) / 2;
                right = width;
                bottom = top + width;
                cornerDiameter = width / 2;
            }
            // The output keeps the source size, and everything outside the square stays
            // transparent.
            Bitmap output = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);//创建一个和原始图片一样大小的位图  
            Canvas canvas = new Canvas(output);//创建一个相同大小的画布  
            Paint paint = new Paint();
            Android.Graphics.Rect src = new Android.Graphics.Rect(left, top, right, bottom);
            RectF rectF = new RectF(src);
            paint.AntiAlias = true;//设置画笔无锯齿  

            // Clears the canvas to fully transparent, so only the shape drawn next can show any
            // pixels.
            canvas.DrawARGB(0, 0, 0, 0); //填充整个Canvas
            paint.Color = new Android.Graphics.Color(0x42, 0x42, 0x42, 255); //设置一种颜色，这样只会绘制这种颜色，其他周围颜色会被去掉形成圆角

            //画一个RoundRect,其实就是一个介于圆形和矩形之间的图形，可以通过第二、三个参数控制part2的平滑度，一般设置为短边的一半
            canvas.DrawRoundRect(rectF, cornerDiameter, cornerDiameter, paint);
            // SrcIn keeps bitmap pixels only where the shape was drawn. It must be set after the
            // shape is drawn and before the bitmap is drawn.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn)); //设置图像的叠加方式，取两层绘制的交集。

            // Source and destination use the same rectangle, so the cropped square stays where it
            // was in the original.
            canvas.DrawBitmap(pBitmap, src, src, paint);//绘制图像  
            return output;
        }

    }
}
