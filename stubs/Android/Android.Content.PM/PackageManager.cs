// Stands in for Android.Content.PM (Mono.Android): the installed package, as its
// AndroidManifest.xml (packaged beside the running assembly) declares it.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        internal string Label { get; set; }

        /// <summary>
        /// A manifest with no label gives null here; Android falls back to the component name or
        /// the package name.
        /// </summary>
        public string LoadLabel(PackageManager pPackageManager)
        {
            return Label;
        }
    }

    public class PackageManager : Java.Lang.Object
    {
        private static readonly XNamespace svAndroid = "http://schemas.android.com/apk/res/android";
        private static PackageManager svInstance;
        private readonly PackageInfo mvPackage = new PackageInfo();
        private readonly ApplicationInfo mvApplication = new ApplicationInfo();
        private readonly string[] mvPermissions;

        private PackageManager()
        {
            string lvPath = Path.Combine(DeviceStorage.PackageDir, "AndroidManifest.xml");
            if (!File.Exists(lvPath))
            {
                throw new FileNotFoundException("The app's AndroidManifest.xml is not packaged beside the assembly", lvPath);
            }
            XElement lvManifest = XDocument.Load(lvPath).Root;
            mvPackage.PackageName = (string)lvManifest.Attribute("package");
            mvPackage.VersionName = (string)lvManifest.Attribute(svAndroid + "versionName");
            mvPackage.VersionCode = int.TryParse((string)lvManifest.Attribute(svAndroid + "versionCode"), out int lvCode) ? lvCode : 0;
            mvPermissions = lvManifest.Elements("uses-permission").Select(e => (string)e.Attribute(svAndroid + "name")).ToArray();
            mvApplication.Label = Res.Resources.Instance.ResolveString((string)lvManifest.Element("application")?.Attribute(svAndroid + "label"));
        }

        internal static PackageManager Instance => svInstance ?? (svInstance = new PackageManager());

        internal static PackageInfo Manifest => Instance.mvPackage;

        internal ApplicationInfo Application => mvApplication;

        internal static bool IsDeclared(string pPermission)
        {
            return Array.IndexOf(Instance.mvPermissions, pPermission) >= 0;
        }

        /// <summary>
        /// Only the app's own package is known: any other name throws, though on a phone an
        /// installed package is found; the flags are ignored.
        /// </summary>
        public PackageInfo GetPackageInfo(string pPackageName, PackageInfoFlags pFlags)
        {
            if (pPackageName != mvPackage.PackageName)
            {
                throw new NameNotFoundException(pPackageName);
            }
            return mvPackage;
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string pName) : base(pName)
            {
            }
        }
    }
}
