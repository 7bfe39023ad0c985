// Stand-in for Mono.Android's java.lang / java.util basics: Java.Lang.Object (the base of every bound type,
// boxing ints, strings and bools as Java does), Runnable, CharSequence, String, and java.util.Timer whose tasks
// run on a timer thread at their time on the device clock.
using System;
using Android.Runtime;
using StandIn;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        private object boxed;

        public Object()
        {
        }

        /// <summary>
        /// The ownership argument is ignored here; only the handle is kept.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Nothing is released here, unlike Mono.Android, where disposing drops the Java reference
        /// behind Handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString() => boxed != null ? boxed.ToString() : base.ToString();

        public override bool Equals(object obj) => boxed != null && obj is Object o ? boxed.Equals(o.boxed) : base.Equals(obj);

        public override int GetHashCode() => boxed != null ? boxed.GetHashCode() : base.GetHashCode();

        public static implicit operator Object(int value) => new Object { boxed = value };

        public static implicit operator Object(bool value) => new Object { boxed = value };

        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public partial interface IRunnable
    {
        void Run();
    }

    public partial interface ICharSequence
    {
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        public override string ToString() => value;
    }
}

namespace Java.Util
{
    public abstract partial class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        public abstract void Run();
    }

    public partial class Timer : Java.Lang.Object
    {
        private bool cancelled;

        public void Schedule(TimerTask task, long delay)
        {
            // A negative delay is not rejected here, unlike java.util.Timer, which throws
            // IllegalArgumentException. A cancelled timer gives InvalidOperationException rather
            // than Java's IllegalStateException.
            if (cancelled)
                throw new InvalidOperationException("Timer already cancelled.");
            Phone.Current.Ui.Post(task.Run, delay, this, true);
        }

        public void Cancel()
        {
            cancelled = true;
            Phone.Current?.Ui.Remove(this);
        }
    }
}

namespace Java.Interop
{
    internal static class Namespace
    {
    }
}

namespace Java.Security
{
    internal static class Namespace
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed partial class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
    public sealed partial class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
        }
    }
}

namespace Android.Support.V4.App
{
    internal static class Namespace
    {
    }
}
