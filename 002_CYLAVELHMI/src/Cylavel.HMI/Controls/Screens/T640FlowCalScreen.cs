/*
 * Drives one flow channel's calibration through tags whose names are built from the flow id.
 * Start, Stop and Calibrate write command strings to the control tag, and changes in the state tag
 * update the status label and which buttons are enabled. OnInitialize must run first to look up
 * the tags by name. OnGotFocus then subscribes to tag changes and refreshes the display, and
 * OnLostFocus clears the ambient temperature override and unsubscribes. Methods that may be called
 * off the UI thread call themselves again on it through Invoke.
 */
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
   public partial class T640FlowCalScreen : HmiScreen
   {
      /// <summary>
      /// Looks up the option tag and subscribes DisplayAllow_TagValueChange, so permission is
      /// checked again whenever the option changes.
      /// </summary>
      protected override void InitCheckAllowed640()
      {
         opt640X = Shell.TagsManager.FindByName<TagBool>("FO_640X");
         opt640X.OnTagValueChange += new System.EventHandler<TagEventArgs>(DisplayAllow_TagValueChange);
      }
      /// <summary>
      /// FLOW5 is always allowed, FLOW11 only while the option tag is true, and any other id
      /// always. For example, id "11" gives "FLOW11", which is refused while FO_640X is false.
      /// opt640X must already be set here or the FLOW11 case throws.
      /// </summary>
      protected override bool CheckAllowed640()
      {
         if (flowId == "FLOW5")
            return true;
         return (flowId != "FLOW11") || opt640X.Value;
      }
      /// <summary>
      /// Passes an empty id, so flowId stays "FLOW" and tag names become, for example,
      /// "FLOW_CAL_CONTROL" and "AI_SAMPLE_FLOW".
      /// </summary>
      public T640FlowCalScreen(string title) : this(title, string.Empty)
      {
      }

      /// <summary>
      /// digOutBaseName is ignored; only title and id are passed on.
      /// </summary>
      public T640FlowCalScreen(string title, string id, string digOutBaseName) 
         : this(title, id)
      {

      }
      /// <summary>
      /// Prefix that the constructor completes with the id; every per-channel tag name below is
      /// derived from it.
      /// </summary>
      string flowId = "FLOW";
      public T640FlowCalScreen(string title, string id)
         : base(title)
      {
         // For example, id "5" gives "FLOW5", so the control tag is "FLOW5_CAL_CONTROL".
         flowId += id;
         

         InitializeComponent();
         // Must follow InitializeComponent because it styles the controls created there. It
         // returns at once while Shell is null.
         applySkin();

         HelpTitle = Cylavel.Common.Localizer.GetRequiredString("FlowCalHelpTitle");
         HelpText = Cylavel.Common.Localizer.GetRequiredString("FlowCalHelp");
      }

      /// <summary>
      /// Written with "START", "STOP", "CALIBRATE" or "NONE" through ValueStr; calState is only
      /// read, as a string.
      /// </summary>
      TagEnum calCmd;
      TagEnum calState;

      TagDouble measuredFlow;
      TagDouble actualFlow;
      TagBool opt640X;
      TagBool tempOverride;

      /// <summary>
      /// Set true when a calibration is confirmed in btFlowCalibrate_Click and reset to false each
      /// time the screen gains focus.
      /// </summary>
      bool notifyResult = false;

      public override void OnInitialize()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(OnInitialize));
            return;
         }

         try
         {
            lbActualFlow.Text = Localizer.GetRequiredString("ActualFlow") + ":";
            lbMeasFlow.Text = Localizer.GetRequiredString("MeasuredFlow") + ":";
            lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
            btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

            // Resolves the tags for this channel only; a lookup failure is caught below and logged
            // with the screen title.
            calCmd = Shell.TagsManager.FindByName<TagEnum>(flowId + "_CAL_CONTROL");
            calState = Shell.TagsManager.FindByName<TagEnum>(flowId + "_CAL_STATE");

            measuredFlow = Shell.TagsManager.FindByName<TagDouble>("AI_SAMPLE_" + flowId);
            actualFlow = Shell.TagsManager.FindByName<TagDouble>(flowId + "_CAL_ACTUAL_FLOW_VALUE");
            tempOverride = Shell.TagsManager.FindByName<TagBool>("OPC_AMBIENT_TEMP_OVERRIDE");
            // The two widgets look up their own tags from the tagName values set in the designer.
            TMW_temp.OnInitialize();
            tagModifyWidget1.OnInitialize();
            InitCheckAllowed();
            Invalidate();

        
         }
         catch (System.Exception ex)
         {
            Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
         }
         finally
         {
            // Runs even if a lookup threw, so base initialization always completes.
            base.OnInitialize();
         }
      }

      public override void OnCloseScreen()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(OnCloseScreen));
            return;
         }
         base.OnCloseScreen();
      }

      public override void OnGotFocus()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(OnGotFocus));
            return;
         }

         try
         {
			// With no valid actual value yet, the actual flow is seeded from the measured flow, so
			// the operator starts editing from the current reading.
			if (!actualFlow.IsValueValid)
			{
				actualFlow.Value = measuredFlow.Value;
				actualFlow.IsValueValid = true;
			}

            // Added on every focus and removed in OnLostFocus; keeping the two in pairs leaves one
            // handler per tag.
            tempOverride.OnTagValueChange += new System.EventHandler<TagEventArgs>(OnOverrideChange);
            calState.OnTagValueChange += new System.EventHandler<TagEventArgs>(OnFlowCalStateChange);
            measuredFlow.OnTagValueChange += new System.EventHandler<TagEventArgs>(OnMeasuredFlowChange);
            actualFlow.OnTagValueChange += new System.EventHandler<TagEventArgs>(OnSetptChange);

            notifyResult = false;

            // Change events only report later changes, so the current values are drawn right away.
            updateFlowCalStatus();
            updateMeasFlow();
            updateActualFlow();
         }
         catch (System.Exception ex)
         {
            Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
         }
         finally
         {
            base.OnGotFocus();
         }
      }

      public override void OnLostFocus()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(OnLostFocus));
            return;
         }

         try
         {
			 // The override is cleared while OnOverrideChange is still subscribed, so a change
			 // event raised here can still update the widget.
			 tempOverride.Value = false;
			 tempOverride.OnTagValueChange -= new System.EventHandler<TagEventArgs>(OnOverrideChange);
			 // Removing with a new delegate works because delegates compare equal by target and
			 // method.
			 calState.OnTagValueChange -= new System.EventHandler<TagEventArgs>(OnFlowCalStateChange);
			 measuredFlow.OnTagValueChange -= new System.EventHandler<TagEventArgs>(OnMeasuredFlowChange);
			 actualFlow.OnTagValueChange -= new System.EventHandler<TagEventArgs>(OnSetptChange);
         }
         catch (System.Exception ex)
         {
            Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
         }
         finally
         {
            base.OnLostFocus();
         }
      }

      void applySkin()
      {
         if (Shell == null)
            return;

         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(applySkin));
            return;
         }

         // The whole screen is skinned first, then each panel and control is given its own skin
         // type; only the actual flow button gets the Editable skin.
         HmiSkinner.Apply(this);
         HmiSkinner.Apply(panelTemp, SkinType.Light);

         HmiSkinner.Apply(panelFlow, SkinType.Light);
         HmiSkinner.Apply(lbMeasFlow, SkinType.Light);
         HmiSkinner.Apply(lbMeasFlowVal, SkinType.Light);
         HmiSkinner.Apply(lbActualFlow, SkinType.Light);
         HmiSkinner.Apply(btActualFlow, SkinType.Editable);

         HmiSkinner.Apply(panelCalibrate, SkinType.Light);
         HmiSkinner.Apply(lbStatus, SkinType.Light);
         HmiSkinner.Apply(lbStatusVal, SkinType.Light);
         HmiSkinner.Apply(btCalibrate, SkinType.Light);

         HmiSkinner.Apply(panelStartStop, SkinType.Light);
         HmiSkinner.Apply(btnStart, SkinType.Light);
         HmiSkinner.Apply(btnStop, SkinType.Light);
      }

      void updateMeasFlow()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(updateMeasFlow));
            return;
         }

        // Guards against a change event or refresh arriving before OnInitialize has found the tag.
        if (measuredFlow == null)
            return;
         lbMeasFlowVal.Text =
             string.Format("{0} {1}", measuredFlow.EU.HmiValueStr, measuredFlow.EU.HmiUnitsStr);
      }

      void updateActualFlow()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(updateActualFlow));
            return;
         }
         // Shows the engineering-unit value string, a space, then the units string.
         btActualFlow.Text =
             string.Format("{0} {1}", actualFlow.EU.HmiValueStr, actualFlow.EU.HmiUnitsStr);
      }

      bool isActive()
      {
         string state = calState.ValueStr;
         // True only when the state string is exactly "CALIBRATING"; a null string gives false.
         return state != null && state.Equals("CALIBRATING");
      }

      void updateFlowCalStatus()
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(updateFlowCalStatus));
            return;
         }

         // NEVER_RUN and IDLE enable only Start. RUNNING enables Calibrate, Stop and the actual
         // flow edit. SUCCESS and FAILED change the label but leave the buttons as they were. Any
         // other string changes nothing.
         switch (calState.ValueStr)
         {
            case "NEVER_RUN":
               lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
               btCalibrate.Enabled = false;
               btnStart.Enabled = true;
               btnStop.Enabled = false;
               btActualFlow.Enabled = false;
               break;
            case "RUNNING":
               lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
               btCalibrate.Enabled = true;
               btnStart.Enabled = false;
               btnStop.Enabled = true;
               btActualFlow.Enabled = true;
               // Clears an answered START back to "NONE" once the controller reports RUNNING, so
               // the command is not left pending.
               if (calCmd.ValueStr.Equals("START"))
               {
                  calCmd.ValueStr = "NONE";
               }
               break;
            case "SUCCESS":
               lbStatusVal.Text = Localizer.GetRequiredString("Success");
               calCmd.ValueStr = "NONE";
               break;
            case "FAILED":
               lbStatusVal.Text = Localizer.GetRequiredString("Failed");
               calCmd.ValueStr = "NONE";
               break;
            case "IDLE":
               lbStatusVal.Text = Localizer.GetRequiredString("Idle");
               btCalibrate.Enabled = false;
               btnStart.Enabled = true;
               btnStop.Enabled = false;
               btActualFlow.Enabled = false;
               calCmd.ValueStr = "NONE";
               break;
            default: break;
         }
      }


      void btFlowCalibrate_Click(object sender, System.EventArgs e)
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker<object, System.EventArgs>(btFlowCalibrate_Click), sender, e);
            return;
         }

         // The command is written only after the operator answers Yes; No leaves the tags
         // untouched.
         if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmCalibration"), Localizer.GetRequiredString("PerformFlowCal"), MessageBoxButtons.YesNo) == DialogResult.Yes)
         {
            notifyResult = true;
            calCmd.ValueStr = "CALIBRATE";
         }
      }

      void OnFlowCalStateChange(object sender, TagEventArgs e)
      {
         updateFlowCalStatus();
      }

      void OnMeasuredFlowChange(object sender, TagEventArgs e)
      {
         updateMeasFlow();
      }

      void OnOverrideChange(object sender, TagEventArgs e)
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker<object, TagEventArgs>(OnOverrideChange), sender, e);
            return;
         }
         // The temperature widget can be edited only while the override tag is true.
         TMW_temp.ForceReadOnlyButton = !tempOverride.Value;
      }

      private void btActualFlow_Click(object sender, System.EventArgs e)
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker<object, System.EventArgs>(btActualFlow_Click), sender, e);
            return;
         }

         try
         {
            if (actualFlow != null)
            {
               // The editor's result is written back through the engineering-unit string.
               // Exceptions are swallowed, so a failed edit does not reach the caller.
               actualFlow.EU.HmiValueStr =  Shell.ShowEditor(actualFlow);
            }
         }
         catch
         {
         }
      }

      


      void OnSetptChange(object sender, TagEventArgs e)
      {
         updateActualFlow();
      }

      private void btnStart_Click(object sender, System.EventArgs e)
      {
         // Answered in updateFlowCalStatus, which resets the command to "NONE" when the state
         // turns RUNNING.
         calCmd.ValueStr = "START";
      }

      private void btnStop_Click(object sender, System.EventArgs e)
      {
         // Stop only writes the command; the buttons change later, when the state tag reports the
         // new state.
         calCmd.ValueStr = "STOP";
      }

      /// <summary>
      /// Wired by the designer. Off the UI thread it hands the call to btActualFlow_Click;
      /// otherwise it does the same edit here.
      /// </summary>
      private void btActualFlow_Click_1(object sender, System.EventArgs e)
      {
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker<object, System.EventArgs>(btActualFlow_Click), sender, e);
            return;
         }

         try
         {
            if (actualFlow != null)
            {
               actualFlow.EU.HmiValueStr = Shell.ShowEditor(actualFlow);
            }
         }
         catch
         {
         }
      }

      private void btCalibrate_Click(object sender, System.EventArgs e)
      {
         // Writes the command at once, with no confirmation dialog and without setting
         // notifyResult.
         calCmd.ValueStr = "CALIBRATE";
      }

     
   }
}
