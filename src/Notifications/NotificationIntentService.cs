/*
 * Handles push intents on a background worker while holding a partial wake lock, which keeps the
 * CPU running. RunIntentInService creates one shared wake lock under LOCK when first needed,
 * acquires it, and starts this service with the same intent. OnHandleIntent sends REGISTRATION and
 * RECEIVE actions to their handlers and releases the lock in finally, so each start is paired with
 * one release.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace cybebex.Notifications
{
    [Service] //Must use the service tag
    public class NotificationIntentService : IntentService
    {
        static PowerManager.WakeLock sWakeLock;
        static object LOCK = new object();

        public NotificationIntentService() { }

        static void RunIntentInService(Context context, Intent intent)
        {
            lock (LOCK)
            {
                if (sWakeLock == null)
                {
                    // This is called from BroadcastReceiver, there is no init.
                    var pm = PowerManager.FromContext(context);
                    sWakeLock = pm.NewWakeLock(
                        WakeLockFlags.Partial, "My WakeLock Tag");
                }
            }

            // Acquired outside the lock, after the null check has made sure the shared instance
            // exists.
            sWakeLock.Acquire();

            intent.SetClass(context, typeof(NotificationIntentService));
            context.StartService(intent);
        }

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                Context context = this.ApplicationContext;
                string action = intent.Action;

                // Other actions are ignored. A null action throws here, but the finally block
                // still releases the wake lock.
                if (action.Equals("com.google.android.c2dm.intent.REGISTRATION"))
                {
                    HandleRegistration(context, intent);
                }
                else if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                {
                    HandleMessage(context, intent);
                }
            }
            finally
            {
                lock (LOCK)
                {
                    if (sWakeLock != null)
                        sWakeLock.Release();
                }
            }
        }

        private void HandleMessage(Context context, Intent intent)
        {
            // Reads the "score" extra, which is null when the intent does not carry it.
            string score = intent.GetStringExtra("score");
        }

        private void HandleRegistration(Context context, Intent intent)
        {
        }
    }
}
