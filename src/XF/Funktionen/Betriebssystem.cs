using IXRITRA.XF.Funktionen.Interfaces;

namespace IXRITRA.XF.Funktionen
{
    public static class Betriebssystem
    {
        static ISystem system;

        /// <summary>
        /// The app hands its ISystem implementation over at its start.
        /// </summary>
        public static void Init(ISystem system)
        {
            Betriebssystem.system = system;
        }

        public static bool IsPlayStoreInstalled()
        {
            return system.IstAnwendungInstalliert("com.android.vending");
        }
    }
}
