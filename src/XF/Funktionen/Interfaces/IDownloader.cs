/*
 * Downloads a URL into a byte array and reports progress as an int event.
 */
using System;
using System.Threading.Tasks;

namespace IXRITRA.XF.Funktionen.Interfaces
{
    public interface IDownloader
    {
        event Action<int> ProgressChangedEvent;
        Task<byte[]> DownloadAsync(string URL);
    }
}
