using Android.App;
using Android.Content;

namespace IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung
{
    [BroadcastReceiver(Name = "com.LockScreenBenachrichtigung.ScreenOffReceiver",Exported = false)]
    [IntentFilter(new[] { Intent.ActionScreenOff })]
    public class ScreenOffReceiver : BroadcastReceiver
    {
        // StartActivity returns before the activity exists: a running Instanz shows the texts here,
        // a new activity in its OnCreate. Title and text are fixed placeholders.
        public override void OnReceive(Context context, Intent intent)
        {
            Strings.Title = "Title";
            Strings.Content = "Nachricht";
            var benachrichtigungIntent = Intents.GetLockScreenActivityIntent();
            context.StartActivity(benachrichtigungIntent);
            if (!LockScreenActivity.Instanz.IsFinishing)
                LockScreenActivity.Instanz.ShowNotification(Strings.Title, Strings.Content);
        }
    }
}
