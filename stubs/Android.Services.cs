// Stand-in for the Android device: Android.Net, Android.Net.Wifi, Android.Locations,
// Android.Provider, Android.Speech and Manifest. The services keep the device's state.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;

namespace Android
{
    /// <summary>
    /// Holds the device state that tests set and read: network, Wi-Fi, location providers with
    /// their listeners, and secure and global settings, beside Android's permission, settings
    /// action and speech extra names. A test fix given to the location manager becomes the
    /// provider's last fix and is passed at once to every listener registered for that provider.
    /// </summary>
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
            public const string Camera = "android.permission.CAMERA";
            public const string ChangeWifiState = "android.permission.CHANGE_WIFI_STATE";
            public const string Flashlight = "android.permission.FLASHLIGHT";
            public const string Internet = "android.permission.INTERNET";
            public const string ManageExternalStorage = "android.permission.MANAGE_EXTERNAL_STORAGE";
            public const string SystemAlertWindow = "android.permission.SYSTEM_ALERT_WINDOW";
            public const string Vibrate = "android.permission.VIBRATE";
            public const string WakeLock = "android.permission.WAKE_LOCK";
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uri;
        Uri(string uri) { this.uri = uri; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => uri;
    }

    public enum TransportType { Cellular = 0, Wifi = 1 }

    public class Network : Java.Lang.Object
    {
        internal readonly TransportType[] Transports;
        public Network(params TransportType[] transports) { Transports = transports; }
    }

    public class NetworkCapabilities : Java.Lang.Object
    {
        readonly TransportType[] transports;
        internal NetworkCapabilities(TransportType[] transports) { this.transports = transports; }
        public bool HasTransport(TransportType transportType) => transports.Contains(transportType);
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        /// <summary>The device's active network; null when none is up.</summary>
        public Network ActiveNetwork { get; set; }

        public NetworkCapabilities GetNetworkCapabilities(Network network) => new NetworkCapabilities(network.Transports);
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string SSID { get; set; }
    }

    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled { get; private set; }
        public WifiInfo ConnectionInfo { get; } = new WifiInfo();

        /// <summary>
        /// Always switches the state and returns true, whereas Android 10 and later refuse this to
        /// ordinary apps, returning false and leaving Wi-Fi unchanged.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            IsWifiEnabled = enabled;
            return true;
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy { Fine = 1 }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        float accuracy, bearing, speed;
        double altitude;

        public Location(string provider) { Provider = provider; }

        public string Provider { get; }
        public long Time { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool HasAccuracy { get; private set; }
        public bool HasAltitude { get; private set; }
        public bool HasBearing { get; private set; }
        public bool HasSpeed { get; private set; }
        public float Accuracy { get => accuracy; set { accuracy = value; HasAccuracy = true; } }
        public double Altitude { get => altitude; set { altitude = value; HasAltitude = true; } }
        public float Bearing { get => bearing; set { bearing = value; HasBearing = true; } }
        public float Speed { get => speed; set { speed = value; HasSpeed = true; } }
    }

    /// <summary>Providers in the order they were added, with their state and last fix.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        readonly Dictionary<string, (bool Enabled, Location LastFix)> providers = new Dictionary<string, (bool, Location)>();
        readonly List<(string Provider, ILocationListener Listener)> listeners = new List<(string, ILocationListener)>();

        public void SetTestProviderEnabled(string provider, bool enabled) =>
            providers[provider] = (enabled, providers.TryGetValue(provider, out var p) ? p.LastFix : null);

        /// <summary>The fix becomes the provider's last one and reaches its listeners.</summary>
        public void SetTestProviderLocation(string provider, Location location)
        {
            // An unknown provider is created here, disabled, unlike Android, which throws unless
            // the test provider was added first.
            providers[provider] = (IsProviderEnabled(provider), location);
            foreach (var l in listeners.Where(l => l.Provider == provider).ToList())
                l.Listener.OnLocationChanged(location);
        }

        public bool IsProviderEnabled(string provider) => providers.TryGetValue(provider, out var p) && p.Enabled;

        /// <summary>
        /// The criteria are ignored; the result is simply the first provider whose state fits, or
        /// null when none does.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly) =>
            providers.Where(p => p.Value.Enabled || !enabledOnly).Select(p => p.Key).FirstOrDefault();

        /// <summary>
        /// The minimum time and distance are ignored, so every fix reaches the listener. Unlike
        /// Android, an unknown provider is accepted and no location permission is checked.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            if (provider == null)
                throw new System.ArgumentException("invalid provider: null");
            listeners.Add((provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener) => listeners.RemoveAll(l => l.Listener == listener);

        public Location GetLastKnownLocation(string provider) => providers.TryGetValue(provider, out var p) ? p.LastFix : null;
    }
}

namespace Android.Provider
{
    public class Settings
    {
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
        public const string ActionDateSettings = "android.settings.DATE_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionManageAppAllFilesAccessPermission = "android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION";
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";
        public const string ActionRequestIgnoreBatteryOptimizations = "android.settings.REQUEST_IGNORE_BATTERY_OPTIMIZATIONS";

        public static bool CanDrawOverlays(Context context) =>
            context.CheckSelfPermission(Manifest.Permission.SystemAlertWindow) == Permission.Granted;

        public class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(ContentResolver resolver, string name) =>
                resolver.Secure.TryGetValue(name, out var value) ? value : null;
        }

        public class Global
        {
            public const string AutoTime = "auto_time";
            /// <summary>
            /// A stored value that is not an integer throws FormatException here, whereas Android
            /// returns the default.
            /// </summary>
            public static int GetInt(ContentResolver cr, string name, int def) =>
                cr.Global.TryGetValue(name, out var value) ? int.Parse(value) : def;
        }
    }
}

namespace Android.Speech
{
    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraResults = "android.speech.extra.RESULTS";
        public const string ExtraSpeechInputCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string ExtraSpeechInputMinimumLengthMillis = "android.speech.extras.SPEECH_INPUT_MINIMUM_LENGTH_MILLIS";
        public const string ExtraSpeechInputPossiblyCompleteSilenceLengthMillis = "android.speech.extras.SPEECH_INPUT_POSSIBLY_COMPLETE_SILENCE_LENGTH_MILLIS";
        public const string LanguageModelFreeForm = "free_form";
    }
}
