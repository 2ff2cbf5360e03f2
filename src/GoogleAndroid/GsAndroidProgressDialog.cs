/*
 * Implements iProgressDialog with the AndHUD overlay, bound to the current activity and run on the
 * UI thread for both Show and Dismiss. Neither method awaits the task from
 * InvokeOnMainThreadAsync, so the overlay may appear or disappear after the call has returned.
 */
using System;
using System.Threading;
using AndroidHUD;
using Android.Content;
using Xamarin.Essentials;
using IXRITRA.XF.Forms.Progress;
using IXRITRA.Logging;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    /// <summary>
    /// ProgressDialog welches den androidhud nutzt.
    /// Install-Package AndroidHUD.Xamarin -Version 2.2.1
    /// </summary>
    public class GsAndroidProgressDialog : iProgressDialog
    {
        public void Dismiss()
        {
            SerilogExtension.Logger.Verbose("GsAndroidProgressDialog  Dismiss");
            MainThread.InvokeOnMainThreadAsync(() =>
            { 
                AndHUD.Shared.Dismiss(Xamarin.Essentials.Platform.CurrentActivity);
            });
        }


        public void Show(CancellationTokenSource cancellationTokenSource, string Meldung = "", int progress = -1)
        {
            SerilogExtension.Logger.Verbose("GsAndroidProgressDialog Show " + Meldung);
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                // The lambda is passed as AndHUD's cancel callback. When the HUD is cancelled, it
                // cancels the given token source if there is one, and any exception, for example
                // from an already disposed source, is swallowed.
                AndHUD.Shared.Show(Xamarin.Essentials.Platform.CurrentActivity,
                    Meldung,
                    progress,
                    MaskType.Black,
                    null,
                    null,
                    true,
                    () =>
                    {
                        try
                        {
                            if (cancellationTokenSource != null)
                                cancellationTokenSource.Cancel();
                        }
                        catch (Exception ex)
                        { }
                    },
                    null,
                    null
                    );
            });
        }
    }
}
