// Stands in for the Mono.Android attributes that describe components for the manifest.
using System;
using Android.Content.PM;

namespace Android.App
{
    /// <summary>
    /// Has six properties; Mono.Android's ActivityAttribute has more, such as Exported and
    /// LaunchMode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool NoHistory { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] pActions)
        {
            Actions = pActions;
        }

        public string[] Actions { get; }
    }
}
