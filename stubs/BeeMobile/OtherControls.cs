// Stand-ins for the other Bee Mobile controls for .NET CF that the HMI names: BeeMobile.ProgressBar.ProgressBar,
// BeeMobile.RoundComboBox.RoundComboBox and BeeMobile.DataGrid.DataGrid (bases of HmiProgressBar, HmiDropbox and
// HmiDatagrid, of which nothing but the plain Control members is used), and the enums
// BeeMobile.WaitingBar.Alignment and BeeMobile.RoundTextBox.TextAlignment that screens set on HMI controls.
using System.Windows.Forms;

namespace BeeMobile.ProgressBar
{
    public class ProgressBar : Control
    {
    }
}

namespace BeeMobile.RoundComboBox
{
    public class RoundComboBox : Control
    {
    }
}

namespace BeeMobile.DataGrid
{
    public class DataGrid : Control
    {
    }
}

namespace BeeMobile.WaitingBar
{
    public enum Alignment { Center }
}

namespace BeeMobile.RoundTextBox
{
    public enum TextAlignment { Center }
}
