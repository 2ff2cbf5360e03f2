/*
 * Gathers the device functions that shared code needs from the platform. They cover bar colours,
 * Wi-Fi and GPS state, settings screens, toasts, app-private paths, checking and launching other
 * apps, speech to text, updates and the network status. Betriebssystem keeps the app's
 * implementation after Init and answers its own calls through it. GetIgnoreSSLClientHandler
 * returns an HttpClientHandler, the type that IgnoreSSLClientHandler derives from.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using IXRITRA.XF.Funktionen.Netzwerk;

namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface ISystem
    {
        string InstallationsID { get; }
        void Beenden();
        void SetNavigationBarColor(Color Farbe);
        void SetStatusBarColor(Color Farbe, bool resetWindowBackgroundDrawable = false);
        void SetStatusBarColor(Color Farbe);
        void SetStatusBarColor(params string[] farben);
        void SetStatusBarColor(params Color[] farben);
        void SetStatusBarGradientDrawable(Color greenColor, int batteryPercentage = 0);
        void SetWifiEnabled(bool value);
        string GetSSID();
        void Toast(string Nachricht);
        bool IsGPSEnabled();
        bool GpsEinstellungsFensterZeigen();
        bool IsWifiEnabled();
        HttpClientHandler GetIgnoreSSLClientHandler();
        void BluetoothSystemEinstellungen();
        string GetPrivateExternalAppDataPath();
        string GetPrivateExternalTempPath();
        /// <summary>
        /// Betriebssystem.IsPlayStoreInstalled passes the package name com.android.vending here.
        /// </summary>
        bool IstAnwendungInstalliert(string url);
        void AnwendungStarten(string url);
        void AnwendungStarten(string url, Dictionary<string, string> keyValues);
        bool IsAutoTimeEnabled();
        void DatumUhrzeitSystemEinstellungen();
        bool IsPlayStoreInstallation();
        Task<string> SpracheZuText(string Beschreibung);
        bool UpdateÜberIXRITRAUpdaterStarten();
        eNetzwerkStatus getNetzwerkStatus();
    }
}
