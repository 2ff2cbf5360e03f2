using Android.App;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    /// <summary>
    /// The app's main activity, handed to GSBerechtigungen.Init.
    /// </summary>
    public interface IHauptfenster
    {
        Activity activity { get; }

        /// <summary>
        /// Starts the app once all permissions are granted.
        /// </summary>
        void AppStarten();
    }
}
