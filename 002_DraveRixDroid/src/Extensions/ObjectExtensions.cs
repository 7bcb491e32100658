/*
 * Helpers for starting an activity from any object, plus a wrapper that carries a managed value
 * inside a Java object.
 */
using Android.App;
using Android.Content;
using Java.Lang;
using Object = Java.Lang.Object;

namespace DraveRix.Droid.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// An activity can only be started from a non-activity context with the NewTask flag. Any
        /// object that is not a Context therefore falls back to the application context with that
        /// flag.
        /// </summary>
        public static void StartActivity(this object o, Intent intent)
        {
            if (o is Context context)
            {
                context.StartActivity(intent);
            }
            else
            {
                // SetFlags replaces every flag already on the intent rather than adding to them.
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
        }

        public static JavaObject<T> ToJavaObject<T>(this T o)
        {
            return new JavaObject<T>(o);
        }
    }

    /// <summary>
    /// Wraps any managed value in a Java.Lang.Object so it can be passed to Android APIs that take
    /// a Java object, and read back through Value.
    /// </summary>
    public class JavaObject<T> : Object
    {
        public JavaObject(T obj)
        {
            this.Value = obj;
        }

        public T Value { get; private set; }
    }
}
