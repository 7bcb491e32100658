// Stands in for Java.Lang (Mono.Android): the Java base object and the few java.lang classes
// 002 uses, as plain .NET objects.
using System;
using System.Threading;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Object : Android.Runtime.IJavaObject
    {
        private static long svNextHandle;
        /// <summary>
        /// Each handle comes from a process-wide counter: 1, 2, 3 and so on. In Mono.Android,
        /// Handle is a JNI reference to the Java object.
        /// </summary>
        private readonly IntPtr mvHandle = new IntPtr(Interlocked.Increment(ref svNextHandle));

        public IntPtr Handle => mvHandle;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string pValue)
        {
            return pValue == null ? null : new String(pValue);
        }
    }

    /// <summary>
    /// A boxed .NET string; equal by value so it can key a cache.
    /// </summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string mvValue;

        public String(string pValue)
        {
            mvValue = pValue;
        }

        public override bool Equals(object pOther) => pOther is String lvOther && lvOther.mvValue == mvValue;

        public override int GetHashCode() => mvValue.GetHashCode();

        public override string ToString() => mvValue;
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action mvAction;

        public Runnable(Action pAction)
        {
            mvAction = pAction;
        }

        public void Run()
        {
            mvAction?.Invoke();
        }
    }

    public class Thread : Object
    {
        private readonly string mvName;

        public Thread(string pName)
        {
            mvName = pName;
        }

        internal string Name => mvName;

        /// <summary>
        /// This stub's empty body starts no thread and runs nothing, whereas java.lang.Thread.start
        /// runs the thread's run method on a new thread.
        /// </summary>
        public virtual void Start()
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string pMessage) : base(pMessage)
        {
        }

        public void PrintStackTrace()
        {
            Console.Error.WriteLine(ToString());
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string pMessage) : base(pMessage)
        {
        }
    }

    public class Error : Throwable
    {
    }

    public class VirtualMachineError : Error
    {
    }

    public class OutOfMemoryError : VirtualMachineError
    {
    }

    public sealed class JavaSystem : Object
    {
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public class Runtime : Object
    {
        private static readonly Runtime svRuntime = new Runtime();

        public static Runtime GetRuntime()
        {
            return svRuntime;
        }

        public long MaxMemory()
        {
            // This stub returns the GC's total available memory capped at int.MaxValue, not the
            // VM's maximum heap size that Java reports.
            return Math.Min(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes, int.MaxValue);
        }
    }
}
