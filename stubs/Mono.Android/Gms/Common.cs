// Stand-in for Google Play services' Android.Gms.Common: services are present (Success), the old client callbacks,
// and the exceptions the app catches.
namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }

    public static class GooglePlayServicesUtil
    {
        public static int IsGooglePlayServicesAvailable(global::Android.Content.Context context) { return ConnectionResult.Success; }
        /// <summary>
        /// Always false in this stub; the real method returns true for error codes the user can
        /// resolve, such as a missing or outdated services install.
        /// </summary>
        public static bool IsUserRecoverableError(int errorCode) { return false; }
        public static string GetErrorString(int errorCode) { return errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE"; }
    }

    public interface IGooglePlayServicesClientConnectionCallbacks
    {
        void OnConnected(global::Android.OS.Bundle connectionHint);
        void OnDisconnected();
    }

    public interface IGooglePlayServicesClientOnConnectionFailedListener
    {
        void OnConnectionFailed(ConnectionResult result);
    }

    public class GooglePlayServicesNotAvailableException : Java.Lang.Exception { }

    public class GooglePlayServicesRepairableException : Java.Lang.Exception { }
}

namespace Android.Gms.Ads.Identifier
{
    public static class AdvertisingIdClient
    {
        public sealed class Info : Java.Lang.Object
        {
            internal Info(string id, bool limited) { Id = id; IsLimitAdTrackingEnabled = limited; }
            public string Id { get; private set; }
            public bool IsLimitAdTrackingEnabled { get; private set; }
        }

        // A device whose user limits ad tracking: the zeroed id.
        public static Info GetAdvertisingIdInfo(global::Android.Content.Context context)
        {
            return new Info("00000000-0000-0000-0000-000000000000", true);
        }
    }
}
