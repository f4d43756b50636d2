// Stand-in for Mono.Android's Android.Runtime: JniHandleOwnership, ResourceIdManager, GeneratedEnum,
// AndroidEnvironment.UnhandledExceptionRaiser (raised by the device loop for exceptions on the UI thread).
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public static class ResourceIdManager
    {
        // Ids in the app's Resource class are final here; nothing to update.
        public static void UpdateIdValues() { }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        // Device loop: offers an exception to the app's handlers; true when one marked it handled.
        internal static bool Raise(Exception e)
        {
            var handlers = UnhandledExceptionRaiser;
            if (handlers == null) return false;
            var args = new RaiseThrowableEventArgs(e);
            handlers(null, args);
            return args.Handled;
        }
    }
}
