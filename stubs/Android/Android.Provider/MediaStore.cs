// Stands in for Android.Provider.MediaStore (Mono.Android) and the phone's camera and gallery
// apps that its intents start. The device launcher tells them which image file the camera
// "takes" or the person picks (DeviceImagePath); with none set, the person backs out.
using System.IO;
using Android.App;
using Android.Content;

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        /// <summary>
        /// The image file the camera or gallery hands back next; set by the device launcher.
        /// </summary>
        public static string DeviceImagePath { get; set; }

        /// <summary>
        /// Runs the camera (writing the photo to the intent's output file) or the gallery
        /// (answering with the picked file's uri), then returns the result to the caller on the
        /// main thread.
        /// </summary>
        internal static void Answer(Intent pIntent, Activity pCaller, int pRequestCode)
        {
            if (pIntent.Action != ActionImageCapture && pIntent.Action != Intent.ActionPick)
            {
                throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + pIntent.Action + " }");
            }
            string lvImage = DeviceImagePath;
            Result lvResult = Result.Canceled;
            Intent lvData = null;
            if (!string.IsNullOrEmpty(lvImage) && File.Exists(lvImage))
            {
                lvResult = Result.Ok;
                if (pIntent.Action == ActionImageCapture)
                {
                    string lvOutput = (pIntent.GetExtra(ExtraOutput) as Android.Net.Uri)?.Path;
                    if (lvOutput != null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(lvOutput));
                        File.Copy(lvImage, lvOutput, true);
                    }
                }
                else
                {
                    lvData = new Intent(Intent.ActionPick).SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(lvImage)), "image/*");
                }
            }
            if (pCaller != null && pRequestCode >= 0)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => pCaller.DeliverResult(pRequestCode, lvResult, lvData));
            }
        }
    }
}
