// Stands in for Android.Content.ISharedPreferences and Android.Preferences.PreferenceManager
// (Mono.Android): string preferences kept, as on a phone, in
// <data>/data/<package>/shared_prefs/<package>_preferences.xml.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();

        string GetString(string pKey, string pDefValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string pKey, string pValue);

        bool Commit();
    }

    internal sealed class FileSharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly object svLock = new object();
        private readonly string mvPath;

        internal FileSharedPreferences(string pPackageName, string pName)
        {
            mvPath = Path.Combine(DeviceStorage.AppDataDir(pPackageName), "shared_prefs", pName + ".xml");
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public string GetString(string pKey, string pDefValue)
        {
            // Reads the file on each call; Android keeps the values in memory after the first
            // load.
            return Load().TryGetValue(pKey, out string lvValue) ? lvValue : pDefValue;
        }

        private Dictionary<string, string> Load()
        {
            lock (svLock)
            {
                if (!File.Exists(mvPath))
                {
                    return new Dictionary<string, string>();
                }
                // Only string elements are read, so values of other types in the file are dropped
                // when Save next rewrites it.
                return XDocument.Load(mvPath).Root.Elements("string")
                    .GroupBy(e => (string)e.Attribute("name"))
                    .ToDictionary(g => g.Key, g => g.First().Value);
            }
        }

        private bool Save(Dictionary<string, string> pChanges)
        {
            lock (svLock)
            {
                Dictionary<string, string> lvValues = Load();
                foreach (KeyValuePair<string, string> lvChange in pChanges)
                {
                    if (lvChange.Value == null)
                    {
                        lvValues.Remove(lvChange.Key);
                    }
                    else
                    {
                        lvValues[lvChange.Key] = lvChange.Value;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(mvPath));
                new XDocument(new XElement("map", lvValues.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(mvPath);
                // Always true; a failed write throws instead, where Android's Commit returns
                // false.
                return true;
            }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly FileSharedPreferences mvOwner;
            private readonly Dictionary<string, string> mvChanges = new Dictionary<string, string>();

            internal Editor(FileSharedPreferences pOwner)
            {
                mvOwner = pOwner;
            }

            public ISharedPreferencesEditor PutString(string pKey, string pValue)
            {
                mvChanges[pKey] = pValue;
                return this;
            }

            public bool Commit()
            {
                return mvOwner.Save(mvChanges);
            }
        }
    }
}
