/*
 * Exposes the library's progress bar as an HMI control, adding no members of its own.
 */
using BeeMobile.ProgressBar;

namespace Cylavel.HMI.Controls
{
    public class HmiProgressBar: ProgressBar, IHmiControl
    {
        public HmiProgressBar()
            : base()
        {
        }
    }
}
