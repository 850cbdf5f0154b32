/*
 * Uses three labels: the value, right-aligned next to its units, and below both the allowed range
 * in the form "[ min .. max ]". ShowEditControl fills all three and shows the control. Value reads
 * or replaces only the number text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// Shows the number being entered with its units and its allowed range.
  /// </summary>
  internal class NumericValueControl : UserControl
  {
    private Label labelValue;
    private Label labelUnits;
    private Label labelRange;

    public NumericValueControl()
    {
      labelValue = new Label();
      labelValue.Font = new Font("Tahoma", 24F, FontStyle.Bold);
      labelValue.TextAlign = ContentAlignment.MiddleRight;
      labelValue.SetBounds(0, 0, 380, 56);
      labelUnits = new Label();
      labelUnits.Font = new Font("Tahoma", 18F, FontStyle.Regular);
      labelUnits.TextAlign = ContentAlignment.MiddleLeft;
      labelUnits.SetBounds(385, 0, 190, 56);
      labelRange = new Label();
      labelRange.Font = new Font("Tahoma", 12F, FontStyle.Regular);
      labelRange.TextAlign = ContentAlignment.MiddleCenter;
      labelRange.SetBounds(0, 56, 575, 30);
      Controls.Add(labelValue);
      Controls.Add(labelUnits);
      Controls.Add(labelRange);
    }

    public string Value
    {
      get { return labelValue.Text; }
      set { labelValue.Text = value; }
    }

    public void ShowEditControl(string text, string units, string min, string max)
    {
      Value = text;
      labelUnits.Text = units;
      // Min and max are shown exactly as given, so "0" and "100" give "[ 0 .. 100 ]".
      labelRange.Text = string.Format("[ {0} .. {1} ]", min, max);
      Show();
    }
  }
}
