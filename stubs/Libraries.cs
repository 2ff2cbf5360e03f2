// Stand-in for the Android device: the Android side of AndroidX, Xamarin.Essentials,
// Xamarin.Forms and AndroidHUD, which have no build for net10.0.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidX.Core.App
{
    /// <summary>
    /// Imitates the Android side of these libraries with plain state: notifications collect what
    /// the builder sets, and the progress HUD keeps its status and cancel callback until dismissed.
    /// </summary>
    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId) { notification.ChannelId = channelId; }

            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder AddAction(int icon, string title, PendingIntent intent) { notification.Actions.Add(new Notification.Action(icon, title, intent)); return this; }
            public Notification Build() => notification;
        }
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Imported by callers; nothing in it is called.</summary>
    public class ContextCompat { }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace Xamarin.Forms
{
    /// <summary>Imported by callers; nothing in it is called.</summary>
    public static class Forms { }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity { }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }
        public static Context AppContext { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
            AppContext = Application.Context;
        }
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the calling thread, whereas Xamarin.Essentials posts it to
        /// the main thread when called from another thread.
        /// </summary>
        public static Task InvokeOnMainThreadAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        public static string PackageName => Platform.AppContext.PackageName;
    }

    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}

namespace AndroidHUD
{
    public enum MaskType { Black = 3 }

    /// <summary>The progress HUD: what Show shows stays until Dismiss; the user can cancel it.</summary>
    public class AndHUD
    {
        public static AndHUD Shared { get; } = new AndHUD();

        Action cancelCallback;
        public bool IsShowing { get; private set; }
        public string Status { get; private set; }
        public int Progress { get; private set; }

        public void Show(Context context, string status, int progress, MaskType maskType, TimeSpan? timeout,
            Action clickCallback, bool centered, Action cancelCallback, Action prepareDialogCallback, Action dialogShownCallback)
        {
            IsShowing = true;
            Status = status;
            Progress = progress;
            this.cancelCallback = cancelCallback;
        }

        public void Dismiss(Context context)
        {
            IsShowing = false;
            cancelCallback = null;
        }

        /// <summary>The user cancels the HUD.</summary>
        public void Cancel()
        {
            var callback = cancelCallback;
            Dismiss(null);
            callback?.Invoke();
        }
    }
}
