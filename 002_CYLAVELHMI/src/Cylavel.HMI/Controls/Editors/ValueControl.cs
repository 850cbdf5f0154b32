/*
 * A single label fills the control and shows the entry text in large, centred type.
 * ShowEditControl sets the text and shows the control. Value reads or replaces the text afterwards
 * without changing visibility.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// Shows the text being entered on a keyboard or key pad.
  /// </summary>
  internal class ValueControl : UserControl
  {
    private Label labelValue;

    public ValueControl()
    {
      labelValue = new Label();
      labelValue.Dock = DockStyle.Fill;
      labelValue.Font = new Font("Tahoma", 24F, FontStyle.Bold);
      labelValue.TextAlign = ContentAlignment.MiddleCenter;
      Controls.Add(labelValue);
    }

    public string Value
    {
      get { return labelValue.Text; }
      set { labelValue.Text = value; }
    }

    public void ShowEditControl(string text)
    {
      Value = text;
      Show();
    }
  }
}
