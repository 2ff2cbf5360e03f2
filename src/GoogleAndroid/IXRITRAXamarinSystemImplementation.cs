/*
 * Android implementation of ISystem, IDownloader and IAllFilesAccessPermission, covering device
 * identity, window and status bar colours, Wi‑Fi, GPS and network state, launching other apps and
 * system settings screens, speech input, downloads and the all-files-access permission. Most
 * members act on Xamarin.Essentials.Platform.CurrentActivity or the application context at the
 * moment of the call, so an activity must be current, and window changes must run on the UI
 * thread. State is limited to two lazily cached flags, the static SpracheZuTextRückgabe slot that
 * SpracheZuText polls, and ProgressChangedEvent, which DownloadAsync raises.
 */
using System;
using System.Drawing;
using System.Linq;
using Android.App;
using Android.Provider;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Serilog;
using Xamarin.Essentials;
using IXRITRA.XF.Funktionen.Interfaces;
using System.Net.Http;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.Locations;
using IXRITRA.XF.Funktionen;
using System.Net;
using System.Threading.Tasks;
using Android.Speech;
using IXRITRA.XF.Funktionen.Netzwerk;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
	public class IXRITRAXamarinSystemImplementation : ISystem, IDownloader, IAllFilesAccessPermission
	{
		/// <summary>
		/// Set elsewhere in the assembly with the recognised text; SpracheZuText resets it to null
		/// and then waits until it becomes non-null.
		/// </summary>
		internal static string SpracheZuTextRückgabe;

		private bool? _IsGsMainActivity = null;
		private bool IsGsMainActivity
		{
			get
			{
				// The first read tests the current activity's type. If it is not an
				// IxritraMainActivity, the flag is stored as false and an exception is thrown;
				// later reads then return false without throwing.
				if (_IsGsMainActivity == null)
				{
					_IsGsMainActivity = typeof(IxritraMainActivity).IsAssignableFrom(Xamarin.Essentials.Platform.CurrentActivity.GetType());
					if (_IsGsMainActivity.Value == false)
						throw new Exception("Ein Aufruf benötigt Komponenten der gsMainActivity. Bitte erben Sie Ihre MainActivity von IXRITRA.XF.Platform.GoogleAndroid.gsMainActivity");
				}
				return _IsGsMainActivity.Value;
			}
		}
		
		public string InstallationsID
		{
			get
			{
				IXRITRA.Logging.SerilogExtension.Logger.Verbose("Get AndroidID");
				// Reads Settings.Secure.AndroidId through the current activity's content resolver.
				// A null or blank value is logged as an error but still returned, so callers must
				// handle it.
				var id = Android.Provider.Settings.Secure.GetString(Xamarin.Essentials.Platform.CurrentActivity.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
				if (String.IsNullOrWhiteSpace(id))
				{
					IXRITRA.Logging.SerilogExtension.Logger.Error("AndroidID ist NULL");
				}
				else
				{
					IXRITRA.Logging.SerilogExtension.Logger.Information("AndroidID:" + id);
				}
				return id;
			}
		}


		public void Beenden()
		{
			// FinishAffinity closes the current activity together with the activities below it in
			// the same task that share its affinity.
			Xamarin.Essentials.Platform.CurrentActivity.FinishAffinity();
		}

		public void SetNavigationBarColor(Color Farbe)
		{
			// Window.SetNavigationBarColor exists from API 21 (Lollipop); older devices are left
			// unchanged.
			if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				Xamarin.Essentials.Platform.CurrentActivity.Window.SetNavigationBarColor(new Android.Graphics.Color(Farbe.ToArgb()));
			}
		}


		public void SetStatusBarColor(Color Farbe, bool resetWindowBackgroundDrawable = false)
		{
			Android.Graphics.Color _color = new Android.Graphics.Color(Farbe.ToArgb());
			// When requested, the window background is first set to the same solid colour, then
			// the status bar colour is applied through the single-colour overload.
			if (resetWindowBackgroundDrawable)
				Xamarin.Essentials.Platform.CurrentActivity.Window.SetBackgroundDrawable(new ColorDrawable() { Color = _color });
			SetStatusBarColor(Farbe);
		}

		/// <summary>
		/// Sets Statusbar Color.      
		/// </summary>
		/// <param name="Farbe"></param>
		public void SetStatusBarColor(Color Farbe)
		{
			Android.Graphics.Color _color = new Android.Graphics.Color(Farbe.ToArgb());
			Xamarin.Essentials.Platform.CurrentActivity.Window.SetStatusBarColor(_color);
		}

		public void SetStatusBarColor(params string[] farben)
		{
			// Each string goes through Color.ParseColor, for example "#FF0000", and an unparseable
			// string throws. The colours become a left-to-right gradient that serves as the window
			// background. The status bar is made transparent with DrawsSystemBarBackgrounds set,
			// so the gradient shows through it.
			var colorInt = farben.Select(x => global::Android.Graphics.Color.ParseColor(x).ToArgb()).ToArray();

			// ANDROID IMPLEMENTATION
			var gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.LeftRight, colorInt);

			var window = Xamarin.Essentials.Platform.CurrentActivity.Window;
			window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
			window.SetStatusBarColor(global::Android.Graphics.Color.Transparent);
			window.SetBackgroundDrawable(gradientDrawable);
		}

		public void SetStatusBarColor(params Color[] farben)
		{
			// Same steps as the string overload, but System.Drawing colours are converted with
			// ToArgb instead of being parsed.
			var colorInt = farben.Select(x => x.ToArgb()).ToArray();

			// ANDROID IMPLEMENTATION
			var gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.LeftRight, colorInt);

			var window = Xamarin.Essentials.Platform.CurrentActivity.Window;
			window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
			window.SetStatusBarColor(global::Android.Graphics.Color.Transparent);
			window.SetBackgroundDrawable(gradientDrawable);
		}

		/// <summary>
		/// Setzt einen Saubern StatusbarHintergrund
		/// </summary>
		/// <param name="greenColor">FarbeFür gesamten Hintergrund</param>
		/// <param name="batteryPercentage">Progress Value. 0, wenn nur Hintergrund setzen möchte</param>
		public void SetStatusBarGradientDrawable(Color greenColor, int batteryPercentage = 0)
		{
			var activity = Xamarin.Essentials.Platform.CurrentActivity;
			var window = activity.Window;
			// The status bar is made transparent so the gradient window background below shows
			// through it.
			window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

			// finally change the color
			window.SetStatusBarColor(Android.Graphics.Color.Transparent);

			var gd = new GradientDrawable();
			gd.SetGradientType(GradientType.LinearGradient);
			gd.SetGradientRadius(0);
			gd.SetShape(ShapeType.Rectangle);
			gd.SetOrientation(GradientDrawable.Orientation.LeftRight);
			var colorInt = new int[] { new Android.Graphics.Color(greenColor.ToArgb()), new Android.Graphics.Color(greenColor.ToArgb()), Android.Graphics.Color.Black };
			// Three stops (colour, colour, black) make the left part up to the percentage coloured
			// and the rest black. For example, 40 gives offsets 0, 0.395 and 0.405, a sharp edge
			// at 40 % of the width. With 0 all three offsets collapse to 0.
			float[] offsets;
			if (batteryPercentage == 0)
				offsets = new float[] { 0, 0, 0 };
			else
				offsets = new float[] { 0, batteryPercentage / 100f - 0.005f, batteryPercentage / 100f + 0.005f };
			gd.SetColors(colorInt, offsets);
			window.SetBackgroundDrawable(gd);
		}

		/// <summary>
		/// Aktivieren oder Deaktivieren des WLAN-Grundstatus im Tablet, Smartphone
		/// </summary>
		/// <param name="value"></param>
		public void SetWifiEnabled(bool value)
		{
			try
			{
				var manager = (WifiManager)Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.WifiService);
				// SetWifiEnabled is called only when the state would actually change; any failure
				// is swallowed, so the call can end without effect.
				if (value && manager.IsWifiEnabled == false)
				{
					manager.SetWifiEnabled(value);
				}
				else if (!value && manager.IsWifiEnabled == true)
				{
					manager.SetWifiEnabled(value);
				}
			}
			catch { }
		}

		public string GetSSID()
		{
			try
			{
				WifiManager manager = (WifiManager)global::Android.App.Application.Context.GetSystemService(Context.WifiService);
				// Uses the application context, so no current activity is needed. Returns null
				// when there is no manager, no SSID, or any exception. The SSID comes back as
				// ConnectionInfo reports it, usually wrapped in double quotes by Android.
				if (manager != null && !string.IsNullOrEmpty(manager.ConnectionInfo.SSID))
				{
					return manager.ConnectionInfo.SSID;
				}
				return null;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// For Toast
		/// </summary>
		/// <param name="Nachricht"></param>
		public void Toast(string Nachricht)
		{
			// Long toast on the application context; it must be called from a thread with a
			// looper, normally the UI thread.
			Android.Widget.Toast.MakeText(global::Android.App.Application.Context, Nachricht, ToastLength.Long).Show();
		}

		/// <summary>
		/// return true when enabled
		/// </summary>
		/// <returns></returns>
		public bool IsGPSEnabled()
		{
			try
			{
				// Only the GPS provider is checked, not network location, and any failure reads as
				// disabled.
				var manager = (LocationManager)Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.LocationService);
				return manager.IsProviderEnabled(LocationManager.GpsProvider);
			}
			catch (Exception ex)
			{
				return false;
			}

		}


		public bool GpsEinstellungsFensterZeigen()
		{
			try
			{
				IXRITRA.Logging.SerilogExtension.TraceStart(IXRITRA.Logging.SerilogExtension.Logger, "GpsEinstellungsFensterZeigen");
				// True means the start of the location settings screen was issued; false means it
				// threw, and the error is logged.
				var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
				IXRITRA.Logging.SerilogExtension.Logger.Information("StartActivity()");
				Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
				IXRITRA.Logging.SerilogExtension.TraceStop(IXRITRA.Logging.SerilogExtension.Logger, "GpsEinstellungsFensterZeigen");
				return true;
			}
			catch (Exception ex)
			{
				IXRITRA.Logging.SerilogExtension.Error(IXRITRA.Logging.SerilogExtension.Logger, ex);
				return false;
			}

		}

		public bool IsWifiEnabled()
		{
			try
			{
				// Any failure, including a null manager, reports false.
				var manager = Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.WifiService) as Android.Net.Wifi.WifiManager;
				return manager.IsWifiEnabled;
			}
			catch
			{
				return false;
			}
		}

		public HttpClientHandler GetIgnoreSSLClientHandler()
		{
			return new IgnoreSSLClientHandler();
		}

		/// <summary>
		/// Start Bluetooth System einstellungen
		/// </summary>
		public void BluetoothSystemEinstellungen()
		{
			var intent = new Intent();
			// The NewTask flag lets the settings screen open as its own task.
			intent.SetFlags(ActivityFlags.NewTask);
			intent.SetAction(Android.Provider.Settings.ActionBluetoothSettings);
			Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
		}

		/// <summary>
		/// Erstellt einen privaten Daten Path im Package - Bereich
		/// /Android/data/&lt;Paketname&gt;/files
		/// Kann über Android System entfernt werden, wenn die APP deinstalliert wird
		/// </summary>
		/// <returns>AbsolutePath zum Ordner</returns>
		public string GetPrivateExternalAppDataPath()
		{
			// Root of the app-specific external files directory, which needs no storage permission
			// to use.
			return global::Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath;
		}

		/// <summary>
		/// Erstellt einen privaten Temporären Datenbereich im Package - Bereich
		/// wird gelöscht, wen der Prozess vom System gem. Einstellungen gelöscht wird
		/// </summary>
		/// <returns></returns>
		public string GetPrivateExternalTempPath()
		{
			// Uses the first external cache directory. Only when none is returned does it fall
			// back to a path derived from the external files directory.
			Java.IO.File[] lstCache = global::Android.App.Application.Context.GetExternalCacheDirs();
			if (lstCache != null && lstCache.Length > 0)
			{
				return lstCache[0].AbsolutePath;
			}
			else
			{
				var strTempPath = GetPrivateExternalAppDataPath();
				strTempPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(strTempPath, "..."));// for Temp
				return strTempPath;
			}
		}

		/// <summary>
		/// Ermittelt, ob die in url angegebene APP installiert ist
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public bool IstAnwendungInstalliert(string url)
		{
			// A package counts as installed only if it has a launch intent. Installed packages
			// without a launcher activity, or ones hidden by Android 11 package visibility rules,
			// report false.
			var intent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(url);
			if (intent != null)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Ruft andere App auf
		/// ist keine App mit dem Namen gefunden, then Öffnen App Store
		/// </summary>
		/// <param name="url"></param>
		public void AnwendungStarten(string url)
		{
			AnwendungStarten(url, null);
		}

		/// <summary>
		/// Ruft andere App auf
		/// ist keine App mit dem Namen gefunden, then Öffnen App Store
		/// </summary>
		/// <param name="url"></param>
		/// <param name="keyValues">Values für extra Data -> butons in keys</param>
		public void AnwendungStarten(string url, Dictionary<string, string> keyValues)
		{
			ILogger l = IXRITRA.Logging.SerilogExtension.Logger.ForContext<IXRITRAXamarinSystemImplementation>();
			IXRITRA.Logging.SerilogExtension.TraceStart(l, "AnwendungStarten");
			var intent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(url);
			if (intent != null)
			{
				l.Information("Anwendung gefunden");
				if (keyValues != null)
				{
					intent.AddFlags(ActivityFlags.ClearTask);
					l.Debug("keyValues {@0}", keyValues);
					foreach (var oKV in keyValues)
					{
						intent.PutExtra(oKV.Key, oKV.Value);
					}
				}
				else
				{
					intent.AddFlags(ActivityFlags.NewTask);
				}
				Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
			}
			else
			{
				//Wenn App nicht bekannt, dann Öffne Market
				intent = new Intent(Intent.ActionView);
				intent.AddFlags(ActivityFlags.NewTask);
				intent.SetData(Android.Net.Uri.Parse("market://details?id=" + url));
				Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
			}
		}

		public bool IsAutoTimeEnabled()
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Gingerbread)
			{
				// Only a stored value of exactly 1 counts as enabled; a missing setting defaults
				// to 0 and reads as false.
				int autoTime = Settings.Global.GetInt(Xamarin.Essentials.Platform.CurrentActivity.ContentResolver, Settings.Global.AutoTime, 0);
				if (autoTime == 1)
					return true;
				return false;
			}
			else //automatically
			{
				return true;
			}
		}

		/// <summary>
		/// Start Android Systemeinstellungen
		/// </summary>
		public void DatumUhrzeitSystemEinstellungen()
		{
			var intent = new Intent();
			intent.SetFlags(ActivityFlags.NewTask);
			intent.SetAction(Android.Provider.Settings.ActionDateSettings);
			Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
		}

		private bool? bIsPlayStoreInstallation = null;
		public bool IsPlayStoreInstallation()
		{
			if (bIsPlayStoreInstallation == null)
			{
				// Computed once and cached for the life of the instance. Only the installer
				// package com.android.vending gives true; any other value, including null for
				// sideloaded installs, falls to the default branch and gives false.
				var _packageName = Xamarin.Essentials.Platform.CurrentActivity.PackageManager.GetInstallerPackageName(AppInfo.PackageName);
				switch (_packageName)
				{
					case "com.android.vending":
						bIsPlayStoreInstallation = true;
						break;
					default:
						bIsPlayStoreInstallation = false;
						break;
				}
			}
			return bIsPlayStoreInstallation.Value;
		}


		/// <summary>
		/// Kann in MainActivity im "OnActivityResult" abgefragt werden
		/// </summary>
		/// <returns></returns>
		public async Task<string> SpracheZuText(string Beschreibung)
		{
			// Recognition starts only when the current activity is an IxritraMainActivity and the
			// Play Store is installed. Otherwise the current value of SpracheZuTextRückgabe is
			// returned at once, or IsGsMainActivity throws on its first failing use.
			if (IsGsMainActivity && Funktionen.Betriebssystem.IsPlayStoreInstalled())
			{
				Intent voiceIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
				voiceIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
				voiceIntent.PutExtra(RecognizerIntent.ExtraPrompt, Beschreibung);
				// Input ends after 1.5 s of silence, requires at least 15 s of input, and returns
				// at most one result in the device's default locale.
				voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputCompleteSilenceLengthMillis, 1500);
				voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputPossiblyCompleteSilenceLengthMillis, 1500);
				voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 15000);
				voiceIntent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
				voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, Java.Util.Locale.Default);
				// Uses request code 52249, the same value GSBerechtigungen uses for permission
				// requests. The wait below ends only when the activity's result handling stores
				// text in SpracheZuTextRückgabe.
				Xamarin.Essentials.Platform.CurrentActivity.StartActivityForResult(voiceIntent, 52249);
				// The slot is reset after the activity starts. The loop then polls every 100 ms on
				// a pool thread and keeps waiting for as long as no non-null value has been
				// stored.
				SpracheZuTextRückgabe = null;
				await Task.Run(async () =>
				{
					while (SpracheZuTextRückgabe == null)
						await Task.Delay(100);
				});
			}
			return SpracheZuTextRückgabe;
		}


		/// <summary>
		/// Update über IXRITRA App-Updater starten
		/// </summary>
		/// <returns>Update ist so initiert worden; false, wenn nicht c</returns>
		public bool UpdateÜberIXRITRAUpdaterStarten()
		{
			try
			{
				IXRITRA.Logging.SerilogExtension.TraceStart(IXRITRA.Logging.SerilogExtension.Logger, "UpdateÜberIXRITRAUpdaterStarten");
				IXRITRA.Logging.SerilogExtension.Logger.Verbose("GetLaunchIntentForPackage(de.ixritra.ixritra_apps_updater)");
				// The updater is launched with this app's package name in the PackageName extra. A
				// null launch intent means the package is absent or not declared in the manifest
				// queries, and the method returns false; logged exceptions also give false.
				var intent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage("de.ixritra.ixritra_apps_updater");
				if (intent == null)
				{
					IXRITRA.Logging.SerilogExtension.Logger.Information("Internt == NULL; Wahrscheinlich ist App de.ixritra.ixritra_apps_updater nicht installiert");
					IXRITRA.Logging.SerilogExtension.Logger.Information("Internt == NULL; ODER \t<queries>\t\t<package android:name=\"de.ixritra.ixritra_apps_updater\" />\t</queries>\r\n nicht definiert.");
					return false;
				}
				IXRITRA.Logging.SerilogExtension.Logger.Information("PackageName = " + AppInfo.PackageName);
				intent.PutExtra("PackageName", AppInfo.PackageName);
				intent.AddFlags(ActivityFlags.NewTask);

				IXRITRA.Logging.SerilogExtension.Logger.Information("StartActivity()");
				Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
				IXRITRA.Logging.SerilogExtension.TraceStop(IXRITRA.Logging.SerilogExtension.Logger, "UpdateÜberIXRITRAUpdaterStarten");
				return true;
			}
			catch (Exception ex)
			{
				IXRITRA.Logging.SerilogExtension.Logger.Error(ex, "UpdateÜberIXRITRAUpdaterStarten");
				return false;
			}
		}



		/// <summary>
		/// Ermittelung des Netzwerkstatus
		/// </summary>
		/// <returns></returns>
		public eNetzwerkStatus getNetzwerkStatus()
		{
			// Classifies by the active network's transports, and Wi‑Fi wins when both Wi‑Fi and
			// cellular are present. No manager, no active network, no capabilities, or another
			// transport such as Ethernet all give Closed.
			ConnectivityManager connectivityManager = (ConnectivityManager)Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.ConnectivityService);
			NetworkCapabilities capabilities = null;
			Network activeNetwork = connectivityManager?.ActiveNetwork;
			if (activeNetwork != null)
				capabilities = connectivityManager.GetNetworkCapabilities(activeNetwork);

			if (capabilities == null)
				return eNetzwerkStatus.Closed;
			else if (capabilities.HasTransport(TransportType.Wifi))
				return eNetzwerkStatus.WifiActivated;
			else if (capabilities.HasTransport(TransportType.Cellular))
				return eNetzwerkStatus.MobileDataActivated;
			else
				return eNetzwerkStatus.Closed;
		}

		public event Action<int> ProgressChangedEvent;

		private void RaiseProgressChangedEvent(int Progress)
		{
			ProgressChangedEvent?.Invoke(Progress);
		}

		/// <summary>
		/// Asynchroner Download mit Progress
		/// </summary>
		/// <param name="URL"></param>
		/// <returns></returns>
		public async Task<byte[]> DownloadAsync(string URL)
		{
			// Every WebClient progress change raises ProgressChangedEvent with the percentage from
			// 0 to 100. The client is disposed once the download task finishes, and download
			// errors propagate to the caller.
			using (WebClient _client = new WebClient())
			{
				_client.DownloadProgressChanged += new DownloadProgressChangedEventHandler((s, e) =>
				{
					RaiseProgressChangedEvent(e.ProgressPercentage);
				});

				return await _client.DownloadDataTaskAsync(URL);
			}
		}

		

		/// <summary>
		/// True from API 30 (R), where the all-files-access permission exists.
		/// </summary>
		public bool MindestAndroidVersion()
		{
			if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public void RechteAnfordern()
		{
			// Below API 30 nothing happens. Otherwise the per-app all-files-access screen for this
			// package opens, and if that start throws, the general screen without a package URI
			// opens instead.
			if (MindestAndroidVersion())
			{
				try
				{
					Android.Net.Uri uri = Android.Net.Uri.Parse("package:" + AppInfo.PackageName);
					Intent intent = new Intent(Android.Provider.Settings.ActionManageAppAllFilesAccessPermission, uri);
					Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
				}
				catch (Exception ex)
				{
					Intent intent = new Intent();
					intent.SetAction(Android.Provider.Settings.ActionManageAppAllFilesAccessPermission);
					Xamarin.Essentials.Platform.CurrentActivity.StartActivity(intent);
				}
			}
		}
		public bool RechteVorhanden()
		{
			// Reflects the current grant of the all-files-access permission as reported by
			// Environment.IsExternalStorageManager.
			if (Android.OS.Environment.IsExternalStorageManager)
			{
				// We Have All Files Access permission for Android R +
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
