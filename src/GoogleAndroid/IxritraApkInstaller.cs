using Android.Content;
using Android.Content.PM;
using IXRITRA.Logging;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    public class IxritraApkInstaller
    {
        /// <summary>
        /// Handles the status that the package installer sends back. On pending user action the
        /// confirmation intent that the status carries is started. An intent without a status is
        /// left alone.
        /// </summary>
        public static void OnNewIntent(Intent intent)
        {
            if (intent == null || !intent.HasExtra(PackageInstaller.ExtraStatus))
                return;

            var status = (PackageInstallStatus)intent.GetIntExtra(PackageInstaller.ExtraStatus, (int)PackageInstallStatus.Failure);
            if (status == PackageInstallStatus.PendingUserAction)
                Xamarin.Essentials.Platform.CurrentActivity.StartActivity((Intent)intent.GetParcelableExtra(Intent.ExtraIntent));
            else if (status == PackageInstallStatus.Success)
                SerilogExtension.Logger.Information("Installation erfolgreich");
            else
                SerilogExtension.Logger.Error("Installation fehlgeschlagen: " + intent.GetStringExtra(PackageInstaller.ExtraStatusMessage));
        }
    }
}
