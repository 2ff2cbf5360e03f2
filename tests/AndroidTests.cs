/*
 * Exercises the geolocation manager and the lock-screen overlay on the simulated device set up by
 * DeviceTest. The geolocation tests feed fixes through the device's test provider, or straight
 * into OnLocationChanged. They then read the position held by the GsGeolocation object to see
 * which fix replaced the current one. The lockscreen tests create the activity or service with or
 * without the overlay permission and read the single attached view through its title and content
 * labels. They click its buttons and check that the view is gone and which activity was started or
 * finished.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Locations;
using Android.Views;
using Android.Widget;
using IXRITRA.XF.Funktionen.Geolocation;
using IXRITRA.XF.Platform.Android;
using IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung;
using Xunit;

namespace Tests
{
    public class GeolocationTests : DeviceTest
    {
        /// <summary>
        /// Read through Service on each access; the tests enable providers and push fixes through
        /// this manager of the per-test device.
        /// </summary>
        LocationManager Locations => Service<LocationManager>(Context.LocationService);

        /// <summary>
        /// Longitude stays at 11.5, so fixes differ only by provider, time, accuracy and latitude,
        /// and the latitude marks which fix the app kept.
        /// </summary>
        static Location Fix(string provider, long time, float accuracy, double latitude) =>
            new Location(provider) { Time = time, Accuracy = accuracy, Latitude = latitude, Longitude = 11.5 };

        [Fact]
        public void Better_fixes_reach_the_app_while_running()
        {
            var manager = new GsGeolocationManager();
            var geolocation = new GsGeolocation();
            // Start runs a second time once gps is enabled, which checks that a repeated Start
            // begins listening after a provider exists.
            manager.Start(geolocation);   // location off: no provider to ask yet
            Locations.SetTestProviderEnabled("gps", true);
            manager.Start(geolocation);

            // Time is in milliseconds since the Unix epoch; the Timestamp assertion below checks
            // its conversion to a UTC DateTimeOffset.
            var fix = Fix("gps", 1700000000000, 10, 48.1);
            fix.Altitude = 520; fix.Bearing = 90; fix.Speed = 3;
            Locations.SetTestProviderLocation("gps", fix);
            var p = geolocation.Position;
            // Bearing surfaces as Heading; the tuple checks that each field of the fix is copied
            // over.
            Assert.Equal((10.0, 520.0, 90.0, 3.0, 48.1, 11.5), (p.Accuracy, p.Altitude, p.Heading, p.Speed, p.Latitude, p.Longitude));
            Assert.Equal(new DateTimeOffset(2023, 11, 14, 22, 13, 20, TimeSpan.Zero), p.Timestamp);

            // Same time as the kept fix but accuracy 50 against 10, so it is not better and the
            // latitude stays 48.1.
            Locations.SetTestProviderLocation("gps", Fix("gps", 1700000000000, 50, 48.2));
            Assert.Equal(48.1, geolocation.Position.Latitude);

            // After Stop, a fix that is both newer and more accurate no longer changes the
            // position, so the listener is gone.
            manager.Stop();
            Locations.SetTestProviderLocation("gps", Fix("gps", 1700000500000, 5, 48.3));
            Assert.Equal(48.1, geolocation.Position.Latitude);
        }

        [Fact]
        public void IsBetterLocation_weighs_age_accuracy_and_provider()
        {
            Locations.SetTestProviderEnabled("gps", true);
            Locations.SetTestProviderEnabled("network", true);
            var manager = new GsGeolocationManager();
            var geolocation = new GsGeolocation();
            manager.Start(geolocation);
            // Offsets below are in milliseconds: 180000 is three minutes and 200000 a little over.
            long t = 1700000000000;

            // Reference fix: gps, accuracy 10, latitude 1.
            manager.OnLocationChanged(Fix("gps", t, 10, 1));
            // Accuracy 1 would beat 10, yet the age alone drops it.
            manager.OnLocationChanged(Fix("gps", t - 180000, 1, 2));      // much older: loses
            manager.OnLocationChanged(Fix("network", t + 1000, 160, 3));  // newer, worse, other provider: loses
            Assert.Equal(1, geolocation.Position.Latitude);
            // Same time and accuracy as the rejected network fix; only the provider differs, so
            // the provider decides here (160 - 10 = 150).
            manager.OnLocationChanged(Fix("gps", t + 1000, 160, 4));      // newer, worse by at most 200, same provider: wins
            Assert.Equal(4, geolocation.Position.Latitude);
            // 400 - 160 = 240, beyond the 200 margin that let the previous fix through.
            manager.OnLocationChanged(Fix("gps", t + 2000, 400, 5));      // newer but far worse: loses
            // Over three minutes newer wins even with accuracy 900 and a different provider.
            manager.OnLocationChanged(Fix("network", t + 200000, 900, 6)); // much newer: wins
            Assert.Equal(6, geolocation.Position.Latitude);
        }

        [Fact]
        public void GetLastKnownPosition_is_the_providers_last_fix_or_null()
        {
            var manager = new GsGeolocationManager();
            // No provider enabled and no fix yet, so there is nothing to report.
            Assert.Null(manager.GetLastKnownPosition());

            Locations.SetTestProviderEnabled("gps", true);
            // Time 0 is the epoch itself, hence the expected DateTimeOffset.UnixEpoch.
            Locations.SetTestProviderLocation("gps", Fix("gps", 0, 8, 52.5));
            var p = manager.GetLastKnownPosition();
            Assert.Equal((52.5, 8.0, DateTimeOffset.UnixEpoch), (p.Latitude, p.Accuracy, p.Timestamp));
        }
    }

    public class LockscreenTests : DeviceTest
    {
        /// <summary>
        /// Attached views are the keys of Views; an empty dictionary means the overlay was removed.
        /// </summary>
        WindowManagerImpl Windows => Service<WindowManagerImpl>(Context.WindowService);

        (string, string) Overlay()
        {
            // Assert.Single also proves that exactly one overlay is attached.
            var view = Assert.Single(Windows.Views.Keys);
            return (view.FindViewById<TextView>(Resource.Id.lblTitle).Text, view.FindViewById<TextView>(Resource.Id.lblInhalt).Text);
        }

        /// <summary>
        /// Single throws when zero or several views are attached, so each click also asserts one
        /// overlay.
        /// </summary>
        void Click(int id) => Windows.Views.Keys.Single().FindViewById<View>(id).PerformClick();

        LockScreenActivity CreateLockScreen()
        {
            var activity = new LockScreenActivity();
            // A null bundle runs creation as on a first launch.
            activity.PerformCreate(null);
            return activity;
        }

        [Fact]
        public void ZeigeBenachrichtigung_shows_the_overlay_that_open_and_cancel_remove()
        {
            var activity = CreateLockScreen();
            // Without the overlay permission, creating the activity opens the overlay permission
            // settings page.
            Assert.Equal(Android.Provider.Settings.ActionManageOverlayPermission, Device.StartedActivities.Single().Action);
            Device.GrantedPermissions.Add(Android.Manifest.Permission.SystemAlertWindow);

            // Both constructors are exercised, this one without arguments and the next one with
            // the application.
            new LockscreenBenachrichtigung().ZeigeBenachrichtigung("Termin", "Um 10 Uhr");
            Assert.Equal(("Termin", "Um 10 Uhr"), Overlay());
            // Open removes the overlay and starts the main activity, whose class name is built
            // from the package.
            Click(Resource.Id.btnÖffnen);
            Assert.Empty(Windows.Views);
            Assert.Equal(Package + ".MainActivity", Device.StartedActivities.Last().ClassName);

            new LockscreenBenachrichtigung(Device).ZeigeBenachrichtigung("Termin", "Abgesagt");
            // Cancel removes the overlay and finishes the activity created at the start of the
            // test.
            Click(Resource.Id.btnCancel);
            Assert.Empty(Windows.Views);
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void Screen_off_shows_the_overlay_with_the_placeholders()
        {
            // The permission is granted before creation, so no settings page is started.
            Device.GrantedPermissions.Add(Android.Manifest.Permission.SystemAlertWindow);
            CreateLockScreen();
            Assert.Empty(Device.StartedActivities);

            // Screen-off shows the placeholder texts and starts the lock screen activity under its
            // fixed class name.
            Device.SendBroadcast(new Intent(Intent.ActionScreenOff));
            Assert.Equal(("Title", "Nachricht"), Overlay());
            Assert.Equal("com.LockScreenBenachrichtigung.LockScreenActivity", Device.StartedActivities.Single().ClassName);

            // After cancel the activity is finished: the one that the screen-off start creates shows the overlay.
            Click(Resource.Id.btnCancel);
            Device.SendBroadcast(new Intent(Intent.ActionScreenOff));
            Assert.Empty(Windows.Views);
            // The new activity gets the intent the screen-off start produced, as the system would
            // hand it over.
            var neu = new LockScreenActivity { Intent = Device.StartedActivities.Last() };
            neu.PerformCreate(null);
            Assert.Equal(("Title", "Nachricht"), Overlay());
            Click(Resource.Id.btnCancel);
            Assert.True(neu.IsFinishing);
        }

        [Fact]
        public void Serv_shows_the_overlay_while_ShowView_is_set_and_its_buttons_remove_it()
        {
            // Strings is static state that the service reads on each start command.
            Strings.Title = "Auftrag";
            Strings.Content = "Neu";
            Strings.ShowView = true;
            var serv = new Serv();
            serv.OnCreate();
            // The last argument only counts up per call; without the permission the first command
            // opens settings and attaches nothing.
            serv.OnStartCommand(null, 0, 1);
            Assert.Equal(Android.Provider.Settings.ActionManageOverlayPermission, Device.StartedActivities.Single().Action);
            Assert.Empty(Windows.Views);

            Device.GrantedPermissions.Add(Android.Manifest.Permission.SystemAlertWindow);
            serv.OnStartCommand(null, 0, 2);
            Assert.Equal(("Auftrag", "Neu"), Overlay());
            Click(Resource.Id.btnCancel);
            Assert.Empty(Windows.Views);
            // Cancel also finishes the main activity created by DeviceTest.
            Assert.True(Main.IsFinishing);

            // Without setting ShowView again after the cancel, a start command attaches nothing.
            serv.OnStartCommand(null, 0, 3);
            Assert.Empty(Windows.Views);
            Strings.ShowView = true;
            serv.OnStartCommand(null, 0, 4);
            Click(Resource.Id.btnCancel);   // the app has no task any more
            Strings.ShowView = true;
            serv.OnStartCommand(null, 0, 5);
            // Open still starts the main activity after it was finished.
            Click(Resource.Id.btnÖffnen);
            Assert.Empty(Windows.Views);
            Assert.Equal(Package + ".MainActivity", Device.StartedActivities.Last().ClassName);
        }
    }
}
