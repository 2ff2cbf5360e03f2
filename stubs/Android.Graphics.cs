// Stand-in for the Android device: Android.Graphics, its Drawables and Android.Media's
// ExifInterface. Images hand on to SixLabors.ImageSharp.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));

        public int ToArgb() => argb;
        public static implicit operator int(Color color) => color.argb;

        /// <summary>#RRGGBB, #AARRGGBB or a colour name.</summary>
        public static Color ParseColor(string colorString)
        {
            // An unknown colour name gives 0 (transparent) through System.Drawing's FromName,
            // unlike Android, which throws IllegalArgumentException and knows far fewer colour
            // names.
            if (!colorString.StartsWith("#"))
                return new Color(System.Drawing.Color.FromName(colorString).ToArgb());
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
        }
    }

    public enum Format { Translucent = -3 }

    public class Matrix : Java.Lang.Object
    {
        internal float Degrees;
        /// <summary>
        /// Only the summed angle is kept, and CreateBitmap rotates by it after cropping, so any
        /// pivot or other transform that Android's Matrix would apply is absent.
        /// </summary>
        public bool PostRotate(float degrees) { Degrees += degrees; return true; }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal readonly Image<Rgba32> Image;
        internal Bitmap(Image<Rgba32> image) { Image = image; }

        public int Width => Image.Width;
        public int Height => Image.Height;

        public enum CompressFormat { Jpeg }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            Image.SaveAsJpeg(stream, new JpegEncoder { Quality = quality });
            return true;
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.Image.Clone(c => c.Resize(dstWidth, dstHeight)));

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            new Bitmap(source.Image.Clone(c => c.Crop(new Rectangle(x, y, width, height)).Rotate(m.Degrees)));

        public override void Dispose() => Image.Dispose();
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>
        /// Null for bytes that are no image (OutWidth and OutHeight -1) and under InJustDecodeBounds;
        /// else decoded at 1/InSampleSize. EXIF is not applied, as on Android.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            try
            {
                // A null opts throws NullReferenceException here, outside the catch, where Android
                // decodes with default options.
                if (opts.InJustDecodeBounds)
                {
                    var info = SixLabors.ImageSharp.Image.Identify(new MemoryStream(data, offset, length)) ?? throw new UnknownImageFormatException("no image");
                    opts.OutWidth = info.Width;
                    opts.OutHeight = info.Height;
                    return null;
                }
                var image = SixLabors.ImageSharp.Image.Load<Rgba32>(new MemoryStream(data, offset, length));
                image.Metadata.ExifProfile = null;
                // InSampleSize is used as given, so 3 turns a 4000-pixel side into 1333, whereas
                // Android rounds it down to a power of two, so 3 acts as 2 and gives 2000.
                var sample = Math.Max(1, opts.InSampleSize);
                if (sample > 1)
                    image.Mutate(c => c.Resize(Math.Max(1, image.Width / sample), Math.Max(1, image.Height / sample)));
                opts.OutWidth = image.Width;
                opts.OutHeight = image.Height;
                return new Bitmap(image);
            }
            catch (ImageFormatException)
            {
                opts.OutWidth = opts.OutHeight = -1;
                return null;
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class ColorDrawable : Drawable
    {
        public Color Color { get; set; }
    }

    public enum GradientType { LinearGradient = 0 }
    public enum ShapeType { Rectangle = 0 }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { LeftRight }

        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[] colors) { Direction = orientation; Colors = colors; }

        public Orientation Direction { get; private set; }
        public int[] Colors { get; private set; }
        public float[] Offsets { get; private set; }
        public GradientType GradientType { get; private set; }
        public float GradientRadius { get; private set; }
        public ShapeType Shape { get; private set; }

        public void SetOrientation(Orientation orientation) => Direction = orientation;
        public void SetGradientType(GradientType gradient) => GradientType = gradient;
        public void SetGradientRadius(float radius) => GradientRadius = radius;
        public void SetShape(ShapeType shape) => Shape = shape;
        public void SetColors(int[] colors, float[] offsets) { Colors = colors; Offsets = offsets; }
    }
}

namespace Android.Media
{
    /// <summary>
    /// Reads Orientation and the GPS tags as Android gives them; SaveAttributes writes the set
    /// GPS tags into the JPEG file's EXIF segment and leaves the image data as it is.
    /// </summary>
    public class ExifInterface : Java.Lang.Object
    {
        static readonly Dictionary<string, ExifTag> tags = new Dictionary<string, ExifTag>
        {
            ["Orientation"] = ExifTag.Orientation,
            ["GPSLatitude"] = ExifTag.GPSLatitude,
            ["GPSLatitudeRef"] = ExifTag.GPSLatitudeRef,
            ["GPSLongitude"] = ExifTag.GPSLongitude,
            ["GPSLongitudeRef"] = ExifTag.GPSLongitudeRef,
        };

        readonly string path;
        readonly ExifProfile profile;

        public ExifInterface(Stream stream) { profile = Read(stream); }

        public ExifInterface(string path)
        {
            this.path = path;
            using (var stream = File.OpenRead(path))
                profile = Read(stream);
        }

        static ExifProfile Read(Stream stream) => Image.Identify(stream)?.Metadata.ExifProfile ?? new ExifProfile();

        public string GetAttribute(string tag)
        {
            var value = tags.TryGetValue(tag, out var exifTag) ? profile.Values.FirstOrDefault(v => v.Tag == exifTag)?.GetValue() : null;
            if (value is Rational[] rationals)
                return string.Join(",", rationals.Select(r => $"{r.Numerator}/{r.Denominator}"));
            return value?.ToString();
        }

        public void SetAttribute(string tag, string value)
        {
            switch (tag)
            {
                case "GPSLatitude": profile.SetValue(ExifTag.GPSLatitude, Rationals(value)); break;
                case "GPSLongitude": profile.SetValue(ExifTag.GPSLongitude, Rationals(value)); break;
                case "GPSLatitudeRef": profile.SetValue(ExifTag.GPSLatitudeRef, value); break;
                case "GPSLongitudeRef": profile.SetValue(ExifTag.GPSLongitudeRef, value); break;
                default: throw new ArgumentException("Tag not written by the stand-in: " + tag);
            }
        }

        /// <summary>"num/denom,num/denom,..."; trailing empty parts drop out, as with Java's split.</summary>
        static Rational[] Rationals(string value) =>
            value.TrimEnd(',').Split(',').Select(p => p.Split('/')).Select(p => new Rational(uint.Parse(p[0]), uint.Parse(p[1]), false)).ToArray();

        /// <summary>Replaces the file's EXIF APP1 segment, keeping the other segments and the image data.</summary>
        public void SaveAttributes()
        {
            if (path == null)
                throw new IOException("ExifInterface does not support saving attributes for the current input.");
            var jpeg = File.ReadAllBytes(path);
            var exif = profile.ToByteArray();
            using (var output = new MemoryStream())
            {
                output.Write(jpeg, 0, 2);
                var length = exif.Length + 8;
                output.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 });
                output.Write(exif);
                var position = 2;
                while (jpeg[position] == 0xFF && jpeg[position + 1] >= 0xE0 && jpeg[position + 1] <= 0xEF)
                {
                    var segment = (jpeg[position + 2] << 8 | jpeg[position + 3]) + 2;
                    var isExif = jpeg[position + 1] == 0xE1 && jpeg[position + 4] == 'E' && jpeg[position + 5] == 'x';
                    if (!isExif)
                        output.Write(jpeg, position, segment);
                    position += segment;
                }
                output.Write(jpeg, position, jpeg.Length - position);
                File.WriteAllBytes(path, output.ToArray());
            }
        }
    }
}
