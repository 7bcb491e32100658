// Stands in for the framework constants of Mono.Android (android.R, android.Manifest) that 002
// uses; the values are the platform's.
namespace Android
{
    /// <summary>
    /// Holds only the few framework constants named here; android.R defines many more.
    /// </summary>
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StateEnabled = 16842910;
            public const int StateChecked = 16842912;
            public const int StatePressed = 16842919;
            public const int ProgressBarStyleHorizontal = 16842872;
        }

        public sealed class Id
        {
            public const int Content = 16908290;
        }
    }

    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
