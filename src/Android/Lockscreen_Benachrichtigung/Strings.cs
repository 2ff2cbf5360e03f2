/*
 * Static state shared by the lock-screen notification classes: the current title and text, written
 * by ShowNotification and ScreenOffReceiver and read by the activity and Serv, the ShowView flag
 * that Serv checks, and the component names. Intents builds explicit intents from these names for
 * the main activity, Serv, LockScreenActivity and the overlay permission page.
 */
using System;
using Android.App;
using Android.Content;

namespace IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung
{
    class Strings
    {
        public static string Title = "";
        public static string Content = "";


        /// <summary>
        /// Evaluated when the class is first used, which needs the application context to exist;
        /// the main activity is expected at the package name followed by .MainActivity.
        /// </summary>
        public static string MainActivityName = $"{Application.Context.PackageName}.MainActivity";
        public static string PackageName = Application.Context.PackageName;
        /// <summary>
        /// These names must match the Name values in the [Service] and [Activity] attributes.
        /// </summary>
        public const string ServiceName = "com.LockScreenBenachrichtigung.Serv";
        public const string LockScreenActivityName = "com.LockScreenBenachrichtigung.LockScreenActivity";




        public static bool ShowView = false;

    }

    class Intents
    {
        public static Intent GetMainActivityIntent()
        {

            var intent = new Intent(Intent.CategoryLauncher);
            intent.SetClassName(Strings.PackageName, Strings.MainActivityName);
            // ClearTop with SingleTop brings an existing main activity to the front instead of
            // stacking a new one; NewTask allows the start from the service and receiver contexts.
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTop);

            return intent;
        }

        public static Intent GetBenachrichtigungsServiceIntent()
        {
            var intent = new Intent(Intent.CategoryLauncher);
            intent.SetClassName(Strings.PackageName, Strings.ServiceName);
            intent.SetFlags(ActivityFlags.NewTask |
                            ActivityFlags.BroughtToFront |
                            ActivityFlags.ReorderToFront |
                            ActivityFlags.ClearTask);

            return intent;
        }

        public static Intent GetLockScreenActivityIntent()
        {
            var intent = new Intent(Intent.CategoryLauncher);
            intent.SetClassName(Strings.PackageName, Strings.LockScreenActivityName);
            intent.SetFlags(ActivityFlags.SingleTop |
                            ActivityFlags.ReorderToFront);
            // Tells a newly created LockScreenActivity to show Strings' texts.
            intent.PutExtra(Intent.ActionScreenOff, true);

            return intent;
        }

        public static Intent GetOverlayPermissionIntent()
        {
            // The package URI opens the overlay permission page for this app; NewTask lets Serv
            // start it from its service context.
            var intent = new Intent(global::Android.Provider.Settings.ActionManageOverlayPermission, global::Android.Net.Uri.Parse("package:" + Strings.PackageName));
            intent.SetFlags(ActivityFlags.NewTask);


            return intent;
        }


    }
}
