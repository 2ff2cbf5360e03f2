/*
 * Feeds positions into the GsGeolocation given to Start until Stop, and gives the last known
 * position.
 */
using IXRITRA.XF.Funktionen.Geolocation;

namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface IGeolocationEmpfänger
    {
        void Start(GsGeolocation gsGeolocation);
        void Stop();
        GsPosition GetLastKnownPosition();
    }
}
