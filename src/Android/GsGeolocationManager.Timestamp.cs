using System;
using Android.Locations;

namespace IXRITRA.XF.Platform.Android
{
    public partial class GsGeolocationManager
    {
        /// <summary>
        /// Location.Time is milliseconds since the epoch, in UTC.
        /// </summary>
        static DateTimeOffset GetTimestamp(Location location)
        {
            return new DateTimeOffset(epoch.AddMilliseconds(location.Time));
        }
    }
}
