// Stand-in for the Android device: Java's base types as Xamarin binds them.
using System;
using System.Globalization;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Class Class => new Class(GetType());

        /// <summary>
        /// Releases the Java peer on Android; the stand-in has none, so only subclasses that hold
        /// something release it.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class Class : Object
    {
        readonly Type type;
        public Class(Type type) { this.type = type; }
        public string SimpleName => type.Name;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string tag) { Tag = tag; }
        public string Tag { get; }
        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name);
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) => (T)(object)instance;
    }
}
