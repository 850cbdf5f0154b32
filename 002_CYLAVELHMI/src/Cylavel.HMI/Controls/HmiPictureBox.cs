/*
 * Transparent picture box that restarts the shell's access timeout on each mouse release; base
 * handling runs in finally, so it still happens if that restart throws.
 */
using System.Windows.Forms;
using BeeMobile.TransparentControls;

namespace Cylavel.HMI.Controls
{
    public class HmiPictureBox : TPictureBox, IHmiControl
    {
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                HmiForm.Shell.Access.RestartTimeout();
            }
            finally
            {
                base.OnMouseUp(e);
            }
        }
    }
}
