/*
 * Tests the notification helper, the AndHUD progress dialog wrapper and the permission helper
 * against the simulated device. Notifications are read from the device's notification manager,
 * keyed by id, with their channel, icon and action buttons. The permission tests set which rights
 * are granted and the SDK level. They then check what was requested, which settings page started,
 * and how the request result either starts the app or shows a dialog that finishes the activity
 * given to Init.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using AndroidHUD;
using IXRITRA.XF.Platform.GoogleAndroid;
using Xunit;

namespace Tests
{
    public class NotificationTests : DeviceTest
    {
        /// <summary>
        /// A new helper per test, as xUnit builds the class again for each one.
        /// </summary>
        readonly Benachrichtigung benachrichtigung = new Benachrichtigung();
        NotificationManager Manager => Service<NotificationManager>(Context.NotificationService);

        [Fact]
        public void A_notification_is_posted_on_its_channel_and_replaces_the_last_one()
        {
            // The channel must exist before sending; sending to an unknown channel posts nothing,
            // as checked further down.
            benachrichtigung.KanalErstellen("Aufträge", "Neue Aufträge");
            benachrichtigung.BenachrichtigungSenden(7, "Aufträge", "Erster", "Text 1");
            benachrichtigung.BenachrichtigungSenden(7, "Aufträge", "Zweiter", "Text 2");

            var posted = Assert.Single(Manager.Notifications);
            // Both sends post under the same id, 2, so the second replaces the first and only one
            // notification remains.
            Assert.Equal(2, posted.Key);
            // The first argument, 7, ends up as the small icon.
            Assert.Equal(("Zweiter", "Text 2", 7), (posted.Value.Title, posted.Value.Text, posted.Value.SmallIcon));
            Assert.Equal("Neue Aufträge", Manager.Channels[posted.Value.ChannelId].Description);
            // Without a button text and action, no button is added.
            Assert.Empty(posted.Value.Actions);

            Manager.Notifications.Clear();
            // Clearing first means the empty result can only come from this send.
            benachrichtigung.BenachrichtigungSenden(7, "Unbekannt", "Titel", "Text");
            Assert.Empty(Manager.Notifications);
        }

        [Fact]
        public void The_notification_button_runs_its_action_when_tapped()
        {
            int klicks = 0;
            benachrichtigung.KanalErstellen("Aufträge", "Neue Aufträge");
            benachrichtigung.BenachrichtigungSenden(7, "Aufträge", "Titel", "Text", "Annehmen", () => klicks++);
            // The second send replaces the first, so only its action runs and klicks ends at 10,
            // not 11.
            benachrichtigung.BenachrichtigungSenden(7, "Aufträge", "Titel", "Text", "Annehmen", () => klicks += 10);

            var button = Assert.Single(Manager.Notifications[2].Actions);
            Assert.Equal("Annehmen", button.Title);
            // Sending the pending intent stands in for tapping the button.
            button.ActionIntent.Send();
            Assert.Equal(10, klicks);
        }

        [Fact]
        public void The_progress_dialog_shows_cancels_the_token_and_goes()
        {
            var dialog = new GsAndroidProgressDialog();
            var cts = new CancellationTokenSource();

            // The third argument appears as the HUD's progress value.
            dialog.Show(cts, "Lade", 40);
            Assert.True(AndHUD.Shared.IsShowing);
            Assert.Equal(("Lade", 40), (AndHUD.Shared.Status, AndHUD.Shared.Progress));
            // Cancelling the HUD cancels the token source handed to Show.
            AndHUD.Shared.Cancel();
            Assert.True(cts.IsCancellationRequested);

            // A null token source and no progress value are accepted; Dismiss hides the HUD.
            dialog.Show(null, "Speichere");
            dialog.Dismiss();
            Assert.False(AndHUD.Shared.IsShowing);
        }
    }

    public class PermissionTests : DeviceTest
    {
        readonly GSBerechtigungen berechtigungen = new GSBerechtigungen();

        /// <summary>
        /// Init binds the helper to Main, which the result handling starts or finishes.
        /// </summary>
        public PermissionTests() { berechtigungen.Init(Main); }

        [Fact]
        public void All_granted_gives_true_and_asks_for_nothing()
        {
            // Every right of the set is granted, so the check returns true and nothing is
            // requested or started.
            Device.GrantedPermissions.UnionWith(GSBerechtigungen.GEOWertBerechtigungen);

            Assert.True(berechtigungen.RechteÜberprüfenUndGgfSetzen(GSBerechtigungen.GEOWertBerechtigungen, true));
            Assert.Empty(Device.RequestedPermissions);
            Assert.Empty(Device.StartedActivities);
        }

        [Fact]
        public void Missing_rights_are_requested_and_the_battery_page_opens_unless_ignored()
        {
            // Only the camera is granted, yet the requested list equals the whole set, not just
            // the missing rights.
            Device.GrantedPermissions.Add(Android.Manifest.Permission.Camera);

            Assert.False(berechtigungen.RechteÜberprüfenUndGgfSetzen(GSBerechtigungen.GEORGToGoBerechtigungen, true));
            Assert.Equal(GSBerechtigungen.GEORGToGoBerechtigungen, Device.RequestedPermissions);
            var akku = Assert.Single(Device.StartedActivities);
            // The battery page is opened for this package through a package: URI.
            Assert.Equal("android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS", akku.Action);
            Assert.Equal("package:" + Package, akku.Data.ToString());

            // Once the package is on the ignore list no second page starts; the result stays false
            // because rights are still missing.
            Service<Android.OS.PowerManager>(Context.PowerService).IgnoredPackages.Add(Package);
            Assert.False(berechtigungen.RechteÜberprüfenUndGgfSetzen(GSBerechtigungen.GEOmobileBerechtigungen, true));
            Assert.Single(Device.StartedActivities);
        }

        [Fact]
        public void BluetoothConnect_is_needed_from_sdk_31()
        {
            // The list is read again after each SdkInt change; R leaves Bluetooth connect out, S
            // includes it.
            Device.SdkInt = Android.OS.BuildVersionCodes.R;
            Assert.DoesNotContain(Android.Manifest.Permission.BluetoothConnect, GSBerechtigungen.GEOmobileBerechtigungen);
            Device.SdkInt = Android.OS.BuildVersionCodes.S;
            Assert.Contains(Android.Manifest.Permission.BluetoothConnect, GSBerechtigungen.GEOmobileBerechtigungen);
        }

        [Fact]
        public void The_result_starts_the_app_when_all_are_granted_else_the_dialog_ends_it()
        {
            var rechte = new[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.Vibrate };
            // All granted: AppStarten runs on Main and no dialog is shown.
            berechtigungen.OnRequestPermissionsResult(52249, rechte, new[] { Android.Content.PM.Permission.Granted, Android.Content.PM.Permission.Granted });
            Assert.True(Main.Gestartet);
            Assert.Empty(Device.Dialogs);

            // One denial shows a dialog; the activity stays open until the negative button (-2) is
            // clicked.
            berechtigungen.OnRequestPermissionsResult(52249, rechte, new[] { Android.Content.PM.Permission.Granted, Android.Content.PM.Permission.Denied });
            var dialog = Assert.Single(Device.Dialogs);
            Assert.True(dialog.IsShowing);
            Assert.False(Main.IsFinishing);
            dialog.GetButton(-2).PerformClick();
            Assert.True(Main.IsFinishing);

            // After Init with another activity, cancelling the dialog finishes that activity
            // instead of Main.
            var zweites = new MainActivity();
            berechtigungen.Init(zweites);
            berechtigungen.OnRequestPermissionsResult(52249, rechte, new[] { Android.Content.PM.Permission.Denied, Android.Content.PM.Permission.Denied });
            Device.Dialogs.Last().Cancel();
            Assert.True(zweites.IsFinishing);
        }
    }
}
