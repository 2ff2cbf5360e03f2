using System;

namespace IXRITRA.XF.Funktionen.Geolocation
{
    /// <summary>
    /// Receives the positions of an IGeolocationEmpfänger and hands them on to the app.
    /// </summary>
    public class GsGeolocation
    {
        public GsPosition Position { get; private set; }

        public event Action<GsPosition> PositionChanged;

        public void UpdateaPosition(GsPosition position)
        {
            Position = position;
            PositionChanged?.Invoke(position);
        }
    }
}
