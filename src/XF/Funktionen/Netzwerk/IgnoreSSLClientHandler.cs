/*
 * Gives HttpClient a handler whose certificate callback is HttpClientHandler's built-in
 * DangerousAcceptAnyServerCertificateValidator, set once in the constructor.
 */
using System.Net.Http;

namespace IXRITRA.XF.Funktionen.Netzwerk
{
    /// <summary>
    /// Accepts any server certificate.
    /// </summary>
    public class IgnoreSSLClientHandler : HttpClientHandler
    {
        public IgnoreSSLClientHandler()
        {
            ServerCertificateCustomValidationCallback = DangerousAcceptAnyServerCertificateValidator;
        }
    }
}
