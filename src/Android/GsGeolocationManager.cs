/*
 * Receives Android location fixes, keeps the best one seen so far and passes each improvement on
 * as a GsPosition to the receiver handed to Start. Start registers this object as listener with
 * the enabled provider that best meets fine accuracy, once per running period, and Stop removes it
 * and drops the receiver. OnLocationChanged compares each fix with bestLocation through
 * IsBetterLocation under locationSync, so comparing and replacing the kept fix happen as one step.
 * bestLocation is not reset by Stop, so after a restart new fixes are still judged against the
 * last kept one. ToPosition copies optional values only when the fix reports them.
 */
using System;
using Android.Locations;
using Android.OS;
using IXRITRA.XF.Funktionen.Geolocation;
using IXRITRA.XF.Funktionen.Interfaces;

namespace IXRITRA.XF.Platform.Android
{
    public partial class GsGeolocationManager : Java.Lang.Object, ILocationListener, IGeolocationEmpfänger
    {
        private LocationManager loc;
        GsGeolocation gsGeolocation = null;
        private Location bestLocation;
        private static int twoMinutes = 1000 * 60 * 2;

        private readonly static DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly object locationSync = new object();

        private bool isRunning = false;

        public GsGeolocationManager()
        {
            loc = Xamarin.Essentials.Platform.AppContext.GetSystemService(global::Android.Content.Context.LocationService) as LocationManager;
        }

        public void OnLocationChanged(Location location)
        {
            // The receiver is called inside the lock, so it gets positions in the order they
            // replaced bestLocation.
            lock (locationSync)
            {
                if (IsBetterLocation(location, bestLocation))
                {
                    bestLocation = location;

                    if (gsGeolocation != null)
                        gsGeolocation.UpdateaPosition(ToPosition(location));
                }
            }            
        }

        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {

        }

        /// <summary>
        /// A second Start only swaps the receiver. Updates are requested once, every 1000 ms, with
        /// no minimum distance. While no provider is enabled nothing is requested, and a later Start
        /// tries again.
        /// </summary>
        public void Start(GsGeolocation gsGeolocation)
        {
            this.gsGeolocation = gsGeolocation;

            if (!isRunning)
            {
                // With enabledOnly true, GetBestProvider returns null when no enabled provider is
                // available, and then nothing is registered.
                var provider = loc.GetBestProvider(new Criteria { Accuracy = Accuracy.Fine }, true);
                if (provider != null)
                {
                    // Passing this as listener routes the fixes into OnLocationChanged.
                    loc.RequestLocationUpdates(provider, 1000, 0, this);
                    isRunning = true;
                }
            }
        }

        public void Stop()
        {
            if (isRunning)
            {
                loc.RemoveUpdates(this);
                isRunning = false;
                gsGeolocation = null;
            }
        }

        public GsPosition GetLastKnownPosition()
        {
            // Returns null when no provider is enabled; when the provider has no cached fix,
            // ToPosition(null) yields an empty GsPosition instead of null.
            var provider = loc.GetBestProvider(new Criteria { Accuracy = Accuracy.Fine }, true);
            if (provider != null)
                return ToPosition(loc.GetLastKnownLocation(provider));

            return null;
        }

        bool IsBetterLocation(Location location, Location bestLocation)
        {
            if (bestLocation == null)
                return true;

            // Location.Time is in milliseconds, so twoMinutes is 120000; a fix 150000 ms newer
            // wins at once, one 150000 ms older loses at once, whatever the accuracy.
            var timeDelta = location.Time - bestLocation.Time;
            var isSignificantlyNewer = timeDelta > twoMinutes;
            var isSignificantlyOlder = timeDelta < -twoMinutes;
            var isNewer = timeDelta > 0;

            if (isSignificantlyNewer)
                return true;
            else if (isSignificantlyOlder)
                return false;

            // The cast truncates toward zero: 10.4 m against 10.0 m gives 0, which counts as
            // neither more nor less accurate.
            int accuracyDelta = (int)(location.Accuracy - bestLocation.Accuracy);
            bool isLessAccurate = accuracyDelta > 0;
            bool isMoreAccurate = accuracyDelta < 0;
            bool isSignificantlyLessAccurate = accuracyDelta > 200;

            bool isFromSameProvider = IsSameProvider(location.Provider, bestLocation.Provider);

            // Example: a fix 30 s newer with 15 m against 10 m gives delta 5, so it is only kept
            // when the provider matches, because 5 is within the 200 m limit; an equally old and
            // equally accurate fix is rejected.
            if (isMoreAccurate)
                return true;
            else if (isNewer && !isLessAccurate)
                return true;
            else if (isNewer && !isSignificantlyLessAccurate && isFromSameProvider)
                return true;

            return false;
        }

        bool IsSameProvider(string provider1, string provider2)
        {
            // Two null providers count as the same; a null against a named one does not.
            if (provider1 == null)
                return provider2 == null;

            return provider1.Equals(provider2);
        }

        public static GsPosition ToPosition(Location location)
        {
            var p = new GsPosition();

            if (location == null)
                return p;

            // Accuracy, altitude, heading and speed keep GsPosition's defaults when the fix lacks
            // them; latitude, longitude and timestamp are always set.
            if (location.HasAccuracy)
                p.Accuracy = location.Accuracy;

            if (location.HasAltitude)
                p.Altitude = location.Altitude;

            if (location.HasBearing)
                p.Heading = location.Bearing;

            if (location.HasSpeed)
                p.Speed = location.Speed;

            p.Longitude = location.Longitude;
            p.Latitude = location.Latitude;
            p.Timestamp = GetTimestamp(location);
            return p;
        }
    }
}
