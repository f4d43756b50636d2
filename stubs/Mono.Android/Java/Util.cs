// Stand-in for Mono.Android's Java.Util (WeakHashMap), Java.Util.Concurrent, Java.Net and Java.Interop (Export).
using System;
using System.Collections.Generic;

namespace Java.Util
{
    public class WeakHashMap : Java.Lang.Object
    {
        readonly Dictionary<object, WeakReference> _map = new Dictionary<object, WeakReference>();

        public object Put(object key, object value)
        {
            object old = Get(key);
            _map[key] = new WeakReference(value);
            return old;
        }

        public object Get(object key)
        {
            WeakReference r;
            return _map.TryGetValue(key, out r) ? r.Target : null;
        }

        public void Clear() { _map.Clear(); }
    }
}

namespace Java.Util.Concurrent
{
    // The app only imports this namespace.
    public enum TimeUnit { }
}

namespace Java.Net
{
    // The app only imports this namespace.
    public sealed class URL : Java.Lang.Object { }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
