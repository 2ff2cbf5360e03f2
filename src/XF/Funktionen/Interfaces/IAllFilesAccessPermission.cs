/*
 * Declares a minimum-version check, a request for these rights and a check for them.
 */
namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface IAllFilesAccessPermission
    {
        bool MindestAndroidVersion();
        void RechteAnfordern();
        bool RechteVorhanden();
    }
}
