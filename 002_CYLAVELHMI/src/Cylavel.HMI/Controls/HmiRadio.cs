using System;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// A radio button: checking it unchecks the other HmiRadio of the same parent; a click never unchecks it.
    /// </summary>
    public class HmiRadio : HmiCheckbox
    {
        public HmiRadio()
        {
            CheckStateChanged += radio_CheckStateChanged;
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Checked)
            {
                base.OnClick(e);
            }
        }

        private void radio_CheckStateChanged(object sender, EventArgs e)
        {
            if (Checked && Parent != null)
            {
                foreach (Control c in Parent.Controls)
                {
                    HmiRadio other = c as HmiRadio;
                    if (other != null && other != this)
                    {
                        other.Checked = false;
                    }
                }
            }
        }
    }
}
