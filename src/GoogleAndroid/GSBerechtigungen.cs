/*
 * Checks whether the activity behind Hauptfenster holds a given set of Android runtime
 * permissions, requests any that are missing, and reacts to the user's answer. Init must be called
 * first, because every check and request goes through Hauptfenster.activity.
 * RechteÜberprüfenUndGgfSetzen stores the list and the background flag in fields and checks them.
 * If any permission is missing, it requests the whole list with intGEORGRequestID and may open the
 * battery-optimization screen. The activity must forward its permission callback to
 * OnRequestPermissionsResult, which calls AppStarten when every requested permission was granted
 * and otherwise shows a dialog that ends the activity. The static properties supply ready-made
 * permission sets for callers to pass in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Java.Lang;
using Serilog;               

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    public class GSBerechtigungen
    {
        /// <summary>
        /// Request code passed to RequestPermissions; OnRequestPermissionsResult ignores any
        /// callback that carries a different code.
        /// </summary>
        readonly int intGEORGRequestID = 52249;
        /// <summary>
        /// Holds the permissions of the latest RechteÜberprüfenUndGgfSetzen call; each call
        /// replaces the list rather than merging into it.
        /// </summary>
        List<string> lstBenötigteBerechtigungen = new List<string>();
        /// <summary>
        /// Set on each check call; CheckBatteryModus opens the battery optimization screen only
        /// while this is true.
        /// </summary>
        bool blnHintergrundberechtigungen = false;

        IHauptfenster Hauptfenster;
        /// <summary>
        /// Must run before any other instance method, since all of them dereference
        /// Hauptfenster.activity.
        /// </summary>
        public void Init(IHauptfenster activity) { Hauptfenster = activity; }

        /// <summary>
        /// Returns false at the first permission that is not granted and logs its name. Below API
        /// 23 (Marshmallow) runtime permissions do not exist, so it returns true without checking.
        /// An empty list also yields true.
        /// </summary>
        bool AlleRechteVorhanden()
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                foreach (var benötigterRecht in lstBenötigteBerechtigungen)
                {
                    if (Hauptfenster.activity.CheckSelfPermission(benötigterRecht) != Permission.Granted)
                    {
                        Console.WriteLine("Recht " + benötigterRecht + " nicht gesetzt");
                        return false;
                    }
                }
                int count = lstBenötigteBerechtigungen.Count(x => Hauptfenster.activity.CheckSelfPermission(x) == Permission.Granted);
                return count == lstBenötigteBerechtigungen.Count();
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Anwednung erfordert eben die Berechtigungen
        /// </summary>
        public static List<string> GEORGToGoBerechtigungen
        {
            // Builds a new list on every get, so a caller can modify the result without affecting
            // later reads.
            get
            {
                List<string> Berechtigungen = new List<string>();
                Berechtigungen.Add(Android.Manifest.Permission.AccessCoarseLocation);
                Berechtigungen.Add(Android.Manifest.Permission.AccessFineLocation);
                Berechtigungen.Add(Android.Manifest.Permission.Camera);
                Berechtigungen.Add(Android.Manifest.Permission.Flashlight);
                Berechtigungen.Add(Android.Manifest.Permission.Vibrate);

                //Für OSM
                Berechtigungen.Add(Android.Manifest.Permission.Internet);
                Berechtigungen.Add(Android.Manifest.Permission.AccessNetworkState);
                Berechtigungen.Add(Android.Manifest.Permission.WakeLock);
                Berechtigungen.Add(Android.Manifest.Permission.AccessWifiState);
                Berechtigungen.Add(Android.Manifest.Permission.ChangeWifiState);
                return Berechtigungen;
            }
        }

        /// <summary>
        /// Anwednung erfordert eben die Berechtigungen
        /// </summary>
        public static List<string> GEOmobileBerechtigungen
        {
            get
            {
                List<string> Berechtigungen = new List<string>();
                Berechtigungen.Add(Android.Manifest.Permission.AccessCoarseLocation);
                Berechtigungen.Add(Android.Manifest.Permission.AccessFineLocation);
                Berechtigungen.Add(Android.Manifest.Permission.Bluetooth);
                Berechtigungen.Add(Android.Manifest.Permission.Camera);
                Berechtigungen.Add(Android.Manifest.Permission.Flashlight);
                Berechtigungen.Add(Android.Manifest.Permission.Vibrate);

                //Für OSM
                Berechtigungen.Add(Android.Manifest.Permission.Internet);
                Berechtigungen.Add(Android.Manifest.Permission.AccessNetworkState);
                Berechtigungen.Add(Android.Manifest.Permission.WakeLock);

                // BluetoothConnect exists as a runtime permission only from API 31 (S), so only
                // those devices get it in the list.
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S)
                {
                    Berechtigungen.Add(Android.Manifest.Permission.BluetoothConnect);
                }
                return Berechtigungen;
            }
        }


        /// <summary>
        /// Anwendung erfordert eben die Berechtigungen
        /// </summary>
        public static List<string> GEOWertBerechtigungen
        {
            get
            {
                List<string> Berechtigungen = new List<string>();
                Berechtigungen.Add(Android.Manifest.Permission.AccessCoarseLocation);
                Berechtigungen.Add(Android.Manifest.Permission.AccessFineLocation);
                Berechtigungen.Add(Android.Manifest.Permission.Bluetooth);
                Berechtigungen.Add(Android.Manifest.Permission.BluetoothAdmin);
                return Berechtigungen;
            }
        }


        /// <summary>
        /// Prüfen ob ggf. die Berechtigungen noch angefordert werden müssen
        /// </summary>
        /// <param name="Berechtigungen"></param>
        /// <param name="Hintergrundberechtigungen"></param>
        /// <returns>
        /// true : Alle benötigten Rechte vorhanden
        /// false: Es sin noch Berechtigungen offen. Sind die Berechtigungen nicht vernünftig gesetzt wird OnRequestPermissionResult aufgerufen
        /// </returns>
        public bool RechteÜberprüfenUndGgfSetzen(List<string> Berechtigungen, bool Hintergrundberechtigungen)
        {
            // The fields are overwritten before the check because AlleRechteVorhanden and
            // CheckBatteryModus read the fields, not the arguments.
            blnHintergrundberechtigungen = Hintergrundberechtigungen;
            lstBenötigteBerechtigungen.Clear();
            lstBenötigteBerechtigungen.AddRange(Berechtigungen);

            if (AlleRechteVorhanden())
            {
                return true;
            }
            else
            {
                // This branch runs only on API 23 and later, where a false result from
                // AlleRechteVorhanden means this count is below the list size. The request is
                // therefore issued, and its answer arrives asynchronously in
                // OnRequestPermissionsResult.
                int count = lstBenötigteBerechtigungen.Count(x => Hauptfenster.activity.CheckSelfPermission(x) == Permission.Granted);
                if (count != lstBenötigteBerechtigungen.Count())
                {
                    Hauptfenster.activity.RequestPermissions(lstBenötigteBerechtigungen.ToArray(), intGEORGRequestID);
                }
                // Called without waiting for the permission answer; it acts only when the
                // background flag was set.
                CheckBatteryModus();
                // False means the permissions were requested; the outcome is delivered through
                // OnRequestPermissionsResult, not through this return value.
                return false;
            }
        }

        /// <summary>
        /// Prüfung der Akku-Optimierung
        /// </summary>
        void CheckBatteryModus()
        {
            if (!blnHintergrundberechtigungen)
                return;

            // Battery-optimization exemption exists from API 23. If the package is already exempt,
            // nothing is started. Otherwise the system dialog asking to exempt this package is
            // opened.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Intent intent = new Intent();
                string packageName = Android.App.Application.Context.PackageName;
                PowerManager pm = (PowerManager)Android.App.Application.Context.GetSystemService(Context.PowerService);
                if (pm.IsIgnoringBatteryOptimizations(packageName))
                {

                }
                else
                {
                    intent.SetAction(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
                    // For a package name a.b.c the data URI becomes package:a.b.c.
                    intent.SetData(Android.Net.Uri.Parse("package:"+packageName));
                    Hauptfenster.activity.StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// The activity's own callback must forward here. Each denied entry is logged by taking the
        /// same index from permissions as from grantResults.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == intGEORGRequestID)
            {
                int i = 0;
                foreach (var grantResult in grantResults)
                {
                    if (grantResult == Permission.Denied)
                    {
                        var permission = permissions[i];
                        Console.WriteLine("Recht " + permission + " abschließend nicht gesetzt");
                    }
                    i++;
                }

                // The app starts only if at least one result exists and the number of granted
                // results equals the number of permissions. For example, results Granted, Denied,
                // Granted for 3 permissions give 2 ≠ 3, so the closing dialog is shown. An empty
                // result array also leads to the dialog.
                if (grantResults.Length > 0 && grantResults.Where(g => g == Permission.Granted).Count() == permissions.Count())
                {
                    Hauptfenster.AppStarten();
                }
                else
                {
                    //Wenn noch Berechtigungen nicht gegeben sind, dann soll der gesamte App geschlossen werden
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Hauptfenster.activity);
                    var alert = builder.Create();
                    alert.SetMessage("Sie haben nicht alle erforderlichen Berechtigungen gesetzt. Anwendung wird beendet.");
                    alert.SetButton2("OK", (c, ev) => { Hauptfenster.activity.Finish(); });
                    // The OK button, the back key and a touch outside all finish the activity, so
                    // the user cannot continue without the permissions.
                    alert.SetOnCancelListener(new GSBerechtigungenAbbruchListener(Hauptfenster));
                    alert.SetCanceledOnTouchOutside(true);
                    alert.Show();
                }

            }
        }
    }


    /// <summary>
    /// Ereignishandler für Abbruch - (Order:neu) des Berechtigungsdialoges
    /// </summary>
    public class GSBerechtigungenAbbruchListener : Java.Lang.Object, IDialogInterfaceOnCancelListener
    {
        IHauptfenster Hauptfenster;
        /// <summary>
        /// Keeps the window so OnCancel can finish its activity; the Java.Lang.Object base gives
        /// the listener the Java peer Android needs to call it.
        /// </summary>
        public GSBerechtigungenAbbruchListener(IHauptfenster Hauptfenster)
        {
            this.Hauptfenster = Hauptfenster;
        }

        /// <summary>
        /// Same effect as the dialog's OK button: the main activity is finished.
        /// </summary>
        public void OnCancel(IDialogInterface dialog)
        {
            Hauptfenster.activity.Finish();
        }
    }
}
