using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;

namespace DraveRix.Droid.Activities
{
    /// <summary>
    /// Takes a photo with the camera (extra "sourceType" 0) or picks one from the gallery (1),
    /// then closes and hands back the image's file path: through ImageCut, or through PhotoPicked
    /// when started with extra "picker" 1, which also hears null when the person backs out.
    /// </summary>
    [Activity(Label = "DraveRix", NoHistory = true)]
    public class MediaPickerActivity : Activity
    {
        private const int REQUEST_CAMERA = 0;
        private const int REQUEST_GALLERY = 1;

        public static event Action<string> ImageCut;
        public static event Action<string> PhotoPicked;

        private string mvPhotoPath;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Intent.GetIntExtra("sourceType", REQUEST_CAMERA) == REQUEST_GALLERY)
            {
                Intent lvPick = new Intent(Intent.ActionPick);
                lvPick.SetType("image/*");
                StartActivityForResult(lvPick, REQUEST_GALLERY);
                return;
            }
            mvPhotoPath = Android.OS.Environment.ExternalStorageDirectory + "/DCIM/draverix_" + Java.Lang.JavaSystem.CurrentTimeMillis() + ".jpg";
            Intent lvCapture = new Intent(MediaStore.ActionImageCapture);
            lvCapture.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(mvPhotoPath)));
            StartActivityForResult(lvCapture, REQUEST_CAMERA);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            string lvPath = resultCode == Result.Ok ? (requestCode == REQUEST_CAMERA ? mvPhotoPath : data?.Data?.Path) : null;
            Finish();
            if (Intent.GetIntExtra("picker", 0) == 1)
            {
                PhotoPicked?.Invoke(lvPath);
            }
            else if (!string.IsNullOrEmpty(lvPath))
            {
                ImageCut?.Invoke(lvPath);
            }
        }
    }
}
