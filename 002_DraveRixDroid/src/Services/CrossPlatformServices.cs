/*
 * Implements the Android side of the shared cross-platform service interface: network state,
 * default shared preferences, Rijndael and RSA string encryption, toasts, image picking, screen
 * orientation, status bar colour and an in-app update flow. In the update flow, CheckNewVersion
 * fetches a JSON version list and GetNewVersionCode picks the android entry and stores it in
 * preferences. If that entry's version code is higher than the installed one, a dialog is offered;
 * accepting calls DownloadFile, which streams the APK to APK_Path while DownloadProgressCallback
 * updates one notification. The notification manager, builder and dialog are instance fields
 * shared across these steps. Image picking parks the caller's callback in a static field that
 * MediaPickerActivity's ImageCut event later invokes.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using DraveRix.Droid.Activities;
using DraveRix.Droid.Utils;
using DraveRix.Interface;
using DraveRix.Models.RespModel;
using DraveRix.Theme;
using DraveRix.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Services
{
    public class CrossPlatformServices : ICrossPlatformServices
    {
        /// <summary>
        /// Prefers the Forms context and falls back to the application context; only StartCutImage
        /// uses it, to launch MediaPickerActivity.
        /// </summary>
        private static Context Context => Forms.Context ?? Android.App.Application.Context;
        Activity CurrentActivity => CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Reports link state only: it returns true when an active network exists and is connected
        /// or connecting, and false when there is no active network at all.
        /// </summary>
        public bool IsNetworkConnected()
        {
            ConnectivityManager cm = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
            if (activeNetwork != null && activeNetwork.IsConnectedOrConnecting)
            {
                // connected to the internet
                return true;
            }

            return false;
        }

        /// <summary>
        /// Commit writes synchronously before returning, so a ReadUserShared call right after sees
        /// the new value.
        /// </summary>
        public void SaveUserShared(string pKey, string pValue)
        {
            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            editor.PutString(pKey, pValue);
            editor.Commit();
        }

        /// <summary>
        /// Returns pDefaultValue when the key has never been saved.
        /// </summary>
        public String ReadUserShared(string pKey, string pDefaultValue)
        {
            return PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString(pKey, pDefaultValue);
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of toEncrypt with Rijndael in ECB mode, which needs no IV, and
        /// PKCS7 padding, then hex-encodes the result. The UTF-8 key must be 16, 24 or 32 bytes, or
        /// setting Key throws. Padding always adds bytes: a 5-byte input becomes one 16-byte block,
        /// and a 16-byte input becomes 32 bytes.
        /// </summary>
        public string GenQuoteToken(string toEncrypt, string key)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(key);
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,
                toEncryptArray.Length);

            return Utility.ByteToHexString(resultArray);
        }

        /// <summary>
        /// pPublickey is an RSAKeyValue XML string; false selects PKCS#1 v1.5 padding, so the
        /// content's UTF-8 bytes must fit the key size minus 11 bytes (117 bytes for a 1024-bit
        /// key), or Encrypt throws. The output is Base64.
        /// </summary>
        public string RSAEncrypt(string pPublickey, string pContent)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(pPublickey);
            byte[] cipherbytes = rsa.Encrypt(System.Text.Encoding.UTF8.GetBytes(pContent), false);
            return Convert.ToBase64String(cipherbytes);
        }

        /// <summary>
        /// Inverse of RSAEncrypt: Base64-decodes, decrypts with the private XML key using PKCS#1
        /// v1.5, and decodes the bytes as UTF-8.
        /// </summary>
        public static string RSADecrypt(string privatekey, string content)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(privatekey);
            byte[] cipherbytes = rsa.Decrypt(Convert.FromBase64String(content), false);
            return System.Text.Encoding.UTF8.GetString(cipherbytes);
        }

        public void ToastAlert(string massage)
        {
            Toast.MakeText(CurrentActivity, massage, ToastLength.Short).Cancel();
            Toast.MakeText(CurrentActivity, massage, ToastLength.Short).Show();
        }

        public void ShowMaskView(string title)
        {
        }

        public void DismissMaskView()
        {
        }

        /// <summary>
        /// Holds only the most recent callback: each StartCutImage call replaces it, so only the
        /// latest caller receives the picked image.
        /// </summary>
        public static Action<string> ImageHandle;
        public void StartCutImage(Action<string> finish, int sourceType)
        {
            ImageHandle = finish;
            Intent lvIntent = new Intent(Context, typeof(MediaPickerActivity));
            lvIntent.PutExtra("sourceType", sourceType);
            Context.StartActivity(lvIntent);
            // Removing before adding leaves this instance's handler subscribed to the static event
            // once, so repeated calls do not fire the callback several times.
            MediaPickerActivity.ImageCut -= MediaPickerActivity_ImageCut;
            MediaPickerActivity.ImageCut += MediaPickerActivity_ImageCut;
        }

        /// <summary>
        /// Forwards the value from MediaPickerActivity; the null-conditional makes this a no-op
        /// when no callback is set.
        /// </summary>
        private void MediaPickerActivity_ImageCut(string obj)
        {
            ImageHandle?.Invoke(obj);
        }

        public bool GetCameraAuthorizationStatus()
        {
            return true;
        }

        /// <summary>
        /// Formats as "versionName-versionCode", e.g. "1.2.0-15", which is the same shape
        /// GetNewVersionCode stores under NewAppVersion.
        /// </summary>
        public string AppVersion
        {
            get
            {
                Context appCtx = Android.App.Application.Context;
                string versionName = appCtx.PackageManager.GetPackageInfo(appCtx.PackageName, 0).VersionName;
                int versionCode = appCtx.PackageManager.GetPackageInfo(appCtx.PackageName, 0).VersionCode;

                return string.Format("{0}-{1}",versionName, versionCode);
            }
        }

        /// <summary>
        /// These fields are shared by CheckNewVersion, DownloadFile and DownloadProgressCallback;
        /// every Notify uses id 999, so each call replaces the same notification instead of adding
        /// another.
        /// </summary>
        NotificationManager mvNotificationManager;
        AlertDialog mvAlertDialog;
        NotificationCompat.Builder mBuilder;
        public void CheckNewVersion()
        {
            // GetResponse is synchronous and blocks the calling thread until the version file
            // arrives; only WebException is caught, and it is ignored silently.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(App.GetInstance().GetCompanyProperty<string>("VersionFileLocation"));
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                    {
                        string resultJson = sr.ReadToEnd();
                        VersionModel lvVersionModel = GetNewVersionCode(resultJson);
                        // Null when the JSON could not be parsed or had no android entry, and then
                        // no dialog is shown.
                        if (lvVersionModel == null)
                        {
                            return;
                        }
                        int lvNewVersionCode = lvVersionModel.VersionCode;
                        int lvInstallVersionCode = Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionCode;
                        // Integer version codes are compared: a server code of 16 against an
                        // installed 15 shows the dialog, while an equal or lower code does
                        // nothing.
                        if (lvNewVersionCode > lvInstallVersionCode)
                        {
                            //有新版
                            try
                            {
                                mvAlertDialog = new Android.App.AlertDialog.Builder(CurrentActivity).Create();
                                mvAlertDialog.SetMessage(ThemeUtils.GetLabel("Label_Version_update_message"));
                                mvAlertDialog.SetButton(ThemeUtils.GetLabel("Label_Now"), (s, ev) =>
                                {

                                    try
                                    {
                                        // From API 23, if storage read permission is missing, read
                                        // and write permission are requested and the handler
                                        // returns without downloading; nothing here resumes the
                                        // download after a grant, so the user has to tap again.
                                        if ((int)Build.VERSION.SdkInt >= 23)
                                        {
                                            if (CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted)
                                            {
                                                //申请WRITE_EXTERNAL_STORAGE权限
                                                CurrentActivity.RequestPermissions(new String[] {Android.Manifest.Permission.ReadExternalStorage,
                                                                                            Android.Manifest.Permission.WriteExternalStorage}, 222);
                                                return;
                                            }
                                        }
                                        //下載
                                        File.Delete(APK_Path);
                                        // The delete just before this removes an earlier APK at
                                        // APK_Path, and File.Delete does not fail when the file is
                                        // absent; the download itself runs asynchronously.
                                        DownloadFile(lvVersionModel.Url);
                                    }
                                    catch (ActivityNotFoundException ex)
                                    {
                                        // Only ActivityNotFoundException is caught inside the
                                        // click handler, and its full text is shown in a new
                                        // dialog.
                                        mvAlertDialog = new Android.App.AlertDialog.Builder(CurrentActivity).Create();
                                        mvAlertDialog.SetMessage("Error Installing application Please try again later" + ex);
                                        mvAlertDialog.SetCanceledOnTouchOutside(true);
                                        mvAlertDialog.Show();
                                    }
                                });
                                mvAlertDialog.SetButton2(ThemeUtils.GetLabel("LabelLater1"), (s, ev) =>
                                {

                                });
                                mvAlertDialog.SetCanceledOnTouchOutside(true);
                                mvAlertDialog.Show();
                            }
                            catch (Exception ex)
                            {
                                // Failures while building or showing the update dialog are
                                // reported in a replacement dialog holding the exception message.
                                mvAlertDialog = new Android.App.AlertDialog.Builder(CurrentActivity).Create();
                                mvAlertDialog.SetMessage(ex.Message);
                                mvAlertDialog.SetCanceledOnTouchOutside(true);
                                mvAlertDialog.Show();
                            }
                        }
                    }
                }
            }
            catch (WebException)
            {

            }

        }

        /// <summary>
        /// Returns the first entry whose Platform equals "android" (case-sensitive) and, as a side
        /// effect, saves "Version-VersionCode" under NewAppVersion. It returns null for invalid
        /// JSON, a missing list or no match. Any exception is swallowed, so an entry with a null
        /// Platform ends the search with a null result.
        /// </summary>
        private VersionModel GetNewVersionCode(string pValue)
        {
            VersionModel lvReturn = null;
            try
            {
                var v = new JsonSerializerSettings();
                v.MissingMemberHandling = MissingMemberHandling.Ignore;


                ProductionRespModel lvProductionModel = JsonConvert.DeserializeObject<ProductionRespModel>(pValue);
                if (lvProductionModel != null && lvProductionModel.Productions != null)
                {
                    foreach (VersionModel lvVersion in lvProductionModel.Productions)
                    {
                        if (lvVersion.Platform.Equals("android"))
                        {
                            lvReturn = lvVersion;
                            //有新版
                            SaveUserShared("NewAppVersion",string.Format("{0}-{1}",lvReturn.Version, lvReturn.VersionCode));
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return lvReturn;
        }

        /// <summary>
        /// Shared by the update click handler, DownloadFile and the completion notification, so the
        /// installer opens the same file that was downloaded.
        /// </summary>
        string APK_Path = Android.OS.Environment.ExternalStorageDirectory + "/download/draverix.apk";
        /// <summary>
        /// Order matters: the completion handler is attached first, then the notification manager
        /// is fetched (this throws if absent) and a starting notification is posted. The progress
        /// handler is attached before the async download begins, so no early event is missed.
        /// </summary>
        public void DownloadFile(string m_uri)
        {
            WebClient client = new WebClient();
            client.DownloadFileCompleted += (s, e) =>
            {
                // Builds a view intent for the file with the APK MIME type, wrapped in a
                // PendingIntent, so tapping the finished notification opens the package installer;
                // SetProgress(0, 0, false) removes the progress bar.
                Intent intent1 = new Intent(Intent.ActionView).SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(APK_Path)), "application/vnd.android.package-archive");
                intent1.AddFlags(ActivityFlags.NewTask);
                PendingIntent contentIntent = PendingIntent.GetActivity(CurrentActivity, 0, intent1, 0);
                mBuilder = new NotificationCompat.Builder(CurrentActivity);
                mBuilder.SetContentTitle(ThemeUtils.GetLabel("Label_Download_Upgrade")).SetContentText(ThemeUtils.GetLabel("Label_Complete_Install")).SetContentIntent(contentIntent).SetSmallIcon(2130837769);
                mBuilder.SetProgress(0, 0, false);
                mvNotificationManager.Notify(999, mBuilder.Build());
            };

            // A malformed URL throws UriFormatException here, before any notification is posted.
            System.Uri uri = new System.Uri(m_uri);
            mvNotificationManager = Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            if (mvNotificationManager == null) { throw new Exception("couldn't get a reference to the notification service"); }
            mBuilder = new NotificationCompat.Builder(CurrentActivity);
            mBuilder.SetContentTitle(ThemeUtils.GetLabel("Label_Download_Upgrade")).SetSmallIcon(2130837769);
            mvNotificationManager.Notify(999, mBuilder.Build());
            //Register progress changed callback handler
            client.DownloadProgressChanged += DownloadProgressCallback;
            //Async Download with binded Uri
            client.DownloadFileAsync(uri, APK_Path);
        }

        /// <summary>
        /// Long byte counts are narrowed with Convert.ToInt32, which throws OverflowException above
        /// int range. For example, 3,000,000 of 12,000,000 bytes draws a bar a quarter full.
        /// Updates are skipped while mBuilder is still null.
        /// </summary>
        void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            int TotalSize = Convert.ToInt32(e.TotalBytesToReceive.ToString());
            int DownloadedSize = Convert.ToInt32(e.BytesReceived.ToString());
            int percentage = Convert.ToInt32(e.ProgressPercentage.ToString());
            if (mBuilder != null)
            {
                mBuilder.SetProgress(TotalSize, DownloadedSize, false);
                mBuilder.SetContentText(ThemeUtils.GetLabel("Label_Downloading"));
                mvNotificationManager.Notify(999, mBuilder.Build());
            }

        }

        /// <summary>
        /// Locks the current activity to landscape until another orientation is requested.
        /// </summary>
        public void ForceLandscape()
        {
            CurrentActivity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            CurrentActivity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
        }

        public bool GetPhotoAuthorizationStatus()
        {
            return true;
        }

        /// <summary>
        /// Runs only on Lollipop and later; DrawsSystemBarBackgrounds must be set for
        /// SetStatusBarColor to take effect. Resetting visibility to Visible clears flags such as
        /// fullscreen, and older versions are left unchanged.
        /// </summary>
        public void ResetStatusBarColor()
        {
            var window = CurrentActivity.Window;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                window.SetStatusBarColor(ThemeUtils.HeaderViewColor().ToAndroid());
                window.DecorView.SystemUiVisibility = (StatusBarVisibility)Android.Views.SystemUiFlags.Visible;
            }
        }
    }

}
