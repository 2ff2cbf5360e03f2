// Stand-in for the Android device: Android.Content, Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Android.Content
{
    /// <summary>
    /// Every context answers with the device's state, kept by the app's Application.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string WifiService = "wifi";
        public const string WindowService = "window";

        public virtual string PackageName => Application.Device.PackageName;
        public PackageManager PackageManager => Application.Device.Packages;
        public ContentResolver ContentResolver => Application.Device.Resolver;

        /// <summary>
        /// An unknown service name throws KeyNotFoundException in this stub, unlike Android, which
        /// returns null.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => Application.Device.Services[name];

        public Permission CheckSelfPermission(string permission) =>
            Application.Device.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public void StartActivity(Intent intent) => Application.Device.StartedActivities.Add(intent);

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Application.Device.Receivers.Add((receiver, filter, this));
            return null;
        }

        /// <summary>Calls OnReceive of each receiver whose filter has the action, with the context that registered it.</summary>
        public void SendBroadcast(Intent intent)
        {
            // Delivery here is synchronous, inside SendBroadcast, whereas Android queues
            // broadcasts and calls OnReceive later on the main thread.
            foreach (var (receiver, filter, context) in Application.Device.Receivers.ToList())
                if (filter.Actions.Contains(intent.Action))
                    receiver.OnReceive(context, intent);
        }

        /// <summary>
        /// The type argument is ignored, so every call gives the same files folder, whereas Android
        /// returns a subfolder named for a non-null type, such as Pictures.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type) => Application.Device.Folder("files");
        public Java.IO.File[] GetExternalCacheDirs() => new[] { Application.Device.Folder("cache") };
        public Context CreateDisplayContext(Display display) => this;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Actions.Add(action); }
        public List<string> Actions { get; } = new List<string>();
    }

    [Flags]
    public enum ActivityFlags
    {
        FromBackground = 0x4,
        ClearTask = 0x8000,
        ReorderToFront = 0x20000,
        BroughtToFront = 0x400000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Package { get; set; }
        public string ClassName { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetClassName(string packageName, string className) { Package = packageName; ClassName = className; return this; }

        public Intent PutExtra(string name, object value) { extras[name] = value; return this; }
        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public IList<string> GetStringArrayListExtra(string name) => extras.TryGetValue(name, out var v) ? v as IList<string> : null;
        public Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    /// <summary>Holds the values of Settings.Secure and Settings.Global.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public readonly Dictionary<string, string> Secure = new Dictionary<string, string>();
        public readonly Dictionary<string, string> Global = new Dictionary<string, string>();
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public class PackageManager : Java.Lang.Object
    {
        readonly Dictionary<string, string> installers = new Dictionary<string, string>();

        /// <summary>The device installs a package, with the package name of the store that installed it.</summary>
        public void InstallPackage(string packageName, string installerPackageName = null) => installers[packageName] = installerPackageName;

        /// <summary>
        /// Any installed package gets a launch intent here, whereas Android returns null for a
        /// package without a launcher activity.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) =>
            installers.ContainsKey(packageName) ? new Intent(Intent.ActionMain) { Package = packageName } : null;

        public string GetInstallerPackageName(string packageName) =>
            installers.TryGetValue(packageName, out var installer) ? installer : throw new ArgumentException("Unknown package: " + packageName);
    }

    public static class PackageInstaller
    {
        public const string ExtraStatus = "android.content.pm.extra.STATUS";
        public const string ExtraStatusMessage = "android.content.pm.extra.STATUS_MESSAGE";
    }

    public enum PackageInstallStatus { PendingUserAction = -1, Success = 0, Failure = 1 }
}

namespace Android.Content.Res
{
    /// <summary>Imported by callers; nothing in it is called.</summary>
    public class Resources { }
}
