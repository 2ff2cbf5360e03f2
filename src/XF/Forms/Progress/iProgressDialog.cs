/*
 * Shows a cancellable progress dialog with message and progress, and dismisses it.
 */
using System.Threading;

namespace IXRITRA.XF.Forms.Progress
{
    public interface iProgressDialog
    {
        void Show(CancellationTokenSource cancellationTokenSource, string Meldung = "", int progress = -1);
        void Dismiss();
    }
}
