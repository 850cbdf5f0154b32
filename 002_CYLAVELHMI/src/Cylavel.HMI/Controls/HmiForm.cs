using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// The program's window: hosts the HMI shell over its whole area.
    /// </summary>
    public class HmiForm : Form
    {
        /// <summary>The shell the form hosts; the controls reach it here.</summary>
        public static IHmiShell Shell { get; private set; }

        public HmiForm(IHmiShellEngine shell)
        {
            Shell = shell;
            Control c = (Control)shell;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            ClientSize = c.Size;
            Controls.Add(c);
        }
    }
}
