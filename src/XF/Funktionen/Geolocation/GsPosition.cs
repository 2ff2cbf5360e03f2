/*
 * Holds one position fix: latitude, longitude, altitude, accuracy, heading, speed, and the moment
 * it was taken as a DateTimeOffset.
 */
using System;

namespace IXRITRA.XF.Funktionen.Geolocation
{
    public class GsPosition
    {
        public double Accuracy { get; set; }
        public double Altitude { get; set; }
        public double Heading { get; set; }
        public double Speed { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
