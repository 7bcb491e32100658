using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using DraveRix.Droid.Activities;
using DraveRix.Interface.Media;
using Xamarin.Forms;

namespace DraveRix.Droid.Services
{
    /// <summary>
    /// Takes or picks a photo through MediaPickerActivity. The task is cancelled when the person
    /// backs out.
    /// </summary>
    public class MediaPickerServices : IMediaPicker
    {
        public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options)
        {
            return PickAsync(0);
        }

        public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options)
        {
            return PickAsync(1);
        }

        private Task<MediaFile> PickAsync(int pSourceType)
        {
            var lvResult = new TaskCompletionSource<MediaFile>();
            // Declared first so the handler can unsubscribe itself.
            Action<string> lvPicked = null;
            lvPicked = pPath =>
            {
                // Unsubscribed on the first call, so a later pick cannot complete this task.
                MediaPickerActivity.PhotoPicked -= lvPicked;
                if (pPath == null)
                {
                    // A null path means the person backed out, and awaiting the task then throws
                    // TaskCanceledException.
                    lvResult.TrySetCanceled();
                    return;
                }
                // The file is opened only when the stream factory is called.
                lvResult.TrySetResult(new MediaFile(pPath, () => File.OpenRead(pPath)));
            };
            MediaPickerActivity.PhotoPicked += lvPicked;
            Context lvContext = Forms.Context ?? Android.App.Application.Context;
            Intent lvIntent = new Intent(lvContext, typeof(MediaPickerActivity));
            lvIntent.PutExtra("sourceType", pSourceType);
            lvIntent.PutExtra("picker", 1);
            lvContext.StartActivity(lvIntent);
            return lvResult.Task;
        }
    }
}
