/*
 * The three network states that ISystem.getNetzwerkStatus reports.
 */
namespace IXRITRA.XF.Funktionen.Netzwerk
{
    public enum eNetzwerkStatus
    {
        Closed,
        WifiActivated,
        MobileDataActivated
    }
}
