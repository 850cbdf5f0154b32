using System.Windows.Forms;
using BeeMobile.TransparentControls;
using BeeMobile.ProgressBar;
using Cylavel.Common;

namespace Cylavel.HMI.Controls
{
    public class HmiAnimatedLabel : TLabelAnimated , IHmiControl
    {
        public HmiAnimatedLabel()
        {
        }
    }
}
