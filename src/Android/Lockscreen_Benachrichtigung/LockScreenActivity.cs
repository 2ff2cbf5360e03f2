/*
 * Shows a notification panel with title, text and an open and a cancel button over the lock
 * screen, as a separate overlay view added through the window manager rather than as the
 * activity's own content. OnCreate sets up the activity's window, opens the overlay permission
 * screen when the app may not draw overlays, registers a ScreenOffReceiver, inflates the panel and
 * builds the overlay layout, then stores itself in the static Instanz. That field is how
 * LockscreenBenachrichtigung and ScreenOffReceiver reach ShowNotification, which writes the texts
 * into Strings and the panel and puts the panel on screen. The open button removes the panel and
 * brings up the main activity; the cancel button ends the activity and its task and removes the
 * panel. Flags gives short aliases for window, gravity and activity flag values used here and in
 * Serv.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Widget;
using IXRITRA.XF.Platform.Android;
using AndroidX.AppCompat.App;
using Android.Views;
using Android.Graphics;
using Java.Interop;

namespace IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung
{
    [Activity(Name = "com.LockScreenBenachrichtigung.LockScreenActivity"
        , Exported = false
        , Theme = "@style/CustomTheme"
        , ShowWhenLocked = true
        , ExcludeFromRecents = true
        , ResumeWhilePausing = true
        , AllowTaskReparenting = true)]
    public class LockScreenActivity : AppCompatActivity
    {
        public static LockScreenActivity Instanz;
        View view;
        IWindowManager windowManager;

        public static Serv instanz;


        public bool ShowView = false;

        WindowManagerLayoutParams param;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The activity's own window is made wrap-content, centered and translucent, shown when
            // locked and turning the screen on.
            Window.Attributes = new WindowManagerLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 
                Flags.WindowTypes.SystemOverlay
                | Flags.WindowTypes.ApplicationOverlay
                , Flags.WindowFlags.ShowWhenLocked
                | WindowManagerFlags.TurnScreenOn
                , Format.Translucent) { Gravity = Flags.GravityFlag.Center };
            Window.SetType(Flags.WindowTypes.SystemOverlay
                | Flags.WindowTypes.ApplicationOverlay);

            SetTurnScreenOn(true);
            // The activity itself stays invisible; the user sees only the overlay view.
            SetVisible(false);

            if (!Settings.CanDrawOverlays(this))
            {
                // OnCreate does not wait for the permission screen and carries on setting up the
                // panel.
                StartActivityForResult(Intents.GetOverlayPermissionIntent(), 1234);
            }

            // Each created activity registers its own receiver instance for screen-off broadcasts.
            RegisterReceiver(new ScreenOffReceiver(), new IntentFilter(Intent.ActionScreenOff));
            Instanz = this;


            windowManager = GetSystemService(WindowService).JavaCast<IWindowManager>();
            
            view = View.Inflate(this, Resource.Layout.NotificationLayout, null);
            view.Tag = Class.SimpleName;
            
                      
            view.FindViewById<ImageButton>(Resource.Id.btnCancel).Click += btnCancel_Click;
            view.FindViewById<Button>(Resource.Id.btnÖffnen).Click += btnÖffnen_Click1;

            // Layout of the overlay window: application overlay type, centered, keeps the screen
            // on, dismisses the keyguard and shows while locked.
            param = new WindowManagerLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, Flags.WindowTypes.ApplicationOverlay, Flags.WindowFlags.ShowWhenLocked|Flags.WindowFlags.KeepScreenOn| Flags.WindowFlags.AllowLockWhileScreenOn| Flags.WindowFlags.DismissKeyguard| WindowManagerFlags.TurnScreenOn
                , Format.Translucent) { Gravity = Flags.GravityFlag.Center };            
            base.OnCreate(savedInstanceState);

            // The extra is set by Intents.GetLockScreenActivityIntent, so an activity started that
            // way shows the texts currently in Strings.
            if (Intent.GetBooleanExtra(Intent.ActionScreenOff, false))
                ShowNotification(Strings.Title, Strings.Content);



        }

        

        public void ShowNotification(string Title, string content)
        {
            // Storing the texts lets a newly created activity or the service show the same title
            // and content later.
            Strings.Title = Title;
            Strings.Content = content;
            
            view.FindViewById<TextView>(Resource.Id.lblInhalt).Text = content;
            view.FindViewById<TextView>(Resource.Id.lblTitle).Text = Title;
            

            // Id 1 is what the following lookup searches for; when found, only the layout is
            // updated, otherwise the view is added.
            view.Id = 1;
            if (Window.FindViewById(1) != null)
            {
                windowManager.UpdateViewLayout(view, param);                
            }
            else
            {
                // Any exception from AddView is swallowed, so a failed add leaves no panel and
                // reports nothing.
                try
                {
                    windowManager.AddView(view, param);
                }
                catch (Exception)
                {

                }
            }

        }

        private void btnÖffnen_Click1(object sender, EventArgs e)
        {

            // The panel is removed before the main activity is started with the intent from
            // Intents.
            windowManager.RemoveView(view);
            StartActivity(Intents.GetMainActivityIntent());
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Finishes this activity and the activities below it with the same affinity, and moves
            // the task to the back.
            this.Finish();
            this.FinishAffinity();
            this.MoveTaskToBack(true);
            // Removal is guarded because the panel may not be attached to the window manager.
            try
            {
                windowManager.RemoveView(view);
            }
            catch (Exception)
            {


            }


        }
    }

    /// <summary>
    /// Static aliases only; the fields hold the platform values unchanged.
    /// </summary>
    class Flags
    {
        public class WindowTypes
        {
            public static WindowManagerTypes SystemOverlay = WindowManagerTypes.SystemOverlay;
            public static WindowManagerTypes ApplicationOverlay = WindowManagerTypes.ApplicationOverlay;
        }

        public class WindowFlags
        {
            public static WindowManagerFlags KeepScreenOn = WindowManagerFlags.KeepScreenOn;
            public static WindowManagerFlags ShowWhenLocked = WindowManagerFlags.ShowWhenLocked;
            public static WindowManagerFlags DismissKeyguard = WindowManagerFlags.DismissKeyguard;
            public static WindowManagerFlags Scaled = WindowManagerFlags.Scaled;
            public static WindowManagerFlags AllowLockWhileScreenOn = WindowManagerFlags.AllowLockWhileScreenOn;
            public static WindowManagerFlags Secure = WindowManagerFlags.Secure;
        }

        public class GravityFlag
        {
            public static GravityFlags Center = GravityFlags.Center;
        }

        public class ActivityFlags
        {
            public static global::Android.Content.ActivityFlags NewTask = global::Android.Content.ActivityFlags.NewTask;
            public static global::Android.Content.ActivityFlags FromBackground = global::Android.Content.ActivityFlags.FromBackground;
            public static global::Android.Content.ActivityFlags ClearTop = global::Android.Content.ActivityFlags.ClearTop;
            public static global::Android.Content.ActivityFlags SingleTop = global::Android.Content.ActivityFlags.SingleTop;


        }
    }
}
