/*
 * Drives calibration of the analog outputs by writing command strings to a shared command tag and
 * reacting to one state tag per output channel. OnInitialize looks up the command, state and
 * target-voltage tags, so it must run before OnGotFocus, which reads them. OnGotFocus builds the
 * channel list, subscribes to every state tag and picks up any calibration already running. Button
 * clicks write commands, and state changes flow through OnCalStateChanged into updateCalStatus,
 * which sets which buttons are enabled and whether manual adjustment is live. OnLostFocus
 * unsubscribes, cancels an unfinished manual calibration and discards the channel list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.HMI;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Library;
using System.Collections;
using Cylavel.Library.AnalogOutput;
using Cylavel.Tags.Outputs;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
  public class AnalogOutputsCalScreen : HmiScreen
  {
    /// <summary>
    /// Local tag built anew on every OnGotFocus, not taken from the tags manager; each item's
    /// Description holds the channel number as text, or "0" for the single AUTO entry.
    /// </summary>
    TagEnum channelTag;
    TagEnum calCmd;
    /// <summary>
    /// One state tag per channel in channel order, so channel ch is at index ch - 1.
    /// </summary>
    IList<TagEnum> states;
    /// <summary>
    /// Highest-numbered mapped channel flagged as auto, because the ascending scan overwrites it; 0
    /// means no auto channel exists.
    /// </summary>
    int lastAuto = 0;
    /// <summary>
    /// Set only when a channel's state reaches MANUAL ZERO or MANUAL SPAN; it gates the step
    /// buttons and makes OnLostFocus send CANCEL.
    /// </summary>
    bool manualCalInProg = false;
    /// <summary>
    /// Chooses which target tag the step buttons change: targetZero when true, targetSpan
    /// otherwise.
    /// </summary>
    bool manualZeroInProg = false;
    TagDouble targetZero;
    TagDouble targetSpan;

    public AnalogOutputsCalScreen(String title)
      : base(title)
    {
      InitializeComponent();

      applySkin();

      HelpTitle = Localizer.GetRequiredString("AnalogOutputsCalHelpTitle");
      HelpText = Localizer.GetRequiredString("AnalogOutputsCalHelp");
    }

    /// <summary>
    /// Marshals onto the UI thread. A failed lookup is logged rather than thrown, and
    /// base.OnInitialize still runs through the finally block.
    /// </summary>
    public override void OnInitialize()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(delegate() { this.OnInitialize(); }));
        return;
      }

      try
      {
        lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
        lbSigOut.Text = Localizer.GetRequiredString("SignalOut");
        lbManual.Text = Localizer.GetRequiredString("ManualAdjust");
        btAccept.Text = Localizer.GetRequiredString("Accept");
        btCancel.Text = Localizer.GetRequiredString("Cancel");
        btOutput.Text = Localizer.GetRequiredString("Output");
        btStart.Text = Localizer.GetRequiredString("Start");

        calCmd = Shell.TagsManager.FindByName<TagEnum>("AO_CAL_CONTROL");
        states  = new List<TagEnum>();
        // Channels are numbered from 1, so the tag for channel 1 lands at states[0].
        for (int stateGroupNumber = 1; stateGroupNumber <= AnalogOut.NUM_AO_CHANNELS; stateGroupNumber++)
        {
          states.Add(Shell.TagsManager.FindByName<TagEnum>(AnalogOut.MakeStateTagName(stateGroupNumber)));
        }
        targetZero = Shell.TagsManager.FindByName<TagDouble>("AO_OUTPUT_TARGET_ZERO_VOLTAGE");
        targetSpan = Shell.TagsManager.FindByName<TagDouble>("AO_OUTPUT_TARGET_SPAN_VOLTAGE");
        Invalidate();
      }
      catch (Exception ex)
      {
        Shell.Log.Error(String.Format("Failed to initialize Analog Outputs Calibration screen [{0}]: {1}", Title, ex.Message));
      }
      finally
      {
        base.OnInitialize();
      }
    }

    public override void OnGotFocus()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(delegate() { this.OnGotFocus(); }));
        return;
      }

      // Build the channel list from the mapped outputs, listing the
      // auto outputs as a single "AUTO" entry
      List<EnumItem> enumChannels = new List<EnumItem>();
      // Reset because the list is rebuilt on every focus and the mapping may have changed since
      // the last one.
      lastAuto = 0;
      for (int ch = 1; ch <= AnalogOut.NUM_AO_CHANNELS; ch++)
      {
        // Loads each channel's current mapping, so outputs that are not mapped never appear in the
        // list.
        TagAnalogOutput theOutput = new TagAnalogOutput(Shell.TagsManager, ch);
        theOutput.Load();
        if (theOutput.IsMapped())
        {
          // Auto outputs are not listed one by one; they are folded into the single AUTO entry
          // added after the loop.
          if (theOutput.IsAuto())
          {
            lastAuto = ch;
          }
          else
          {
            string channel = ch.ToString();
            EnumItem item = new EnumItem("OUT " + channel);
            item.Description = channel;
            enumChannels.Add(item);
          }
        }
      }
      if (lastAuto > 0)
      {
        EnumItem item = new EnumItem("AUTO");
        // The "0" description marks AUTO; updateOutput and btStart_Click both treat channel 0 as
        // the auto run.
        item.Description = "0";
        enumChannels.Add(item);
      }
      enumChannels.Sort();

      TagEnum.Properties tEnum = new TagEnum.Properties();
      tEnum.Name = tEnum.HmiLabel = "channelTag";
      tEnum.Enums = enumChannels;
      tEnum.IsValueValid = true;
      channelTag = new TagEnum("channelTag", tEnum);
      // When any auto output exists, AUTO is preselected; otherwise the tag's default selection
      // stands.
      if (lastAuto > 0)
      {
        channelTag.HmiValueStr = "AUTO";
      }

      // updateOutput needs channelTag populated first, and initState then resets the manual flags
      // and writes NONE to the command tag.
      updateOutput();
      initState();

      manualCalInProg = false;
      enableManualAdjust();
      calCmd.ValueStr = "NONE";

      try
      {
        // Each state is checked right after subscribing, so a calibration already running when the
        // screen opens is shown at once instead of waiting for the next change.
        foreach (TagEnum state in states)
        {
          state.OnTagValueChange += OnCalStateChanged;
          if (isCalInProg(state))
          {
            updateCalStatus(state.HmiValueStr);
          }
        }
      }
      catch (Exception ex)
      {
        Shell.Log.Error(String.Format("Failed to attach Analog Outputs Calibration State event handler [{0}]: {1}", Title, ex.Message));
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
        this.Invoke(new MethodInvoker(delegate() { this.OnLostFocus(); }));
        return;
      }

      // Unsubscribes from every state tag so that changes arriving while the screen is hidden do
      // not touch its controls.
      try
      {
        foreach (TagEnum state in states)
        {
          state.OnTagValueChange -= OnCalStateChanged;
        }
      }
      catch (Exception ex)
      {
        Shell.Log.Error(String.Format("Failed to remove Analog Outputs Calibration State event handler [{0}]: {1}", Title, ex.Message));
      }
      finally
      {
        // An unfinished manual calibration is cancelled when the operator leaves, and a message
        // tells them so; any exception here is swallowed so cleanup still continues.
        if (manualCalInProg)
        {
          try
          {
            calCmd.ValueStr = "CANCEL";
            Shell.ShowMessageBox(Localizer.GetRequiredString("CalCanceled"), Localizer.GetRequiredString("CalCanceledMsg"),
              MessageBoxButtons.OK, true);
          }
          catch
          {
          }
        }
        // channelTag is recreated on the next OnGotFocus, so its items are cleared and the tag is
        // disposed here.
        channelTag.Enums.Clear();
        channelTag.Dispose();

        base.OnLostFocus();
      }
    }

    private void applySkin()
    {
      // Skip this when not running inside the shell
      if (Shell == null)
      {
        return;
      }

      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(delegate() { this.applySkin(); }));
        return;
      }

      // The screen receives the base skin first, then individual panels and controls receive their
      // specific skin types.
      HmiSkinner.Apply(this);

      HmiSkinner.Apply(panelOut, SkinType.Light);
      HmiSkinner.Apply(lbSigOut, SkinType.Light);
      HmiSkinner.Apply(btOutput, SkinType.Editable);

      HmiSkinner.Apply(panelCfg, SkinType.Light);
      HmiSkinner.Apply(panelCalStatus, SkinType.Sub);
      HmiSkinner.Apply(lbStatus, SkinType.Sub);
      HmiSkinner.Apply(lbStatusVal, SkinType.Sub);
      HmiSkinner.Apply(btStart, SkinType.Light);
      HmiSkinner.Apply(btCancel, SkinType.Light);

      HmiSkinner.Apply(panelManual, SkinType.Light);
      HmiSkinner.Apply(lbManual, SkinType.Light);
      HmiSkinner.Apply(btAccept, SkinType.Light);
      HmiSkinner.Apply(btUp1, SkinType.Light);
      HmiSkinner.Apply(btUp10, SkinType.Light);
      HmiSkinner.Apply(btUp100, SkinType.Light);
      HmiSkinner.Apply(btDown1, SkinType.Light);
      HmiSkinner.Apply(btDown10, SkinType.Light);
      HmiSkinner.Apply(btDown100, SkinType.Light);
    }

    /// <summary>
    /// Step buttons are enabled only when the full step fits inside the EU range. Example: with
    /// EuMin 0, EuMax 1000 and a value of 950, +1 is enabled (950 &lt; 1000), +10 is enabled (950
    /// &lt;= 990) and +100 is disabled (950 &gt; 900). Outside manual calibration every step button
    /// and Accept are disabled.
    /// </summary>
    private void enableManualAdjust()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(delegate() { this.enableManualAdjust(); }));
        return;
      }

      if (manualCalInProg)
      {
        TagDouble target;

        if (manualZeroInProg)
        {
          target = targetZero;
        }
        else
        {
          target = targetSpan;
        }
        btUp1.Enabled    = (target.Value < target.EuMax);
        btUp10.Enabled   = (target.Value <= target.EuMax - 10.0);
        btUp100.Enabled  = (target.Value <= target.EuMax - 100.0);
        btDown1.Enabled  = (target.Value > target.EuMin);
        btDown10.Enabled = (target.Value >= target.EuMin + 10.0);
        btDown100.Enabled = (target.Value >= target.EuMin + 100.0);
        btAccept.Enabled = true;
      }
      else
      {
        btUp1.Enabled = false;
        btUp10.Enabled = false;
        btUp100.Enabled = false;
        btDown1.Enabled = false;
        btDown10.Enabled = false;
        btDown100.Enabled = false;
        btAccept.Enabled = false;
      }
    }

    /// <summary>
    /// Adds the step to the active target, clamps the result to [EuMin, EuMax], then refreshes the
    /// buttons. Example: a value of 0.5 with EuMin 0 leaves -1 enabled (0.5 &gt; 0); pressing it
    /// gives -0.5, which is clamped to 0, and -1 then turns off.
    /// </summary>
    private void manualAdjust(int inc)
    {
      TagDouble target;

      if (manualZeroInProg)
      {
        target = targetZero;
      }
      else
      {
        target = targetSpan;
      }
      target.Value += inc;
      if (target.Value > target.EuMax) target.Value = target.EuMax;
      else if (target.Value < target.EuMin) target.Value = target.EuMin;
      enableManualAdjust();
    }

    /// <summary>
    /// True only for the three running suffixes. The leading space is part of the text StateSuffix
    /// returns, and the comparison depends on it.
    /// </summary>
    private bool isCalInProg(TagEnum tag)
    {
      String message = AnalogOut.StateSuffix(tag.HmiValueStr);

      return (message == " AUTO") ||
             (message == " MANUAL ZERO") ||
             (message == " MANUAL SPAN");
    }

    private void updateCalState(string state)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<string>(updateCalState), new object[] { state });
        return;
      }

      lbStatusVal.Text = state;
    }

    /// <summary>
    /// Shows the selected entry and its status. Example: the item "OUT 3" has Description "3" and
    /// shows states[2]'s text, AUTO ("0") shows "Idle", and an unparsable description shows blank.
    /// With no mapped channels the button reads "No Map".
    /// </summary>
    private void updateOutput()
    {
      if (channelTag.Enums.Count > 0)
      {
          btOutput.Text = channelTag.HmiValueStr;

          try
          {
              int theChannel = int.Parse(channelTag.Value.Description);
              if (theChannel != 0)
              {
                  updateCalState(states[theChannel - 1].HmiValueStr);
              }
              else
              {
                  updateCalState("Idle");
              }
          }
          catch
          {
              updateCalState("");
          }
      }
      else
      {
        btOutput.Text = "No Map";
        updateCalState("");
      }
    }

    /// <summary>
    /// Returns the controls to the idle layout. The output chooser is enabled only when there is
    /// more than one entry to choose from, and Start is enabled whenever there is at least one
    /// entry.
    /// </summary>
    private void initState()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(delegate() { this.initState(); }));
        return;
      }

      bool channels = channelTag.Enums.Count > 0;

      btOutput.Enabled = (channelTag.Enums.Count > 1);
      btStart.Enabled = channels;
      btCancel.Enabled = false;

      manualCalInProg = false;
      manualZeroInProg = false;
      enableManualAdjust();
      calCmd.ValueStr = "NONE";
    }

    /// <summary>
    /// Shows the raw state text, then sets up the controls from its suffix. The state may come from
    /// any channel, not only the one selected.
    /// </summary>
    private void updateCalStatus( string state )
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<string>(updateCalStatus), new object[] { state });
        return;
      }

      updateCalState(state);

      switch (AnalogOut.StateSuffix(state))
      {
        // Idle case
        case "NEVER_RUN":
          initState();
          break;
        // Cal in progress cases
        case " AUTO":
          // An auto run leaves only Cancel available, and the command tag goes back to NONE once
          // the state shows the run has started.
          btOutput.Enabled = false;
          btStart.Enabled = false;
          btCancel.Enabled = true;
          calCmd.ValueStr = "NONE";
          break;
        case " MANUAL ZERO":
          btOutput.Enabled = false;
          btStart.Enabled = false;
          btCancel.Enabled = true;
          // Manual zero makes the step buttons adjust targetZero; manual span below does the same
          // for targetSpan.
          manualCalInProg = true;
          manualZeroInProg = true;
          enableManualAdjust();
          calCmd.ValueStr = "NONE";
          break;
        case " MANUAL SPAN":
          btOutput.Enabled = false;
          btStart.Enabled = false;
          btCancel.Enabled = true;
          manualCalInProg = true;
          manualZeroInProg = false;
          enableManualAdjust();
          calCmd.ValueStr = "NONE";
          break;
        // Failed cases
        case " FAILED AUTO":
        case " FAILED OFFSET":
        case " FAILED SLOPE":
          // Any message box still open is closed first, the state text is shown as the result, and
          // the screen returns to idle.
          Shell.CloseMessageBox();
          Shell.ShowMessageBox(Localizer.GetRequiredString("CalResult"), state, MessageBoxButtons.OK);
          initState();
          break;
        // Completion cases
        case " CANCELED":
        case " SUCCESS":
          // In a manual calibration only any open message box is closed. In an auto run each
          // channel reports completion separately, so the completion message appears only when the
          // channel saved as lastAuto reports.
          if (manualCalInProg)
          {
            Shell.CloseMessageBox();
          }
          else
          {
            if (AnalogOut.StateChannel(state) == lastAuto)
            {
              Shell.CloseMessageBox();
              Shell.ShowMessageBox(Localizer.GetRequiredString("CalResult"), Localizer.GetRequiredString("AUTOSUCCESS"), MessageBoxButtons.OK);
            }
          }
          initState();
          break;

      }
    }

    /// <summary>
    /// If the tag already holds cmd, NONE is written first so that writing cmd again is a real
    /// change of value. Example: a second Accept after an earlier one writes NONE, then ACCEPT.
    /// </summary>
    private void SetCmdWithChange(string cmd)
    {
      if (calCmd.ValueStr == cmd)
      {
        calCmd.ValueStr = "NONE";
      }
      calCmd.ValueStr = cmd;
    }


    /// <summary>
    /// Opens the shell's editor on channelTag and refreshes only when the choice differs from the
    /// current one; any exception from the editor is swallowed.
    /// </summary>
    private void btOutput_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btOutput_Click), new object[] { sender, e });
        return;
      }

      try
      {
        string edited = Shell.ShowEditor(channelTag);
        if (edited != channelTag.HmiValueStr)
        {
          channelTag.HmiValueStr = edited;
          updateOutput();
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// A description of "0", or one that cannot be parsed, sends "AUTO"; otherwise the description
    /// is embedded, so Description "3" sends "AO3 MANUAL". Plain assignment is used here, not
    /// SetCmdWithChange.
    /// </summary>
    private void btStart_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btStart_Click), new object[] { sender, e });
        return;
      }

      int theChannel;
      try
      {
          theChannel = int.Parse(channelTag.Value.Description);
      }
      catch
      {
          theChannel = 0;
      }
      if (theChannel == 0)
      {
          calCmd.ValueStr = "AUTO";
      }
      else
      {
          calCmd.ValueStr = "AO" + channelTag.Value.Description + " MANUAL";
      }
    }

    /// <summary>
    /// CANCEL is sent only after the operator answers Yes to the confirmation box.
    /// </summary>
    private void btCancel_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btCancel_Click), new object[] { sender, e });
        return;
      }

      try
      {
        if (Shell.ShowMessageBox(Localizer.GetRequiredString("Cancel"), Localizer.GetRequiredString("CancelCalMsg"),
          MessageBoxButtons.YesNo, true) == DialogResult.Yes)
        {
          SetCmdWithChange("CANCEL");
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// ACCEPT uses SetCmdWithChange, so pressing it again for the span step after accepting the
    /// zero step still changes the tag.
    /// </summary>
    private void btAccept_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btAccept_Click), new object[] { sender, e });
        return;
      }

      SetCmdWithChange("ACCEPT");
    }

    /// <summary>
    /// Each step button only marshals to the UI thread and passes its signed step size to
    /// manualAdjust.
    /// </summary>
    private void btUp1_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btUp1_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(1);
    }

    private void btUp10_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btUp10_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(10);
    }

    private void btUp100_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btUp100_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(100);
    }

    private void btDown1_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btDown1_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(-1);
    }

    private void btDown10_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btDown10_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(-10);
    }

    private void btDown100_Click(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, EventArgs>(btDown100_Click), new object[] { sender, e });
        return;
      }
      manualAdjust(-100);
    }

    /// <summary>
    /// Attached to every channel's state tag; any state change is routed to updateCalStatus,
    /// whichever channel is selected. Events whose tag is not a TagEnum are ignored.
    /// </summary>
    private void OnCalStateChanged(object sender, TagEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker<object, TagEventArgs>(OnCalStateChanged), new object[] { sender, e });
        return;
      }

      TagEnum tag = e.Tag as TagEnum;
      if (tag !=  null)
      {
        updateCalStatus(e.Tag.HmiValueStr);
      }
    }

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Releases the designer component container when it exists, then lets the base class release
    /// the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed layout and wires the click handlers. The texts set here for labels and
    /// buttons that OnInitialize localizes are replaced there.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelCanvas = new System.Windows.Forms.Panel();
      this.panelCfg = new HmiRoundPanel();
      this.btCancel = new HmiButton();
      this.btStart = new HmiButton();
      this.panelCalStatus = new HmiRoundPanel();
      this.lbStatus = new HmiLabel();
      this.hmiRoundPanel1 = new HmiRoundPanel();
      this.hmiButton1 = new HmiButton();
      this.hmiLabel3 = new HmiLabel();
      this.panelType = new HmiRoundPanel();
      this.btType = new HmiButton();
      this.lbType = new HmiLabel();
      this.panelOut = new HmiRoundPanel();
      this.btOutput = new HmiButton();
      this.lbSigOut = new HmiLabel();
      this.btUp100 = new HmiButton();
      this.btUp10 = new HmiButton();
      this.btUp1 = new HmiButton();
      this.btDown100 = new HmiButton();
      this.btDown10 = new HmiButton();
      this.btDown1 = new HmiButton();
      this.btAccept = new HmiButton();
      this.lbManual = new HmiLabel();
      this.panelManual = new HmiRoundPanel();
      this.lbStatusVal = new HmiLabel();
      this.panelCfg.SuspendLayout();
      this.panelCalStatus.SuspendLayout();
      this.hmiRoundPanel1.SuspendLayout();
      this.panelType.SuspendLayout();
      this.panelOut.SuspendLayout();
      this.panelManual.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelCanvas
      // 
      this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelCanvas.Location = new System.Drawing.Point(0, 0);
      this.panelCanvas.Name = "panelCanvas";
      this.panelCanvas.Size = new System.Drawing.Size(597, 393);
      // 
      // panelCfg
      // 
      this.panelCfg.BorderColor = System.Drawing.Color.Black;
      this.panelCfg.Controls.Add(this.btCancel);
      this.panelCfg.Controls.Add(this.btStart);
      this.panelCfg.Controls.Add(this.panelCalStatus);
      this.panelCfg.Controls.Add(this.hmiRoundPanel1);
      this.panelCfg.Controls.Add(this.panelType);
      this.panelCfg.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.panelCfg.GradientBackground.Color4 = System.Drawing.Color.Silver;
      this.panelCfg.Location = new System.Drawing.Point(212, 3);
      this.panelCfg.Name = "panelCfg";
      this.panelCfg.Radius = 20;
      this.panelCfg.Size = new System.Drawing.Size(378, 148);
      // 
      // btCancel
      // 
      this.btCancel.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btCancel.DisabledBackColor = System.Drawing.Color.Empty;
      this.btCancel.DisabledColor = System.Drawing.Color.Empty;
      this.btCancel.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btCancel.ForeColor = System.Drawing.Color.White;
      this.btCancel.Location = new System.Drawing.Point(248, 86);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new System.Drawing.Size(109, 50);
      this.btCancel.TabIndex = 32;
      this.btCancel.Text = "Cancel";
      this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
      // 
      // btStart
      // 
      this.btStart.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
      this.btStart.DisabledColor = System.Drawing.Color.Empty;
      this.btStart.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btStart.ForeColor = System.Drawing.Color.White;
      this.btStart.Location = new System.Drawing.Point(20, 86);
      this.btStart.Name = "btStart";
      this.btStart.Size = new System.Drawing.Size(109, 50);
      this.btStart.TabIndex = 31;
      this.btStart.Text = "Start";
      this.btStart.Click += new System.EventHandler(this.btStart_Click);
      // 
      // panelCalStatus
      // 
      this.panelCalStatus.BorderColor = System.Drawing.Color.IndianRed;
      this.panelCalStatus.Controls.Add(this.lbStatusVal);
      this.panelCalStatus.Controls.Add(this.lbStatus);
      this.panelCalStatus.GradientBackground.Color1 = System.Drawing.Color.LightGoldenrodYellow;
      this.panelCalStatus.GradientBackground.Color4 = System.Drawing.Color.Yellow;
      this.panelCalStatus.Location = new System.Drawing.Point(20, 15);
      this.panelCalStatus.Name = "panelCalStatus";
      this.panelCalStatus.Radius = 8;
      this.panelCalStatus.Size = new System.Drawing.Size(337, 50);
      // 
      // lbStatus
      // 
      this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.lbStatus.BackColor = System.Drawing.Color.Transparent;
      this.lbStatus.BackColorOpacity = ((byte)(200));
      this.lbStatus.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.lbStatus.Location = new System.Drawing.Point(2, 10);
      this.lbStatus.MarginLeftRight = 0;
      this.lbStatus.Name = "lbStatus";
      this.lbStatus.Size = new System.Drawing.Size(120, 30);
      this.lbStatus.Text = "Status:";
      this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
      this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // hmiRoundPanel1
      // 
      this.hmiRoundPanel1.BorderColor = System.Drawing.Color.Black;
      this.hmiRoundPanel1.Controls.Add(this.hmiButton1);
      this.hmiRoundPanel1.Controls.Add(this.hmiLabel3);
      this.hmiRoundPanel1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.hmiRoundPanel1.GradientBackground.Color4 = System.Drawing.Color.Silver;
      this.hmiRoundPanel1.Location = new System.Drawing.Point(242, 298);
      this.hmiRoundPanel1.Name = "hmiRoundPanel1";
      this.hmiRoundPanel1.Radius = 20;
      this.hmiRoundPanel1.Size = new System.Drawing.Size(278, 87);
      // 
      // hmiButton1
      // 
      this.hmiButton1.DialogResult = System.Windows.Forms.DialogResult.None;
      this.hmiButton1.DisabledBackColor = System.Drawing.Color.Empty;
      this.hmiButton1.DisabledColor = System.Drawing.Color.Empty;
      this.hmiButton1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.hmiButton1.ForeColor = System.Drawing.Color.White;
      this.hmiButton1.Location = new System.Drawing.Point(17, 30);
      this.hmiButton1.Name = "hmiButton1";
      this.hmiButton1.Size = new System.Drawing.Size(239, 50);
      this.hmiButton1.TabIndex = 25;
      this.hmiButton1.Text = "Not Mapped";
      // 
      // hmiLabel3
      // 
      this.hmiLabel3.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.hmiLabel3.BackColor = System.Drawing.Color.Transparent;
      this.hmiLabel3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.hmiLabel3.Location = new System.Drawing.Point(17, 2);
      this.hmiLabel3.Name = "hmiLabel3";
      this.hmiLabel3.Size = new System.Drawing.Size(239, 30);
      this.hmiLabel3.Text = "Map";
      this.hmiLabel3.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
      this.hmiLabel3.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // panelType
      // 
      this.panelType.BorderColor = System.Drawing.Color.Black;
      this.panelType.Controls.Add(this.btType);
      this.panelType.Controls.Add(this.lbType);
      this.panelType.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.panelType.GradientBackground.Color4 = System.Drawing.Color.Silver;
      this.panelType.Location = new System.Drawing.Point(3, 220);
      this.panelType.Name = "panelType";
      this.panelType.Radius = 20;
      this.panelType.Size = new System.Drawing.Size(278, 89);
      // 
      // btType
      // 
      this.btType.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btType.DisabledBackColor = System.Drawing.Color.Empty;
      this.btType.DisabledColor = System.Drawing.Color.Empty;
      this.btType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btType.ForeColor = System.Drawing.Color.White;
      this.btType.Location = new System.Drawing.Point(20, 28);
      this.btType.Name = "btType";
      this.btType.Size = new System.Drawing.Size(239, 50);
      this.btType.TabIndex = 45;
      this.btType.Text = "Type";
      // 
      // lbType
      // 
      this.lbType.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.lbType.BackColor = System.Drawing.Color.Transparent;
      this.lbType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.lbType.Location = new System.Drawing.Point(20, 3);
      this.lbType.Name = "lbType";
      this.lbType.Size = new System.Drawing.Size(239, 30);
      this.lbType.Text = "Calibration Type";
      this.lbType.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
      this.lbType.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // panelOut
      // 
      this.panelOut.BorderColor = System.Drawing.Color.Black;
      this.panelOut.Controls.Add(this.btOutput);
      this.panelOut.Controls.Add(this.lbSigOut);
      this.panelOut.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.panelOut.GradientBackground.Color4 = System.Drawing.Color.Silver;
      this.panelOut.Location = new System.Drawing.Point(12, 3);
      this.panelOut.Name = "panelOut";
      this.panelOut.Radius = 24;
      this.panelOut.Size = new System.Drawing.Size(182, 148);
      // 
      // btOutput
      // 
      this.btOutput.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btOutput.DisabledBackColor = System.Drawing.Color.Empty;
      this.btOutput.DisabledColor = System.Drawing.Color.Empty;
      this.btOutput.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btOutput.ForeColor = System.Drawing.Color.White;
      this.btOutput.Location = new System.Drawing.Point(32, 86);
      this.btOutput.Name = "btOutput";
      this.btOutput.Size = new System.Drawing.Size(115, 50);
      this.btOutput.TabIndex = 3;
      this.btOutput.Text = "Output";
      this.btOutput.Click += new System.EventHandler(this.btOutput_Click);
      // 
      // lbSigOut
      // 
      this.lbSigOut.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.lbSigOut.BackColor = System.Drawing.Color.Transparent;
      this.lbSigOut.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.lbSigOut.Location = new System.Drawing.Point(3, 18);
      this.lbSigOut.Name = "lbSigOut";
      this.lbSigOut.Size = new System.Drawing.Size(176, 47);
      this.lbSigOut.Text = "Signal Output";
      this.lbSigOut.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
      this.lbSigOut.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // btUp100
      // 
      this.btUp100.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btUp100.DisabledBackColor = System.Drawing.Color.Empty;
      this.btUp100.DisabledColor = System.Drawing.Color.Empty;
      this.btUp100.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btUp100.ForeColor = System.Drawing.Color.White;
      this.btUp100.Location = new System.Drawing.Point(280, 39);
      this.btUp100.Name = "btUp100";
      this.btUp100.Size = new System.Drawing.Size(91, 50);
      this.btUp100.TabIndex = 30;
      this.btUp100.Text = "+100";
      this.btUp100.Click += new System.EventHandler(this.btUp100_Click);
      // 
      // btUp10
      // 
      this.btUp10.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btUp10.DisabledBackColor = System.Drawing.Color.Empty;
      this.btUp10.DisabledColor = System.Drawing.Color.Empty;
      this.btUp10.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btUp10.ForeColor = System.Drawing.Color.White;
      this.btUp10.Location = new System.Drawing.Point(150, 39);
      this.btUp10.Name = "btUp10";
      this.btUp10.Size = new System.Drawing.Size(91, 50);
      this.btUp10.TabIndex = 31;
      this.btUp10.Text = "+10";
      this.btUp10.Click += new System.EventHandler(this.btUp10_Click);
      // 
      // btUp1
      // 
      this.btUp1.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btUp1.DisabledBackColor = System.Drawing.Color.Empty;
      this.btUp1.DisabledColor = System.Drawing.Color.Empty;
      this.btUp1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btUp1.ForeColor = System.Drawing.Color.White;
      this.btUp1.Location = new System.Drawing.Point(20, 39);
      this.btUp1.Name = "btUp1";
      this.btUp1.Size = new System.Drawing.Size(91, 50);
      this.btUp1.TabIndex = 32;
      this.btUp1.Text = "+1";
      this.btUp1.Click += new System.EventHandler(this.btUp1_Click);
      // 
      // btDown100
      // 
      this.btDown100.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btDown100.DisabledBackColor = System.Drawing.Color.Empty;
      this.btDown100.DisabledColor = System.Drawing.Color.Empty;
      this.btDown100.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btDown100.ForeColor = System.Drawing.Color.White;
      this.btDown100.Location = new System.Drawing.Point(280, 131);
      this.btDown100.Name = "btDown100";
      this.btDown100.Size = new System.Drawing.Size(91, 50);
      this.btDown100.TabIndex = 33;
      this.btDown100.Text = "-100";
      this.btDown100.Click += new System.EventHandler(this.btDown100_Click);
      // 
      // btDown10
      // 
      this.btDown10.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btDown10.DisabledBackColor = System.Drawing.Color.Empty;
      this.btDown10.DisabledColor = System.Drawing.Color.Empty;
      this.btDown10.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btDown10.ForeColor = System.Drawing.Color.White;
      this.btDown10.Location = new System.Drawing.Point(150, 131);
      this.btDown10.Name = "btDown10";
      this.btDown10.Size = new System.Drawing.Size(91, 50);
      this.btDown10.TabIndex = 34;
      this.btDown10.Text = "-10";
      this.btDown10.Click += new System.EventHandler(this.btDown10_Click);
      // 
      // btDown1
      // 
      this.btDown1.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btDown1.DisabledBackColor = System.Drawing.Color.Empty;
      this.btDown1.DisabledColor = System.Drawing.Color.Empty;
      this.btDown1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btDown1.ForeColor = System.Drawing.Color.White;
      this.btDown1.Location = new System.Drawing.Point(20, 131);
      this.btDown1.Name = "btDown1";
      this.btDown1.Size = new System.Drawing.Size(91, 50);
      this.btDown1.TabIndex = 35;
      this.btDown1.Text = "-1";
      this.btDown1.Click += new System.EventHandler(this.btDown1_Click);
      // 
      // btAccept
      // 
      this.btAccept.DialogResult = System.Windows.Forms.DialogResult.None;
      this.btAccept.DisabledBackColor = System.Drawing.Color.Empty;
      this.btAccept.DisabledColor = System.Drawing.Color.Empty;
      this.btAccept.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
      this.btAccept.ForeColor = System.Drawing.Color.White;
      this.btAccept.Location = new System.Drawing.Point(446, 131);
      this.btAccept.Name = "btAccept";
      this.btAccept.Size = new System.Drawing.Size(109, 50);
      this.btAccept.TabIndex = 36;
      this.btAccept.Text = "Accept";
      this.btAccept.Click += new System.EventHandler(this.btAccept_Click);
      // 
      // lbManual
      // 
      this.lbManual.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.lbManual.BackColor = System.Drawing.Color.Transparent;
      this.lbManual.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.lbManual.Location = new System.Drawing.Point(23, 3);
      this.lbManual.Name = "lbManual";
      this.lbManual.Size = new System.Drawing.Size(532, 30);
      this.lbManual.Text = "Manual Adjust";
      this.lbManual.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
      this.lbManual.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // panelManual
      // 
      this.panelManual.BorderColor = System.Drawing.Color.Black;
      this.panelManual.Controls.Add(this.lbManual);
      this.panelManual.Controls.Add(this.btAccept);
      this.panelManual.Controls.Add(this.btDown1);
      this.panelManual.Controls.Add(this.btDown10);
      this.panelManual.Controls.Add(this.btDown100);
      this.panelManual.Controls.Add(this.btUp1);
      this.panelManual.Controls.Add(this.btUp10);
      this.panelManual.Controls.Add(this.btUp100);
      this.panelManual.GradientBackground.Color1 = System.Drawing.Color.LightGray;
      this.panelManual.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
      this.panelManual.Location = new System.Drawing.Point(12, 170);
      this.panelManual.Name = "panelManual";
      this.panelManual.Radius = 20;
      this.panelManual.Size = new System.Drawing.Size(578, 211);
      // 
      // lbStatusVal
      // 
      this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
      this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
      this.lbStatusVal.BackColorOpacity = ((byte)(200));
      this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
      this.lbStatusVal.Location = new System.Drawing.Point(123, 10);
      this.lbStatusVal.Name = "lbStatusVal";
      this.lbStatusVal.Size = new System.Drawing.Size(212, 30);
      this.lbStatusVal.Text = "Idle";
      this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
      // 
      // AnalogOutputsCalScreen
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.panelManual);
      this.Controls.Add(this.panelOut);
      this.Controls.Add(this.panelCfg);
      this.Name = "AnalogOutputsCalScreen";
      this.Size = new System.Drawing.Size(597, 393);
      this.panelCfg.ResumeLayout(false);
      this.panelCalStatus.ResumeLayout(false);
      this.hmiRoundPanel1.ResumeLayout(false);
      this.panelType.ResumeLayout(false);
      this.panelOut.ResumeLayout(false);
      this.panelManual.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Panel panelCanvas;
    private HmiRoundPanel panelCfg;
    private HmiLabel lbType;
    private HmiButton btType;
    private HmiRoundPanel panelType;
    private HmiRoundPanel hmiRoundPanel1;
    private HmiButton hmiButton1;
    private HmiLabel hmiLabel3;
    private HmiRoundPanel panelCalStatus;
    private HmiLabel lbStatus;
    private HmiButton btCancel;
    private HmiButton btStart;
    private HmiRoundPanel panelOut;
    private HmiButton btOutput;
    private HmiLabel lbSigOut;
    private HmiButton btUp100;
    private HmiButton btUp10;
    private HmiButton btUp1;
    private HmiButton btDown100;
    private HmiButton btDown10;
    private HmiButton btDown1;
    private HmiButton btAccept;
    private HmiLabel lbManual;
    private HmiRoundPanel panelManual;
    private HmiLabel lbStatusVal;
  }
}
