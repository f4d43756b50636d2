// Stand-in for Mono.Android's Android.Resource (the platform's R class): the ids the app passes to SetStyle.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Style
        {
            public const int Theme = 16973829;
        }
    }
}
