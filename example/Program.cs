// The start: one short program that does the app's part and the Android device's part (the
// stand-in in stubs/), then uses a few of the library's jobs and prints what came back.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using IXRITRA.XF.Funktionen;
using IXRITRA.XF.Platform.Android;
using IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung;
using IXRITRA.XF.Platform.GoogleAndroid;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Example.App
{
    /// <summary>The app's main activity, under the name that the lock-screen overlay starts.</summary>
    public class MainActivity : IxritraMainActivity, IHauptfenster
    {
        /// <summary>
        /// IHauptfenster asks for the Activity, and the main activity hands back itself.
        /// </summary>
        public Activity activity => this;
        public void AppStarten() => Console.WriteLine("App gestartet");
    }

    static class Program
    {
        /// <summary>
        /// Order matters here: Application.Context must hold the device before any activity is
        /// built, because the Activity constructor registers itself with Application.Device.
        /// Betriebssystem.Init must also come before any library call that reaches its static
        /// ISystem.
        /// </summary>
        static void Main()
        {
            // The device starts the app.
            Application.Context = new Application("Example.App");
            var main = new MainActivity();
            // Xamarin.Essentials learns the current activity here, and IxritraApkInstaller later
            // reads it back as Platform.CurrentActivity.
            Xamarin.Essentials.Platform.Init(main, null);
            var system = new IXRITRAXamarinSystemImplementation();
            Betriebssystem.Init(system);

            using (var foto = new Image<Rgba32>(4000, 3000, Color.CornflowerBlue))
            using (var jpeg = new MemoryStream())
            {
                foto.SaveAsJpeg(jpeg);
                // The arguments follow iBildbearbeitung.ResizeImage: JPEG quality 80, target width
                // 1000 and rotation 90 degrees.
                var klein = new IXRITRAXamarinBildbearbeitungImplementation().ResizeImage(jpeg.ToArray(), 80, 1000, 90);
                // Identify reads only as much of the data as it needs for width and height,
                // without decoding the pixels.
                var info = Image.Identify(klein);
                Console.WriteLine($"ResizeImage 4000x3000 auf Breite 1000, um 90° gedreht: {info.Width}x{info.Height}");
            }

            var benachrichtigung = new Benachrichtigung();
            // The channel comes first, because from API 26 a notification on an unknown channel is
            // not posted.
            benachrichtigung.KanalErstellen("Allgemein", "Allgemeine Meldungen");
            benachrichtigung.BenachrichtigungSenden(1, "Allgemein", "Hallo", "Eine Benachrichtigung");
            var notification = ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Notifications[2];
            Console.WriteLine($"Benachrichtigung: {notification.Title} - {notification.Text}");

            ((ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetwork = new Network(TransportType.Wifi);
            // Reads the status through the ISystem implementation, after the active network was
            // set to Wi-Fi just above.
            Console.WriteLine("Netzwerkstatus: " + system.getNetzwerkStatus());

            Application.Device.GrantedPermissions.Add(Android.Manifest.Permission.SystemAlertWindow); // the user allows the overlay
            // PerformCreate runs OnCreate as the device would, with the overlay permission already
            // granted above.
            new LockScreenActivity().PerformCreate(null);
            new LockscreenBenachrichtigung().ZeigeBenachrichtigung("Termin", "Besprechung um 10 Uhr");
            // Single throws unless exactly one view was added to the window manager.
            var overlay = ((WindowManagerImpl)Application.Context.GetSystemService(Context.WindowService)).Views.Keys.Single();
            Console.WriteLine($"Sperrbildschirm: {overlay.FindViewById<TextView>(Resource.Id.lblTitle).Text} - {overlay.FindViewById<TextView>(Resource.Id.lblInhalt).Text}");
        }
    }
}
