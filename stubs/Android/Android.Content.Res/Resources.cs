// Stands in for Android.Content.Res (Mono.Android): the app's resources as an Android build
// packages them: Resources/ and Assets/ beside the running assembly, with the ids of the app's
// generated Resource class, on a stand-in screen of 720x1280 px at 320 dpi (xhdpi, the density the theme ships).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public Stream Open(string pFileName)
        {
            string lvPath = Path.Combine(DeviceStorage.PackageDir, "Assets", pFileName);
            if (!File.Exists(lvPath))
            {
                throw new Java.IO.FileNotFoundException(pFileName);
            }
            return File.OpenRead(lvPath);
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] pStates, int[] pColors)
        {
            States = pStates;
            Colors = pColors;
        }

        internal int[][] States { get; }

        internal int[] Colors { get; }
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        private readonly DisplayMetrics mvMetrics = new DisplayMetrics(720, 1280, DisplayMetricsDensity.Xhigh);
        private Dictionary<int, (string Type, string Name)> mvNames;
        private Dictionary<(string Type, string Name), int> mvIds;

        public DisplayMetrics DisplayMetrics => mvMetrics;

        /// <summary>
        /// The framework dimensions of the stand-in device ("android" package), in dp.
        /// </summary>
        private static readonly Dictionary<string, (int Id, float Dp)> svFrameworkDimens = new Dictionary<string, (int, float)>
        {
            { "status_bar_height", (17105009, 24) },
        };

        /// <summary>
        /// Only the framework dimensions listed above are known; an app's own dimen id throws
        /// NotFoundException here, where Android would read its value.
        /// </summary>
        public int GetDimensionPixelSize(int pId)
        {
            foreach (var lvDimen in svFrameworkDimens.Values)
            {
                if (lvDimen.Id == pId)
                {
                    return (int)(lvDimen.Dp * mvMetrics.Density + 0.5f);
                }
            }
            throw new NotFoundException("Resource ID #0x" + pId.ToString("x"));
        }

        /// <summary>
        /// Any package other than "android" is looked up in the app's own ids; in "android" only
        /// the dimensions listed above are found and all else gives 0.
        /// </summary>
        public int GetIdentifier(string pName, string pDefType, string pDefPackage)
        {
            if (pDefPackage == "android")
            {
                return pDefType == "dimen" && svFrameworkDimens.TryGetValue(pName, out var lvDimen) ? lvDimen.Id : 0;
            }
            return LoadIds() && mvIds.TryGetValue((pDefType, pName), out int lvId) ? lvId : 0;
        }

        /// <summary>
        /// Picks the drawable folder with the shortest path, so drawable/icon.png is taken before
        /// drawable-xhdpi/icon.png, where Android picks the folder that best matches the screen
        /// density; only .png files are found.
        /// </summary>
        public Drawable GetDrawable(int pId)
        {
            string lvName = GetEntryName(pId, "drawable");
            string lvFile = Directory.Exists(ResourcesDir)
                ? Directory.GetDirectories(ResourcesDir, "drawable*").OrderBy(d => d.Length)
                    .Select(d => Path.Combine(d, lvName + ".png")).FirstOrDefault(File.Exists)
                : null;
            if (lvFile == null)
            {
                throw new NotFoundException("Resource ID #0x" + pId.ToString("x"));
            }
            using (Stream lvStream = File.OpenRead(lvFile))
            {
                return new BitmapDrawable(this, lvStream);
            }
        }

        internal static string ResourcesDir => Path.Combine(DeviceStorage.PackageDir, "Resources");

        /// <summary>
        /// The name of a resource id of the given kind ("layout", "id", "drawable", "anim").
        /// </summary>
        internal string GetEntryName(int pId, string pType)
        {
            if (!LoadIds() || !mvNames.TryGetValue(pId, out var lvEntry) || lvEntry.Type != pType)
            {
                throw new NotFoundException("Resource ID #0x" + pId.ToString("x"));
            }
            return lvEntry.Name;
        }

        /// <summary>
        /// "@string/name" read from Resources/values; any other text as it is.
        /// </summary>
        internal string ResolveString(string pValue)
        {
            if (pValue == null || !pValue.StartsWith("@string/"))
            {
                return pValue;
            }
            string lvName = pValue.Substring("@string/".Length);
            // Reads only the unqualified values folder, so locale or other qualified values
            // folders are never used, unlike Android.
            string lvValues = Path.Combine(ResourcesDir, "values");
            return Directory.Exists(lvValues)
                ? Directory.GetFiles(lvValues, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                    .FirstOrDefault(e => (string)e.Attribute("name") == lvName)?.Value ?? pValue
                : pValue;
        }

        /// <summary>
        /// Reads the ids from the app's generated Resource class: the loaded type named Resource
        /// with nested Id/Layout/Drawable classes of int constants. False while no such class is
        /// loaded yet.
        /// </summary>
        private bool LoadIds()
        {
            if (mvIds != null)
            {
                return true;
            }
            var lvNames = new Dictionary<int, (string, string)>();
            var lvIds = new Dictionary<(string, string), int>();
            foreach (Assembly lvAssembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a != typeof(Resources).Assembly))
            {
                Type[] lvTypes;
                try
                {
                    lvTypes = lvAssembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    lvTypes = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type lvResource in lvTypes.Where(t => t.Name == "Resource" && t.GetNestedType("Id") != null))
                {
                    foreach (Type lvKind in lvResource.GetNestedTypes())
                    {
                        string lvType = lvKind.Name == "Animation" ? "anim" : lvKind.Name.ToLowerInvariant();
                        foreach (FieldInfo lvField in lvKind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                        {
                            int lvId = (int)lvField.GetValue(null);
                            lvNames[lvId] = (lvType, lvField.Name);
                            lvIds[(lvType, lvField.Name)] = lvId;
                        }
                    }
                }
            }
            if (lvIds.Count == 0)
            {
                return false;
            }
            mvNames = lvNames;
            mvIds = lvIds;
            return true;
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string pMessage) : base(pMessage)
            {
            }
        }
    }
}
