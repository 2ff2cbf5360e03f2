// Stand-in for the Android device: Android.App. Application is the device: the host makes it with
// the app's package name before anything else runs, and it keeps the device's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        /// <summary>The app's context, set by the host.</summary>
        public static Context Context { get; set; }
        public static Application Device => (Application)Context;

        readonly string packageName;
        readonly string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-" + Guid.NewGuid().ToString("N"));
        internal readonly Dictionary<string, Java.Lang.Object> Services;
        internal readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        internal readonly PackageManager Packages = new PackageManager();
        internal readonly ContentResolver Resolver = new ContentResolver();

        public BuildVersionCodes SdkInt = (BuildVersionCodes)34;
        public readonly HashSet<string> GrantedPermissions = new HashSet<string>();
        public readonly List<string> RequestedPermissions = new List<string>();
        /// <summary>Every intent that StartActivity or StartActivityForResult was given; nothing is launched.</summary>
        public readonly List<Intent> StartedActivities = new List<Intent>();
        public readonly List<Activity> Activities = new List<Activity>();
        public readonly List<string> Toasts = new List<string>();
        public readonly List<AlertDialog> Dialogs = new List<AlertDialog>();

        public Application(string packageName)
        {
            this.packageName = packageName;
            Packages.InstallPackage(packageName);
            Services = new Dictionary<string, Java.Lang.Object>
            {
                [ActivityService] = new ActivityManager(),
                [ConnectivityService] = new ConnectivityManager(),
                [LocationService] = new LocationManager(),
                [NotificationService] = new NotificationManager(),
                [PowerService] = new PowerManager(),
                [WifiService] = new WifiManager(),
                [WindowService] = new WindowManagerImpl(),
            };
        }

        public override string PackageName => packageName;

        internal Java.IO.File Folder(string name)
        {
            var path = System.IO.Path.Combine(folder, "Android", "data", packageName, name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class Activity : Context
    {
        /// <summary>
        /// Building an activity here registers it with Application.Device, so Application.Context
        /// must be set first; on Android the system creates activities and their constructor does
        /// no such bookkeeping.
        /// </summary>
        public Activity() { Application.Device.Activities.Add(this); }

        public Window Window { get; } = new Window();
        /// <summary>The intent that started the activity, set by the host that starts it.</summary>
        public Intent Intent { get; set; } = new Intent();
        public bool IsFinishing { get; private set; }
        public bool TurnScreenOn { get; private set; }
        public bool Visible { get; private set; } = true;

        public void Finish() => IsFinishing = true;
        public void FinishAffinity() => IsFinishing = true;
        /// <summary>
        /// MoveTaskToBack here marks the activity as finishing and returns true, whereas on Android
        /// it moves the task behind others, leaves the activity alive and returns whether the task
        /// moved.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => IsFinishing = true;
        public void SetTurnScreenOn(bool turnScreenOn) => TurnScreenOn = turnScreenOn;
        public void SetVisible(bool visible) => Visible = visible;
        /// <summary>
        /// In this stub RequestPermissions only records the names, granting nothing and never
        /// calling back, whereas Android asks the user and reports through
        /// OnRequestPermissionsResult.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) => Application.Device.RequestedPermissions.AddRange(permissions);
        /// <summary>
        /// No result ever comes back here unless the host calls DispatchActivityResult, whereas
        /// Android calls OnActivityResult itself when the started activity finishes.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnNewIntent(Intent intent) { }

        // The device's way in, as Android's ActivityThread reaches the protected entry points.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        public void DispatchActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    }

    public enum StartCommandResult { Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>The app's one task while it has an activity that is not finishing.</summary>
        public IList<AppTask> AppTasks =>
            Application.Device.Activities.Any(a => !a.IsFinishing) ? new List<AppTask> { new AppTask() } : new List<AppTask>();

        public class AppTask : Java.Lang.Object
        {
            public void FinishAndRemoveTask() => Application.Device.Activities.ForEach(a => a.Finish());
        }
    }

    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        public class Builder
        {
            public Builder(Context context) { }
            public AlertDialog Create() => new AlertDialog();
        }

        readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        IDialogInterfaceOnCancelListener cancelListener;

        public string Message { get; private set; }
        public bool IsShowing { get; private set; }
        public bool CanceledOnTouchOutside { get; private set; }

        public void SetMessage(string message) => Message = message;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        /// <summary>The negative button (BUTTON_NEGATIVE, -2); a click runs the handler and dismisses.</summary>
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button { Text = text };
            button.Click += (s, e) => { handler(this, new DialogClickEventArgs(-2)); Dismiss(); };
            buttons[-2] = button;
        }

        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? b : null;

        public void Show()
        {
            IsShowing = true;
            Application.Device.Dialogs.Add(this);
        }

        public void Dismiss() => IsShowing = false;

        public void Cancel()
        {
            Dismiss();
            cancelListener?.OnCancel(this);
        }
    }

    public enum NotificationImportance { Default = 3 }
    public enum NotificationVisibility { Public = 1 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id; Name = name; Importance = importance;
        }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public int SmallIcon { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public List<Action> Actions { get; } = new List<Action>();

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent) { Icon = icon; Title = title; ActionIntent = intent; }
            public int Icon { get; }
            public string Title { get; }
            public PendingIntent ActionIntent { get; }
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public readonly Dictionary<int, Notification> Notifications = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

        /// <summary>From API 26 a notification on a channel that does not exist is not posted.</summary>
        public void Notify(int id, Notification notification)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && !Channels.ContainsKey(notification.ChannelId))
                return;
            Notifications[id] = notification;
        }
    }

    [Flags]
    public enum PendingIntentFlags { Immutable = 67108864 }

    public class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly Intent intent;
        PendingIntent(Context context, Intent intent) { this.context = context; this.intent = intent; }

        /// <summary>
        /// GetBroadcast ignores requestCode and flags and always makes a new PendingIntent, whereas
        /// Android hands back the existing one for an equal intent and request code.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

        public void Send() => context.SendBroadcast(intent);
    }

    // The manifest entries of a Xamarin library: carried, not acted on.
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public string Theme { get; set; }
        public bool ShowWhenLocked { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public bool ResumeWhilePausing { get; set; }
        public bool AllowTaskReparenting { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsolatedProcess { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}
