/*
 * Service that shows the same notification panel as LockScreenActivity, from a service context
 * instead of an activity. OnCreate stores the service in the static instanz, inflates the panel on
 * a context for the default display, fills in the texts then held in Strings, wires the buttons
 * and builds the overlay layout. Every start command opens the overlay permission page if needed
 * and, while Strings.ShowView is true and the permission is granted, puts the panel on screen
 * anew. The cancel button clears Strings.ShowView, removes the panel and finishes the app's first
 * task, so later starts show nothing until ShowView is set again.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using static Android.App.ActivityManager;

namespace IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung
{
    [Service(Name = "com.LockScreenBenachrichtigung.Serv", IsolatedProcess = false, Exported = false)]
    
    public class Serv : Service
    {
        
        View view;
        IWindowManager windowManager;

        public static Serv instanz;

        WindowManagerLayoutParams param;




        public bool ShowView = false;

        /// <summary>
        /// Returning null means the service cannot be bound, only started.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            instanz = this;
            windowManager = GetSystemService(WindowService).JavaCast<IWindowManager>();

            // Inflating on a display context gives the view that display's resources and metrics.
            var ctx = this.CreateDisplayContext(windowManager.DefaultDisplay);

            

            view = View.Inflate(ctx, Resource.Layout.NotificationLayout, null);
            view.Tag = Class.SimpleName;

            // The texts are read only here, so later starts show the texts from the time the
            // service was created.
            view.FindViewById<TextView>(Resource.Id.lblInhalt).Text = Strings.Content;
            view.FindViewById<TextView>(Resource.Id.lblTitle).Text = Strings.Title;




            view.FindViewById<ImageButton>(Resource.Id.btnCancel).Click += btnCancel_Click;
            view.FindViewById<Button>(Resource.Id.btnÖffnen).Click += btnÖffnen_Click1;
            

            param = new WindowManagerLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, Flags.WindowTypes.ApplicationOverlay , Flags.WindowFlags.ShowWhenLocked | Flags.WindowFlags.KeepScreenOn | Flags.WindowFlags.AllowLockWhileScreenOn | Flags.WindowFlags.DismissKeyguard
                 , Format.Translucent) { Gravity = Flags.GravityFlag.Center };
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {          
            // Opens the permission page; the overlay is added by a start after the permission is granted.
            if (!Settings.CanDrawOverlays(this))
            {
                StartActivity(Intents.GetOverlayPermissionIntent());
            }

            // Checked again because the permission page opened above grants nothing by itself.
            if (Strings.ShowView && Settings.CanDrawOverlays(this))
            {

                try
                {
                    // Removing first keeps repeated starts from adding the same view twice; the
                    // exception when it is not attached is ignored.
                    windowManager.RemoveView(view);
                }
                catch (Exception)
                {

                    
                }

                windowManager.AddView(view, param);
            }

            
            return base.OnStartCommand(intent, flags, startId);
        }

        

        private void btnÖffnen_Click1(object sender, EventArgs e)
        {
            
            windowManager.RemoveView(view);
            StartActivity(Intents.GetMainActivityIntent());
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the flag keeps later start commands from showing the panel again.
            Strings.ShowView = false;

            try
            {
                windowManager.RemoveView(view);
            }
            catch (Exception)
            {


            }

            // AppTasks lists this app's tasks; the first one is finished and removed, and nothing
            // happens when there are none.
            var activityManager = (ActivityManager)GetSystemService(ActivityService);
            var apps = activityManager.AppTasks;    

            if (apps.Count > 0)
                apps[0].FinishAndRemoveTask();


        }
    }
}
