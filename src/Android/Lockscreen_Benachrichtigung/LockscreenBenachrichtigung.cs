/*
 * Implements ILockscreenBenachrichtigung by handing title and text to the LockScreenActivity
 * stored in Instanz; both constructors do nothing and the context is ignored.
 */
using Android.Content;
using IXRITRA.XF.Klassen.Lockscreen_Benachrichtigung;

namespace IXRITRA.XF.Platform.Android.Lockscreen_Benachrichtigung
{
    public class LockscreenBenachrichtigung : ILockscreenBenachrichtigung
    {
        public LockscreenBenachrichtigung()
        {

        }

        public LockscreenBenachrichtigung(Context context)
        {

        }

        public void ZeigeBenachrichtigung(string Title, string content)
        {
            // Relies on a LockScreenActivity having run OnCreate, which is where Instanz is set.
            LockScreenActivity.Instanz.ShowNotification(Title, content);
        }
    }
}
