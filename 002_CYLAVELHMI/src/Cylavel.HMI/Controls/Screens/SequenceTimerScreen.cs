/*
 * Shows and edits two integer tags, the sequence timer's start and its interval, as two editable
 * buttons. Initialize looks up the tags and sets the localized labels. OpenScreen fills the
 * buttons and subscribes to both tags' changes, and CloseScreen unsubscribes; Done also leads to
 * CloseScreen. A tap on either button opens the shell's editor and writes the result through the
 * tag's EU, and the change event then refreshes the button text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Timer of the sequence being edited: its start and its interval (SEQUENCE_TIMER_START, SEQUENCE_TIMER_DELTA).
    /// SequenceScreen opens it from its Timer panel.
    /// </summary>
    public class SequenceTimerScreen : HmiSubScreen
    {
        /// <summary>
        /// Null until Initialize finds them; OpenScreen, CloseScreen and the button handlers use
        /// them.
        /// </summary>
        private TagInt timerStart;
        private TagInt timerDelta;

        private HmiButton btDone;
        private HmiRoundPanel pnlTimer;
        private HmiLabel lbTimer;
        private HmiLabel lbStart;
        private HmiButton btStart;
        private HmiLabel lbDelta;
        private HmiButton btDelta;

        public SequenceTimerScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();
            applySkin();
        }

        public override void OpenScreen()
        {
            // Each of the public entry points re-runs itself on the control's thread through
            // Invoke when called from another thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }
            try
            {
                // The buttons are filled before subscribing, and the subscription keeps them
                // current while the screen is open.
                UpdateTimer();
                timerStart.OnTagValueChange += Timer_OnTagValueChange;
                timerDelta.OnTagValueChange += Timer_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("SequenceTimerScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // In finally, so the sub-screen opens even when a tag is missing and the exception
                // is only logged.
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }
            try
            {
                // Pairs with the subscriptions in OpenScreen, so repeated open and close cycles
                // keep one handler per tag.
                timerStart.OnTagValueChange -= Timer_OnTagValueChange;
                timerDelta.OnTagValueChange -= Timer_OnTagValueChange;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(string.Format("SequenceTimerScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                // base.CloseScreen runs whatever happened above.
                base.CloseScreen();
            }
        }

        public override void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Initialize));
                return;
            }
            try
            {
                lbTimer.Text = Localizer.GetRequiredString("Timer");
                lbStart.Text = Localizer.GetRequiredString("Start");
                lbDelta.Text = Localizer.GetRequiredString("Interval");
                btDone.Text = Localizer.GetRequiredString("Done");
                timerStart = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_TIMER_START");
                timerDelta = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_TIMER_DELTA");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("SequenceTimerScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        private void applySkin()
        {
            // Skinning is skipped when the screen has no Shell.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btDone, SkinType.Regular);
            HmiSkinner.Apply(pnlTimer, SkinType.Light);
            HmiSkinner.Apply(lbTimer, SkinType.Light);
            HmiSkinner.Apply(lbStart, SkinType.Light);
            HmiSkinner.Apply(btStart, SkinType.Editable);
            HmiSkinner.Apply(lbDelta, SkinType.Light);
            HmiSkinner.Apply(btDelta, SkinType.Editable);
        }

        void UpdateTimer()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateTimer));
                return;
            }
            // Both buttons show the tags' HMI-formatted values.
            btStart.Text = timerStart.HmiValueStr;
            btDelta.Text = timerDelta.HmiValueStr;
        }

        private void Timer_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateTimer();
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            try
            {
                // The editor's string is written through the tag's EU; any exception from the
                // editor or the write is discarded without a message.
                timerStart.EU.HmiValueStr = Shell.ShowEditor(timerStart);
            }
            catch { }
        }

        private void btDelta_Click(object sender, EventArgs e)
        {
            try
            {
                timerDelta.EU.HmiValueStr = Shell.ShowEditor(timerDelta);
            }
            catch { }
        }

        private void btDone_Click(object sender, EventArgs e)
        {
            // Done goes through CloseScreen, so the tag handlers are removed as well.
            CloseScreen();
        }

        private void InitializeComponent()
        {
            this.btDone = new HmiButton();
            this.pnlTimer = new HmiRoundPanel();
            this.lbTimer = new HmiLabel();
            this.lbStart = new HmiLabel();
            this.btStart = new HmiButton();
            this.lbDelta = new HmiLabel();
            this.btDelta = new HmiButton();
            this.pnlTimer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btDone
            // 
            this.btDone.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDone.Location = new Point(450, 337);
            this.btDone.Name = "btDone";
            this.btDone.Size = new Size(120, 50);
            this.btDone.Text = "Done";
            this.btDone.Click += new EventHandler(this.btDone_Click);
            // 
            // pnlTimer
            // 
            this.pnlTimer.BorderColor = Color.Black;
            this.pnlTimer.Controls.Add(this.lbTimer);
            this.pnlTimer.Controls.Add(this.lbStart);
            this.pnlTimer.Controls.Add(this.btStart);
            this.pnlTimer.Controls.Add(this.lbDelta);
            this.pnlTimer.Controls.Add(this.btDelta);
            this.pnlTimer.Location = new Point(13, 3);
            this.pnlTimer.Name = "pnlTimer";
            this.pnlTimer.Radius = 24;
            this.pnlTimer.Size = new Size(557, 190);
            // 
            // lbTimer
            // 
            this.lbTimer.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTimer.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbTimer.Location = new Point(3, 7);
            this.lbTimer.Name = "lbTimer";
            this.lbTimer.Size = new Size(550, 43);
            this.lbTimer.Text = "Timer";
            this.lbTimer.TextAlignHorizontal = StringAlignment.Center;
            this.lbTimer.TextAlignVertical = StringAlignment.Center;
            // 
            // lbStart
            // 
            this.lbStart.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStart.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStart.Location = new Point(10, 62);
            this.lbStart.Name = "lbStart";
            this.lbStart.Size = new Size(200, 50);
            this.lbStart.Text = "Start";
            this.lbStart.TextAlignHorizontal = StringAlignment.Far;
            this.lbStart.TextAlignVertical = StringAlignment.Center;
            // 
            // btStart
            // 
            this.btStart.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btStart.Location = new Point(220, 62);
            this.btStart.Name = "btStart";
            this.btStart.Size = new Size(200, 50);
            this.btStart.Text = "0";
            this.btStart.Click += new EventHandler(this.btStart_Click);
            // 
            // lbDelta
            // 
            this.lbDelta.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDelta.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDelta.Location = new Point(10, 125);
            this.lbDelta.Name = "lbDelta";
            this.lbDelta.Size = new Size(200, 50);
            this.lbDelta.Text = "Interval";
            this.lbDelta.TextAlignHorizontal = StringAlignment.Far;
            this.lbDelta.TextAlignVertical = StringAlignment.Center;
            // 
            // btDelta
            // 
            this.btDelta.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDelta.Location = new Point(220, 125);
            this.btDelta.Name = "btDelta";
            this.btDelta.Size = new Size(200, 50);
            this.btDelta.Text = "0";
            this.btDelta.Click += new EventHandler(this.btDelta_Click);
            // 
            // SequenceTimerScreen
            // 
            this.Controls.Add(this.pnlTimer);
            this.Controls.Add(this.btDone);
            this.Name = "SequenceTimerScreen";
            this.Size = new Size(582, 390);
            this.pnlTimer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
