/*
 * Animated transparent label marked as an HMI control, with no behavior added.
 */
using System.Windows.Forms;
using BeeMobile.TransparentControls;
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
