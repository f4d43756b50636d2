// Stand-in for Mono.Android's Java.Lang: the peer base class Java.Lang.Object, Throwable, Boolean, IRunnable.
using System;

namespace Java.Lang
{
    public partial class Object
    {
        object _value;

        public Object() { }
        public Object(IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>
        /// No Java peer exists here, so Handle is always zero, unlike Mono.Android, where a live
        /// object's Handle is its JNI reference.
        /// </summary>
        public IntPtr Handle { get { return IntPtr.Zero; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }

        public override string ToString()
        {
            return _value != null ? _value.ToString() : base.ToString();
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new Object { _value = value };
        }

        public static explicit operator string(Object value)
        {
            return value == null ? null : value.ToString();
        }
    }

    public partial class Throwable
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public partial class Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public sealed class Boolean : Object
    {
        public Boolean(bool value) { BooleanValue = value; }
        public bool BooleanValue { get; private set; }
        public override string ToString() { return BooleanValue ? "true" : "false"; }
    }

    public interface IRunnable : global::Android.Runtime.IJavaObject
    {
        void Run();
    }
}
