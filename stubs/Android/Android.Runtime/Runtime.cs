// Stands in for Android.Runtime (Mono.Android): the Java object interface, the resource id
// fix-up, and where this host keeps the device's files.
using System;
using System.IO;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Android renumbers library resource ids here; the app is the only resource package on
        /// this host, so its ids stand as generated.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>
    /// The device's storage on this host: $DRAVERIX_DATA, else ~/.draverix. Packaged files
    /// (Assets/, Resources/, AndroidManifest.xml) sit beside the running assembly.
    /// </summary>
    internal static class DeviceStorage
    {
        internal static string DataRoot
        {
            get
            {
                string lvRoot = System.Environment.GetEnvironmentVariable("DRAVERIX_DATA");
                if (string.IsNullOrEmpty(lvRoot))
                {
                    lvRoot = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".draverix");
                }
                Directory.CreateDirectory(lvRoot);
                return lvRoot;
            }
        }

        internal static string PackageDir => AppContext.BaseDirectory;

        internal static string AppDataDir(string pPackageName)
        {
            string lvDir = Path.Combine(DataRoot, "data", pPackageName);
            Directory.CreateDirectory(lvDir);
            return lvDir;
        }
    }
}
