/*
 * Shrinks, scales, rotates and re-encodes images as JPEG on Android, reads the EXIF orientation
 * tag as a rotation in degrees, and writes GPS position tags into image bytes. Each resize method
 * first decodes only the image bounds to learn the original size. It then sets InSampleSize from
 * CalculateInSampleSize so the full decode loads a smaller bitmap, scales that bitmap to the exact
 * target size, rotates it when asked, and compresses it at the given quality. No state is kept
 * between calls. When decoding fails, the methods log it and return null instead of throwing.
 */
using System;
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Content;
using IXRITRA.XF.Funktionen.Interfaces;
using IXRITRA.Logging;
using Serilog;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IXRITRA.XF.Platform.GoogleAndroid
{
    public class IXRITRAXamarinBildbearbeitungImplementation : iBildbearbeitung
    {
        #region Properties
        #endregion

        #region Constructors
        #endregion

        #region Methods

        public byte[] CompressImage(byte[] imageData, int quality)
        {
            ILogger logger = Log.Logger.ForContext<IXRITRAXamarinBildbearbeitungImplementation>();
            logger.TraceStart("CompressImage");

            logger.Debug($"imageData {imageData.Length}");
            logger.Debug($"Quality {quality}");

            // BitmapFactory-Optionen einstellen, um nur Rahmengröße zu decodieren
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };
            BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            // Originalgröße des Bildes für Berechnung des InSampleSize
            int originalWidth = options.OutWidth;
            int originalHeight = options.OutHeight;

            // Neue Options ohne die Originaldimensionen dekodieren
            options.InJustDecodeBounds = false;
            // The original size is passed as the requested size, so CalculateInSampleSize finds
            // nothing larger than required and returns 1; the image is decoded at full resolution
            // and only the JPEG quality reduces the output.
            options.InSampleSize = CalculateInSampleSize(options, originalWidth, originalHeight);

            // Bitmap dekodieren und nach JPEG komprimieren
            using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options))
            {
                // DecodeByteArray yields null for data it cannot decode; returning null here lets
                // callers check instead of catching an exception.
                if (bitmap == null)
                {
                    logger.Error("Fehler beim Dekodieren des Bildes.");
                    return null;
                }

                using (var ms = new MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
                    return ms.ToArray();
                }
            }
        }

		/// <summary>
		/// Maps the EXIF Orientation tag read from the bytes to degrees for a clockwise rotation.
		/// Any other value, including a missing tag, leaves 0. The mirrored orientations 4, 5 and 7
		/// map to a rotation only, and no flip is applied.
		/// </summary>
		public int GetImageRotation(byte[] File)
		{
			int rotate = 0;

            using (MemoryStream ms = new MemoryStream(File))
			{
				var exif = new ExifInterface(ms);
				var orientation = exif.GetAttribute("Orientation");
				switch (orientation)
				{
					case "1": // Normal
						break;

					case "3": // ImageOrientation.Rotate180
						rotate = 180;
						break;

					case "4": // ImageOrientation.FlipVertically
						rotate = 180;
						break;

					case "5": // ImageOrientation.FlipHorizontally | ImageOrientation.Rotate270CW
						rotate = 90;
						break;

					case "6": // ImageOrientation.Rotate90CW
						rotate = 90;
						break;
					
					case "7": // ImageOrientation.FlipHorizontally | ImageOrientation.Rotate90CW
						rotate = -90;
						break;

					case "8": // ImageOrientation.Rotate270CW
						rotate = -90;
						break;
				}
			}

			return rotate;
		}
	    
		/// <summary>
		/// Same tag-to-degrees mapping as the byte-array overload, but ExifInterface reads the tag
		/// directly from the file at the path.
		/// </summary>
		public int GetImageRotation(string FilePath)
	    {
		    int rotate = 0;

		    var exif = new ExifInterface(FilePath);
		    var orientation = exif.GetAttribute("Orientation");
		    switch (orientation)
		    {
			    case "1": // Normal
				    break;

			    case "3": // ImageOrientation.Rotate180
				    rotate = 180;
				    break;

			    case "4": // ImageOrientation.FlipVertically
				    rotate = 180;
				    break;

			    case "5": // ImageOrientation.FlipHorizontally | ImageOrientation.Rotate270CW
				    rotate = 90;
				    break;

			    case "6": // ImageOrientation.Rotate90CW
				    rotate = 90;
				    break;
					
			    case "7": // ImageOrientation.FlipHorizontally | ImageOrientation.Rotate90CW
				    rotate = -90;
				    break;

			    case "8": // ImageOrientation.Rotate270CW
				    rotate = -90;
				    break;
		    }

            return rotate;
	    }

		/// <summary>
		/// Keeps the aspect ratio while limiting the pixel count to mp million. Example: a
		/// 4000x3000 image (12,000,000 px) with mp 3 gives a ratio of sqrt(3,000,000/12,000,000) =
		/// 0.5, so the target is 2000x1500. The InSampleSize is 2, so the decoded bitmap is already
		/// 2000x1500.
		/// </summary>
		public byte[] ResizeImageByMegaPixel(byte[] imageData, int quality, int mp, int rotation)
		{
			ILogger logger = Log.Logger.ForContext<IXRITRAXamarinBildbearbeitungImplementation>();
			logger.TraceStart("ResizeImageByMegaPixel");
			
			// Keeping mp at 2147 or below holds this product inside the int range.
			int maxPixel = 1000000 * mp;

			logger.Debug($"imageData {imageData.Length}");
			logger.Debug($"MP {mp}");

			// BitmapFactory-Options setzen, um Rahmengröße zu decodieren
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};
			BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

			int originalWidth = options.OutWidth;
			int originalHeight = options.OutHeight;
			int originalPixel = originalWidth * originalHeight;

			int targetWidth = originalWidth;
			int targetHeight = originalHeight;

			// Only images above the limit are shrunk; smaller ones keep their size, are decoded at
			// full resolution and are then only rotated and re-encoded.
			if (originalPixel > maxPixel)
			{
				// Berechnung ständ-/liegenudabhängig (beide gleich)
				var ratio = Math.Sqrt((double)maxPixel / originalPixel);
				targetWidth = (int)Math.Round(originalWidth * ratio);
				targetHeight = (int)Math.Round(originalHeight * ratio);

				options.InJustDecodeBounds = false;
				// OutWidth and OutHeight still hold the original size from the bounds decode, and
				// CalculateInSampleSize reads them from options, so this call has to follow that
				// decode.
				options.InSampleSize = CalculateInSampleSize(options, targetWidth, targetHeight);

				logger.Debug($"Ziel-Width {targetWidth}");
				logger.Debug($"Ziel-Height {targetHeight}");
			}
			else
			{
				options.InJustDecodeBounds = false;
				options.InSampleSize = 1;
			}

			// Bitmap dekodieren, skalieren, drehen und komprimieren
			using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options))
			{
				if (bitmap == null)
				{
					logger.Error("Fehler beim Dekodieren des Bildes.");
					return null;
				}

				// InSampleSize only divides the size by powers of two, so the decoded bitmap can
				// still be larger than the target; filtered scaling then produces the exact target
				// size.
				using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, targetWidth, targetHeight, true))
				{
					Bitmap finalBitmap = resizedBitmap;
					if (rotation != 0)
					{
						Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
						matrix.PostRotate(rotation);
						// Rotating with a matrix builds a new bitmap whose width and height are
						// swapped for 90 or -90 degrees; the scaled bitmap is released at once, so
						// two full bitmaps are not held until the end of the block.
						finalBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);
						resizedBitmap.Dispose();
					}

					// Disposes whichever bitmap was compressed, either the rotated copy or the
					// scaled bitmap.
					using (finalBitmap)
					using (var ms = new MemoryStream())
					{
						finalBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
						return ms.ToArray();
					}
				}
			}
		}

		/// <summary>
		/// Scales both sides by the same factor. Example: 4000x3000 with ratio 0.25 targets
		/// 1000x750, and CalculateInSampleSize returns 4, so the decode is already 1000x750. A
		/// ratio above 1 gives an InSampleSize of 1 and an enlarged image.
		/// </summary>
		public byte[] ResizeImageByRatio(byte[] imageData, int quality, float ratio, int rotation)
		{
			ILogger logger = Log.Logger.ForContext<IXRITRAXamarinBildbearbeitungImplementation>();
			logger.TraceStart("ResizeImageByRatio");

			logger.Debug($"imageData {imageData.Length}");
			logger.Debug($"ratio {ratio}");

			// BitmapFactory-Optionen setzen, um Bildmaße zu dekodieren
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};
			BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
			int originalWidth = options.OutWidth;
			int originalHeight = options.OutHeight;

			int targetWidth = (int)Math.Round(originalWidth * ratio);
			int targetHeight = (int)Math.Round(originalHeight * ratio);

			options.InJustDecodeBounds = false;
			options.InSampleSize = CalculateInSampleSize(options, targetWidth, targetHeight);

			logger.Debug($"Ziel-Width {targetWidth}");
			logger.Debug($"Ziel-Height {targetHeight}");

			// Bitmap dekodieren, skalieren, gegebenenfalls rotieren und komprimieren
			using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options))
			{
				if (bitmap == null)
				{
					logger.Error("Fehler beim Dekodieren des Bildes.");
					return null;
				}

				using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, targetWidth, targetHeight, true))
				{
					Bitmap finalBitmap = resizedBitmap;
					if (rotation != 0)
					{
						Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
						matrix.PostRotate(rotation);
						finalBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);
						resizedBitmap.Dispose();
					}

					using (finalBitmap)
					using (var ms = new MemoryStream())
					{
						finalBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
						return ms.ToArray();
					}
				}
			}
		}
		
		public byte[] ResizeImage(byte[] imageData, int quality, int dstWidth, int rotation)
        {
			ILogger logger = Log.Logger.ForContext<IXRITRAXamarinBildbearbeitungImplementation>();
			logger.TraceStart("ResizeImage");

			logger.Information($"imageData {imageData.Length}");
			logger.Information($"dstWidth {dstWidth}");
            
			// Zunächst Bildmaße auslesen
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};
			BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);
			int originalWidth = options.OutWidth;
			int originalHeight = options.OutHeight;
			// The height keeps the aspect ratio. The multiplication is done in double before
			// dividing, so the result is not truncated early: 4000x3000 with dstWidth 800 gives
			// 3000*800/4000 = 600.
			int dstHeight = (int)Math.Round((double)originalHeight * dstWidth / originalWidth);

			options.InJustDecodeBounds = false;
			options.InSampleSize = CalculateInSampleSize(options, dstWidth, dstHeight);

			logger.Information("Ziel-Width {0}; Ziel-Height {1}", dstWidth, dstHeight);

			// Bitmap dekodieren, skalieren, ggf. rotieren und in JPEG komprimieren
			using (Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options))
			{
				if (bitmap == null)
				{
					SerilogExtension.Logger.Error("Fehler beim Dekodieren des Bildes.");
					return null;
				}

				using (Bitmap resizedBitmap = Bitmap.CreateScaledBitmap(bitmap, dstWidth, dstHeight, true))
				{
					Bitmap finalBitmap = resizedBitmap;
					if (rotation != 0)
					{
						Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
						matrix.PostRotate(rotation);
						finalBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);
						resizedBitmap.Dispose();
					}

					using (finalBitmap)
					using (var ms = new MemoryStream())
					{
						finalBitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
						return ms.ToArray();
					}
				}
			}
		}

        /// <summary>
        /// Returns the largest power of two for which half of the raw size, divided by it, still
        /// reaches the requested size in both directions. The decoded bitmap therefore never drops
        /// below the target size. Example: a 4000x3000 image with a requested 1000x750 steps
        /// through 1, 2 and 4, then stops because 1500/8 &lt; 750.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
            ILogger logger = Log.Logger.ForContext<IXRITRAXamarinBildbearbeitungImplementation>();
            logger.TraceStart("CalculateInSampleSize");
            
            // Rohe Höhe/Breite des Bildes
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // If the image already fits on either axis, the loop is skipped and the method returns
            // 1, meaning no subsampling.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                while ((halfHeight / inSampleSize) >= reqHeight && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

			logger.Information("Rückgabe inSampleSize {0}", inSampleSize);
			return inSampleSize;
		}

		/// <summary>
		/// ExifInterface saves attributes to a file, so the bytes pass through a temporary file:
		/// written, tagged, saved, and read back. The file is deleted in finally on every path. The
		/// method returns null when the location is null or any step throws.
		/// </summary>
		public byte[] SaveImageWithGpsTags(byte[] imageData, Location loc)
		{
			SerilogExtension.Logger.Verbose("SaveImageWithGpsTags");

			if (loc == null)
			{
                SerilogExtension.Logger.Debug("Loc == NULL ausstieg");					
				return null;
			}

			string tempfilepath = null;
            try
			{
				// If GetTempFileName throws, tempfilepath stays null and the finally block skips
				// the delete.
				tempfilepath= System.IO.Path.GetTempFileName();
				File.WriteAllBytes(tempfilepath, imageData);

				using (ExifInterface exifInterface = new ExifInterface(tempfilepath))
				{
					exifInterface.SetAttribute("GPSLatitude", Dec2Dms(loc.Latitude));
					exifInterface.SetAttribute("GPSLongitude", Dec2Dms(loc.Longitude));
					// The test is strictly greater than zero, so a latitude of exactly 0 is tagged
					// "S" and a longitude of 0 is tagged "W".
					exifInterface.SetAttribute("GPSLatitudeRef", loc.Latitude > 0 ? "N" : "S");
					exifInterface.SetAttribute("GPSLongitudeRef", loc.Longitude > 0 ? "E" : "W");
					exifInterface.SaveAttributes();					
				}

                // Reading the file back picks up the tags that SaveAttributes wrote.
                imageData = File.ReadAllBytes(tempfilepath);
			}
			catch (Exception ex)
			{
				SerilogExtension.Logger.Error(ex, "SaveImageWithGpsTags");
				return null;
			}
			finally
			{
				if (tempfilepath != null)
					File.Delete(tempfilepath);
			}

			return imageData;
		}
        
		/// <summary>
		/// Formats a coordinate as EXIF degree, minute and second rationals, with seconds counted
		/// in thousandths. Example: 10.5 gives 10 degrees, then 0.5*60 = 30 minutes, then 0
		/// seconds, so the result is "10/1,30/1,0/1000,".
		/// </summary>
		string Dec2Dms(double coord)
		{
			// The sign is dropped because the hemisphere goes into the GPSLatitudeRef and
			// GPSLongitudeRef tags.
			coord = coord > 0 ? coord : -coord;

			string sOut = $"{(int)coord}/1,";
			coord = (coord % 1) * 60;
			sOut += $"{(int)coord}/1,";
			coord = (coord % 1) * 60000;
			sOut += $"{(int)coord}/1000,";

			return sOut;
		}
		#endregion

	}//Class
}//Namespace
