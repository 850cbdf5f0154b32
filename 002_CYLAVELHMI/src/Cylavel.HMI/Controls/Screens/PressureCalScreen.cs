/*
 * Runs a pressure calibration through tags: the user sets an actual-pressure value and confirms,
 * the screen writes a command tag, and it then follows a state tag to update the status text and
 * the Calibrate button. OnInitialize looks the tags up by name, with an optional prefix.
 * OnGotFocus attaches the change handlers and OnLostFocus removes them, so OnInitialize must run
 * before any focus event. When a digital output with diagnostic mode and setpoint tags is
 * supplied, an Enable panel replaces the calibrate panel until the output is switched on in
 * diagnostic mode; leaving the screen turns diagnostic mode off. Methods that touch controls
 * re-invoke themselves on the UI thread when called from another thread.
 */
using System;
using System.Windows.Forms;
using Cylavel.HMI.Controls;
using Cylavel.HMI.Controls.Widgets;
using Cylavel.Tags.Outputs;
using Cylavel.Tags;
using Cylavel.Common;
using System.Drawing;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class PressureCalScreen : HmiScreen
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Command tag: it is set to "CALIBRATE" on confirmation and put back to "NONE" by
        /// updatePresCalStatus once the state tag reports progress or an outcome.
        /// </summary>
        private Cylavel.Tags.TagEnum calCmd;
        /// <summary>
        /// State tag whose string value selects the branch in updatePresCalStatus.
        /// </summary>
        private Cylavel.Tags.TagEnum calState;
        private Cylavel.Tags.TagDouble measuredPres;
        /// <summary>
        /// Editable reference value shown on btActualPres; OnGotFocus seeds it from measuredPres
        /// whenever it is not valid.
        /// </summary>
        private Cylavel.Tags.TagDouble actualPres;
        private System.Windows.Forms.Panel panelCanvas;
        private HmiLabel boxInfo;
        private HmiLabel lbMeasPresVal;

        private HmiLabel lbStatus;
        private HmiRoundPanel panelCalibrate;
        private HmiButton btCalibrate;
        private HmiButton btActualPres;
        private HmiRoundPanel panelPres;
        private HmiLabel lbActualPres;
        private HmiLabel lbMeasPres;
        private HmiLabel lbStatusVal;
        private HmiRoundPanel panelDigOut;
        private HmiLabel lblDigOut;
        private HmiButton btEnable;

        /// <summary>
        /// Empty means unprefixed tag names; with a prefix such as "S1_", OnInitialize looks up
        /// "S1_PRESSURE_CAL_STATE" and "AI_S1_PRESSURE_UNITS".
        /// </summary>
        string prefix = String.Empty;
        /// <summary>
        /// Set only by the three-argument constructor; it stays null otherwise, and every use
        /// checks for null first.
        /// </summary>
        private TagDigitalOutput digOut;
        /// <summary>
        /// Raised only when the user confirms a calibration; only the FAILED branch shows a message
        /// box, and only while this is true.
        /// </summary>
        private bool notifyResult;

        /// <summary>
        /// Chains to the title constructor and then the prefix constructor, so the controls and
        /// skin exist before the digital output is created.
        /// </summary>
        public PressureCalScreen(string title, string tagPrefix, string digOutBaseName)
            : this(title, tagPrefix)
        {
            digOut = new TagDigitalOutput(Shell.TagsManager, digOutBaseName);
        }

        public PressureCalScreen(string title, string tagPrefix)
            : this(title)
        {
            prefix = tagPrefix;
        }

        public PressureCalScreen(string title)
            : base(title)
        {
            InitializeComponent();
            // The chained constructors assign prefix after this body runs, so this empty value
            // only lasts for the one-argument form.
            prefix = String.Empty;
            applySkin();
            HelpTitle = Localizer.GetRequiredString("PressureCalHelpTitle");
            HelpText = Localizer.GetRequiredString("PressureCalHelp");
        }

        #region Screen Methods

        /// <summary>
        /// Any lookup or load failure is logged and the remaining steps are skipped, but
        /// base.OnInitialize still runs from the finally block.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                lbActualPres.Text = Localizer.GetRequiredString("ActualPressure") + ":";
                lbMeasPres.Text = Localizer.GetRequiredString("MeasuredPressure") + ":";
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                boxInfo.Text = Localizer.GetRequiredString("PressureCalInfo");
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");
                btEnable.Text = Localizer.GetRequiredString("Enable");
                
                if (prefix == String.Empty)
                {
                    calCmd = Shell.TagsManager.FindByName<TagEnum>("PRESSURE_CAL_CONTROL");
                    calState = Shell.TagsManager.FindByName<TagEnum>("PRESSURE_CAL_STATE");
                    // Without a prefix the measured-pressure tag has its own fixed name rather
                    // than "AI_" + "PRESSURE_UNITS".
                    measuredPres = Shell.TagsManager.FindByName<TagDouble>("AI_SAMPLE_PRESSURE_UNITS");
                    actualPres = Shell.TagsManager.FindByName<TagDouble>("PRESSURE_CAL_ACTUAL_PRESSURE_VALUE");
                }
                else
                {
                    calCmd = Shell.TagsManager.FindByName<TagEnum>(prefix + "PRESSURE_CAL_CONTROL");
                    calState = Shell.TagsManager.FindByName<TagEnum>(prefix + "PRESSURE_CAL_STATE");
                    // Unlike the other three tags, the prefix goes after "AI_" here instead of at
                    // the front.
                    measuredPres = Shell.TagsManager.FindByName<TagDouble>("AI_" + prefix + "PRESSURE_UNITS");
                    actualPres = Shell.TagsManager.FindByName<TagDouble>(prefix + "PRESSURE_CAL_ACTUAL_PRESSURE_VALUE");
                }

                if (digOut != null)
                {
                    // Load is called before Val is read for the label text.
                    digOut.Load();
                    lblDigOut.Text = digOut.Val.HmiLabel;
                }

                InitCheckAllowed();
                Invalidate();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("Failed to initialize Pressure Calibration screen [{0}]: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// OnGotFocus adds the handlers again on every visit, so OnLostFocus must remove exactly
        /// the same three or updates would fire more than once.
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Gives the editor a starting value equal to the current measured pressure when no
                // valid actual value exists yet.
                if (!actualPres.IsValueValid)
                {
                    actualPres.Value = measuredPres.Value;
                    actualPres.IsValueValid = true;
                }
                calState.OnTagValueChange += OnPresCalStateChange;
                measuredPres.OnTagValueChange += OnMeasuredPresChange;
                actualPres.OnTagValueChange += OnSetptChange;
                // Cleared so that a FAILED state that was already present when the screen opened
                // does not pop up a result box.
                notifyResult = false;
                updatePresCalStatus();
                updateMeasPres();
                updateActualPres();

                // Both bottom panels share one location and size; here the Enable panel takes the
                // place of the calibrate panel until btEnable_Click swaps them back.
                if (digOut != null && digOut.DiagMode != null && digOut.DiagSetpt != null)
                {
                    panelCalibrate.Visible = false;
                    panelDigOut.Visible = true;
                }
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Turns diagnostic mode off on every exit, so the output is not left forced on
                // after the user leaves the screen.
                if (digOut != null && digOut.DiagMode != null)
                {
                    digOut.DiagMode.Value = false;
                }
                calState.OnTagValueChange -= OnPresCalStateChange;
                measuredPres.OnTagValueChange -= OnMeasuredPresChange;
                actualPres.OnTagValueChange -= OnSetptChange;
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        #endregion

        #region Helpers

        private void applySkin()
        {
            // During construction before a shell is attached, skinning is skipped entirely.
            if (Shell == null)
                return;

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this as HmiScreen);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(panelPres, SkinType.Light);
            HmiSkinner.Apply(lbMeasPres, SkinType.Light);
            HmiSkinner.Apply(lbMeasPresVal, SkinType.Light);
            HmiSkinner.Apply(lbActualPres, SkinType.Light);
            HmiSkinner.Apply(btActualPres, SkinType.Editable);
            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
            HmiSkinner.Apply(panelDigOut, SkinType.Light);
            HmiSkinner.Apply(lblDigOut, SkinType.Light);
            HmiSkinner.Apply(btEnable, SkinType.Light);
        }

        private void updateMeasPres()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateMeasPres));
                return;
            }
            // Returns with the label unchanged when the tag was not found during OnInitialize.
            if (measuredPres == null)
            {
                return;
            }
            // Shows the engineering-unit value and units separated by a space, e.g. "12.5" and
            // "bar" give "12.5 bar".
            lbMeasPresVal.Text = String.Format("{0} {1}", measuredPres.EU.HmiValueStr, measuredPres.EU.HmiUnitsStr);
        }

        private void updateActualPres()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateActualPres));
                return;
            }

            btActualPres.Text = String.Format("{0} {1}", actualPres.EU.HmiValueStr, actualPres.EU.HmiUnitsStr);
        }

        private bool isActive()
        {
            String state = calState.ValueStr;

            // True only for the exact state string "CALIBRATING"; a null state gives false.
            return (state != null && state.Equals("CALIBRATING"));
        }

        /// <summary>
        /// Acknowledges the command handshake as well as updating the display; a state string not
        /// listed here leaves the label, the button and the command unchanged.
        /// </summary>
        private void updatePresCalStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updatePresCalStatus));
                return;
            }

            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    {
                        btCalibrate.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                        break;
                    }
                case "CALIBRATING":
                    {
                        btCalibrate.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");

                        // Once calibration is under way, a pending CALIBRATE command is reset to
                        // NONE; any other command value is left as it is.
                        if (calCmd.ValueStr.Equals("CALIBRATE"))
                        {
                            calCmd.ValueStr = "NONE";
                        }

                        break;
                    }
                case "CANCELED":
                    {
                        btCalibrate.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("Canceled");

                        // Only a CANCEL command is cleared here, and it also drops any pending
                        // result notification.
                        if (calCmd.ValueStr.Equals("CANCEL"))
                        {
                            notifyResult = false;
                            calCmd.ValueStr = "NONE";
                        }

                        break;
                    }
                case "FAILED":
                    {
                        lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                        // FAILED resets the command whatever its value, unlike the CALIBRATING and
                        // CANCELED branches.
                        calCmd.ValueStr = "NONE";
                        if (notifyResult)
                        {
                            Shell.ShowMessageBox(Localizer.GetRequiredString("PressureCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                            notifyResult = false;
                        }
                        // The button is re-enabled only after the optional message box call
                        // returns.
                        btCalibrate.Enabled = true;
                        break;
                    }
                case "SUCCESS":
                    {
                        btCalibrate.Enabled = true;
                        lbStatusVal.Text = Localizer.GetRequiredString("Success");
                        // Success is reported only through the status label; no message box is
                        // shown.
                        notifyResult = false;
                        calCmd.ValueStr = "NONE";
                        break;
                    }
            }
        }

        #endregion

        #region Event handlers

        private void btPresCalibrate_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btPresCalibrate_Click), sender, e);
                return;
            }

            // Nothing is written unless the user answers Yes.
            if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformPressureCal"), MessageBoxButtons.YesNo)
                                    == DialogResult.Yes)
            {
                // Set before the command is written, so a FAILED state that arrives in response
                // already sees the flag.
                notifyResult = true;
                calCmd.ValueStr = "CALIBRATE";
            }
        }

        private void OnPresCalStateChange(object sender, TagEventArgs e)
        {
            updatePresCalStatus();
        }

        private void OnMeasuredPresChange(object sender, TagEventArgs e)
        {
            updateMeasPres();
        }

        /// <summary>
        /// The value chosen in the editor is written back through the EU string. The resulting tag
        /// change reaches OnSetptChange, which redraws the button while the screen has focus. Any
        /// exception from the editor or the write is swallowed.
        /// </summary>
        private void btActualPres_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btActualPres_Click), sender, e);
                return;
            }

            try
            {
                if (actualPres != null)
                {
                    actualPres.EU.HmiValueStr = Shell.ShowEditor(actualPres);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the setpoint and then switches on diagnostic mode. After that it shows the
        /// calibrate panel in place of the Enable panel; exceptions are swallowed.
        /// </summary>
        private void btEnable_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btEnable_Click), sender, e);
                return;
            }

            try
            {
                if (digOut != null && digOut.DiagMode != null && digOut.DiagSetpt != null)
                {
                    digOut.DiagSetpt.Value = true;
                    digOut.DiagMode.Value = true;
                    panelDigOut.Visible = false;
                    panelCalibrate.Visible = true;
                }
            }
            catch
            {
            }
        }

        private void OnSetptChange(object sender, TagEventArgs e)
        {
            updateActualPres();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelCalibrate and panelDigOut are placed at the same point with the same size, and only
        /// their Visible flags decide which one the user sees. The three Click handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.lbMeasPresVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.panelCalibrate = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
            this.btActualPres = new Cylavel.HMI.Controls.HmiButton();
            this.panelPres = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbActualPres = new Cylavel.HMI.Controls.HmiLabel();
            this.lbMeasPres = new Cylavel.HMI.Controls.HmiLabel();
            this.panelDigOut = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lblDigOut = new Cylavel.HMI.Controls.HmiLabel();
            this.btEnable = new Cylavel.HMI.Controls.HmiButton();
            this.panelCalibrate.SuspendLayout();
            this.panelPres.SuspendLayout();
            this.panelDigOut.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 79);
            this.boxInfo.Text = "To adjust the Actual Pressure setting, click the value.  Press the Calibrate but" +
                "ton to proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.Wrap;
            // 
            // lbMeasPresVal
            // 
            this.lbMeasPresVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasPresVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasPresVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasPresVal.Location = new System.Drawing.Point(246, 13);
            this.lbMeasPresVal.Name = "lbMeasPresVal";
            this.lbMeasPresVal.Size = new System.Drawing.Size(217, 44);
            this.lbMeasPresVal.Text = "Units";
            this.lbMeasPresVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMeasPresVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatus.Location = new System.Drawing.Point(3, 13);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btCalibrate);
            this.panelCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelCalibrate.Location = new System.Drawing.Point(82, 236);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new System.Drawing.Size(430, 132);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbStatusVal.Location = new System.Drawing.Point(138, 13);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new System.Drawing.Size(286, 44);
            this.lbStatusVal.Text = "Idle";
            this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalibrate.Location = new System.Drawing.Point(135, 70);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btPresCalibrate_Click);
            // 
            // btActualPres
            // 
            this.btActualPres.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btActualPres.DisabledBackColor = System.Drawing.Color.Empty;
            this.btActualPres.DisabledColor = System.Drawing.Color.Empty;
            this.btActualPres.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btActualPres.ForeColor = System.Drawing.Color.White;
            this.btActualPres.Location = new System.Drawing.Point(236, 66);
            this.btActualPres.Name = "btActualPres";
            this.btActualPres.Size = new System.Drawing.Size(237, 50);
            this.btActualPres.TabIndex = 3;
            this.btActualPres.Text = "Units";
            this.btActualPres.Click += new System.EventHandler(this.btActualPres_Click);
            // 
            // panelPres
            // 
            this.panelPres.BorderColor = System.Drawing.Color.Black;
            this.panelPres.Controls.Add(this.lbMeasPresVal);
            this.panelPres.Controls.Add(this.btActualPres);
            this.panelPres.Controls.Add(this.lbActualPres);
            this.panelPres.Controls.Add(this.lbMeasPres);
            this.panelPres.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelPres.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelPres.Location = new System.Drawing.Point(43, 96);
            this.panelPres.Name = "panelPres";
            this.panelPres.Radius = 24;
            this.panelPres.Size = new System.Drawing.Size(510, 124);
            // 
            // lbActualPres
            // 
            this.lbActualPres.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbActualPres.BackColor = System.Drawing.Color.Transparent;
            this.lbActualPres.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbActualPres.Location = new System.Drawing.Point(3, 69);
            this.lbActualPres.Name = "lbActualPres";
            this.lbActualPres.Size = new System.Drawing.Size(226, 44);
            this.lbActualPres.Text = "Actual Pressure:";
            this.lbActualPres.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbActualPres.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasPres
            // 
            this.lbMeasPres.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasPres.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasPres.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasPres.Location = new System.Drawing.Point(3, 13);
            this.lbMeasPres.Name = "lbMeasPres";
            this.lbMeasPres.Size = new System.Drawing.Size(226, 44);
            this.lbMeasPres.Text = "Measured Pressure:";
            this.lbMeasPres.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasPres.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelDigOut
            // 
            this.panelDigOut.Controls.Add(this.lblDigOut);
            this.panelDigOut.Controls.Add(this.btEnable);
            this.panelDigOut.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelDigOut.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelDigOut.Location = new System.Drawing.Point(82, 236);
            this.panelDigOut.Name = "panelDigOut";
            this.panelDigOut.Radius = 24;
            this.panelDigOut.Size = new System.Drawing.Size(430, 132);
            // 
            // lblDigOut
            // 
            this.lblDigOut.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lblDigOut.BackColor = System.Drawing.Color.Transparent;
            this.lblDigOut.BackColorOpacity = ((byte)(200));
            this.lblDigOut.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lblDigOut.Location = new System.Drawing.Point(2, 13);
            this.lblDigOut.Name = "lblDigOut";
            this.lblDigOut.Size = new System.Drawing.Size(427, 44);
            this.lblDigOut.Text = "DigOut Name";
            this.lblDigOut.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lblDigOut.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btEnable
            // 
            this.btEnable.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEnable.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEnable.DisabledColor = System.Drawing.Color.Empty;
            this.btEnable.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btEnable.Location = new System.Drawing.Point(135, 70);
            this.btEnable.Name = "btEnable";
            this.btEnable.Size = new System.Drawing.Size(160, 50);
            this.btEnable.TabIndex = 0;
            this.btEnable.Text = "Enable";
            this.btEnable.Click += new System.EventHandler(this.btEnable_Click);
            // 
            // PressureCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelPres);
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelDigOut);
            this.Name = "PressureCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelCalibrate.ResumeLayout(false);
            this.panelPres.ResumeLayout(false);
            this.panelDigOut.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
