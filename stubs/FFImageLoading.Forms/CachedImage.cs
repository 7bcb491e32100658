// Stand-in for FFImageLoading.Forms.CachedImage (package Xamarin.FFImageLoading.Forms, not served
// here): an Xamarin.Forms Image with the loading options DraveRix sets and the calls it makes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public List<ITransformation> Transformations { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public int RetryCount { get; set; }

        public int RetryDelay { get; set; }

        public System.TimeSpan? CacheDuration { get; set; }

        public bool? BitmapOptimizations { get; set; }

        public ImageSource ErrorPlaceholder { get; set; }

        /// <summary>
        /// Nothing is kept between loads (every read goes back to the source), so there is no
        /// entry to remove.
        /// </summary>
        public static Task InvalidateCache(string pKey, CacheType pCacheType, bool pRemoveSimilar = false)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The bytes of the current source as stored (not re-encoded, whatever the size asked);
        /// null when there is no source or it cannot be read.
        /// </summary>
        public async Task<byte[]> GetImageAsPngAsync(int pDesiredWidth = 0, int pDesiredHeight = 0)
        {
            var lvSource = Source;
            if (lvSource is FileImageSource lvFile)
            {
                string lvPath = File.Exists(lvFile.File) ? lvFile.File : PackagedImage(lvFile.File);
                return lvPath == null ? null : File.ReadAllBytes(lvPath);
            }
            if (lvSource is UriImageSource lvUri)
            {
                // A fresh download each time, past Xamarin.Forms' own cache.
                lvSource = new UriImageSource { Uri = lvUri.Uri, CachingEnabled = false };
            }
            if (lvSource is IStreamImageSource lvStreamSource)
            {
                using (var lvStream = await lvStreamSource.GetStreamAsync(CancellationToken.None))
                using (var lvBytes = new MemoryStream())
                {
                    if (lvStream == null)
                    {
                        return null;
                    }
                    await lvStream.CopyToAsync(lvBytes);
                    return lvBytes.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// A name that is no file on the device is one of the app's drawables, found as the
        /// platform finds them: in the Resources/drawable* folders packaged beside the app.
        /// </summary>
        static string PackagedImage(string pName)
        {
            string lvResources = Path.Combine(System.AppContext.BaseDirectory, "Resources");
            return Directory.Exists(lvResources)
                ? Directory.GetDirectories(lvResources, "drawable*").Select(d => Path.Combine(d, Path.GetFileName(pName))).FirstOrDefault(File.Exists)
                : null;
        }

        /// <summary>
        /// Announces Source again so whatever shows the image reads it anew.
        /// </summary>
        public void ReloadImage()
        {
            OnPropertyChanged(nameof(Source));
        }
    }
}
