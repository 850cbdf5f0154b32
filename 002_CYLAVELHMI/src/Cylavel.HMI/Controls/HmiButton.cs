/*
 * Button for the HMI that keeps its enabled and disabled foreground colors and swaps between them
 * when Enabled changes. It stores a DialogResult value and restarts the shell's access timeout on
 * each mouse release.
 */
using BeeMobile.TransparentControls;
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    public class HmiButton : TVistaButton, IHmiControl
    {

        private Color _enableBak;
        private Color _enableFore;
        private Color _disabledBak;
        private Color _disabledFore;
        public DialogResult DialogResult { get; set; }

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Setting the current value again does nothing. Only the foreground color is
                // swapped; DisabledBackColor is stored but not applied here.
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    if (value)
                        base.ForeColor = _enableFore;
                    else
                        base.ForeColor = _disabledFore;
                }
            }
        }
        public new Color BackColor
        {
            get
            {
                // Returns the stored enabled color, not the color the base control is drawing.
                return _enableBak;
            }
            set
            {
                base.BackColor = _enableBak = value;
            }
        }
        public new Color ForeColor
        {
            get
            {
                return _enableFore;
            }
            set
            {
                // The new color is stored as the enabled color and applied at once, even while the
                // button is disabled.
                base.ForeColor = _enableFore = value;
            }
        }
        public Color DisabledBackColor
        {
            get
            {
                return _disabledBak;
            }
            set
            {
                // Only stored; it takes effect the next time Enabled changes to false.
                _disabledBak = value;
            }
        }
        public Color DisabledColor
        {
            get
            {
                return _disabledFore;
            }
            set
            {
                _disabledFore = value;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                // Base handling runs in finally, so the click still happens even if restarting the
                // timeout throws.
                HmiForm.Shell.Access.RestartTimeout();
            }
            finally
            {
                base.OnMouseUp(e);
            }
        }
    }
}
