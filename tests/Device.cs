using Android.App;
using IXRITRA.XF.Platform.GoogleAndroid;
using Xunit;

// The device's state is process-wide, as on a phone: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The app's main activity, as an app writes it.</summary>
    public class MainActivity : IxritraMainActivity, IHauptfenster
    {
        public bool Gestartet;
        public Activity activity => this;
        public void AppStarten() => Gestartet = true;
    }

    /// <summary>A fresh device with the app started on it, for each test.</summary>
    public abstract class DeviceTest
    {
        public const string Package = "Tests.App";
        protected readonly Application Device;
        protected readonly MainActivity Main;

        protected DeviceTest()
        {
            Application.Context = Device = new Application(Package);
            Main = new MainActivity();
            Xamarin.Essentials.Platform.Init(Main, null);
        }

        protected T Service<T>(string name) => (T)(object)Device.GetSystemService(name);
    }
}
