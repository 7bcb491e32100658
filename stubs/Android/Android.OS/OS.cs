// Stands in for Android.OS (Mono.Android): build version, bundles, storage paths and the
// main-thread Handler, which posts through Xamarin.Forms' main-thread queue.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;
using Xamarin.Forms;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        O = 26,
        P = 28,
    }

    public static class Build
    {
        /// <summary>
        /// This host stands for the phone, so its name is the model's.
        /// </summary>
        public static string Model => System.Environment.MachineName;

        public static class VERSION
        {
            /// <summary>
            /// This stand-in device runs Android 9.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public interface IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public class Environment : Java.Lang.Object
    {
        public static Java.IO.File DataDirectory => new Java.IO.File(DeviceStorage.DataRoot);

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                string lvDir = Path.Combine(DeviceStorage.DataRoot, "sdcard");
                // Shared storage comes with its download folder (found by any case on a phone).
                Directory.CreateDirectory(Path.Combine(lvDir, "download"));
                return new Java.IO.File(lvDir);
            }
        }
    }

    public class StatFs : Java.Lang.Object
    {
        private const int BLOCK_SIZE = 4096;
        private readonly DriveInfo mvDrive;

        public StatFs(string pPath)
        {
            mvDrive = new DriveInfo(Path.GetFullPath(pPath));
        }

        /// <summary>
        /// This is fixed at 4096 here, while Android reports the file system's own block size.
        /// </summary>
        public int BlockSize => BLOCK_SIZE;

        public int AvailableBlocks => (int)Math.Min(mvDrive.AvailableFreeSpace / BLOCK_SIZE, int.MaxValue);
    }

    public class Handler : Java.Lang.Object
    {
        private readonly HashSet<Java.Lang.IRunnable> mvPending = new HashSet<Java.Lang.IRunnable>();

        public bool PostDelayed(Java.Lang.IRunnable pRunnable, long pDelayMillis)
        {
            lock (mvPending)
            {
                // A runnable posted again before it runs is held once and so runs once, where
                // Android's Handler runs it once for each post.
                mvPending.Add(pRunnable);
            }
            Device.StartTimer(TimeSpan.FromMilliseconds(Math.Max(pDelayMillis, 1)), () =>
            {
                bool lvRun;
                lock (mvPending)
                {
                    lvRun = mvPending.Remove(pRunnable);
                }
                if (lvRun)
                {
                    pRunnable.Run();
                }
                return false;
            });
            return true;
        }

        public void RemoveCallbacks(Java.Lang.IRunnable pRunnable)
        {
            lock (mvPending)
            {
                mvPending.Remove(pRunnable);
            }
        }
    }

    public class HandlerThread : Java.Lang.Thread
    {
        public HandlerThread(string pName) : base(pName)
        {
        }
    }
}
