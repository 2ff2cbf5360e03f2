/*
 * Exercises the system helper against the simulated device: settings pages, window bar colours,
 * Wi-Fi, GPS, network status, installed apps, speech input, downloads and all-files access. The
 * constructor registers the helper with Betriebssystem.Init. Each test then calls one or a few
 * methods and reads what ended up on the device. That can be the latest started intent through
 * Started, window properties, content resolver settings, service state or recorded toasts.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.Views;
using IXRITRA.XF.Funktionen;
using IXRITRA.XF.Funktionen.Netzwerk;
using IXRITRA.XF.Platform.GoogleAndroid;
using Xunit;

namespace Tests
{
    public class SystemTests : DeviceTest
    {
        readonly IXRITRAXamarinSystemImplementation system = new IXRITRAXamarinSystemImplementation();

        /// <summary>
        /// Runs per test, as xUnit builds a new class instance for each one.
        /// </summary>
        public SystemTests() { Betriebssystem.Init(system); }

        /// <summary>
        /// Last, so after several starts the most recent intent is the one checked.
        /// </summary>
        Intent Started => Device.StartedActivities.Last();

        [Fact]
        public void InstallationsID_is_the_android_id()
        {
            // The ID is read from the Secure settings under android_id and returned unchanged.
            Device.ContentResolver.Secure["android_id"] = "9774d56d682e549c";
            Assert.Equal("9774d56d682e549c", system.InstallationsID);
        }

        [Fact]
        public void Beenden_finishes_the_app()
        {
            system.Beenden();
            Assert.True(Main.IsFinishing);
        }

        [Fact]
        public void The_bar_colours_land_on_the_window()
        {
            var window = Main.Window;
            system.SetNavigationBarColor(Color.Red);
            system.SetStatusBarColor(Color.Blue, true);
            Assert.Equal(Color.Red.ToArgb(), window.NavigationBarColor.ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), window.StatusBarColor.ToArgb());
            // A single status bar colour also becomes a plain ColorDrawable window background.
            Assert.Equal(Color.Blue.ToArgb(), ((ColorDrawable)window.BackgroundDrawable).Color.ToArgb());

            // Hex strings are parsed as ARGB, so #8000FF00 keeps its 0x80 alpha; two colours give
            // a gradient background, a transparent status bar and the flag for drawing system bar
            // backgrounds.
            system.SetStatusBarColor("#FF0000", "#8000FF00");
            Assert.Equal(new[] { Color.Red.ToArgb(), unchecked((int)0x8000FF00) }, ((GradientDrawable)window.BackgroundDrawable).Colors);
            Assert.Equal(0, window.StatusBarColor.ToArgb());
            Assert.True(window.Attributes.Flags.HasFlag(WindowManagerFlags.DrawsSystemBarBackgrounds));
            // The Color overload yields the same two-colour gradient.
            system.SetStatusBarColor(Color.Red, Color.Blue);
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, ((GradientDrawable)window.BackgroundDrawable).Colors);

            // Value 50 places the colour change around the middle: green up to 0.495, then black
            // from 0.505.
            system.SetStatusBarGradientDrawable(Color.Green, 50);
            var akku = (GradientDrawable)window.BackgroundDrawable;
            Assert.Equal(new[] { Color.Green.ToArgb(), Color.Green.ToArgb(), Color.Black.ToArgb() }, akku.Colors);
            Assert.Equal(new[] { 0, 0.495f, 0.505f }, akku.Offsets);
        }

        [Fact]
        public void Wifi_is_switched_and_its_ssid_read()
        {
            // Without a connection the SSID is null.
            Assert.Null(system.GetSSID());
            system.SetWifiEnabled(true);
            Assert.True(system.IsWifiEnabled());
            // The SSID comes back as stored, quotes included.
            Service<WifiManager>(Context.WifiService).ConnectionInfo.SSID = "\"Büro\"";
            Assert.Equal("\"Büro\"", system.GetSSID());
            system.SetWifiEnabled(false);
            Assert.False(system.IsWifiEnabled());
        }

        [Fact]
        public void Toast_shows_the_text()
        {
            system.Toast("Gespeichert");
            // The device records each toast's text.
            Assert.Equal("Gespeichert", Assert.Single(Device.Toasts));
        }

        [Fact]
        public void IsGPSEnabled_follows_the_gps_provider()
        {
            // The gps provider is off until a test enables it.
            Assert.False(system.IsGPSEnabled());
            Service<LocationManager>(Context.LocationService).SetTestProviderEnabled(LocationManager.GpsProvider, true);
            Assert.True(system.IsGPSEnabled());
        }

        [Fact]
        public void The_settings_pages_start_their_actions()
        {
            // Opening location settings returns true and starts the settings action.
            Assert.True(system.GpsEinstellungsFensterZeigen());
            Assert.Equal("android.settings.LOCATION_SOURCE_SETTINGS", Started.Action);
            system.BluetoothSystemEinstellungen();
            Assert.Equal("android.settings.BLUETOOTH_SETTINGS", Started.Action);
            system.DatumUhrzeitSystemEinstellungen();
            Assert.Equal("android.settings.DATE_SETTINGS", Started.Action);
        }

        [Fact]
        public void GetIgnoreSSLClientHandler_accepts_any_certificate()
        {
            var handler = system.GetIgnoreSSLClientHandler();
            // The callback returns true even with null arguments and chain errors.
            Assert.True(handler.ServerCertificateCustomValidationCallback(null, null, null, SslPolicyErrors.RemoteCertificateChainErrors));
        }

        [Fact]
        public void The_private_paths_are_the_apps_external_folders()
        {
            // Both paths lie in the package's folder under Android/data, with files and cache as
            // the last segment.
            Assert.EndsWith("/Android/data/" + Package + "/files", system.GetPrivateExternalAppDataPath());
            Assert.EndsWith("/Android/data/" + Package + "/cache", system.GetPrivateExternalTempPath());
        }

        [Fact]
        public void AnwendungStarten_starts_an_installed_app_or_opens_its_store_page()
        {
            Device.PackageManager.InstallPackage("de.firma.scanner");
            Assert.True(system.IstAnwendungInstalliert("de.firma.scanner"));
            Assert.False(system.IstAnwendungInstalliert("de.firma.fehlt"));

            system.AnwendungStarten("de.firma.scanner");
            // A plain start sets NewTask as the only flag.
            Assert.Equal(("de.firma.scanner", ActivityFlags.NewTask), (Started.Package, Started.Flags));
            system.AnwendungStarten("de.firma.scanner", new Dictionary<string, string> { ["Auftrag"] = "4711" });
            // With extras, each pair becomes a string extra and the flags equal ClearTask.
            Assert.Equal(("4711", ActivityFlags.ClearTask), (Started.GetStringExtra("Auftrag"), Started.Flags));
            system.AnwendungStarten("de.firma.fehlt");
            Assert.Equal((Intent.ActionView, "market://details?id=de.firma.fehlt"), (Started.Action, Started.Data.ToString()));
        }

        [Fact]
        public void IsAutoTimeEnabled_reads_the_global_setting()
        {
            Assert.False(system.IsAutoTimeEnabled());
            // A missing auto_time setting reads as false; "1" reads as true.
            Device.ContentResolver.Global["auto_time"] = "1";
            Assert.True(system.IsAutoTimeEnabled());
        }

        [Fact]
        public void IsPlayStoreInstallation_asks_who_installed_the_app()
        {
            Assert.False(system.IsPlayStoreInstallation());
            // The installer package is recorded for the app itself; a fresh helper is asked
            // afterwards.
            Device.PackageManager.InstallPackage(Package, "com.android.vending");
            Assert.True(new IXRITRAXamarinSystemImplementation().IsPlayStoreInstallation());
        }

        [Fact]
        public async Task SpracheZuText_returns_the_best_match_or_nothing_on_cancel()
        {
            // Before that package is installed, the call starts nothing and still completes.
            await system.SpracheZuText("Sprechen Sie");
            Assert.Empty(Device.StartedActivities);

            Device.PackageManager.InstallPackage("com.android.vending");
            var text = system.SpracheZuText("Sprechen Sie");
            Assert.Equal(("android.speech.action.RECOGNIZE_SPEECH", "Sprechen Sie"), (Started.Action, Started.GetStringExtra("android.speech.extra.PROMPT")));
            // The results extra lists candidates; the first, "Hallo Welt", is expected.
            var data = new Intent().PutExtra("android.speech.extra.RESULTS", new List<string> { "Hallo Welt", "Hallo Geld" });
            Main.DispatchActivityResult(52249, Result.Ok, data);
            Assert.Equal("Hallo Welt", await text);

            text = system.SpracheZuText("Sprechen Sie");
            // A cancelled result completes the task with an empty string.
            Main.DispatchActivityResult(52249, Result.Canceled, null);
            Assert.Equal("", await text);
        }

        [Fact]
        public void The_updater_is_started_with_the_package_name_when_installed()
        {
            // Returns false while the updater is missing; once installed, it is started with this
            // app's package name as an extra.
            Assert.False(system.UpdateÜberIXRITRAUpdaterStarten());
            Device.PackageManager.InstallPackage("de.ixritra.ixritra_apps_updater");
            Assert.True(system.UpdateÜberIXRITRAUpdaterStarten());
            Assert.Equal(("de.ixritra.ixritra_apps_updater", Package), (Started.Package, Started.GetStringExtra("PackageName")));
        }

        [Fact]
        public void getNetzwerkStatus_follows_the_active_network()
        {
            var connectivity = Service<ConnectivityManager>(Context.ConnectivityService);
            Assert.Equal(eNetzwerkStatus.Closed, system.getNetzwerkStatus());
            connectivity.ActiveNetwork = new Network(TransportType.Wifi);
            Assert.Equal(eNetzwerkStatus.WifiActivated, system.getNetzwerkStatus());
            connectivity.ActiveNetwork = new Network(TransportType.Cellular);
            Assert.Equal(eNetzwerkStatus.MobileDataActivated, system.getNetzwerkStatus());
        }

        [Fact]
        public async Task DownloadAsync_returns_the_bytes_with_progress_to_100()
        {
            // Port 0 lets the OS pick a free port, which is released again so HttpListener can
            // bind it.
            var frei = new TcpListener(IPAddress.Loopback, 0);
            frei.Start();
            var port = ((IPEndPoint)frei.LocalEndpoint).Port;
            frei.Stop();
            // 200000 bytes cycling through 0 to 255 by the byte cast.
            var inhalt = Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var antwort = Task.Run(async () =>
            {
                var context = await server.GetContextAsync();
                // The response states its full length; the test then expects the reported progress
                // to reach 100.
                context.Response.ContentLength64 = inhalt.Length;
                await context.Response.OutputStream.WriteAsync(inhalt);
                context.Response.Close();
            });
            var fortschritt = new List<int>();
            system.ProgressChangedEvent += fortschritt.Add;

            Assert.Equal(inhalt, await system.DownloadAsync($"http://127.0.0.1:{port}/datei"));
            // Awaiting the server task surfaces any exception thrown while serving.
            await antwort;
            Assert.Equal(100, fortschritt.Max());
        }

        [Fact]
        public void All_files_access_needs_android_11_and_is_asked_for_in_the_settings()
        {
            // SDK 29 is below R, so the check is false and no settings page opens.
            Device.SdkInt = (Android.OS.BuildVersionCodes)29;
            Assert.False(system.MindestAndroidVersion());
            system.RechteAnfordern();
            Assert.Empty(Device.StartedActivities);

            Device.SdkInt = Android.OS.BuildVersionCodes.R;
            Assert.True(system.MindestAndroidVersion());
            system.RechteAnfordern();
            // From R on, the request opens the all-files access page for this package.
            Assert.Equal(("android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION", "package:" + Package), (Started.Action, Started.Data.ToString()));
            Assert.False(system.RechteVorhanden());
            Device.GrantedPermissions.Add(Android.Manifest.Permission.ManageExternalStorage);
            Assert.True(system.RechteVorhanden());
        }

        [Fact]
        public void OnNewIntent_starts_the_installers_confirmation_on_pending_user_action()
        {
            // A plain VIEW intent and a Success status start nothing.
            Main.PerformNewIntent(new Intent("android.intent.action.VIEW"));
            Main.PerformNewIntent(new Intent().PutExtra(PackageInstaller.ExtraStatus, (int)PackageInstallStatus.Success));
            Assert.Empty(Device.StartedActivities);

            var bestätigung = new Intent("android.content.pm.action.CONFIRM_INSTALL");
            // A status of -1 with an ExtraIntent starts that exact intent instance.
            Main.PerformNewIntent(new Intent().PutExtra(PackageInstaller.ExtraStatus, -1).PutExtra(Intent.ExtraIntent, bestätigung));
            Assert.Same(bestätigung, Assert.Single(Device.StartedActivities));
        }
    }
}
