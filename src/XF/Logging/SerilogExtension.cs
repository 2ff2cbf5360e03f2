/*
 * Gives the library one logger, Serilog's static Log.Logger, read again on each access so a later
 * reconfiguration takes effect. It adds extensions that log a method's start and stop at Verbose
 * level and log an exception with its message.
 */
using System;
using Serilog;

namespace IXRITRA.Logging
{
    public static class SerilogExtension
    {
        /// <summary>
        /// The app's logger, as configured in Log.Logger.
        /// </summary>
        public static ILogger Logger => Log.Logger;

        public static void TraceStart(this ILogger logger, string methode)
        {
            logger.Verbose("Start " + methode);
        }

        public static void TraceStop(this ILogger logger, string methode)
        {
            logger.Verbose("Stop " + methode);
        }

        public static void Error(this ILogger logger, Exception ex)
        {
            logger.Error(ex, ex.Message);
        }
    }
}
