/*
 * Lays out a 6-by-4 grid of buttons from the keys table and edits the text of the IInputValue
 * passed to ShowInputPad or ShowInputPadSigned. ENTER is reported through OnClose and CANCEL
 * through OnCancel. Each call decides whether the hex letters, the minus key and the decimal point
 * are enabled. ENTER follows the value's validity when the pad opens, and again whenever
 * AllowEnter is called. HideInputPad drops the input, so any later click does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// Key pad for decimal, signed, floating point and hexadecimal numbers.
  /// </summary>
  internal class NumericKeyPad : UserControl, IInputControl
  {
    /// <summary>
    /// The order is row-major: column = i % 6 and row = i / 6. showPad finds "-" and "." by their
    /// indexes, 18 and 20. The two empty strings become hidden buttons.
    /// </summary>
    private static readonly string[] keys =
    {
      "7", "8", "9", "A", "B", "BACK",
      "4", "5", "6", "C", "D", "CLR",
      "1", "2", "3", "E", "F", "CANCEL",
      "-", "0", ".", "", "", "ENTER"
    };

    #region Private Member Variables
    private IInputValue input;
    private Button[] buttons = new Button[keys.Length];
    private Button btENTER;
    /// <summary>
    /// Stays true until the first key after the pad is shown, so that typing replaces the displayed
    /// value instead of appending to it.
    /// </summary>
    private bool newEntry;
    #endregion

    public NumericKeyPad()
    {
      for (int i = 0; i < keys.Length; i++)
      {
        Button bt = new Button();
        bt.Text = keys[i];
        // Word keys such as "ENTER" get the 8-point font; single characters get 16 points.
        bt.Font = new Font("Tahoma", keys[i].Length > 1 ? 8F : 16F, FontStyle.Bold);
        bt.ForeColor = Color.Black;
        bt.BackColor = Color.Gray;
        bt.SetBounds(4 + (i % 6) * 64, 4 + (i / 6) * 52, 60, 48);
        bt.Visible = keys[i].Length > 0;
        bt.Click += new EventHandler(bt_Click);
        buttons[i] = bt;
        Controls.Add(bt);
      }
      // ENTER is the last entry of the table.
      btENTER = buttons[keys.Length - 1];
    }

    public event EventHandler OnClose;
    public event EventHandler OnCancel;

    public void ShowInputPad(IInputValue input, bool isFloat)
    {
      ShowInputPad(input, isFloat, false);
    }

    public void ShowInputPad(IInputValue input, bool isFloat, bool isHex)
    {
      // Decimal entry here allows a minus sign; hex entry allows none.
      showPad(input, isFloat, !isHex, isHex);
    }

    public void ShowInputPadSigned(IInputValue input, bool isFloat, bool allowNegative)
    {
      showPad(input, isFloat, allowNegative, false);
    }

    public void AllowEnter(bool allow)
    {
      btENTER.Enabled = allow;
      btENTER.BackColor = allow ? Color.Gray : Color.DimGray;
    }

    public void HideInputPad()
    {
      input = null;
      Enabled = false;
      Visible = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      try
      {
        using (Pen p = new Pen(ForeColor, 2))
        {//border
          e.Graphics.DrawRectangle(p, 2, 2, Width - 4, Height - 4);
        }
      }
      finally
      {
        base.OnPaint(e);
      }
    }

    private void showPad(IInputValue input, bool isFloat, bool allowNegative, bool isHex)
    {
      this.input = input;
      newEntry = true;
      foreach (Button bt in buttons)
      {
        if (bt.Text.Length == 1 && bt.Text[0] >= 'A' && bt.Text[0] <= 'F') bt.Enabled = isHex;
      }
      buttons[18].Enabled = allowNegative;
      buttons[20].Enabled = isFloat;
      AllowEnter(input.IsValid);
      Enabled = true;
      Visible = true;
      BringToFront();
    }

    private void bt_Click(object sender, EventArgs e)
    {
      if (input == null)
      {
        return;
      }
      string text = ((Button)sender).Text;
      // Only single-character keys clear the old value first. BACK, CLR, CANCEL and ENTER act on
      // the value as it stands.
      if (newEntry && text.Length == 1)
      {//the first key typed starts a new entry
        input.Text = string.Empty;
      }
      newEntry = false;
      switch (text)
      {
        case "BACK":
          if (input.Text.Length > 0)
          {
            input.Text = input.Text.Remove(input.Text.Length - 1, 1);
          }
          break;
        case "CLR":
          input.Text = string.Empty;
          break;
        case "CANCEL":
          EventsHelper.FireEvent(OnCancel, this, EventArgs.Empty);
          break;
        case "ENTER":
          EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
          break;
        case "-":
          // Toggles a leading minus: "12" becomes "-12" and "-12" becomes "12".
          input.Text = input.Text.StartsWith("-") ? input.Text.Substring(1) : "-" + input.Text;
          break;
        case ".":
          if (input.Text.IndexOf('.') < 0) input.Text += text;
          break;
        default:
          input.Text += text;
          break;
      }
    }
  }
}
