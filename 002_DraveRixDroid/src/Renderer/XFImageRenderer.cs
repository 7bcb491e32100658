/*
 * Extends the platform image renderer so an XFImage can show a bitmap downloaded from
 * DynamicImageUrl, optionally cropped to a circle. When an element attaches or its URL changes,
 * the shown bitmap is cleared and LoadImageFromUrl runs GetImageBitmapFromUrl on a worker thread.
 * That method downloads and decodes the bytes, then applies MakeRoundCorner when round corners are
 * enabled.
 */
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using DraveRix.Controls;
using DraveRix.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;
using RectF = Android.Graphics.RectF;

[assembly: ExportRenderer(typeof(DraveRix.Controls.XFImage), typeof(XFImageRenderer))]
namespace DraveRix.Droid.Renderer
{
    public class XFImageRenderer : ImageRenderer
    {
        /// <summary>
        /// State captured on attach: the element, its native ImageView, and a copy of
        /// CornerRadiusEnable that the background download reads.
        /// </summary>
        private XFImage newImage;
        private Android.Widget.ImageView mvImageView;
        private bool mvRoundCornerEnable;

        public XFImageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    mvImageView = Control;
                    newImage = e.NewElement as XFImage;
                    if (newImage != null)
                    {
                        // The flag is copied into a field because the worker thread reads
                        // mvRoundCornerEnable rather than the element.
                        mvRoundCornerEnable = newImage.CornerRadiusEnable;

                        if (!string.IsNullOrEmpty(newImage.DynamicImageUrl))
                        {
                            mvImageView.SetImageBitmap(null);//Clear original image.
                            LoadImageFromUrl(newImage.DynamicImageUrl);
                        }
                    }
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == XFImage.CornerRadiusEnableProperty.PropertyName)
            {
                // This affects only images decoded after this point; an image already shown is not
                // re-cropped.
                mvRoundCornerEnable = newImage.CornerRadiusEnable;
            }
            if (e.PropertyName == XFImage.DynamicImageUrlProperty.PropertyName)
            {
                if (newImage != null)
                {
                    //Change image url
                    if (!string.IsNullOrEmpty(newImage.DynamicImageUrl))
                    {
                        mvImageView.SetImageBitmap(null);//Clear original image.
                        LoadImageFromUrl(newImage.DynamicImageUrl);
                    }
                }
            }
        }

        /// <summary>
        /// A WebException ends the load silently, leaving the image view cleared.
        /// </summary>
        private async void LoadImageFromUrl(string url)
        {
            Bitmap bitmap;
            try
            {
                bitmap = await Task.Run(() => GetImageBitmapFromUrl(url));
            }
            catch (WebException)
            {
                return;
            }
            // The URL is compared with the one this call started with. If DynamicImageUrl changed
            // in the meantime, this result is dropped so an older, slower download cannot replace
            // the newer image.
            if (newImage != null && newImage.DynamicImageUrl == url && mvImageView != null)
            {
                mvImageView.SetImageBitmap(bitmap);
            }
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                // This is a blocking download, run on the thread-pool thread started by Task.Run
                // rather than on the UI thread.
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    // DecodeByteArray returns null for bytes it cannot decode, and that null is
                    // returned as the result.
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    if (imageBitmap != null && mvRoundCornerEnable)
                    {
                        return MakeRoundCorner(imageBitmap);
                    }
                }
            }

            return imageBitmap;
        }


        /// <summary>
        /// Returns a bitmap the same size as the input that is transparent except for a circle of
        /// diameter min(width, height) centred on it. For example, a 200x100 input gives left 50,
        /// top 0, right 150, bottom 100 and radius 50.
        /// </summary>
        private Bitmap MakeRoundCorner(Bitmap pBitmap)
        {
            if (pBitmap == null)
            {
                return pBitmap;
            }
            int width = pBitmap.Width;
            int height = pBitmap.Height;
            int left = 0, top = 0, right = width, bottom = height;
            // Integer division, so a 101-pixel height gives a radius of 50.
            float roundPx = height / 2;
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
                roundPx = width / 2;
            }

            Bitmap output = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);
            Paint paint = new Paint();
            Rect src = new Rect(left, top, right, bottom);
            Rect dst = new Rect(left, top, right, bottom);
            RectF rectF = new RectF(src);
            paint.AntiAlias = true;
            // Clears the output to fully transparent so everything outside the circle stays
            // see-through.
            canvas.DrawARGB(0, 0, 0, 0);
            // The mask colour itself does not appear in the result; with SrcIn only its coverage
            // decides which source pixels are kept.
            paint.Color = new Android.Graphics.Color(0x42, 0x42, 0x42, 0xff);
            canvas.DrawRoundRect(rectF, roundPx, roundPx, paint);
            // SrcIn keeps each source pixel only where the canvas already holds the painted
            // circle, so the bitmap drawn next is clipped to it.
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            // src and dst are the same rectangle, so pixels are copied in place without scaling.
            canvas.DrawBitmap(pBitmap, src, dst, paint);

            return output;
        }
    }
}
