/*
 * Checkbox for the HMI that keeps separate enabled and disabled foreground and background colors.
 * When Enabled actually changes, it applies the matching pair. The BackColor and ForeColor getters
 * return the stored enabled colors, and their setters also paint the control at once.
 */
using BeeMobile.TransparentControls;
using System.Drawing;

namespace Cylavel.HMI.Controls
{
    public class HmiCheckbox : TCheckBox, IHmiControl
    {
        private Color _enableBak;
        private Color _enableFore;
        private Color _disabledBak;
        private Color _disabledFore;

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Setting the current value again does nothing, so colors set through the base
                // control are not overwritten.
                if (base.Enabled != value)
                {
                    base.Enabled = value;
                    if (value)
                    {
                        base.ForeColor = _enableFore;
                        base.BackColor = _enableBak;
                    }
                    else
                    {
                        base.ForeColor = _disabledFore;
                        base.BackColor = _disabledBak;
                    }
                }
            }
        }
        public new Color BackColor
        {
            get
            {
                return _enableBak;
            }
            set
            {
                // The new color is saved as the enabled color and applied at once, even while the
                // checkbox is disabled.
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
                // Only stored; it is applied the next time Enabled becomes false.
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
    }
}
