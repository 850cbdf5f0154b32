/*
 * ShowProgress keeps the four tags, subscribes to value updates of the percent tag and draws the
 * current state. Each update redraws the title, the bar, the percentage text and the cancel
 * button. At 100 % or more it unsubscribes, hides the control and raises OnClose. Pressing CANCEL
 * writes true to the cancel tag and then closes the same way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// Shows the progress of an instrument action from its progress tags; closes when the action reaches 100 %.
  /// </summary>
  internal class ProgressModal : UserControl
  {
    #region Private Member Variables
    private TagString title;
    private TagInt percent;
    private TagBool cancel;
    private TagBool cancelEnable;

    private Label labelTitle;
    private Label labelPercent;
    private ProgressBar progressBar;
    private Button buttonCancel;
    #endregion

    public ProgressModal()
    {
      labelTitle = new Label();
      labelTitle.Font = new Font("Tahoma", 18F, FontStyle.Bold);
      labelTitle.ForeColor = Color.White;
      labelTitle.TextAlign = ContentAlignment.MiddleCenter;
      labelTitle.SetBounds(8, 8, 512, 60);
      progressBar = new ProgressBar();
      progressBar.SetBounds(24, 80, 480, 36);
      labelPercent = new Label();
      labelPercent.Font = new Font("Tahoma", 16F, FontStyle.Bold);
      labelPercent.ForeColor = Color.White;
      labelPercent.TextAlign = ContentAlignment.MiddleCenter;
      labelPercent.SetBounds(8, 120, 512, 40);
      buttonCancel = new Button();
      buttonCancel.BackColor = Color.Gray;
      buttonCancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
      buttonCancel.Text = "CANCEL";
      buttonCancel.SetBounds(184, 170, 160, 48);
      buttonCancel.Click += new EventHandler(buttonCancel_Click);
      BackColor = Color.FromArgb(64, 64, 64);
      Controls.Add(labelTitle);
      Controls.Add(progressBar);
      Controls.Add(labelPercent);
      Controls.Add(buttonCancel);
    }

    public event EventHandler OnClose;

    public void ShowProgress(TagString title, TagInt percent, TagBool cancel, TagBool cancelEnable)
    {
      this.title = title;
      this.percent = percent;
      this.cancel = cancel;
      this.cancelEnable = cancelEnable;

      // Each ShowProgress must be matched by a close, which removes this handler again.
      percent.OnTagValueUpdate += progress_OnTagValueUpdate;
      updateProgress();
      Show();
      BringToFront();
    }

    private void updateProgress()
    {
      labelTitle.Text = title != null ? title.Value : string.Empty;
      // The bar accepts only 0 to 100, so the value is clamped while the label keeps the raw
      // number. For example, 120 fills the bar and reads "120 %".
      progressBar.Value = Math.Max(0, Math.Min(100, percent.Value));
      labelPercent.Text = string.Format("{0} %", percent.Value);
      // The button appears only while both cancel tags are set and the enable tag is true.
      buttonCancel.Visible = cancel != null && cancelEnable != null && cancelEnable.Value;
    }

    private void close()
    {
      // Unsubscribing first keeps later updates of the percent tag from touching the hidden
      // control.
      percent.OnTagValueUpdate -= progress_OnTagValueUpdate;
      Hide();
      EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
    }

    private void progress_OnTagValueUpdate(object sender, TagEventArgs e)
    {
      // Updates can arrive off the UI thread, so the call is re-posted with BeginInvoke and the
      // labels change on the control's own thread.
      if (InvokeRequired)
      {
        BeginInvoke(new EventHandler<TagEventArgs>(progress_OnTagValueUpdate), sender, e);
        return;
      }
      updateProgress();
      if (percent.Value >= 100)
      {
        close();
      }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      cancel.Value = true;
      close();
    }
  }
}
