/*
 * A WinForms HMI sub-screen that shows and edits a standby step's duration, bound to the
 * "STEP_DURATION" double tag. Initialize localizes the labels, shrinks the panel when a generation
 * type other than Disabled was given, and looks up the tag. OpenScreen then shows the tag's value
 * and subscribes to its change event, and CloseScreen unsubscribes, so Initialize must come first.
 * Public entry points re-invoke themselves on the UI thread when called from another thread.
 * Clicking the duration button opens the shell's editor and writes the result back to the tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Screens
{
    public class StepStandbyScreen : HmiSubScreen
    {
        /// <summary>
        /// Any value other than Disabled makes Initialize cut the panel height.
        /// </summary>
        private Cylavel.Library.Generation.Type ctlType = Cylavel.Library.Generation.Type.Disabled; 

        /// <summary>
        /// Stays null until Initialize finds the tag; OpenScreen, CloseScreen and the click handler
        /// all dereference it inside try blocks.
        /// </summary>
        private Cylavel.Tags.TagDouble stepDuration = null;

        private System.ComponentModel.IContainer components = null;
        private HmiRoundPanel pnlStep;
        private HmiButton btDuration;
        private HmiLabel lbDuration;
        private HmiLabel lbDurationUnits;
        private HmiLabel lbStepName;

        public StepStandbyScreen(HmiScreen screen)
            : this(screen, Cylavel.Library.Generation.Type.Disabled)
        {
        }

        /// <summary>
        /// InitializeComponent must run before applySkin, because skinning touches the child
        /// controls it creates.
        /// </summary>
        public StepStandbyScreen(HmiScreen screen, Cylavel.Library.Generation.Type type)
            : base(screen)
        {
            InitializeComponent();
            this.ctlType = type;

            applySkin();
        }

        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                UpdateStepInfo();

                // If the tag is null, UpdateStepInfo throws before this line; the exception is
                // logged, and base.OpenScreen still runs in the finally block.
                this.stepDuration.OnTagValueChange += new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (Exception ex)
            {
                StepStandbyScreen.Shell.Log.Info(string.Format("StepStandbyScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // A new delegate still removes the earlier one, because delegate equality compares
                // target and method.
                this.stepDuration.OnTagValueChange -= new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
            }
            catch (Exception ex)
            {
                StepStandbyScreen.Shell.Log.Info(string.Format("StepStandbyScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        public override void Initialize()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(Initialize));
                return;
            }

            try
            {
                this.lbDuration.Text = Cylavel.Common.Localizer.GetRequiredString("Duration");
                this.lbDurationUnits.Text = Cylavel.Common.Localizer.GetRequiredString("Minutes");
                this.lbStepName.Text = Cylavel.Common.Localizer.GetRequiredString("Standby").ToUpper();

                if (this.ctlType != Cylavel.Library.Generation.Type.Disabled)
                {
                    // With lbDuration at Y=39 the panel becomes 38 px high, so the duration label,
                    // units and button (all at Y=39) fall below its visible area and only the step
                    // name remains.
                    this.pnlStep.Height = this.lbDuration.Location.Y - 1;
                }

                this.stepDuration = StepStandbyScreen.Shell.TagsManager.FindByName<Cylavel.Tags.TagDouble>("STEP_DURATION");
            }
            catch (Exception ex)
            {
                StepStandbyScreen.Shell.Log.Error(string.Format("StepStandbyScreen.Initialize exception: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        private void applySkin()
        {
            // Without a shell there is nothing to skin against, so the designer colours stay.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(this.pnlStep, SkinType.Light);
            HmiSkinner.Apply(this.lbStepName, SkinType.Light);
            HmiSkinner.Apply(this.lbDuration, SkinType.Light);
            HmiSkinner.Apply(this.lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(this.btDuration, SkinType.Editable);
        }

        private void UpdateStepInfo()
        {
            UpdateDuration();
        }

        private void UpdateDuration()
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker(UpdateDuration));
                return;
            }

            // Shows the tag's display string rather than its raw double.
            this.btDuration.Text = this.stepDuration.HmiValueStr;
        }

        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        private void btStepDuration_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // Re-dispatches with the original sender and arguments packed in the order the
                // delegate expects.
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btStepDuration_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Any exception, including a null tag, is swallowed, so a failed edit simply
                // leaves the value unchanged.
                this.stepDuration.ValueStr = StepStandbyScreen.Shell.ShowEditor(this.stepDuration);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Lays out a 561x98 rounded panel at the top of a 561x245 control, with the step name on
        /// top and label, button and units in one row.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlStep = new HmiRoundPanel();
            this.lbStepName = new HmiLabel();
            this.lbDurationUnits = new HmiLabel();
            this.btDuration = new HmiButton();
            this.lbDuration = new HmiLabel();
            this.pnlStep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(224, 224, 224);
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 98);
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbStepName.Location = new System.Drawing.Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(93, 30);
            this.lbStepName.Text = "STANDBY";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDurationUnits.Location = new System.Drawing.Point(355, 39);
            this.lbDurationUnits.MarginLeftRight = 2;
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDuration.DisabledColor = System.Drawing.Color.Empty;
            this.btDuration.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btDuration.ForeColor = System.Drawing.Color.White;
            this.btDuration.Location = new System.Drawing.Point(226, 39);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(125, 50);
            this.btDuration.TabIndex = 60;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbDuration.Location = new System.Drawing.Point(57, 39);
            this.lbDuration.MarginLeftRight = 2;
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(162, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // StepStandbyScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepStandbyScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
