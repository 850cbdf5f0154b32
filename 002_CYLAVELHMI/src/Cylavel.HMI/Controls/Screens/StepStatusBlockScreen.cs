/*
 * Shows two banks of eight bit indicators, each bound to bits 0 to 7 of an integer tag, plus a
 * button that shows and edits a duration tag. Each bank has an enable checkbox and label that flip
 * a boolean tag, and that tag decides whether the bank is shown. Initialize must run before
 * OpenScreen, because it resolves the tag fields by name and binds the widgets. Until then those
 * fields are null, so OpenScreen's first access throws and is only logged. OpenScreen subscribes
 * to tag change events and starts widget updating, and CloseScreen undoes both. Tag events and
 * touches can arrive off the UI thread, so each method re-enters itself through Invoke before
 * touching controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library;
using Cylavel.HMI.Controls.Widgets;

namespace Cylavel.HMI.Controls.Screens
{
    public class StepStatusBlockScreen : HmiSubScreen
    {
        /// <summary>
        /// Chosen at construction. Any value other than MODEL_TYPE_DEFAULT makes Initialize cut
        /// pnlStep off above the duration row.
        /// </summary>
        private Cylavel.Library.Generation.Type ctlType;
        /// <summary>
        /// Resolved by name in Initialize. It is shown as text on btDuration and written back from
        /// the editor.
        /// </summary>
        private TagDouble stepDuration;

        /// <summary>
        /// The enable tag drives both the checkbox state and the visibility of pnlBlock1.
        /// </summary>
        private TagBool block1Enable;
        /// <summary>
        /// Integer whose low eight bits are shown by tag1Bit1 to tag1Bit8.
        /// </summary>
        private TagInt block1Value;

        private TagBool block2Enable;
        private TagInt block2Value;

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlStep;
        private HmiCheckbox chkBlock1Enable;
        private HmiLabel lbBlock1Enable;
        private HmiRoundPanel pnlBlock1;
        private TagBitWidget tag1Bit1;
        private TagBitWidget tag1Bit7;
        private TagBitWidget tag1Bit2;
        private TagBitWidget tag1Bit3;
        private TagBitWidget tag1Bit4;
        private TagBitWidget tag1Bit5;
        private TagBitWidget tag1Bit6;
        private TagBitWidget tag1Bit8;
        private TagBitWidget tagBitWidget9;
        private HmiLabel lbDurationUnits;
        private HmiButton btDuration;
        private HmiLabel lbDuration;
        private HmiLabel lbStepName;
        private HmiCheckbox chkBlock2Enable;
        private HmiLabel lbBlock2Enable;
        private HmiRoundPanel pnlBlock2;
        private TagBitWidget tag2Bit7;
        private TagBitWidget tag2Bit8;
        private TagBitWidget tagBitWidget3;
        private TagBitWidget tag2Bit1;
        private TagBitWidget tag2Bit2;
        private TagBitWidget tag2Bit3;
        private TagBitWidget tag2Bit4;
        private TagBitWidget tag2Bit5;
        private TagBitWidget tag2Bit6;

        /// <summary>
        /// Delegates to the two-argument constructor with the default model type, so the duration
        /// row stays visible.
        /// </summary>
        public StepStatusBlockScreen(HmiScreen screen) 
            : this(screen, Cylavel.Library.Generation.Type.MODEL_TYPE_DEFAULT)
        {
        }

        public StepStatusBlockScreen(HmiScreen screen, Cylavel.Library.Generation.Type type)
            : base(screen)
        {
            // Must come before applySkin, which styles the controls created here.
            InitializeComponent();

            ctlType = type;
            applySkin();
        }

        public override void OpenScreen()
        {
            // Re-runs the whole method on the UI thread and returns, so the body only ever
            // executes on that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.OpenScreen));
                return;
            }

            try
            {
                // Pulls current tag values into the controls before subscribing, so the screen is
                // correct even if no change event ever fires.
                UpdateStepInfo();
                stepDuration.OnTagValueChange += StepDuration_OnTagValueChange;

                // Block 1
                block1Enable.OnTagValueChange += Block1Enable_OnTagValueChange;

                // Starts live refresh of each bit widget. CloseScreen sets the same widgets back
                // to false.
                tag1Bit1.Updating = true;
                tag1Bit1.Updating = true;
                tag1Bit2.Updating = true;
                tag1Bit3.Updating = true;
                tag1Bit4.Updating = true;
                tag1Bit5.Updating = true;
                tag1Bit6.Updating = true;
                tag1Bit7.Updating = true;
                tag1Bit8.Updating = true;

                // Block 2
                block2Enable.OnTagValueChange += Block2Enable_OnTagValueChange;

                tag2Bit1.Updating = true;
                tag2Bit1.Updating = true;
                tag2Bit2.Updating = true;
                tag2Bit3.Updating = true;
                tag2Bit4.Updating = true;
                tag2Bit5.Updating = true;
                tag2Bit6.Updating = true;
                tag2Bit7.Updating = true;
                tag2Bit8.Updating = true;
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the finally block still opens the screen,
                // possibly with stale or empty controls.
                Shell.Log.Info(String.Format("StepStatusBlockScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // Runs whether or not the subscriptions above succeeded.
                base.OpenScreen();
            }
        }

        /// <summary>
        /// Detaches the handlers added in OpenScreen, so a closed screen no longer repaints on tag
        /// changes.
        /// </summary>
        public override void CloseScreen()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.CloseScreen));
                return;
            }

            // Removing a handler that was never added is a no-op for C# events, so a second close
            // only logs if a tag field is still null.
            try
            {
                stepDuration.OnTagValueChange -= StepDuration_OnTagValueChange;

                // Block 1
                block1Enable.OnTagValueChange -= Block1Enable_OnTagValueChange;

                tag1Bit1.Updating = false;
                tag1Bit2.Updating = false;
                tag1Bit3.Updating = false;
                tag1Bit4.Updating = false;
                tag1Bit5.Updating = false;
                tag1Bit6.Updating = false;
                tag1Bit7.Updating = false;
                tag1Bit8.Updating = false;

                // Block 2
                block2Enable.OnTagValueChange -= Block2Enable_OnTagValueChange;

                tag2Bit1.Updating = false;
                tag2Bit2.Updating = false;
                tag2Bit3.Updating = false;
                tag2Bit4.Updating = false;
                tag2Bit5.Updating = false;
                tag2Bit6.Updating = false;
                tag2Bit7.Updating = false;
                tag2Bit8.Updating = false;
            }
            catch (Exception ex)
            {
                Shell.Log.Info(String.Format("StepStatusBlockScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }

        /// <summary>
        /// Must run before OpenScreen, because the tag fields used there are assigned only here.
        /// </summary>
        public override void Initialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.Initialize));
                return;
            }

            try
            {
                //Labels
                lbBlock1Enable.Text = Localizer.GetRequiredString("Enable");
                lbStepName.Text = Localizer.GetRequiredString("StatusBlock").ToUpper();
                // With lbDuration at y 190, the panel height becomes 190 - 1 = 189. This hides the
                // duration label, button and units row, and clips the bottom of lbStepName.
                if (ctlType != Cylavel.Library.Generation.Type.MODEL_TYPE_DEFAULT)
                {
                    pnlStep.Height = lbDuration.Location.Y - 1;
                }

                // These names must match tags known to Shell.TagsManager, since every later use
                // dereferences the returned objects.
                block1Enable = Shell.TagsManager.FindByName<Cylavel.Tags.TagBool>("STEP_STATUS_BLOCK1_ENABLE");
                block1Value = Shell.TagsManager.FindByName<Cylavel.Tags.TagInt>("STEP_STATUS_BLOCK1_VALUE");

                block2Enable = Shell.TagsManager.FindByName<Cylavel.Tags.TagBool>("STEP_STATUS_BLOCK2_ENABLE");
                block2Value = Shell.TagsManager.FindByName<Cylavel.Tags.TagInt>("STEP_STATUS_BLOCK2_VALUE");

                stepDuration = Shell.TagsManager.FindByName<Cylavel.Tags.TagDouble>("STEP_DURATION");

                // Set Status Block 1
                lbBlock1Enable.Text = Localizer.GetRequiredString("Enable") + "1";

                // Widget n shows bit n-1. For example, a block value of 5 (binary 101) has bits 0
                // and 2 set, which map to tag1Bit1 and tag1Bit3.
                tag1Bit1.BitTag = block1Value;
                tag1Bit1.Bit = 0;

                tag1Bit2.BitTag = block1Value;
                tag1Bit2.Bit = 1;

                tag1Bit3.BitTag = block1Value;
                tag1Bit3.Bit = 2;

                tag1Bit4.BitTag = block1Value;
                tag1Bit4.Bit = 3;

                tag1Bit5.BitTag = block1Value;
                tag1Bit5.Bit = 4;

                tag1Bit6.BitTag = block1Value;
                tag1Bit6.Bit = 5;

                tag1Bit7.BitTag = block1Value;
                tag1Bit7.Bit = 6;

                tag1Bit8.BitTag = block1Value;
                tag1Bit8.Bit = 7;

                // Set Status Block 2
                lbBlock2Enable.Text = Localizer.GetRequiredString("Enable") + "2";

                // Same bit mapping as block 1, applied to block2Value.
                tag2Bit1.BitTag = block2Value;
                tag2Bit1.Bit = 0;

                tag2Bit2.BitTag = block2Value;
                tag2Bit2.Bit = 1;

                tag2Bit3.BitTag = block2Value;
                tag2Bit3.Bit = 2;

                tag2Bit4.BitTag = block2Value;
                tag2Bit4.Bit = 3;

                tag2Bit5.BitTag = block2Value;
                tag2Bit5.Bit = 4;

                tag2Bit6.BitTag = block2Value;
                tag2Bit6.Bit = 5;

                tag2Bit7.BitTag = block2Value;
                tag2Bit7.Bit = 6;

                tag2Bit8.BitTag = block2Value;
                tag2Bit8.Bit = 7;
            }

            catch (Exception ex)
            {
                // Logged as an error. base.Initialize still runs in the finally block, even if
                // some widgets were left unbound.
                Shell.Log.Error(String.Format("StepStatusBlockScreen.Initialize exception: {0}", ex.Message));
            }

            finally
            {
                base.Initialize();
            }
        }

        /// <summary>
        /// Runs from the constructor. It skips all styling when Shell is null.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
                return;

            // Styles the screen itself first; the calls that follow override specific controls
            // with Light, Editable or Regular skins.
            HmiSkinner.Apply(this as HmiSubScreen);

            HmiSkinner.Apply(pnlStep, SkinType.Light);
            HmiSkinner.Apply(lbStepName, SkinType.Light);

            HmiSkinner.Apply(lbDuration, SkinType.Light);
            HmiSkinner.Apply(lbDurationUnits, SkinType.Light);
            HmiSkinner.Apply(btDuration, SkinType.Editable);

            // Bit values
            HmiSkinner.Apply(pnlBlock1, SkinType.Light);
            // Set after the skin is applied, so the skin cannot restore a visible border on the
            // block panel.
            pnlBlock1.BorderColor = Color.Transparent;
            HmiSkinner.Apply(lbBlock1Enable, SkinType.Light);
            HmiSkinner.Apply(chkBlock1Enable, SkinType.Light);

            HmiSkinner.Apply(tag1Bit1, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit2, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit3, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit4, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit5, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit6, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit7, SkinType.Regular);
            HmiSkinner.Apply(tag1Bit8, SkinType.Regular);

            // Bit values
            HmiSkinner.Apply(pnlBlock2, SkinType.Light);
            pnlBlock2.BorderColor = Color.Transparent;
            HmiSkinner.Apply(lbBlock2Enable, SkinType.Light);
            HmiSkinner.Apply(chkBlock2Enable, SkinType.Light);

            HmiSkinner.Apply(tag2Bit1, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit2, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit3, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit4, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit5, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit6, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit7, SkinType.Regular);
            HmiSkinner.Apply(tag2Bit8, SkinType.Regular);
        }

        /// <summary>
        /// Refreshes both banks and the duration. It is called once at open; after that, each tag
        /// event refreshes only its own part.
        /// </summary>
        private void UpdateStepInfo()
        {
            UpdateBlock1();
            UpdateBlock2();
            UpdateDuration();
        }

        private void UpdateBlock1()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.UpdateBlock1));
                return;
            }
            // Chained assignment that copies the tag value into Checked and then into Visible, so
            // a disabled block hides its eight indicators.
            this.pnlBlock1.Visible = this.chkBlock1Enable.Checked = block1Enable.Value;
        }

        private void UpdateBlock2()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.UpdateBlock2));
                return;
            }
            this.pnlBlock2.Visible = this.chkBlock2Enable.Checked = block2Enable.Value;
        }

        private void UpdateDuration()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.UpdateDuration));
                return;
            }
            // Uses the tag's HMI display string rather than formatting the double here.
            this.btDuration.Text = stepDuration.HmiValueStr;
        }

        private void ToggleBlock1Enable()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.ToggleBlock1Enable));
                return;
            }
            // Writes the inverted value to the tag only. The checkbox and panel change later,
            // through Block1Enable_OnTagValueChange, and only while the screen is open.
            block1Enable.Value = (!block1Enable.Value);
        }

        /// <summary>
        /// Raised by the tag, possibly off the UI thread; UpdateBlock1 marshals itself.
        /// </summary>
        private void Block1Enable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateBlock1();
        }
        private void ToggleBlock2Enable()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.ToggleBlock2Enable));
                return;
            }
            // Same write-only toggle as block 1. The visible state follows the tag's change event.
            block2Enable.Value = (!block2Enable.Value);
        }

        private void Block2Enable_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateBlock2();
        }
        private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateDuration();
        }
        /// <summary>
        /// Opens the tag's editor through the shell and stores the returned string through
        /// ValueStr. Any exception from the editor or the assignment is swallowed, so the click
        /// then has no effect.
        /// </summary>
        private void btStepDuration_Click(object sender, System.EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Passes sender and e through so the marshalled call has the same arguments.
                this.Invoke(new Cylavel.Common.MethodInvoker<Object, EventArgs>(this.btStepDuration_Click), new Object[] { sender, e });
                return;
            }
            try
            {
                stepDuration.ValueStr = Shell.ShowEditor(stepDuration);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Touching the label toggles the same tag as pressing the checkbox, giving a larger touch
        /// target.
        /// </summary>
        private void lbEnable1_OnTouch(object sender, EventArgs e)
        {
            ToggleBlock1Enable();
        }

        /// <summary>
        /// Uses MouseDown rather than a check-changed event, so the checkbox only reflects the tag
        /// and never drives it directly.
        /// </summary>
        private void chkBlock1Enable_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleBlock1Enable();
        }

        private void lbEnable2_OnTouch(object sender, EventArgs e)
        {
            ToggleBlock2Enable();
        }

        private void chkBlock2Enable_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleBlock2Enable();
        }
        /// <summary>
        /// Builds the fixed layout: pnlStep is 561 by 245. The block panels sit at y 2 and y 93,
        /// each with eight 43-pixel widgets spaced 60 pixels apart (x 5, 65, up to 425). The
        /// duration row sits at y 190.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepStatusBlockScreen));
            this.pnlStep = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.chkBlock2Enable = new Cylavel.HMI.Controls.HmiCheckbox();
            this.lbBlock2Enable = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlBlock2 = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tag2Bit7 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit8 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget3 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit1 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit2 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit3 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit4 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit5 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag2Bit6 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.lbStepName = new Cylavel.HMI.Controls.HmiLabel();
            this.lbDurationUnits = new Cylavel.HMI.Controls.HmiLabel();
            this.chkBlock1Enable = new Cylavel.HMI.Controls.HmiCheckbox();
            this.btDuration = new Cylavel.HMI.Controls.HmiButton();
            this.lbBlock1Enable = new Cylavel.HMI.Controls.HmiLabel();
            this.lbDuration = new Cylavel.HMI.Controls.HmiLabel();
            this.pnlBlock1 = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.tag1Bit7 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit8 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tagBitWidget9 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit1 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit2 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit3 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit4 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit5 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.tag1Bit6 = new Cylavel.HMI.Controls.Widgets.TagBitWidget();
            this.pnlStep.SuspendLayout();
            this.pnlBlock2.SuspendLayout();
            this.pnlBlock1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BorderColor = System.Drawing.Color.Black;
            this.pnlStep.Controls.Add(this.chkBlock2Enable);
            this.pnlStep.Controls.Add(this.lbBlock2Enable);
            this.pnlStep.Controls.Add(this.pnlBlock2);
            this.pnlStep.Controls.Add(this.lbStepName);
            this.pnlStep.Controls.Add(this.lbDurationUnits);
            this.pnlStep.Controls.Add(this.chkBlock1Enable);
            this.pnlStep.Controls.Add(this.btDuration);
            this.pnlStep.Controls.Add(this.lbBlock1Enable);
            this.pnlStep.Controls.Add(this.lbDuration);
            this.pnlStep.Controls.Add(this.pnlBlock1);
            this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlStep.Location = new System.Drawing.Point(0, 0);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Radius = 24;
            this.pnlStep.Size = new System.Drawing.Size(561, 245);
            // 
            // chkBlock2Enable
            // 
            this.chkBlock2Enable.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkBlock2Enable.DisabledColor = System.Drawing.Color.Empty;
            this.chkBlock2Enable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkBlock2Enable.ForeColor = System.Drawing.Color.Transparent;
            this.chkBlock2Enable.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.chkBlock2Enable.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBlock2Enable.ImageCheckedDesignerOnly")));
            this.chkBlock2Enable.ImageFileChecked = "Icons\\checked.png";
            this.chkBlock2Enable.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkBlock2Enable.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBlock2Enable.ImageUncheckedDesignerOnly")));
            this.chkBlock2Enable.Location = new System.Drawing.Point(6, 124);
            this.chkBlock2Enable.Name = "chkBlock2Enable";
            this.chkBlock2Enable.Size = new System.Drawing.Size(74, 37);
            this.chkBlock2Enable.TabIndex = 143;
            this.chkBlock2Enable.Text = "";
            this.chkBlock2Enable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkBlock2Enable_MouseDown);
            // 
            // lbBlock2Enable
            // 
            this.lbBlock2Enable.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbBlock2Enable.BackColor = System.Drawing.Color.Transparent;
            this.lbBlock2Enable.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lbBlock2Enable.Location = new System.Drawing.Point(4, 95);
            this.lbBlock2Enable.MarginLeftRight = 0;
            this.lbBlock2Enable.MarginTopBottom = 1;
            this.lbBlock2Enable.Name = "lbBlock2Enable";
            this.lbBlock2Enable.Size = new System.Drawing.Size(79, 24);
            this.lbBlock2Enable.Text = "Enable 2";
            this.lbBlock2Enable.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbBlock2Enable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbBlock2Enable.OnTouch += new System.EventHandler(this.lbEnable2_OnTouch);
            // 
            // pnlBlock2
            // 
            this.pnlBlock2.Controls.Add(this.tag2Bit7);
            this.pnlBlock2.Controls.Add(this.tag2Bit8);
            this.pnlBlock2.Controls.Add(this.tagBitWidget3);
            this.pnlBlock2.Controls.Add(this.tag2Bit1);
            this.pnlBlock2.Controls.Add(this.tag2Bit2);
            this.pnlBlock2.Controls.Add(this.tag2Bit3);
            this.pnlBlock2.Controls.Add(this.tag2Bit4);
            this.pnlBlock2.Controls.Add(this.tag2Bit5);
            this.pnlBlock2.Controls.Add(this.tag2Bit6);
            this.pnlBlock2.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlBlock2.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlBlock2.Location = new System.Drawing.Point(84, 93);
            this.pnlBlock2.Name = "pnlBlock2";
            this.pnlBlock2.Radius = 8;
            this.pnlBlock2.Size = new System.Drawing.Size(475, 75);
            // 
            // tag2Bit7
            // 
            this.tag2Bit7.Location = new System.Drawing.Point(365, 2);
            this.tag2Bit7.Name = "tag2Bit7";
            this.tag2Bit7.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit7.TabIndex = 122;
            // 
            // tag2Bit8
            // 
            this.tag2Bit8.Location = new System.Drawing.Point(425, 2);
            this.tag2Bit8.Name = "tag2Bit8";
            this.tag2Bit8.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit8.TabIndex = 128;
            // 
            // tagBitWidget3
            // 
            this.tagBitWidget3.Location = new System.Drawing.Point(18, 126);
            this.tagBitWidget3.Name = "tagBitWidget3";
            this.tagBitWidget3.Size = new System.Drawing.Size(43, 70);
            this.tagBitWidget3.TabIndex = 129;
            // 
            // tag2Bit1
            // 
            this.tag2Bit1.Location = new System.Drawing.Point(5, 2);
            this.tag2Bit1.Name = "tag2Bit1";
            this.tag2Bit1.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit1.TabIndex = 90;
            // 
            // tag2Bit2
            // 
            this.tag2Bit2.Location = new System.Drawing.Point(65, 2);
            this.tag2Bit2.Name = "tag2Bit2";
            this.tag2Bit2.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit2.TabIndex = 123;
            // 
            // tag2Bit3
            // 
            this.tag2Bit3.Location = new System.Drawing.Point(125, 2);
            this.tag2Bit3.Name = "tag2Bit3";
            this.tag2Bit3.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit3.TabIndex = 124;
            // 
            // tag2Bit4
            // 
            this.tag2Bit4.Location = new System.Drawing.Point(185, 2);
            this.tag2Bit4.Name = "tag2Bit4";
            this.tag2Bit4.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit4.TabIndex = 125;
            // 
            // tag2Bit5
            // 
            this.tag2Bit5.Location = new System.Drawing.Point(245, 2);
            this.tag2Bit5.Name = "tag2Bit5";
            this.tag2Bit5.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit5.TabIndex = 126;
            // 
            // tag2Bit6
            // 
            this.tag2Bit6.Location = new System.Drawing.Point(305, 2);
            this.tag2Bit6.Name = "tag2Bit6";
            this.tag2Bit6.Size = new System.Drawing.Size(43, 70);
            this.tag2Bit6.TabIndex = 127;
            // 
            // lbStepName
            // 
            this.lbStepName.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStepName.BackColor = System.Drawing.Color.Transparent;
            this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F);
            this.lbStepName.Location = new System.Drawing.Point(3, 170);
            this.lbStepName.MarginLeftRight = 2;
            this.lbStepName.Name = "lbStepName";
            this.lbStepName.Size = new System.Drawing.Size(105, 70);
            this.lbStepName.Text = "STATUS BLOCK";
            this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbDurationUnits
            // 
            this.lbDurationUnits.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
            this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F);
            this.lbDurationUnits.Location = new System.Drawing.Point(374, 190);
            this.lbDurationUnits.Name = "lbDurationUnits";
            this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
            this.lbDurationUnits.Text = "Minutes";
            this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // chkBlock1Enable
            // 
            this.chkBlock1Enable.DisabledBackColor = System.Drawing.Color.Empty;
            this.chkBlock1Enable.DisabledColor = System.Drawing.Color.Empty;
            this.chkBlock1Enable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.chkBlock1Enable.ForeColor = System.Drawing.Color.Transparent;
            this.chkBlock1Enable.ImageAlignment = BeeMobile.TransparentControls.Alignment.MiddleCenter;
            this.chkBlock1Enable.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBlock1Enable.ImageCheckedDesignerOnly")));
            this.chkBlock1Enable.ImageFileChecked = "Icons\\checked.png";
            this.chkBlock1Enable.ImageFileUnchecked = "Icons\\unchecked.png";
            this.chkBlock1Enable.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("chkBlock1Enable.ImageUncheckedDesignerOnly")));
            this.chkBlock1Enable.Location = new System.Drawing.Point(6, 33);
            this.chkBlock1Enable.Name = "chkBlock1Enable";
            this.chkBlock1Enable.Size = new System.Drawing.Size(74, 37);
            this.chkBlock1Enable.TabIndex = 74;
            this.chkBlock1Enable.Text = "";
            this.chkBlock1Enable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkBlock1Enable_MouseDown);
            // 
            // btDuration
            // 
            this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDuration.DisabledColor = System.Drawing.Color.Empty;
            this.btDuration.Font = new System.Drawing.Font("Arial", 16F);
            this.btDuration.ForeColor = System.Drawing.Color.White;
            this.btDuration.Location = new System.Drawing.Point(243, 190);
            this.btDuration.Name = "btDuration";
            this.btDuration.Size = new System.Drawing.Size(125, 50);
            this.btDuration.TabIndex = 135;
            this.btDuration.Text = "Duration";
            this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
            // 
            // lbBlock1Enable
            // 
            this.lbBlock1Enable.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbBlock1Enable.BackColor = System.Drawing.Color.Transparent;
            this.lbBlock1Enable.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lbBlock1Enable.Location = new System.Drawing.Point(6, 4);
            this.lbBlock1Enable.MarginLeftRight = 0;
            this.lbBlock1Enable.MarginTopBottom = 1;
            this.lbBlock1Enable.Name = "lbBlock1Enable";
            this.lbBlock1Enable.Size = new System.Drawing.Size(79, 24);
            this.lbBlock1Enable.Text = "Enable 1";
            this.lbBlock1Enable.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbBlock1Enable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbBlock1Enable.OnTouch += new System.EventHandler(this.lbEnable1_OnTouch);
            // 
            // lbDuration
            // 
            this.lbDuration.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbDuration.BackColor = System.Drawing.Color.Transparent;
            this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F);
            this.lbDuration.Location = new System.Drawing.Point(114, 190);
            this.lbDuration.Name = "lbDuration";
            this.lbDuration.Size = new System.Drawing.Size(123, 50);
            this.lbDuration.Text = "Duration";
            this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // pnlBlock1
            // 
            this.pnlBlock1.Controls.Add(this.tag1Bit7);
            this.pnlBlock1.Controls.Add(this.tag1Bit8);
            this.pnlBlock1.Controls.Add(this.tagBitWidget9);
            this.pnlBlock1.Controls.Add(this.tag1Bit1);
            this.pnlBlock1.Controls.Add(this.tag1Bit2);
            this.pnlBlock1.Controls.Add(this.tag1Bit3);
            this.pnlBlock1.Controls.Add(this.tag1Bit4);
            this.pnlBlock1.Controls.Add(this.tag1Bit5);
            this.pnlBlock1.Controls.Add(this.tag1Bit6);
            this.pnlBlock1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlBlock1.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlBlock1.Location = new System.Drawing.Point(84, 2);
            this.pnlBlock1.Name = "pnlBlock1";
            this.pnlBlock1.Radius = 8;
            this.pnlBlock1.Size = new System.Drawing.Size(475, 75);
            // 
            // tag1Bit7
            // 
            this.tag1Bit7.Location = new System.Drawing.Point(365, 2);
            this.tag1Bit7.Name = "tag1Bit7";
            this.tag1Bit7.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit7.TabIndex = 122;
            // 
            // tag1Bit8
            // 
            this.tag1Bit8.Location = new System.Drawing.Point(425, 2);
            this.tag1Bit8.Name = "tag1Bit8";
            this.tag1Bit8.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit8.TabIndex = 128;
            // 
            // tagBitWidget9
            // 
            this.tagBitWidget9.Location = new System.Drawing.Point(18, 126);
            this.tagBitWidget9.Name = "tagBitWidget9";
            this.tagBitWidget9.Size = new System.Drawing.Size(43, 70);
            this.tagBitWidget9.TabIndex = 129;
            // 
            // tag1Bit1
            // 
            this.tag1Bit1.Location = new System.Drawing.Point(5, 2);
            this.tag1Bit1.Name = "tag1Bit1";
            this.tag1Bit1.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit1.TabIndex = 90;
            // 
            // tag1Bit2
            // 
            this.tag1Bit2.Location = new System.Drawing.Point(65, 2);
            this.tag1Bit2.Name = "tag1Bit2";
            this.tag1Bit2.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit2.TabIndex = 123;
            // 
            // tag1Bit3
            // 
            this.tag1Bit3.Location = new System.Drawing.Point(125, 2);
            this.tag1Bit3.Name = "tag1Bit3";
            this.tag1Bit3.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit3.TabIndex = 124;
            // 
            // tag1Bit4
            // 
            this.tag1Bit4.Location = new System.Drawing.Point(185, 2);
            this.tag1Bit4.Name = "tag1Bit4";
            this.tag1Bit4.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit4.TabIndex = 125;
            // 
            // tag1Bit5
            // 
            this.tag1Bit5.Location = new System.Drawing.Point(245, 2);
            this.tag1Bit5.Name = "tag1Bit5";
            this.tag1Bit5.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit5.TabIndex = 126;
            // 
            // tag1Bit6
            // 
            this.tag1Bit6.Location = new System.Drawing.Point(305, 2);
            this.tag1Bit6.Name = "tag1Bit6";
            this.tag1Bit6.Size = new System.Drawing.Size(43, 70);
            this.tag1Bit6.TabIndex = 127;
            // 
            // StepStatusBlockScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlStep);
            this.Name = "StepStatusBlockScreen";
            this.Size = new System.Drawing.Size(561, 245);
            this.pnlStep.ResumeLayout(false);
            this.pnlBlock2.ResumeLayout(false);
            this.pnlBlock1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
