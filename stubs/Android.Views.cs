// Stand-in for the Android device: Android.Views and Android.Widget. View.Inflate builds the
// views of a layout XML embedded beside the Resource class that names the layout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    /// <summary>
    /// Builds views from layout XML files embedded as assembly resources, matching the layout's
    /// constant in a nested Layout class of a class named Resource and the element ids in its
    /// nested Id class. The window manager records added views with their layout params and refuses
    /// application overlays while the draw-over-apps permission is not granted.
    /// </summary>
    public class View : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public int Id { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>
        /// The root is ignored: the new view is returned unattached, whereas Android adds it to a
        /// given root and returns the root.
        /// </summary>
        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                var layouts = assembly.GetManifestResourceNames().Where(n => n.Contains(".layout.")).ToList();
                if (layouts.Count == 0)
                    continue;
                foreach (var resourceClass in assembly.GetTypes().Where(t => t.Name == "Resource"))
                {
                    var field = Fields(resourceClass, "Layout").FirstOrDefault(f => (int)f.GetRawConstantValue() == resource);
                    var name = field == null ? null : layouts.FirstOrDefault(n => n.EndsWith(".layout." + field.Name + ".xml", StringComparison.OrdinalIgnoreCase));
                    if (name == null)
                        continue;
                    var ids = Fields(resourceClass, "Id").ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
                    using (var stream = assembly.GetManifestResourceStream(name))
                        return Build(XDocument.Load(stream).Root, ids);
                }
            }
            throw new ArgumentException("No layout with id " + resource);
        }

        static IEnumerable<FieldInfo> Fields(Type resourceClass, string kind) =>
            resourceClass.GetNestedType(kind)?.GetFields() ?? Enumerable.Empty<FieldInfo>();

        static View Build(XElement element, Dictionary<string, int> ids)
        {
            // Element names without a matching widget class become plain view groups, and only the
            // id attribute is read.
            var type = typeof(View).Assembly.GetType("Android.Widget." + element.Name.LocalName) ?? typeof(ViewGroup);
            var view = (View)Activator.CreateInstance(type);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = ids[id.Substring(id.IndexOf('/') + 1)];
            if (view is ViewGroup group)
                group.Children.AddRange(element.Elements().Select(e => Build(e, ids)));
            return view;
        }
    }

    public class ViewGroup : View
    {
        public List<View> Children { get; } = new List<View>();

        public override View FindViewById(int id) =>
            base.FindViewById(id) ?? Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 0x1,
        KeepScreenOn = 0x80,
        Secure = 0x2000,
        Scaled = 0x4000,
        ShowWhenLocked = 0x80000,
        TurnScreenOn = 0x200000,
        DismissKeyguard = 0x400000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum WindowManagerTypes { SystemOverlay = 2006, ApplicationOverlay = 2038 }

    [Flags]
    public enum GravityFlags { Center = 17 }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(-1, -1) { }

        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h)
        {
            Type = type; Flags = flags; Format = format;
        }

        public WindowManagerTypes Type { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public Format Format { get; set; }
        public GravityFlags Gravity { get; set; }
    }

    public class Display : Java.Lang.Object { }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
        void AddView(View view, ViewGroup.LayoutParams param);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams param);
        void RemoveView(View view);
    }

    /// <summary>The device's window manager: the views added to the screen, with their layout params.</summary>
    public class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public readonly Dictionary<View, ViewGroup.LayoutParams> Views = new Dictionary<View, ViewGroup.LayoutParams>();

        public Display DefaultDisplay { get; } = new Display();

        /// <summary>An overlay window needs the draw-over-apps permission, as on Android.</summary>
        public void AddView(View view, ViewGroup.LayoutParams param)
        {
            // Only application overlays are checked; system overlays are added freely, whereas
            // Android 8.0 and later refuse them to apps.
            if (param is WindowManagerLayoutParams p && p.Type == WindowManagerTypes.ApplicationOverlay && !Android.Provider.Settings.CanDrawOverlays(Application.Context))
                throw new WindowManagerBadTokenException("Unable to add window -- permission denied for window type " + (int)p.Type);
            if (Views.ContainsKey(view))
                throw new InvalidOperationException("View has already been added to the window manager.");
            Views[view] = param;
        }

        public void UpdateViewLayout(View view, ViewGroup.LayoutParams param)
        {
            if (!Views.ContainsKey(view))
                throw new ArgumentException("View not attached to window manager");
            Views[view] = param;
        }

        public void RemoveView(View view)
        {
            if (!Views.Remove(view))
                throw new ArgumentException("View not attached to window manager");
        }
    }

    public class WindowManagerBadTokenException : Exception
    {
        public WindowManagerBadTokenException(string message) : base(message) { }
    }

    /// <summary>An activity's window; its content stays empty, as nothing sets it.</summary>
    public class Window
    {
        readonly ViewGroup content = new ViewGroup();

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public Color StatusBarColor { get; private set; }
        public Color NavigationBarColor { get; private set; }
        public Drawable BackgroundDrawable { get; private set; }

        public void SetType(WindowManagerTypes type) => Attributes.Type = type;
        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        public void SetNavigationBarColor(Color color) => NavigationBarColor = color;
        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;
        public View FindViewById(int id) => content.FindViewById(id);
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public string Text { get; set; }
    }

    public class Button : TextView { }

    public class ImageButton : View { }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>
        /// Nothing is displayed and the duration is dropped; the text is only recorded on the
        /// device.
        /// </summary>
        public void Show() => Application.Device.Toasts.Add(text);
    }
}
