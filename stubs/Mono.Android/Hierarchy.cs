// Stand-in for Mono.Android: the class hierarchy of the Android types that the app derives from or
// casts between. Each class is partial; its members live in the file of its namespace.
namespace Java.Lang
{
    public partial class Object : global::Android.Runtime.IJavaObject, global::System.IDisposable { }
    public partial class Throwable : global::System.Exception { }
    public partial class Exception : Throwable { }
}
namespace Android.Runtime
{
    public partial interface IJavaObject : global::System.IDisposable { }
}
namespace Android.Content
{
    public abstract partial class Context : global::Java.Lang.Object { }
    public partial class ContextWrapper : Context { }
    public partial class Intent : global::Java.Lang.Object { }
    public abstract partial class BroadcastReceiver : global::Java.Lang.Object { }
}
namespace Android.Views
{
    public partial class ContextThemeWrapper : global::Android.Content.ContextWrapper { }
    public partial class View : global::Java.Lang.Object { }
    public abstract partial class ViewGroup : View { }
    public abstract partial class LayoutInflater : global::Java.Lang.Object { }
}
namespace Android.App
{
    public partial class Activity : global::Android.Views.ContextThemeWrapper { }
    public partial class Application : global::Android.Content.ContextWrapper { }
    public abstract partial class Service : global::Android.Content.ContextWrapper { }
    public abstract partial class IntentService : Service { }
    public partial class Dialog : global::Java.Lang.Object { }
    public partial class AlertDialog : Dialog { }
    public partial class Fragment : global::Java.Lang.Object { }
}
namespace Android.OS
{
    public sealed partial class Bundle : global::Java.Lang.Object { }
    public partial class Handler : global::Java.Lang.Object { }
}
namespace Android.Widget
{
    public partial class FrameLayout : global::Android.Views.ViewGroup { }
    public partial class LinearLayout : global::Android.Views.ViewGroup { }
    public partial class RelativeLayout : global::Android.Views.ViewGroup { }
    public partial class TextView : global::Android.Views.View { }
    public partial class Button : TextView { }
    public partial class EditText : TextView { }
    public abstract partial class CompoundButton : Button { }
    public partial class ImageView : global::Android.Views.View { }
    public partial class ImageButton : ImageView { }
    public partial class ScrollView : FrameLayout { }
    public partial class HorizontalScrollView : FrameLayout { }
    public abstract partial class BaseAdapter : global::Java.Lang.Object { }
}
namespace Android.Support.V4.App
{
    public partial class FragmentActivity : global::Android.App.Activity { }
    public partial class Fragment : global::Java.Lang.Object { }
    public partial class DialogFragment : Fragment { }
}
namespace Android.Support.V4.View
{
    public partial class ViewPager : global::Android.Views.ViewGroup { }
    public abstract partial class PagerAdapter : global::Java.Lang.Object { }
}
namespace Android.Graphics
{
    public sealed partial class Bitmap : global::Java.Lang.Object { }
}
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : global::Java.Lang.Object { }
}
namespace Android.Gms.Maps
{
    public partial class MapView : global::Android.Widget.FrameLayout { }
    public sealed partial class GoogleMap : global::Java.Lang.Object { }
}
