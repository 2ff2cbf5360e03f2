// Stand-in for the Android device: Android.OS, Android.Runtime and Android.Util.
using System;
using Android.App;
using Android.Content.PM;

namespace Android.OS
{
    /// <summary>
    /// Android's API levels; only the named ones that callers use.
    /// </summary>
    public enum BuildVersionCodes
    {
        Gingerbread = 9,
        Lollipop = 21,
        M = 23,
        O = 26,
        R = 30,
        S = 31
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => Application.Device.SdkInt;
        }
    }

    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public class PowerManager : Java.Lang.Object
    {
        /// <summary>Packages that the user exempted from battery optimisation.</summary>
        public readonly System.Collections.Generic.HashSet<string> IgnoredPackages = new System.Collections.Generic.HashSet<string>();

        public bool IsIgnoringBatteryOptimizations(string packageName) => IgnoredPackages.Contains(packageName);
    }

    public static class Environment
    {
        public static bool IsExternalStorageManager =>
            Application.Context.CheckSelfPermission(Manifest.Permission.ManageExternalStorage) == Permission.Granted;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }

    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) => (T)(object)instance;
    }
}

namespace Android.Util
{
    /// <summary>Imported by callers; nothing in it is called.</summary>
    public class DisplayMetrics { }
}
