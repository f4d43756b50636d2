// Stand-in for Mono.Android's Android.Provider: the MediaStore names the app uses.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }
}
