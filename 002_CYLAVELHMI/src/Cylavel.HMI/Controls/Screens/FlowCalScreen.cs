/*
 * Drives a flow calibration screen: it shows a measured flow reading, lets the operator edit an
 * actual flow value, and sends calibration commands to the system through a command enum tag while
 * reflecting progress from a state enum tag. OnInitialize resolves the tags from a flow id.
 * OnGotFocus subscribes to their change events and OnLostFocus unsubscribes. Each state change
 * runs updateFlowCalStatus, which sets the status text and button enabling, and resets the command
 * tag to NONE once the system acknowledges it. With the optional enable step, the operator presses
 * Enable (writes FLOW) and Calibrate only unlocks after the state reports FLOWING.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class FlowCalScreen : HmiScreen
	{
		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel panelCanvas;
		private HmiRoundPanel panelFlow;
		private HmiLabel lbMeasFlow;
		private HmiRoundPanel panelCalibrate;
		private HmiButton btCalibrate;
		private HmiLabel lbActualFlow;
		private HmiButton btActualFlow;
		private HmiLabel lbMeasFlowVal;
		private HmiLabel boxInfo;
		private HmiLabel lbStatusVal;
		private HmiLabel lbStatus;
		private HmiButton btFlowEnable;
		#endregion

		/// <summary>
		/// Command tag written by this screen with FLOW, CALIBRATE or CANCEL; it is set back to
		/// NONE once calState acknowledges the command.
		/// </summary>
		TagEnum calCmd;
        TagEnum calState;
		/// <summary>
		/// Read-only reading shown in lbMeasFlowVal; the tag it is bound to depends on flowId,
		/// chosen in OnInitialize.
		/// </summary>
		TagDouble measuredFlow;
        /// <summary>
        /// Operator-edited value shown on btActualFlow; OnGotFocus seeds it from measuredFlow if it
        /// has no valid value yet.
        /// </summary>
        TagDouble actualFlow;
        TagBool optPhoto;
        /// <summary>
        /// Fixed at construction; when false the Enable button is hidden and Calibrate is available
        /// without a FLOW step.
        /// </summary>
        private bool useFlowEnable = false;
        /// <summary>
        /// Drives buttonLogic: true enables Calibrate and disables Enable.
        /// </summary>
        private bool flowEnabled = false;
        /// <summary>
        /// Set only when the operator confirms a calibration, so the FAILED message box appears
        /// only for runs started here since focus was gained.
        /// </summary>
        private bool notifyResult = false;

	    public FlowCalScreen(string title)
            : this(title, string.Empty)
		{
		}

        /// <summary>
        /// Runs after the chained constructor, so InitializeComponent has already run; OnInitialize
        /// reads the flag later.
        /// </summary>
        public FlowCalScreen(string title, string id, bool flowEnable)
            : this(title, id)
        {
            useFlowEnable = flowEnable;
        }

        /// <summary>
        /// The initializer runs before the constructor body, which prefixes the id: id "OZONE_"
        /// gives "OZONE_FLOW", and an empty id gives "FLOW".
        /// </summary>
        private string flowId = "FLOW";

        public FlowCalScreen(string title, string id)
            : base(title)
        {
            flowId = id + flowId;
			// Required designer support
			InitializeComponent();
            // applySkin returns at once when Shell is null, which keeps the designer working.
            applySkin();
			
			HelpTitle = Localizer.GetRequiredString("FlowCalHelpTitle");
			HelpText = Localizer.GetRequiredString("FlowCalHelp");
		}

		public override void OnInitialize()
		{
            if (InvokeRequired)
            {
                // Re-enters this method on the UI thread; the same pattern guards every
                // UI-touching method below.
                Invoke(new MethodInvoker(OnInitialize));
            }
            else
            {
                try
                {
                    lbActualFlow.Text = Localizer.GetRequiredString("ActualFlow") + ":";
                    lbMeasFlow.Text = Localizer.GetRequiredString("MeasuredFlow") + ":";
                    lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                    boxInfo.Text = Localizer.GetRequiredString("FlowCalInfo");
                    btCalibrate.Text = Localizer.GetRequiredString("Calibrate");
                    if (useFlowEnable)
                    {
                        btFlowEnable.Text = Localizer.GetRequiredString("Enable");
                    }
                    else
                    {
                        btFlowEnable.Visible = false;
                    }

                    // Pump Controller Mods
                    if (flowId.Equals("OZONE_FLOW"))
                    {
                         measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_O3_FLOW");
                    }
                    else if (flowId.Equals("OUTPUT_FLOW"))
                    {
                        measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_OUTPUT_FLOW");
                    }
                    else if (flowId.Equals("PHOTO_FLOW"))
                    {
                        measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_SAMPLE_FLOW");
                    }
                    else if (flowId.Equals("OXY_FLOW"))
                    {
                        measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_OXY_FLOW_CCM");
                    }
                    else
                    {
                        // Fallback for ids without a special case; for example flowId "FLOW" reads
                        // "AI_SAMPLE_FLOW", the same tag "PHOTO_FLOW" uses.
                        measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_SAMPLE_" + flowId);
                    }

                    // Calibration tags are named by suffix, e.g. "OZONE_FLOW_CAL_CONTROL" and
                    // "OZONE_FLOW_CAL_STATE".
                    calCmd = Shell.TagsManager.FindByName<TagEnum>(flowId + "_CAL_CONTROL");
                    calState = Shell.TagsManager.FindByName<TagEnum>(flowId + "_CAL_STATE");
                    actualFlow = Shell.TagsManager.FindByName<TagDouble>(flowId + "_CAL_ACTUAL_FLOW_VALUE");

                    InitCheckAllowed();
                   
                    Invalidate();

                }
                catch (Exception exc)
                {
                    // Any lookup or localization failure is only logged; base.OnInitialize still
                    // runs in the finally block.
                    Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, exc.Message));
                }
                finally
                {
                    base.OnInitialize();
                }
            }
		}

		public override void OnCloseScreen()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnCloseScreen));
            }
            else
            {
                base.OnCloseScreen();
            }
		}

		public override void OnGotFocus()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
            }
            else
            {
                try
                {
                    // Default to a measured flow value if it has no value.
                    if (!actualFlow.IsValueValid)
                    {
                        // If measuredFlow or actualFlow was not found, this throws, is logged, and
                        // no handlers get attached.
                        actualFlow.Value = measuredFlow.Value;
                        actualFlow.IsValueValid = true;
                    }
                    
                    // Handlers are added on each focus gain and removed in OnLostFocus, so tag
                    // updates reach the screen only while it is shown.
                    calState.OnTagValueChange += new EventHandler<TagEventArgs>(OnFlowCalStateChange);
                    measuredFlow.OnTagValueChange += new EventHandler<TagEventArgs>(OnMeasuredFlowChange);
                    actualFlow.OnTagValueChange += new EventHandler<TagEventArgs>(OnSetptChange);

                    // Resets the enable step on every visit: without it Calibrate is usable at
                    // once; with it the operator must press Enable first.
                    flowEnabled = !useFlowEnable;
                    notifyResult = false;

                    // Refreshes all displays, because values may have changed while the handlers
                    // were detached.
                    updateFlowCalStatus();
                    updateMeasFlow();
                    updateActualFlow();

                }
                catch (Exception exc)
                {
                    Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, exc.Message));
                }
                finally
                {
                    base.OnGotFocus();
                }
            }
		}

		public override void OnLostFocus()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
            }
            else
            {
                try
                {
                    // Removing with a new delegate instance works because delegates compare equal
                    // by target and method.
                    calState.OnTagValueChange -= new EventHandler<TagEventArgs>(OnFlowCalStateChange);
                    measuredFlow.OnTagValueChange -= new EventHandler<TagEventArgs>(OnMeasuredFlowChange);
                    actualFlow.OnTagValueChange -= new EventHandler<TagEventArgs>(OnSetptChange);
                    // Leaving the screen with flow enabled writes CANCEL, so a flow started from
                    // this screen is cancelled when it loses focus.
                    if (useFlowEnable && flowEnabled)
                    {
                        calCmd.ValueStr = "CANCEL";
                    }

                }
                catch (Exception exc)
                {
                    Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, exc.Message));
                }
                finally
                {
                    base.OnLostFocus();
                }
            }
		}

		// apply skin colors to the controls and this page
        private void applySkin()
        {
            if (Shell == null)
            {
                return; // Design-time
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
            }
            else
            {
                HmiSkinner.Apply(this);
                HmiSkinner.Apply(boxInfo, SkinType.Regular);
                HmiSkinner.Apply(panelFlow, SkinType.Light);
                HmiSkinner.Apply(lbMeasFlow, SkinType.Light);
                HmiSkinner.Apply(lbMeasFlowVal, SkinType.Light);
                HmiSkinner.Apply(lbActualFlow, SkinType.Light);
                HmiSkinner.Apply(btActualFlow, SkinType.Editable);
                HmiSkinner.Apply(panelCalibrate, SkinType.Light);
                HmiSkinner.Apply(lbStatus, SkinType.Light);
                HmiSkinner.Apply(lbStatusVal, SkinType.Light);
                HmiSkinner.Apply(btCalibrate, SkinType.Light);
                HmiSkinner.Apply(btFlowEnable, SkinType.Light);
            }
        }

		/// <summary>
		/// Guards against a missing measuredFlow tag; updateActualFlow has no such check.
		/// </summary>
		void updateMeasFlow()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateMeasFlow));
            }
            else if (measuredFlow == null)
			{
				return;
			}
			else
            {
                lbMeasFlowVal.Text = String.Format("{0} {1}", measuredFlow.EU.HmiValueStr, measuredFlow.EU.HmiUnitsStr);
			}
		}

		void updateActualFlow()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateActualFlow));
            }
            else
            {
                btActualFlow.Text = String.Format("{0} {1}", actualFlow.EU.HmiValueStr, actualFlow.EU.HmiUnitsStr);
            }
		}
		
        bool isActive()
		{
			return calState.ValueStr == "CALIBRATING";
		}
		
		void updateFlowCalStatus()
		{
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateFlowCalStatus));
            }
            else
            {
                // States not listed here leave the status text and buttons unchanged.
                switch (calState.ValueStr)
                {
                    case "NEVER_RUN":
                        buttonLogic();
                        lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                        break;

                    case "FLOWING":
                        // The system reports flow running, so Calibrate becomes available; the
                        // FLOW command is then cleared as acknowledged.
                        flowEnabled = true;
                        buttonLogic();
                        lbStatusVal.Text = Localizer.GetRequiredString("Flowing");
                        if (calCmd.ValueStr.Equals("FLOW"))
                        {
                            calCmd.ValueStr = "NONE";
                        }
                        break;

                    case "CALIBRATING":
                        // Both buttons are disabled directly, without buttonLogic, so flowEnabled
                        // keeps its value for the state that follows.
                        btFlowEnable.Enabled = false;
                        btCalibrate.Enabled = false;
                        lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                        // calibrate state remains in calibrating until user stops it.
                        if (calCmd.ValueStr.Equals("CALIBRATE"))
                        {
                            calCmd.ValueStr = "NONE";
                        }
                        break;

                    case "CANCELED":
                        // Returns flowEnabled to the same starting value OnGotFocus uses.
                        flowEnabled = !useFlowEnable;
                        buttonLogic();
                        lbStatusVal.Text = Localizer.GetRequiredString("Canceled");
                        // Once the system reports cal is canceled, clear the cmd enum
                        // to avoid a spurious cancel later.
                        if (calCmd.ValueStr.Equals("CANCEL"))
                        {
                            notifyResult = false;
                            calCmd.ValueStr = "NONE";
                        }
                        break;

                    case "FAILED":
                        // Any command still pending is cleared so it cannot act again after the
                        // run ends.
                        if (!calCmd.ValueStr.Equals("NONE"))
                        {
                            calCmd.ValueStr = "NONE";
                        }
                        lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                        // The message box appears only if this screen started the run; the flag is
                        // then cleared so a repeated FAILED state does not show it twice.
                        if (notifyResult)
                        {
                            Shell.ShowMessageBox(Localizer.GetRequiredString("FlowCalResult"), Localizer.GetRequiredString("Failed"), MessageBoxButtons.OK);
                            notifyResult = false;
                        }

                        buttonLogic();
                        break;

                    case "SUCCESS":
                        if (!calCmd.ValueStr.Equals("NONE"))
                        {
                            calCmd.ValueStr = "NONE";
                        }
                        lbStatusVal.Text = Localizer.GetRequiredString("Success");
                        // No message box is shown for success; clearing the flag keeps a later
                        // FAILED from this run from raising one.
                        notifyResult = false;
                        buttonLogic();
                        break;
                }
            }
		}
        
		/// <summary>
		/// The two buttons are mutually exclusive: flowEnabled false enables Enable and disables
		/// Calibrate, and true does the reverse.
		/// </summary>
		void buttonLogic()
        {
            btCalibrate.Enabled = flowEnabled;
            btFlowEnable.Enabled = !flowEnabled;
        }

		/// <summary>
		/// Asks for confirmation, then arms notifyResult before writing CALIBRATE so the result of
		/// this run can be reported.
		/// </summary>
		void btFlowCalibrate_Click(object sender, EventArgs e)
		{
            if (InvokeRequired)
            {
                // The generic invoker carries sender and e through to the UI-thread call.
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btFlowCalibrate_Click), sender, e);
            }
            else if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"),
                Localizer.GetRequiredString("PerformFlowCal"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                notifyResult = true;
                calCmd.ValueStr = "CALIBRATE";
            }
		}

		/// <summary>
		/// Tag events may arrive off the UI thread; the update methods marshal themselves.
		/// </summary>
		void OnFlowCalStateChange(object sender, TagEventArgs e)
		{
            updateFlowCalStatus();
		}

		void OnMeasuredFlowChange(object sender, TagEventArgs e)
		{   
            updateMeasFlow();
		}

		void btActualFlow_Click(object sender, EventArgs e)
		{
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btActualFlow_Click), sender, e);
            }
            else
            {
                try
                {
                    if (actualFlow != null)
                    {
                        // The editor's returned string is written back through the
                        // engineering-units view; any exception is silently ignored.
                        actualFlow.EU.HmiValueStr = Shell.ShowEditor(actualFlow);
                    }
                }
                catch { }
            }
        }

        void btEnable_Click(object sender, EventArgs e)
        {
            try
            {
               // The button is hidden when useFlowEnable is false, so this check only matters if
               // Click is raised another way.
               if (useFlowEnable)
                {
                   calCmd.ValueStr = "FLOW";
                }
            }
            catch { }
        }

        void OnSetptChange(object sender, TagEventArgs e)
		{
			updateActualFlow();
		}

        //Pump controller mod
        protected override void InitCheckAllowed700()
        {
            // Subscribing means a change to the FO_PHOTO option re-runs the base class's
            // display-allowed handling.
            optPhoto = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");
            optPhoto.OnTagValueChange += new EventHandler<TagEventArgs>(DisplayAllow_TagValueChange);
        }

        //Pump controller mod
        protected override Boolean CheckAllowed700()
        {
            // The screen is allowed only while the FO_PHOTO option tag is true.
            return optPhoto.Value;
        }

	    #region Generated Designer Code

	    /// <summary> 
	    /// Clean up any resources being used.
	    /// </summary>
	    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	    protected override void Dispose( bool disposing )
	    {
		    // Designer-created components are disposed only on an explicit Dispose, not from a
		    // finalizer.
		    if (disposing && (components != null))
		    {
			    components.Dispose();
		    }
		    base.Dispose( disposing );
	    }

	    /// <summary> 
	    /// Required method for Designer support - do not modify 
	    /// the contents of this method with the code editor.
	    /// </summary>
	    private void InitializeComponent()
	    {
            this.panelCanvas = new System.Windows.Forms.Panel();
            this.panelFlow = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbMeasFlowVal = new Cylavel.HMI.Controls.HmiLabel();
            this.btActualFlow = new Cylavel.HMI.Controls.HmiButton();
            this.lbActualFlow = new Cylavel.HMI.Controls.HmiLabel();
            this.lbMeasFlow = new Cylavel.HMI.Controls.HmiLabel();
            this.panelCalibrate = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
            this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
            this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
            this.boxInfo = new Cylavel.HMI.Controls.HmiLabel();
            this.btFlowEnable = new Cylavel.HMI.Controls.HmiButton();
            this.panelFlow.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCanvas
            // 
            this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCanvas.Location = new System.Drawing.Point(0, 0);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new System.Drawing.Size(597, 393);
            // 
            // panelFlow
            // 
            this.panelFlow.BorderColor = System.Drawing.Color.Black;
            this.panelFlow.Controls.Add(this.lbMeasFlowVal);
            this.panelFlow.Controls.Add(this.btActualFlow);
            this.panelFlow.Controls.Add(this.lbActualFlow);
            this.panelFlow.Controls.Add(this.lbMeasFlow);
            this.panelFlow.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelFlow.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.panelFlow.Location = new System.Drawing.Point(43, 96);
            this.panelFlow.Name = "panelFlow";
            this.panelFlow.Radius = 24;
            this.panelFlow.Size = new System.Drawing.Size(510, 124);
            // 
            // lbMeasFlowVal
            // 
            this.lbMeasFlowVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasFlowVal.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasFlowVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasFlowVal.Location = new System.Drawing.Point(246, 13);
            this.lbMeasFlowVal.Name = "lbMeasFlowVal";
            this.lbMeasFlowVal.Size = new System.Drawing.Size(217, 44);
            this.lbMeasFlowVal.Text = "Units";
            this.lbMeasFlowVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.lbMeasFlowVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btActualFlow
            // 
            this.btActualFlow.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btActualFlow.DisabledBackColor = System.Drawing.Color.Empty;
            this.btActualFlow.DisabledColor = System.Drawing.Color.Empty;
            this.btActualFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btActualFlow.ForeColor = System.Drawing.Color.White;
            this.btActualFlow.Location = new System.Drawing.Point(236, 66);
            this.btActualFlow.Name = "btActualFlow";
            this.btActualFlow.Size = new System.Drawing.Size(237, 50);
            this.btActualFlow.TabIndex = 3;
            this.btActualFlow.Text = "Units";
            this.btActualFlow.Click += new System.EventHandler(this.btActualFlow_Click);
            // 
            // lbActualFlow
            // 
            this.lbActualFlow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbActualFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbActualFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbActualFlow.Location = new System.Drawing.Point(3, 69);
            this.lbActualFlow.Name = "lbActualFlow";
            this.lbActualFlow.Size = new System.Drawing.Size(226, 44);
            this.lbActualFlow.Text = "Actual Flow:";
            this.lbActualFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbActualFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbMeasFlow
            // 
            this.lbMeasFlow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbMeasFlow.BackColor = System.Drawing.Color.Transparent;
            this.lbMeasFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMeasFlow.Location = new System.Drawing.Point(3, 13);
            this.lbMeasFlow.Name = "lbMeasFlow";
            this.lbMeasFlow.Size = new System.Drawing.Size(226, 44);
            this.lbMeasFlow.Text = "Measured Flow:";
            this.lbMeasFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMeasFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.btFlowEnable);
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
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
            this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCalibrate.Location = new System.Drawing.Point(240, 72);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new System.Drawing.Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new System.EventHandler(this.btFlowCalibrate_Click);
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(63, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(470, 79);
            this.boxInfo.Text = "To adjust the Actual Flow setting, click the value.  Press the Calibrate button t" +
                "o proceed.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.Wrap;
            // 
            // btFlowEnable
            // 
            this.btFlowEnable.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btFlowEnable.DisabledBackColor = System.Drawing.Color.Empty;
            this.btFlowEnable.DisabledColor = System.Drawing.Color.Empty;
            this.btFlowEnable.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btFlowEnable.Location = new System.Drawing.Point(30, 72);
            this.btFlowEnable.Name = "btEnable";
            this.btFlowEnable.Size = new System.Drawing.Size(160, 50);
            this.btFlowEnable.TabIndex = 0;
            this.btFlowEnable.Text = "Enable";
            this.btFlowEnable.Click += new System.EventHandler(this.btEnable_Click);
            // 
            // FlowCalScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelFlow);
            this.Controls.Add(this.panelCalibrate);
            this.Name = "FlowCalScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelFlow.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
