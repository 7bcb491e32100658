using System;
using System.IO;
using DraveRix.Interface.Device;

namespace DraveRix.Droid.Services
{
    /// <summary>
    /// The phone: its model as its name, and an id made once per install and kept in the app's
    /// private storage.
    /// </summary>
    public class DeviceServices : IDevice
    {
        private string mvId;

        public string Name
        {
            get { return Android.OS.Build.Model; }
        }

        public string Id
        {
            get
            {
                if (mvId == null)
                {
                    string lvFile = Path.Combine(Android.App.Application.Context.GetDir("device", Android.Content.FileCreationMode.Private).Path, "id");
                    if (!File.Exists(lvFile))
                    {
                        File.WriteAllText(lvFile, Guid.NewGuid().ToString("N"));
                    }
                    mvId = File.ReadAllText(lvFile).Trim();
                }
                return mvId;
            }
        }
    }
}
