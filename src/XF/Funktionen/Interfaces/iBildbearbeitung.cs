/*
 * Works on image bytes: compressing them, reading their rotation from bytes or a file path,
 * resizing by megapixels, ratio or target width with a rotation, and tagging them with a
 * Xamarin.Essentials Location.
 */
using Xamarin.Essentials;

namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface iBildbearbeitung
    {
        byte[] CompressImage(byte[] imageData, int quality);
        int GetImageRotation(byte[] File);
        int GetImageRotation(string FilePath);
        byte[] ResizeImageByMegaPixel(byte[] imageData, int quality, int mp, int rotation);
        byte[] ResizeImageByRatio(byte[] imageData, int quality, float ratio, int rotation);
        byte[] ResizeImage(byte[] imageData, int quality, int dstWidth, int rotation);
        byte[] SaveImageWithGpsTags(byte[] imageData, Location loc);
    }
}
