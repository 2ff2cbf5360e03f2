/*
 * Shows a title and content as a lock-screen notification.
 */
namespace IXRITRA.XF.Klassen.Lockscreen_Benachrichtigung
{
    public interface ILockscreenBenachrichtigung
    {
        void ZeigeBenachrichtigung(string Title, string content);
    }
}
