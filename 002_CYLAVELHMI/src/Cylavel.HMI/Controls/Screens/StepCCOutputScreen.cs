/*
 * Shows one step's settings for a controller output: an enable checkbox, an editable duration, and
 * twelve indicators that each show one bit (0 to 11) of an integer tag. Initialize must run before
 * OpenScreen, because it is what looks up the three tags by name and binds each indicator to its
 * bit. OpenScreen fills the display from the current tag values, subscribes to changes of the
 * enable and duration tags and starts the indicators updating; CloseScreen undoes both. Touching
 * the enable label or the checkbox flips the boolean tag, and the tag's change event then redraws
 * the checkbox and the bit panel. Most entry points first re-enter themselves on the control's
 * thread through Invoke.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;
using Type = Cylavel.Library.Generation.Type;

namespace Cylavel.HMI.Controls.Screens
{
    public class StepCCOutputScreen : HmiSubScreen
    {
        // ------- Members -------
        Type ctlType;
        /// <summary>
        /// Duration tag; its formatted value is the text of btDuration, and clicking that button
        /// edits it.
        /// </summary>
        TagDouble stepDuration;
        /// <summary>
        /// Boolean tag that drives both chkOutput.Checked and pnlBits visibility; unset until
        /// Initialize runs.
        /// </summary>
        TagBool outputEnable;
        /// <summary>
        /// Integer tag whose low twelve bits are shown by the indicators.
        /// </summary>
        TagInt ioTag;

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlStep;
        private HmiCheckbox chkOutput;
        private HmiLabel lbOutputEnable;
        private HmiRoundPanel pnlBits;
        private TagBitWidget tagBitWidget1;
        private TagBitWidget tagBitWidget7;
        private TagBitWidget tagBitWidget2;
        private TagBitWidget tagBitWidget3;
        private TagBitWidget tagBitWidget4;
        private TagBitWidget tagBitWidget5;
        private TagBitWidget tagBitWidget6;
        private TagBitWidget tagBitWidget8;
        private TagBitWidget tagBitWidget9;
        private TagBitWidget tagBitWidget10;
        private TagBitWidget tagBitWidget11;
        private TagBitWidget tagBitWidget12;
        private HmiLabel lbDurationUnits;
        private HmiButton btDuration;
        private HmiLabel lbDuration;
        private HmiLabel lbStepName;

        #region Constructors

        /// <summary>
        /// Uses Type.NONE, which leaves pnlStep at full height in Initialize.
        /// </summary>
        public StepCCOutputScreen(HmiScreen screen)
            : this(screen, Type.NONE)
        {
            
        }

        /// <summary>
        /// InitializeComponent must come before applySkin, since skinning works on the controls it
        /// creates.
        /// </summary>
        public StepCCOutputScreen(HmiScreen screen, Type type)
            : base(screen)
        {
            InitializeComponent();
            
            ctlType = type;

            applySkin();
        }

        #endregion

        #region Screen

        public override void OpenScreen()
        {
            // When called from another thread, the same method runs again on the UI thread and
            // this call returns.
            if (InvokeRequired) { Invoke(new MethodInvoker(OpenScreen)); return; }

            try
            {
                UpdateStepInfo();

                // Subscribes only after UpdateStepInfo has shown the current values; CloseScreen
                // removes these same handlers, otherwise the tags would keep calling into this
                // screen after it closes.
                stepDuration.OnTagValueChange += StepDuration_OnTagValueChange;
                outputEnable.OnTagValueChange += OutputEnable_OnTagValueChange;

                // Start listening to tags
                tagBitWidget1.Updating = true;
            	tagBitWidget1.Updating = true;
                tagBitWidget2.Updating = true;
                tagBitWidget3.Updating = true;
                tagBitWidget4.Updating = true;
                tagBitWidget5.Updating = true;
                tagBitWidget6.Updating = true;
                tagBitWidget7.Updating = true;
                tagBitWidget8.Updating = true;
                tagBitWidget9.Updating = true;
                tagBitWidget10.Updating = true;
                tagBitWidget11.Updating = true;
                tagBitWidget12.Updating = true;
            }
            catch (Exception exp)
            {
                Shell.Log.Info(String.Format("StepCCOutputScreen.OpenScreen exception: {0}", exp.Message));
            }
            finally
            {
                // Runs in finally, so the base screen still opens even if a tag was never found
                // and the exception above was only logged.
                base.OpenScreen();
            }
        }

        public override void CloseScreen()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(CloseScreen)); return; }

            try
            {
                // Mirrors the subscriptions made in OpenScreen.
                stepDuration.OnTagValueChange -= StepDuration_OnTagValueChange;
                outputEnable.OnTagValueChange -= OutputEnable_OnTagValueChange;

                // Stop listening to tags
            	tagBitWidget1.Updating = false;
                tagBitWidget2.Updating = false;
                tagBitWidget3.Updating = false;
                tagBitWidget4.Updating = false;
                tagBitWidget5.Updating = false;
                tagBitWidget6.Updating = false;
                tagBitWidget7.Updating = false;
                tagBitWidget8.Updating = false;
                tagBitWidget9.Updating = false;
                tagBitWidget10.Updating = false;
                tagBitWidget11.Updating = false;
                tagBitWidget12.Updating = false;
            }
            catch (Exception exp)
            {
                // A failure here is logged at Info level, and base.CloseScreen still runs.
                Shell.Log.Info(String.Format("StepCCOutputScreen.CloseScreen already called: {0}", exp.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        /// <summary>
        /// For any type other than NONE, pnlStep is cut to end one pixel above lbDuration: Y 190
        /// gives a height of 189, which hides the duration row.
        /// </summary>
        public override void Initialize()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(Initialize)); return; }

            try
            {
                lbOutputEnable.Text = Localizer.GetRequiredString("Enable");
                lbStepName.Text = Localizer.GetRequiredString("CCOutput").ToUpper();

                // Adjust for Basic CC screen
                if (ctlType != Type.NONE)
                    pnlStep.Height = lbDuration.Location.Y - 1;

                // These fields stay unset until this point, so OpenScreen, UpdateStepInfo and the
                // toggle all rely on Initialize having run.
                outputEnable = Shell.TagsManager.FindByName<TagBool>("STEP_CCOUTPUT_ENABLE");
                ioTag = Shell.TagsManager.FindByName<TagInt>("STEP_CCOUTPUT_VALUE");
                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");

                lbOutputEnable.Text = Localizer.GetRequiredString("Enable");

                // Set the bit locations
                tagBitWidget1.BitTag = ioTag;
                // Indicator N shows bit N-1. Indicators 1 to 6 form the top row (bits 0 to 5) and
                // 7 to 12 the bottom row (bits 6 to 11), spaced 70 px apart.
                tagBitWidget1.Bit = 0;
                tagBitWidget2.BitTag = ioTag;
                tagBitWidget2.Bit = 1;
                tagBitWidget3.BitTag = ioTag;
                tagBitWidget3.Bit = 2;
                tagBitWidget4.BitTag = ioTag;
                tagBitWidget4.Bit = 3;
                tagBitWidget5.BitTag = ioTag;
                tagBitWidget5.Bit = 4;
                tagBitWidget6.BitTag = ioTag;
                tagBitWidget6.Bit = 5;
                tagBitWidget7.BitTag = ioTag;
                tagBitWidget7.Bit = 6;
                tagBitWidget8.BitTag = ioTag;
                tagBitWidget8.Bit = 7;
                tagBitWidget9.BitTag = ioTag;
                tagBitWidget9.Bit = 8;
                tagBitWidget10.BitTag = ioTag;
                tagBitWidget10.Bit = 9;
                tagBitWidget11.BitTag = ioTag;
                tagBitWidget11.Bit = 10;
                tagBitWidget12.BitTag = ioTag;
                tagBitWidget12.Bit = 11;               
            }
            catch (Exception exp)
            {
                // The error is logged and base.Initialize still runs in finally.
                Shell.Log.Error(String.Format("StepCCOutputScreen.Initialize exception: {0}", exp.Message));
            }
            finally
            {
                base.Initialize();
            }
        }

        #endregion

        private void applySkin()
        {
            // With no Shell, the controls keep the colours set in InitializeComponent.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbStepName, SkinType.Light);
            HmiSkinner.Apply(lbDuration, SkinType.Light);
            HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(btDuration, SkinType.Editable);
            HmiSkinner.Apply(pnlBits, SkinType.Light);
            // Overrides whatever border the Light skin gave the inner panel.
            pnlBits.BorderColor = Color.Transparent;
            HmiSkinner.Apply(lbOutputEnable, SkinType.Light);
            HmiSkinner.Apply(chkOutput, SkinType.Light);

            HmiSkinner.Apply(tagBitWidget1, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget2, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget3, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget4, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget5, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget6, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget7, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget8, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget9, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget10, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget11, SkinType.Regular);
            HmiSkinner.Apply(tagBitWidget12, SkinType.Regular);
        }

        /// <summary>
        /// Both steps read tags, so Initialize must have run first.
        /// </summary>
        void UpdateStepInfo()
        {
            UpdateOutput();
            UpdateDuration();
        }

        void UpdateOutput()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(UpdateOutput)); return; }

            // Chained assignment: the comparison result goes to chkOutput.Checked and then to
            // pnlBits.Visible, so a false enable hides all twelve indicators.
            pnlBits.Visible = chkOutput.Checked = outputEnable.Value == true;
        }

        void UpdateDuration()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(UpdateDuration)); return; }
            // Only the value text changes here; lbDurationUnits keeps its fixed text.
            btDuration.Text = stepDuration.HmiValueStr;
        }

        void ToggleOutputEnable()
        {
            if (InvokeRequired) { Invoke(new MethodInvoker(ToggleOutputEnable)); return; }

            // Writes only the tag; the checkbox and panel are redrawn by
            // OutputEnable_OnTagValueChange, not here.
            outputEnable.Value = !outputEnable.Value;
        }

        #region Events

        /// <summary>
        /// Called on whatever thread raises the change; UpdateOutput moves itself to the UI thread.
        /// </summary>
        void OutputEnable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateOutput();
        }

        void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }

        private void btStepDuration_Click(object sender, EventArgs e)
        {
            if (InvokeRequired) { Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btStepDuration_Click), new object[] { sender, e }); return; }

            try
            {
                // Opens the shell editor on the duration tag and writes the returned string back
                // through ValueStr; btDuration is refreshed by StepDuration_OnTagValueChange
                // rather than here.
                stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
            }
            catch (Exception) { }
        }

        private void lbOutput_OnTouch(object sender, EventArgs e)
        {
            ToggleOutputEnable();
        }

        /// <summary>
        /// Uses MouseDown, not a checked-changed event, so a click changes the tag and the checkbox
        /// follows the tag's value.
        /// </summary>
        private void chkOutput_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleOutputEnable();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// pnlStep fills the 561x245 control. Inside it, pnlBits at (139,3) holds two rows of six
        /// 43x70 indicators, at y 0 and y 95, with x from 4 to 354 in steps of 70.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepCCOutputScreen));
            this.pnlStep = new HmiRoundPanel();
            this.lbStepName = new HmiLabel();
            this.lbDurationUnits = new HmiLabel();
            this.chkOutput = new HmiCheckbox();
            this.btDuration = new HmiButton();
            this.lbOutputEnable = new HmiLabel();
            this.lbDuration = new HmiLabel();
            this.pnlBits = new HmiRoundPanel();
            this.tagBitWidget7 = new TagBitWidget();
            this.tagBitWidget8 = new TagBitWidget();
            this.tagBitWidget9 = new TagBitWidget();
            this.tagBitWidget10 = new TagBitWidget();
            this.tagBitWidget11 = new TagBitWidget();
            this.tagBitWidget12 = new TagBitWidget();
            this.tagBitWidget1 = new TagBitWidget();
            this.tagBitWidget2 = new TagBitWidget();
            this.tagBitWidget3 = new TagBitWidget();
            this.tagBitWidget4 = new TagBitWidget();
            this.tagBitWidget5 = new TagBitWidget();
            this.tagBitWidget6 = new TagBitWidget();
            this.pnlStep.SuspendLayout();
            this.pnlBits.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = Color.Black;
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.chkOutput);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbOutputEnable);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.pnlBits);
            this.pnlStep.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlStep.GradientBackground.Color4 = Color.Silver;
            this.pnlStep.Location = new Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new Size(561, 245);
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = Color.Transparent;
            this.lbStepName.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbStepName.Location = new Point(6, 3);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new Size(106, 30);
            this.lbStepName.Text = "CCOUTPUT";
            this.lbStepName.TextAlignVertical = StringAlignment.Center;
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = Color.Transparent;
            this.lbDurationUnits.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDurationUnits.Location = new Point(324, 190);
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = StringAlignment.Center;
            // 
            // chkOutput
            // 
            this.chkOutput.DisabledBackColor = Color.Empty;
            this.chkOutput.DisabledColor = Color.Empty;
            this.chkOutput.Font = new Font("Tahoma", 16F, FontStyle.Bold);
            this.chkOutput.ForeColor = Color.Transparent;
            this.chkOutput.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.chkOutput.ImageCheckedDesignerOnly = ((Bitmap)(resources.GetObject("chkOutput.ImageCheckedDesignerOnly")));
            this.chkOutput.ImageFileChecked = "Icons\\checked.png";
            this.chkOutput.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkOutput.ImageUncheckedDesignerOnly = ((Bitmap)(resources.GetObject("chkOutput.ImageUncheckedDesignerOnly")));
            this.chkOutput.Location = new Point(6, 98);
            this.chkOutput.Name = "chkOutput";
            this.chkOutput.Size = new Size(110, 37);
            this.chkOutput.TabIndex = 74;
            this.chkOutput.Text = "";
            this.chkOutput.MouseDown += new MouseEventHandler(this.chkOutput_MouseDown);
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = DialogResult.None;
            this.btDuration.DisabledBackColor = Color.Empty;
            this.btDuration.DisabledColor = Color.Empty;
            this.btDuration.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDuration.ForeColor = Color.White;
            this.btDuration.Location = new Point(193, 190);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new Size(125, 50);
            this.btDuration.TabIndex = 135;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new EventHandler(this.btStepDuration_Click);
            // 
            // lbOutputEnable
            // 
            this.lbOutputEnable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOutputEnable.BackColor = Color.Transparent;
            this.lbOutputEnable.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbOutputEnable.Location = new Point(6, 49);
            this.lbOutputEnable.Name = "lbOutputEnable";
            this.lbOutputEnable.Size = new Size(110, 43);
            this.lbOutputEnable.Text = "Enable";
            this.lbOutputEnable.TextAlignHorizontal = StringAlignment.Center;
            this.lbOutputEnable.TextAlignVertical = StringAlignment.Center;
            this.lbOutputEnable.OnTouch += new EventHandler(this.lbOutput_OnTouch);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = Color.Transparent;
            this.lbDuration.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbDuration.Location = new Point(49, 190);
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new Size(138, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = StringAlignment.Far;
            this.lbDuration.TextAlignVertical = StringAlignment.Center;
            // 
            // pnlBits
            // 
            this.pnlBits.Controls.Add(this.tagBitWidget7);
            this.pnlBits.Controls.Add(this.tagBitWidget8);
            this.pnlBits.Controls.Add(this.tagBitWidget9);
            this.pnlBits.Controls.Add(this.tagBitWidget10);
            this.pnlBits.Controls.Add(this.tagBitWidget11);
            this.pnlBits.Controls.Add(this.tagBitWidget12);
            this.pnlBits.Controls.Add(this.tagBitWidget1);
            this.pnlBits.Controls.Add(this.tagBitWidget2);
            this.pnlBits.Controls.Add(this.tagBitWidget3);
            this.pnlBits.Controls.Add(this.tagBitWidget4);
            this.pnlBits.Controls.Add(this.tagBitWidget5);
            this.pnlBits.Controls.Add(this.tagBitWidget6);
            this.pnlBits.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            this.pnlBits.GradientBackground.Color4 = Color.Silver;
            this.pnlBits.Location = new Point(139, 3);
            this.pnlBits.Name = "pnlBits";
            this.pnlBits.Radius = 24;
            this.pnlBits.Size = new Size(403, 166);
            // 
            // tagBitWidget7
            // 
            this.tagBitWidget7.Location = new Point(4, 95);
            this.tagBitWidget7.Name = "tagBitWidget7";
            this.tagBitWidget7.Size = new Size(43, 70);
            this.tagBitWidget7.TabIndex = 122;
            // 
            // tagBitWidget8
            // 
            this.tagBitWidget8.Location = new Point(74, 95);
            this.tagBitWidget8.Name = "tagBitWidget8";
            this.tagBitWidget8.Size = new Size(43, 70);
            this.tagBitWidget8.TabIndex = 128;
            // 
            // tagBitWidget9
            // 
            this.tagBitWidget9.Location = new Point(144, 95);
            this.tagBitWidget9.Name = "tagBitWidget9";
            this.tagBitWidget9.Size = new Size(43, 70);
            this.tagBitWidget9.TabIndex = 129;
            // 
            // tagBitWidget10
            // 
            this.tagBitWidget10.Location = new Point(214, 95);
            this.tagBitWidget10.Name = "tagBitWidget10";
            this.tagBitWidget10.Size = new Size(43, 70);
            this.tagBitWidget10.TabIndex = 130;
            // 
            // tagBitWidget11
            // 
            this.tagBitWidget11.Location = new Point(284, 95);
            this.tagBitWidget11.Name = "tagBitWidget11";
            this.tagBitWidget11.Size = new Size(43, 70);
            this.tagBitWidget11.TabIndex = 131;
            // 
            // tagBitWidget12
            // 
            this.tagBitWidget12.Location = new Point(354, 95);
            this.tagBitWidget12.Name = "tagBitWidget12";
            this.tagBitWidget12.Size = new Size(43, 70);
            this.tagBitWidget12.TabIndex = 132;
            // 
            // tagBitWidget1
            // 
            this.tagBitWidget1.Location = new Point(4, 0);
            this.tagBitWidget1.Name = "tagBitWidget1";
            this.tagBitWidget1.Size = new Size(43, 70);
            this.tagBitWidget1.TabIndex = 90;
            // 
            // tagBitWidget2
            // 
            this.tagBitWidget2.Location = new Point(74, 0);
            this.tagBitWidget2.Name = "tagBitWidget2";
            this.tagBitWidget2.Size = new Size(43, 70);
            this.tagBitWidget2.TabIndex = 123;
            // 
            // tagBitWidget3
            // 
            this.tagBitWidget3.Location = new Point(144, 0);
            this.tagBitWidget3.Name = "tagBitWidget3";
            this.tagBitWidget3.Size = new Size(43, 70);
            this.tagBitWidget3.TabIndex = 124;
            // 
            // tagBitWidget4
            // 
            this.tagBitWidget4.Location = new Point(214, 0);
            this.tagBitWidget4.Name = "tagBitWidget4";
            this.tagBitWidget4.Size = new Size(43, 70);
            this.tagBitWidget4.TabIndex = 125;
            // 
            // tagBitWidget5
            // 
            this.tagBitWidget5.Location = new Point(284, 0);
            this.tagBitWidget5.Name = "tagBitWidget5";
            this.tagBitWidget5.Size = new Size(43, 70);
            this.tagBitWidget5.TabIndex = 126;
            // 
            // tagBitWidget6
            // 
            this.tagBitWidget6.Location = new Point(354, 0);
            this.tagBitWidget6.Name = "tagBitWidget6";
            this.tagBitWidget6.Size = new Size(43, 70);
            this.tagBitWidget6.TabIndex = 127;
            // 
            // StepCCOutputScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepCCOutputScreen";
            this.Size = new Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.pnlBits.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
