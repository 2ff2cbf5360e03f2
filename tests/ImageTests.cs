/*
 * Checks the image helper's compression, EXIF rotation, resizing and GPS tagging on JPEG bytes
 * generated in memory. Jpeg builds a patterned image, optionally with an EXIF orientation tag, and
 * Size reads back the dimensions from the result. Each test compares those dimensions, byte
 * lengths or EXIF attributes read with Android's ExifInterface against values worked out from the
 * inputs.
 */
using System.IO;
using Android.Media;
using IXRITRA.XF.Platform.GoogleAndroid;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Tests
{
    public class ImageTests : DeviceTest
    {
        /// <summary>
        /// xUnit builds a new test class per test, so each test gets its own helper.
        /// </summary>
        readonly IXRITRAXamarinBildbearbeitungImplementation bild = new IXRITRAXamarinBildbearbeitungImplementation();

        static byte[] Jpeg(int width, int height, ushort? orientation = null)
        {
            using (var image = new Image<Rgba32>(width, height))
            using (var ms = new MemoryStream())
            {
                // Pixels vary with x and y so the JPEG is not flat and quality changes its size;
                // the byte casts wrap, e.g. x = 40 gives 280, stored as 24.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        image[x, y] = new Rgba32((byte)(x * 7), (byte)(y * 13), (byte)(x * y));
                // With a null orientation no EXIF profile is written at all, the case expected to
                // give 0 degrees.
                if (orientation != null)
                {
                    image.Metadata.ExifProfile = new ExifProfile();
                    image.Metadata.ExifProfile.SetValue(ExifTag.Orientation, orientation.Value);
                }
                image.SaveAsJpeg(ms);
                return ms.ToArray();
            }
        }

        static (int, int) Size(byte[] jpeg)
        {
            // Identify reads the size from the header without decoding the pixels.
            var info = Image.Identify(jpeg);
            return (info.Width, info.Height);
        }

        [Fact]
        public void CompressImage_keeps_the_size_at_the_quality_and_gives_null_for_no_image()
        {
            var jpeg = Jpeg(400, 300);
            var low = bild.CompressImage(jpeg, 10);
            var high = bild.CompressImage(jpeg, 95);

            Assert.Equal((400, 300), Size(low));
            // Lower quality must give fewer bytes while the dimensions stay the same.
            Assert.True(low.Length < high.Length);
            // Four arbitrary bytes are no decodable image; the helper is expected to return null
            // rather than throw.
            Assert.Null(bild.CompressImage(new byte[] { 1, 2, 3, 4 }, 80));
        }

        [Fact]
        public void GetImageRotation_maps_exif_orientation_to_degrees_from_bytes_and_path()
        {
            // One temp file is rewritten per case, so the path overload reads the same bytes as
            // the byte overload.
            var path = Path.GetTempFileName();
            // EXIF 3, 6 and 8 map to 180, 90 and -90 degrees; 1 and a missing tag give 0.
            foreach (var (orientation, degrees) in new (ushort?, int)[] { (null, 0), (1, 0), (3, 180), (6, 90), (8, -90) })
            {
                var jpeg = Jpeg(8, 8, orientation);
                File.WriteAllBytes(path, jpeg);
                Assert.Equal(degrees, bild.GetImageRotation(jpeg));
                Assert.Equal(degrees, bild.GetImageRotation(path));
            }
        }

        [Fact]
        public void ResizeImageByMegaPixel_shrinks_to_at_most_mp_and_keeps_smaller_images()
        {
            // 3000x2000 to 1 MP: both sides times sqrt(1/6), then turned by 90 degrees.
            Assert.Equal((816, 1225), Size(bild.ResizeImageByMegaPixel(Jpeg(3000, 2000), 80, 1, 90)));
            // 600 x 400 is 0.24 MP, under the 1 MP limit, so the size is kept.
            Assert.Equal((600, 400), Size(bild.ResizeImageByMegaPixel(Jpeg(600, 400), 80, 1, 0)));
        }

        [Fact]
        public void ResizeImageByRatio_scales_both_sides_and_rotates()
        {
            // 0.5 halves 400 x 300 to 200 x 150; 180 degrees does not swap the sides.
            Assert.Equal((200, 150), Size(bild.ResizeImageByRatio(Jpeg(400, 300), 80, 0.5f, 180)));
        }

        [Fact]
        public void ResizeImage_sets_the_width_keeps_the_aspect_and_rotates()
        {
            // Width 100 gives height 100 * 300 / 400 = 75, and -90 degrees swaps them to 75 x 100.
            Assert.Equal((75, 100), Size(bild.ResizeImage(Jpeg(400, 300), 80, 100, -90)));
        }

        [Fact]
        public void SaveImageWithGpsTags_writes_latitude_longitude_and_their_refs()
        {
            var jpeg = Jpeg(40, 30);
            // 48.1375 is 48 degrees, 8 minutes, 15 seconds and 11.5 is 11 degrees, 30 minutes; the
            // negative longitude is expected as ref W.
            var result = bild.SaveImageWithGpsTags(jpeg, new Xamarin.Essentials.Location(48.1375, -11.5));

            var exif = new ExifInterface(new MemoryStream(result));
            Assert.Equal("48/1,8/1,15000/1000", exif.GetAttribute("GPSLatitude"));
            Assert.Equal("N", exif.GetAttribute("GPSLatitudeRef"));
            Assert.Equal("11/1,30/1,0/1000", exif.GetAttribute("GPSLongitude"));
            Assert.Equal("W", exif.GetAttribute("GPSLongitudeRef"));
            Assert.Equal((40, 30), Size(result));
            // Without a location there is nothing to write, and null is expected.
            Assert.Null(bild.SaveImageWithGpsTags(jpeg, null));
        }
    }
}
