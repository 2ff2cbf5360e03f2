/*
 * Posts notifications through the platform NotificationManager, with channels created by
 * KanalErstellen. A channel id is the string form of the channel name's GetHashCode, so creating
 * and sending must use the same name. An optional button becomes a broadcast whose action is built
 * from the package name and the button text; the single BenachrichtungsEmpfänger maps that action
 * to the callback and runs it when the broadcast arrives. Each notification is posted with id 2,
 * so a new one replaces the previous one.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using IXRITRA.XF.Funktionen.Interfaces;
using Xamarin.Essentials;

namespace IXRITRA.XF.Platform.GoogleAndroid
{    public class Benachrichtigung : IBenachrichtigung
    {
        readonly BenachrichtungsEmpfänger empfänger = new BenachrichtungsEmpfänger();

        public void KanalErstellen(string name, string Bezeichnung)
        {
            // Channels exist only from Android 8 on; on older versions nothing is created.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channelId = name.GetHashCode().ToString();

                NotificationManager notificationManager = (NotificationManager)Xamarin.Essentials.Platform.AppContext.GetSystemService(Context.NotificationService);
                NotificationChannel notificationChannel = new NotificationChannel(channelId, name, NotificationImportance.Default);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;
                notificationChannel.Description = Bezeichnung;
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

        }

        public void BenachrichtigungSenden(int Icon, string kanalName, string Title, string NotificationText)
        {
            BenachrichtigungSenden(Icon, kanalName, Title, NotificationText, null, null);
        }
        
        public void BenachrichtigungSenden(int Icon, string kanalName, string Title, string NotificationText, string Button, Action ButtonClick)
        {
            var channelId = kanalName.GetHashCode().ToString();
            
            NotificationManager notificationManager = (NotificationManager)Xamarin.Essentials.Platform.AppContext.GetSystemService(Context.NotificationService);
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Xamarin.Essentials.Platform.AppContext, channelId)
                 .SetSmallIcon(Icon)
                 .SetContentTitle(Title)
                 .SetContentText(NotificationText);

            // A tap on the button broadcasts its action to the one receiver, which runs ButtonClick.
            if (Button != null)
            {
                var action = AppInfo.PackageName + ".Benachrichtigung." + Button;
                // The receiver is registered once per action; a later button with the same text
                // only replaces the callback.
                if (!empfänger.IntentButton.ContainsKey(action))
                    Xamarin.Essentials.Platform.AppContext.RegisterReceiver(empfänger, new IntentFilter(action));
                empfänger.IntentButton[action] = ButtonClick;
                // The intent carries only the action, which the filter registered above matches.
                notificationBuilder.AddAction(0, Button, PendingIntent.GetBroadcast(Xamarin.Essentials.Platform.AppContext, 0, new Intent(action), PendingIntentFlags.Immutable));
            }

            notificationManager.Notify(2, notificationBuilder.Build());


            
        }
    }

    [BroadcastReceiver]
    public class BenachrichtungsEmpfänger : BroadcastReceiver
    {


        /// <summary>
        /// Keyed by the full action string; a null callback may be stored, hence the
        /// null-conditional call.
        /// </summary>
        public Dictionary<string, Action> IntentButton = new Dictionary<string, Action>();
        public override void OnReceive(Context context, Intent intent)
        {
            // Actions with no stored entry are ignored.
            if (IntentButton.TryGetValue(intent.Action, out var buttonClick))
                buttonClick?.Invoke();
        }

    }
}
