using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// The wait cursor the skinners colour; it draws nothing of its own.
    /// </summary>
    public class HmiWaitCursor : Control
    {
    }
}
