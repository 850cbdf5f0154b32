/*
 * Builds a fixed-layout box with a title label, a message label and three reusable buttons.
 * ShowMessage fills the labels, gives each needed button a DialogResult in its Tag, relabels and
 * centres the visible ones, then shows the box on top. A click on any button raises OnClose with
 * that button's result. The control does not hide itself; what happens next is up to the OnClose
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// The HMI's message box: a title, a message and the buttons of a <see cref="MessageBoxButtons"/> choice.
  /// Inside this namespace it stands for System.Windows.Forms.MessageBox.
  /// </summary>
  internal class MessageBox : UserControl
  {
    public class OnCloseEventArgs : EventArgs
    {
      public readonly DialogResult Result;
      public OnCloseEventArgs(DialogResult result)
      {
        Result = result;
      }
    }

    #region Private Member Variables
    private Label labelTitle;
    private Label labelMessage;
    /// <summary>
    /// Three buttons cover the largest MessageBoxButtons choices, AbortRetryIgnore and YesNoCancel.
    /// Smaller choices hide the buttons they do not need.
    /// </summary>
    private Button[] buttons = new Button[3];
    #endregion

    public MessageBox()
    {
      labelTitle = new Label();
      labelTitle.Font = new Font("Tahoma", 18F, FontStyle.Bold);
      labelTitle.ForeColor = Color.White;
      labelTitle.TextAlign = ContentAlignment.MiddleCenter;
      labelTitle.SetBounds(4, 4, 520, 48);
      labelMessage = new Label();
      labelMessage.Font = new Font("Tahoma", 14F, FontStyle.Regular);
      labelMessage.ForeColor = Color.White;
      labelMessage.TextAlign = ContentAlignment.MiddleCenter;
      labelMessage.SetBounds(12, 56, 504, 190);
      Controls.Add(labelTitle);
      Controls.Add(labelMessage);
      for (int i = 0; i < buttons.Length; i++)
      {
        buttons[i] = new Button();
        buttons[i].BackColor = Color.Gray;
        buttons[i].ForeColor = Color.Black;
        buttons[i].Font = new Font("Tahoma", 14F, FontStyle.Bold);
        // Buttons are 160 pixels wide on a 172-pixel pitch, leaving a 12-pixel gap between them.
        buttons[i].SetBounds(12 + i * 172, 254, 160, 48);
        buttons[i].Click += new EventHandler(button_Click);
        Controls.Add(buttons[i]);
      }
    }

    public event EventHandler<OnCloseEventArgs> OnClose;

    public void ShowMessage(string title, string message, MessageBoxButtons buttons)
    {
      ShowMessage(title, message, buttons, Color.FromArgb(64, 64, 64));
    }

    public void ShowMessage(string title, string message, MessageBoxButtons buttons, Color color)
    {
      labelTitle.BackColor = color;
      // Title text is black on light colours and white on dark ones. The default grey (64, 64, 64)
      // has a brightness of about 0.25, so it gets white text.
      labelTitle.ForeColor = color.GetBrightness() > 0.5F ? Color.Black : Color.White;
      labelTitle.Text = title;
      labelMessage.Text = message;
      switch (buttons)
      {
        case MessageBoxButtons.OKCancel: setButtons(DialogResult.OK, DialogResult.Cancel); break;
        case MessageBoxButtons.AbortRetryIgnore: setButtons(DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore); break;
        case MessageBoxButtons.YesNoCancel: setButtons(DialogResult.Yes, DialogResult.No, DialogResult.Cancel); break;
        case MessageBoxButtons.YesNo: setButtons(DialogResult.Yes, DialogResult.No); break;
        case MessageBoxButtons.RetryCancel: setButtons(DialogResult.Retry, DialogResult.Cancel); break;
        // Any other value, such as MessageBoxButtons.OK, falls back to a single OK button.
        default: setButtons(DialogResult.OK); break;
      }
      Show();
      BringToFront();
    }

    private void setButtons(params DialogResult[] results)
    {
      for (int i = 0; i < buttons.Length; i++)
      {
        buttons[i].Visible = i < results.Length;
        // Centres the row of used buttons. For example, with 2 results on a width of 528, left =
        // (528 − 344 + 12) / 2 = 98, so the buttons sit at 98 and 270.
        buttons[i].Left = (Width - results.Length * 172 + 12) / 2 + i * 172;
        if (i < results.Length)
        {
          // button_Click casts this Tag back to a DialogResult, so it must be set for every
          // visible button.
          buttons[i].Tag = results[i];
          buttons[i].Text = results[i].ToString().ToUpper();
        }
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      try
      {
        using (Pen p = new Pen(Color.Silver, 2))
        {//border
          e.Graphics.DrawRectangle(p, 2, 2, Width - 4, Height - 4);
        }
      }
      finally
      {
        base.OnPaint(e);
      }
    }

    private void button_Click(object sender, EventArgs e)
    {
      EventsHelper.FireEvent(OnClose, this, new OnCloseEventArgs((DialogResult)((Button)sender).Tag));
    }
  }
}
