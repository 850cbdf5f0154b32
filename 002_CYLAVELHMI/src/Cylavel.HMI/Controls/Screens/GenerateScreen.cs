/*
 * Drives the gas-generation screen by reading and writing named controller tags. Mode buttons
 * write the generation-mode tag, and that tag's update event picks one of six overlaid step
 * sub-screens. Generate and Standby write APPLY to the command tag, and the outcome comes back
 * through the state tag's change event. A status strip is rebuilt from the instrument-mode and
 * setpoint tags whenever they change. On gaining focus the screen subscribes to tag events and
 * walks the sequence and level lists one index at a time through a select/apply handshake; on
 * losing focus it unsubscribes and clears both lists. OnInitialize must run first because it
 * resolves every tag the handlers use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class GenerateScreen : HmiScreen
    {
        /// <summary>
        /// Tag handles stay null until OnInitialize looks them up by name. If a lookup throws, the
        /// tags after it in that method stay null, and the later handlers that use them without a
        /// null check would throw.
        /// </summary>
        private TagEnum genCmd;
        private TagEnum genState;
        private TagEnum genMode;
        private TagEnum instMode;
        private TagString calGasName;
        private TagDouble calGasConc;
        private TagString calGasUnits;
        private TagDouble calFlow;
        private TagDouble dilFlow;

        private TagString o3GasName;
        private TagEnum o3GenMode;
        private TagDouble o3GenMV;
        private TagDouble o3GenConc;
        private TagString o3GenUnits;
        private TagBool o3GenOpt;

        /// <summary>
        /// Output selection and the option flags are the only tags the mode-button logic checks for
        /// null. Where one is null, the matching button or panel keeps whatever state it had.
        /// </summary>
        private TagEnum selOutput;
        private TagBool dualGasOpt;
        private TagBool photoOpt;

        /// <summary>
        /// When false, all three GPT buttons are disabled in UpdateGenModes.
        /// </summary>
        private TagBool gasAvailNO;                

        /// <summary>
        /// Each sub-screen is built for Gas1 and placed at the info panel's location, so at most
        /// the one held in infoSubScreen is opened over that area.
        /// </summary>
        private StepManualScreen manualScreen;
        private StepGenerateScreen generateScreen;
        private StepGPTScreen gptScreen;
        private StepPurgeScreen purgeScreen;

        private StepExecSeqScreen seqScreen;
        /// <summary>
        /// Stays false while the sequence-name handshake is in progress. The state handler reads it
        /// to tell a list-loading reply from any other APPLIED reply, and the Sequence button is
        /// enabled only when it is true.
        /// </summary>
        private bool loadedSeqList;
        /// <summary>
        /// Filled one name per APPLIED reply during the handshake, in index order; names whose
        /// selection returned ERROR are skipped, so positions can differ from controller indices.
        /// </summary>
        public readonly System.Collections.Generic.List<string>
            seqNameList = new System.Collections.Generic.List<string>();
        private TagInt seqCount;
        private TagString seqName;
        private TagInt seqSelect;
        private TagEnum seqSelCmd;
        private TagEnum seqSelState;

        private ExecLevScreen levScreen;
        /// <summary>
        /// Level counterpart of loadedSeqList; gates the Level button and routes APPLIED replies in
        /// LevSelState_OnTagValueChange.
        /// </summary>
        private bool loadedLevList;
        /// <summary>
        /// Holds the display string of the level number for each level that applied successfully,
        /// in the order the handshake visited them.
        /// </summary>
        public readonly System.Collections.Generic.List<string>
            levNameList = new System.Collections.Generic.List<string>();
        private TagInt levCount;
        private TagInt levNumber;
        private TagInt levSelect;
        private TagEnum levSelCmd;
        private TagEnum levSelState;

        /// <summary>
        /// The sub-screen chosen by the current generation mode; null means none is open. While it
        /// is non-null and open, Generate and Cancel are enabled.
        /// </summary>
        private HmiSubScreen infoSubScreen;

        private System.ComponentModel.IContainer components;
        private HmiButton btGenerate;
        private HmiRoundPanel pnlGenInfo;
        private HmiRoundPanel pnlGenStatus;
        private HmiLabel lbGenStatus;
        private HmiRoundPanel pnlSelect;
        private HmiButton btGPT;
        private HmiButton btStandby;
        private HmiButton btAuto;
        private HmiButton btGPTZ;
        private HmiButton btGPTPS;
        private HmiButton btPurge;
        private HmiButton btManual;
        private HmiLabel lbMode;
        private HmiButton btCancel;
        private HmiLabel lbGenStatusDetails;
        private HmiButton btSeq;
        private HmiRoundPanel pnlOutput;
        private HmiCheckbox cbOutput;
        private HmiLabel lbOutput;
        private HmiButton btLev;

        /// <summary>
        /// Every step sub-screen is created here but hidden. Tags are not resolved yet, so the
        /// sub-screens' own Initialize calls are left to OnInitialize.
        /// </summary>
        public GenerateScreen(string title) : base(title)
        {
            InitializeComponent();

            // Adding to Controls before setting Location places the sub-screen in this screen's
            // coordinate space, at the same point as pnlGenInfo.
            manualScreen = new StepManualScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(manualScreen);
            manualScreen.Location = pnlGenInfo.Location;
            manualScreen.Hide();

            generateScreen = new StepGenerateScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(generateScreen);
            generateScreen.Location = pnlGenInfo.Location;
            generateScreen.Hide();

            gptScreen = new StepGPTScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(gptScreen);
            gptScreen.Location = pnlGenInfo.Location;
            gptScreen.Hide();

            purgeScreen = new StepPurgeScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(purgeScreen);
            purgeScreen.Location = pnlGenInfo.Location;
            purgeScreen.Hide();

            seqScreen = new StepExecSeqScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(seqScreen);
            seqScreen.Location = pnlGenInfo.Location;
            seqScreen.Hide();

            levScreen = new ExecLevScreen(this, Library.Generation.Type.Gas1);
            Controls.Add(levScreen);
            levScreen.Location = pnlGenInfo.Location;
            levScreen.Hide();

            // applySkin returns early while Shell is null, so the skin is only applied if a shell
            // is already attached at construction.
            applySkin();

            HelpTitle = Localizer.GetRequiredString("GenerateHelpTitle");
            HelpText = Localizer.GetRequiredString("GenerateHelp");
        }

        /// <summary>
        /// Re-enters itself on the UI thread when called from another thread, because it sets
        /// control text and visibility.
        /// </summary>
        public override void OnInitialize()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OnInitialize));
                return;
            }

            try
            {
                // The sub-screens initialize before the tags below are looked up. Any tag they
                // need must come from their own lookups, not from the fields of this class.
                manualScreen.Initialize();
                generateScreen.Initialize();
                gptScreen.Initialize();
                purgeScreen.Initialize();
                seqScreen.Initialize();
                levScreen.Initialize();

                lbMode.Text = Localizer.GetRequiredString("InstMode") + ":";
                btGenerate.Text = Localizer.GetRequiredString("Generate");
                btCancel.Text = Localizer.GetRequiredString("Cancel");
                btStandby.Text = Localizer.GetRequiredString("Standby");
                // The designer texts are replaced here with localized strings, and the mode
                // buttons are upper-cased to match their designer texts.
                btAuto.Text = Localizer.GetRequiredString("Auto").ToUpper();
                btManual.Text = Localizer.GetRequiredString("Manual").ToUpper();
                btPurge.Text = Localizer.GetRequiredString("Purge").ToUpper();                
                btSeq.Text = Localizer.GetRequiredString("Sequence").ToUpper();
                btLev.Text = Localizer.GetRequiredString("Level").ToUpper();
                btGPT.Text = Localizer.GetRequiredString("GPT").ToUpper();
                btGPTZ.Text = Localizer.GetRequiredString("GPTZ").ToUpper();
                btGPTPS.Text = Localizer.GetRequiredString("GPTPS").ToUpper();

                // No sub-screen is open yet, so there is nothing to generate or cancel.
                btGenerate.Enabled = false;
                btCancel.Enabled = false;

                genCmd = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_CONTROL");
                genState = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_STATE");
                genMode = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_MODE");
                instMode = Shell.TagsManager.FindByName<TagEnum>("INST_MODE");
                calGasName = Shell.TagsManager.FindByName<TagString>("CAL_GAS_PRI_NAME");
                calGasConc = Shell.TagsManager.FindByName<TagDouble>("CAL_GAS_PRI_TARGET");
                calGasUnits = Shell.TagsManager.FindByName<TagString>("CAL_GAS_PRI_UNITS");                
                calFlow = Shell.TagsManager.FindByName<TagDouble>("CAL_TOTAL_TARGET_FLOW");
                dilFlow = Shell.TagsManager.FindByName<TagDouble>("DIL_TARGET_FLOW");

                seqCount = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_COUNT");
                seqSelect = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_SELECT");
                seqName = Shell.TagsManager.FindByName<TagString>("SEQUENCE_NAME");
                seqSelCmd = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_SELECT_CONTROL");
                seqSelState = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_SELECT_STATE");

                levCount = Shell.TagsManager.FindByName<TagInt>("LEVEL_COUNT");
                levSelect = Shell.TagsManager.FindByName<TagInt>("LEVEL_SELECT");
                levNumber = Shell.TagsManager.FindByName<TagInt>("LEVEL_NUMBER");
                levSelCmd = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_CONTROL");
                levSelState = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_STATE");

                o3GasName = Shell.TagsManager.FindByName<TagString>("CAL_GAS_O3_NAME");
                o3GenMode = Shell.TagsManager.FindByName<TagEnum>("CAL_GAS_O3_GEN_MODE");
                o3GenMV = Shell.TagsManager.FindByName<TagDouble>("AO_O3_GEN_DRIVE");
                o3GenConc = Shell.TagsManager.FindByName<TagDouble>("CAL_GAS_O3_TARGET");
                o3GenUnits = Shell.TagsManager.FindByName<TagString>("CAL_GAS_O3_UNITS");
                o3GenOpt = Shell.TagsManager.FindByName<TagBool>("FO_O3_GEN");

                selOutput = Shell.TagsManager.FindByName<TagEnum>("OUTPUT_A_B_SELECT");
                dualGasOpt = Shell.TagsManager.FindByName<TagBool>("FO_DUAL_GAS_OUTPUT");
                photoOpt = Shell.TagsManager.FindByName<TagBool>("FO_PHOTO");

                gasAvailNO = Shell.TagsManager.FindByName<TagBool>("NO_AVAIL");
                
                // The Purge button is hidden only for the two model strings listed. Every other
                // model, including an unset one, shows it.
                if (Configuration.Instance.InstrumentModel == "T750" ||
					Configuration.Instance.InstrumentModel == "T750U")
				{
					btPurge.Visible = false;
				}
				else
				{
					btPurge.Visible = true;
				}
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // Runs in finally so the base initialization happens even when tag lookup fails.
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Runs each time the screen is shown and must be balanced by OnLostFocus. Each
        /// subscription below is added again on every call, so a second OnGotFocus without an
        /// OnLostFocus between them makes each handler fire twice.
        /// </summary>
        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OnGotFocus));
                return;
            }

            try
            {
                // Clearing both flags first disables the Sequence and Level buttons until the
                // handshakes below finish.
                loadedSeqList = false;
                loadedLevList = false;

                UpdateSeqEditingButton();
                UpdateLevEditingButton();

                // Resets the command tag so that a later APPLY is written over a neutral value.
                genCmd.ValueStr = "IDLE";
                UpdateGenStatus();
                UpdateGenModes();
                // Reopens the sub-screen kept by OnLostFocus's CloseGenInfoScreen(false). Nothing
                // opens if no choice was kept.
                OpenGenInfoScreen();
                genState.OnTagValueChange += GenState_OnTagValueChange;
                genMode.OnTagValueUpdate += GenMode_OnTagValueUpdate;
                instMode.OnTagValueUpdate += InstMode_OnTagValueUpdate;

                // selOutput is the only tag checked here; the other tags are assumed resolved.
                if (selOutput != null)
                {
                    selOutput.OnTagValueChange += SelOutput_OnTagValueChange;
                }
                calGasConc.OnTagValueChange += Setpoint_OnTagValueChange;
                calGasName.OnTagValueChange += Setpoint_OnTagValueChange;
                calGasUnits.OnTagValueChange += Setpoint_OnTagValueChange;
                calFlow.OnTagValueChange += Setpoint_OnTagValueChange;
                dilFlow.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GenMode.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GenConc.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GenMV.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GasName.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GenUnits.OnTagValueChange += Setpoint_OnTagValueChange;

                // Resets the selection command before UpdateSeqList writes APPLY for the first
                // index, and subscribes first so the reply to that first request is not missed.
                seqSelCmd.ValueStr = "IDLE";
                seqSelState.OnTagValueChange += SeqSelState_OnTagValueChange;
                UpdateSeqList();

                levSelCmd.ValueStr = "IDLE";
                levSelState.OnTagValueChange += LevSelState_OnTagValueChange;
                UpdateLevList();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// Mirrors OnGotFocus: every handler added there is removed here.
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }

            try
            {
                // Passing false keeps the sub-screen choice so it reopens on the next focus.
                // CloseGenInfoScreen still drops the choice when it is the sequence screen.
                CloseGenInfoScreen(false);

                genState.OnTagValueChange -= GenState_OnTagValueChange;
                genMode.OnTagValueUpdate -= GenMode_OnTagValueUpdate;
                instMode.OnTagValueUpdate -= InstMode_OnTagValueUpdate;
                seqSelState.OnTagValueChange -= SeqSelState_OnTagValueChange;
                levSelState.OnTagValueChange -= LevSelState_OnTagValueChange;

                if (selOutput != null)
                {
                    selOutput.OnTagValueChange -= SelOutput_OnTagValueChange;
                }
                calGasConc.OnTagValueChange -= Setpoint_OnTagValueChange;
                calGasName.OnTagValueChange -= Setpoint_OnTagValueChange;
                calGasUnits.OnTagValueChange -= Setpoint_OnTagValueChange;
                calFlow.OnTagValueChange -= Setpoint_OnTagValueChange;
                dilFlow.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GenMode.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GenConc.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GenMV.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GasName.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GenUnits.OnTagValueChange -= Setpoint_OnTagValueChange;

                // Clearing also sets the loaded flags to false, so an unfinished handshake is
                // treated as a new load on the next focus.
                ClearSeqList();

                ClearLevList();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        /// <summary>
        /// Applies the base skin to the whole screen, then overrides the status and selection areas
        /// with the Light skin and the buttons and output toggle with the Regular skin. The order
        /// matters because the later calls overwrite the first.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            { 
                return;
            }
            
            HmiSkinner.Apply(this);

            HmiSkinner.Apply(pnlGenStatus, SkinType.Light);
            HmiSkinner.Apply(lbMode, SkinType.Light);
            HmiSkinner.Apply(lbGenStatus, SkinType.Light);
            HmiSkinner.Apply(lbGenStatusDetails, SkinType.Light);
            HmiSkinner.Apply(pnlGenInfo, SkinType.Light);

            HmiSkinner.Apply(pnlSelect, SkinType.Light);
            HmiSkinner.Apply(btAuto, SkinType.Regular);            
            HmiSkinner.Apply(btManual, SkinType.Regular);            
            HmiSkinner.Apply(btPurge, SkinType.Regular);            
            HmiSkinner.Apply(btSeq, SkinType.Regular);            
            HmiSkinner.Apply(btLev, SkinType.Regular);            
            HmiSkinner.Apply(btGPT, SkinType.Regular);
            HmiSkinner.Apply(btGPTZ, SkinType.Regular);
            HmiSkinner.Apply(btGPTPS, SkinType.Regular);

            HmiSkinner.Apply(pnlOutput, SkinType.Regular, 12);
            HmiSkinner.Apply(lbOutput, SkinType.Regular);            
            HmiSkinner.Apply(cbOutput, SkinType.Regular);

            HmiSkinner.Apply(btGenerate, SkinType.Regular);            
            HmiSkinner.Apply(btCancel, SkinType.Regular);            
            HmiSkinner.Apply(btStandby, SkinType.Regular);
        }

        /// <summary>
        /// Handles the controller's reply to an APPLY on the command tag. For both APPLIED and
        /// ERROR the command is returned to IDLE so the next press writes a fresh value; NONE and
        /// unlisted states are ignored.
        /// </summary>
        private void GenState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (genState.ValueStr)
            {
                case "NONE":
                    break;
                case "APPLIED":
                    // Unless the command tag reads STBY, a successful apply closes the open
                    // sub-screen and forgets the choice, which also disables Generate and Cancel.
                    if (genCmd.ValueStr != "STBY")
                    {
                        CloseGenInfoScreen(true);
                    }
                    genCmd.ValueStr = "IDLE";
                    break;
                case "ERROR":                    
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), 
                                         Localizer.GetRequiredString("ChangesWereNotApplied"), 
                                         MessageBoxButtons.OK);
                    genCmd.ValueStr = "IDLE";
                    break;
            }
        }

        /// <summary>
        /// If the tag already holds cmd, IDLE is written first, so the tag passes through a
        /// different value before cmd is written again. For example, a second Generate press while
        /// the tag still reads APPLY writes IDLE then APPLY.
        /// </summary>
        private void SetCmdWithChange(string cmd)
        {
            if (genCmd.ValueStr == cmd)
            {
                genCmd.ValueStr = "IDLE";
            }
            genCmd.ValueStr = cmd;
        }

        /// <summary>
        /// Runs on every update of the mode tag, even when the value is unchanged. It always closes
        /// and clears the current sub-screen first, so the matching one is reopened from scratch.
        /// </summary>
        private void UpdateGenInfoScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateGenInfoScreen));
                return;
            }

            CloseGenInfoScreen(true);
            
            // The three GPT modes share one sub-screen and differ only in the Type set on it. STBY
            // and unknown modes leave nothing open, so Generate and Cancel stay disabled after the
            // close above.
            switch (genMode.ValueStr)
            {
                case "STBY":
                    infoSubScreen = null;
                    break;
                case "MAN":
                    infoSubScreen = manualScreen;
                    break;
                case "AUTO":
                    infoSubScreen = generateScreen;
                    break;
                case "GPT":
                    gptScreen.Type = StepGPTScreen.GptType.GPT;
                    infoSubScreen = gptScreen;
                    break;
                case "GPTZ":
                    gptScreen.Type = StepGPTScreen.GptType.GPTZ;
                    infoSubScreen = gptScreen;
                    break;
                case "GPTPS":
                    gptScreen.Type = StepGPTScreen.GptType.GPTPS;
                    infoSubScreen = gptScreen;
                    break;
                case "PURGE":
                    infoSubScreen = purgeScreen;
                    break;
                case "EXECSEQ":
                    infoSubScreen = seqScreen;
                    break;
                case "EXECLEV":
                    infoSubScreen = levScreen;
                    break;
                default:
                    infoSubScreen = null;
                    break;
            }

            OpenGenInfoScreen();
        }
        
        /// <summary>
        /// Generate and Cancel are enabled only here and only when a sub-screen was chosen; with a
        /// null choice their state from CloseGenInfoScreen is kept.
        /// </summary>
        private void OpenGenInfoScreen()
        {
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenGenInfoScreen));
                return;
            }

            if (infoSubScreen != null)
            {
                infoSubScreen.OpenScreen();
                btGenerate.Enabled = true;
                btCancel.Enabled = true;
            }
        }

        /// <summary>
        /// clearScreenChoice false keeps infoSubScreen for a later OpenGenInfoScreen, except for
        /// the sequence screen, which is always dropped. Generate and Cancel are disabled in every
        /// case.
        /// </summary>
        private void CloseGenInfoScreen(bool clearScreenChoice)
        {
            if(InvokeRequired)
            {
                // The generic invoker carries the bool argument across the thread switch so the
                // marshalled call keeps the caller's choice.
                Invoke(new Cylavel.Common.MethodInvoker<bool>(CloseGenInfoScreen), clearScreenChoice);
                return;
            }

            if (infoSubScreen != null)
            {
                infoSubScreen.CloseScreen();

                if (clearScreenChoice || infoSubScreen == seqScreen)
                {
                    infoSubScreen = null;
                }
            }

            btGenerate.Enabled = false;
            btCancel.Enabled = false;
        }

        /// <summary>
        /// Builds the mode label and the detail line from the instrument-mode tag. It is called on
        /// instrument-mode updates and on changes to any setpoint tag, so details follow the latest
        /// setpoints.
        /// </summary>
        private void UpdateGenStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateGenStatus));
                return;
            }

            string mode;
            string details;

            switch (instMode.ValueStr)
            {
                case "MANUAL":
                    {
                        mode = Localizer.GetRequiredString("Manual");
                        // A calibration gas named ZERO is shown as the localized zero symbol
                        // instead of its flows. Any other name shows the gas, its flow, the
                        // dilution flow and the ozone generator state.
                        if (calGasName.ValueStr != "ZERO")
                        {                            
                            details = string.Format("{0} {1} {2}, {3} {4} {5}, {6}",
                                                    calGasName.HmiValueStr, calFlow.HmiValueStr, Localizer.GetRequiredString("SLPM"),
                                                    Localizer.GetRequiredString("Dil"), dilFlow.HmiValueStr, Localizer.GetRequiredString("SLPM"),
                                                    O3GenInfo());
                        }
                        else
                        {                            
                            details = string.Format("{0}, {1}",
                                                    Localizer.GetRequiredString("ZeroGasSymbol"),
                                                    O3GenInfo());
                        }
                    }
                    break;
                case "GENERATE":
                    {
                        mode = Localizer.GetRequiredString("Auto");
                        // Shows total flow rather than the two parts, formatted with the dilution
                        // tag's format. For example, with 0.5 calibration flow and 4.5 dilution
                        // flow the line shows 5 in that format followed by SLPM.
                        double flow = calFlow.Value + dilFlow.Value;
                        string flowStr = flow.ToString(dilFlow.HmiValueFormat);
                        if (calGasName.ValueStr != "ZERO")
                        {
                            string gasName = calGasName.HmiValueStr;
                            // An empty calibration gas name makes the line show the ozone target,
                            // units and gas name instead of the calibration gas.
                            if (string.IsNullOrEmpty(gasName))
                            {
                                details = string.Format("{0} {1} {2}, {3} {4}", 
                                                        o3GenConc.HmiValueStr, o3GenUnits.HmiValueStr, o3GasName.HmiValueStr,
                                                        flowStr, Localizer.GetRequiredString("SLPM"));
                            }
                            else
                            {
                                details = string.Format("{0} {1} {2}, {3} {4}",
                                                        calGasConc.HmiValueStr, calGasUnits.HmiValueStr, gasName,
                                                        flowStr, Localizer.GetRequiredString("SLPM"));
                            }
                        }
                        else
                        {
                            details = string.Format("{0}, {1} {2}",
                                                    Localizer.GetRequiredString("ZeroGasSymbol"),
                                                    flowStr, Localizer.GetRequiredString("SLPM"));
                        }
                    }
                    break;
                case "GPT":
                    {
                        mode = Localizer.GetRequiredString("GPT");
                        details = GPTInfo();
                    }
                    break;
                case "GPTZ":
                    {
                        mode = Localizer.GetRequiredString("GPTZ");
                        details = GPTInfo();
                    }
                    break;
                case "GPTPS":
                    {
                        mode = Localizer.GetRequiredString("GPTPS");
                        details = GPTInfo();
                    }
                    break;
                case "STANDBY":
                    {
                        mode = Localizer.GetRequiredString("Standby");
                        details = string.Empty;
                    }
                    break;
                case "PURGE":
                    {
                        mode = Localizer.GetRequiredString("Purge");
                        details = string.Empty;
                    }
                    break;
                default:
                    {
                        // For an unlisted instrument mode the tag's own display text is shown with
                        // no details.
                        mode = instMode.HmiValueStr;
                        details = string.Empty;
                    }
                    break;
            }

            // The mode is upper-cased for display, so the localized strings keep their own case.
            lbGenStatus.Text = mode.ToUpper();
            lbGenStatusDetails.Text = details;
        }
        
        /// <summary>
        /// Enables GPT and GPTZ only when the ozone-generator option and NO availability are both
        /// true. GPTPS also needs the photometer option and is blocked only when the dual-gas
        /// option is on with output B selected. For example, dual gas on with OUTPUTB gives
        /// disabled; dual gas off with OUTPUTB gives enabled.
        /// </summary>
        private void UpdateGenModes()
        {
            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateGenModes));
                return;
            }

            if (o3GenOpt != null && gasAvailNO != null)
            {
                btGPT.Enabled = o3GenOpt.Value && gasAvailNO.Value;
            }

            if (o3GenOpt != null && dualGasOpt != null && selOutput != null &&
                photoOpt != null && gasAvailNO != null)
            {
                btGPTPS.Enabled = o3GenOpt.Value && photoOpt.Value && gasAvailNO.Value &&
                                  (!dualGasOpt.Value || selOutput.ValueStr != "OUTPUTB");
            }

            if (o3GenOpt != null && gasAvailNO != null)
            {
                btGPTZ.Enabled = o3GenOpt.Value && gasAvailNO.Value;
            }

            // The output panel is shown only when the dual-gas option is on; the checkbox below
            // reflects the current selection either way.
            if (dualGasOpt != null)
            {
                pnlOutput.Visible = dualGasOpt.Value;
            }

            if (selOutput != null)
            {
                cbOutput.Checked = (selOutput.ValueStr == "OUTPUTB");
            }
        }

        /// <summary>
        /// Describes the ozone generator for the manual status line. CNST shows the drive value in
        /// millivolts, BNCH shows the target in PPB, and any other mode returns an empty string.
        /// </summary>
        private string O3GenInfo()
        {
            string info = string.Empty;

            switch (o3GenMode.ValueStr)
            {
                case "OFF":
                    info = Localizer.GetRequiredString("Off").ToUpper();
                    break;
                case "CNST":
                    info = string.Format("{0} {1} {2}",
                                         Localizer.GetRequiredString("Constant").ToUpper(),
                                         o3GenMV.HmiValueStr,
                                         Localizer.GetRequiredString("MillivoltAbbrev"));
                    break;
                case "BNCH":
                    info = string.Format("{0} {1} {2}",
                                         Localizer.GetRequiredString("Bench").ToUpper(),
                                         o3GenConc.HmiValueStr,
                                         Localizer.GetRequiredString("PPB"));
                    break;
            }

            return info;
        }

        /// <summary>
        /// Shared by the three GPT modes. The calibration target is labelled NO and the ozone
        /// target O3, whatever names their gas tags hold.
        /// </summary>
        private string GPTInfo()
        {
            return string.Format("{0} {1} NO, {2} {3} O3", 
                                 calGasConc.HmiValueStr,
                                 calGasUnits.HmiValueStr,
                                 o3GenConc.HmiValueStr,
                                 o3GenUnits.HmiValueStr);
        }

        /// <summary>
        /// Starts the sequence-name handshake at index 0. Each later index is requested from
        /// SeqSelState_OnTagValueChange. With a count of zero the list is marked loaded at once and
        /// stays empty.
        /// </summary>
        private void UpdateSeqList()
        {
            ClearSeqList();

            if (seqCount.Value > 0)
            {
                SelectSequence(0);
            }
            else
            {
                FinishSeqListUpdate();
            }
        }

        private void ClearSeqList()
        {
            seqNameList.Clear();

            loadedSeqList = false;
        }

        private void FinishSeqListUpdate()
        {
            loadedSeqList = true;

            UpdateSeqEditingButton();
        }

        /// <summary>
        /// Called after the controller applies a selection: the name tag now holds that index's
        /// name. For a count of 3 the indices 0, 1 and 2 are requested in turn; after index 2, the
        /// test 2 &lt; 2 fails and loading finishes.
        /// </summary>
        private void ProcessSeqListItem()
        {
            seqNameList.Add(seqName.HmiValueStr);

            if (seqSelect.Value < (seqCount.Value - 1))
            {
                SelectSequence(seqSelect.Value + 1);
            }
            else
            {
                FinishSeqListUpdate();
            }
        }

        /// <summary>
        /// Indices outside 0 to count-1 are ignored, so no APPLY is written and no reply will
        /// advance the handshake.
        /// </summary>
        private void SelectSequence(int seqNum)
        {
            if ((seqNum >= 0) && (seqNum < seqCount.Value))
            {
                seqSelect.Value = seqNum;
                seqSelCmd.ValueStr = "APPLY";
            }
        }        

        /// <summary>
        /// Marshalled to the UI thread because it may run from the tag-change handler.
        /// </summary>
        private void UpdateSeqEditingButton()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateSeqEditingButton));
                return;
            }

            btSeq.Enabled = loadedSeqList;
        }

        /// <summary>
        /// Level counterpart of UpdateSeqList, walking indices from 0 and finishing immediately
        /// when the count is zero.
        /// </summary>
        private void UpdateLevList()
        {
            ClearLevList();

            if (levCount.Value > 0)
            {
                SelectLevel(0);
            }
            else
            {
                FinishLevListUpdate();
            }
        }

        private void ClearLevList()
        {
            levNameList.Clear();

            loadedLevList = false;
        }

        private void FinishLevListUpdate()
        {
            loadedLevList = true;

            UpdateLevEditingButton();
        }        

        private void SelectLevel(int levNum)
        {
            if ((levNum >= 0) && (levNum < levCount.Value))
            {
                levSelect.Value = levNum;
                levSelCmd.ValueStr = "APPLY";
            }
        }        

        /// <summary>
        /// Records the level-number display string for the index just applied, then requests the
        /// next index or finishes when the last one is done.
        /// </summary>
        private void ProcessLevelListItem()
        {
            levNameList.Add(levNumber.HmiValueStr);

            if (levSelect.Value < (levCount.Value - 1))
            {
                SelectLevel(levSelect.Value + 1);
            }
            else
            {
                FinishLevListUpdate();
            }
        }
        
        private void UpdateLevEditingButton()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.UpdateLevEditingButton));
                return;
            }

            btLev.Enabled = loadedLevList;
        }

        /// <summary>
        /// Flips between OUTPUTA and OUTPUTB. Any other value, including an empty one, becomes
        /// OUTPUTB. The checkbox is not set here; it follows through SelOutput_OnTagValueChange
        /// calling UpdateGenModes.
        /// </summary>
        private void toggleOutput()
        {
            if (selOutput != null)
            {
                selOutput.ValueStr = (selOutput.ValueStr == "OUTPUTB" ?
                                      "OUTPUTA" : "OUTPUTB");
            }
        }

        /// <summary>
        /// Each reply resets the selection command to IDLE so the next APPLY is a new write. While
        /// loading, APPLIED adds the current name and moves on. Once loaded, an APPLIED reply only
        /// refreshes the button.
        /// </summary>
        private void SeqSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (seqSelState.ValueStr)
            {
                case "NONE":
                    break;
                case "APPLIED":
                    seqSelCmd.ValueStr = "IDLE";
                    if (!loadedSeqList)
                    {
                        ProcessSeqListItem();
                    }
                    else
                    {
                        UpdateSeqEditingButton();
                    }
                    break;
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"),
                                         Localizer.GetRequiredString("SequenceOutOfRange"),
                                         MessageBoxButtons.OK);
                    seqSelCmd.ValueStr = "IDLE";

                    // On ERROR during loading, the failed index is skipped without adding a name,
                    // so one bad index does not stall the list.
                    if (!loadedSeqList)
                    {
                        if (seqSelect.Value < (seqCount.Value - 1))
                        {
                            SelectSequence(seqSelect.Value + 1);
                        }
                        else
                        {
                            FinishSeqListUpdate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Level counterpart of the sequence handler, with the same reply handling and the same
        /// skipping of indices that return ERROR.
        /// </summary>
        private void LevSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (levSelState.ValueStr)
            {
                case "NONE":
                    break;
                case "APPLIED":
                    levSelCmd.ValueStr = "IDLE";
                    if (!loadedLevList)
                    {
                        ProcessLevelListItem();
                    }
                    else
                    {
                        UpdateLevEditingButton();
                    }
                    break;
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"),
                                         Localizer.GetRequiredString("LevelOutOfRange"),
                                         MessageBoxButtons.OK);
                    levSelCmd.ValueStr = "IDLE";

                    if (!loadedLevList)
                    {
                        if (levSelect.Value < (levCount.Value - 1))
                        {
                            SelectLevel(levSelect.Value + 1);
                        }
                        else
                        {
                            FinishLevListUpdate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Bound to the update event rather than the change event, so pressing the current mode's
        /// button again reopens its sub-screen.
        /// </summary>
        private void GenMode_OnTagValueUpdate(object sender, TagEventArgs e)
        {                                    
            UpdateGenInfoScreen();
        }

        private void InstMode_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            UpdateGenStatus();
        }

        private void Setpoint_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateGenStatus();
        }

        private void SelOutput_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateGenModes();
        }

        /// <summary>
        /// The mode buttons only write the mode tag; the sub-screen opens when the tag's update
        /// event reaches UpdateGenInfoScreen.
        /// </summary>
        private void btAuto_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "AUTO";
        }

        private void btManual_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "MAN";
        }

        private void btPurge_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "PURGE";
        }

        private void btGPT_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "GPT";
        }

        private void btGPTZ_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "GPTZ";
        }

        private void btGPTPS_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "GPTPS";
        }

        private void btSeq_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "EXECSEQ";
        }

        private void btLev_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "EXECLEV";
        }
        
        /// <summary>
        /// Standby needs no sub-screen: it sets the mode and applies it in one press.
        /// </summary>
        private void btStandby_Click(object sender, EventArgs e)
        {
            genMode.ValueStr = "STBY";

            SetCmdWithChange("APPLY");
        }

        /// <summary>
        /// Submits the settings of the open sub-screen; the result arrives in
        /// GenState_OnTagValueChange.
        /// </summary>
        private void btGenerate_Click(object sender, EventArgs e)
        {
            SetCmdWithChange("APPLY");
        }

        /// <summary>
        /// Discards the sub-screen choice without sending a command; choosing a mode again reopens
        /// it.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            CloseGenInfoScreen(true);
        }

        /// <summary>
        /// The panel, its label and the checkbox all toggle the output, so a touch anywhere on the
        /// panel flips the selection.
        /// </summary>
        private void pnlOutput_MouseUp(object sender, MouseEventArgs e)
        {
            toggleOutput();
        }

        private void lbOutput_Touch(object sender, EventArgs e)
        {
            toggleOutput();
        }

        private void cbOutput_MouseUp(object sender, MouseEventArgs e)
        {
            toggleOutput();
        }
        
        /// <summary>
        /// Builds the fixed layout. The selection panel fills the info panel, and the step
        /// sub-screens added in the constructor sit at that same location. Designer texts here are
        /// replaced by localized strings in OnInitialize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateScreen));
            btGenerate = new HmiButton();
            pnlGenInfo = new HmiRoundPanel();
            pnlSelect = new HmiRoundPanel();
            pnlOutput = new HmiRoundPanel();
            cbOutput = new HmiCheckbox();
            lbOutput = new HmiLabel();
            btSeq = new HmiButton();
            btAuto = new HmiButton();
            btGPTZ = new HmiButton();
            btGPTPS = new HmiButton();
            btPurge = new HmiButton();
            btManual = new HmiButton();
            btGPT = new HmiButton();
            pnlGenStatus = new HmiRoundPanel();
            lbGenStatusDetails = new HmiLabel();
            lbMode = new HmiLabel();
            lbGenStatus = new HmiLabel();
            btStandby = new HmiButton();
            btCancel = new HmiButton();
            btLev = new HmiButton();
            pnlGenInfo.SuspendLayout();
            pnlSelect.SuspendLayout();
            pnlOutput.SuspendLayout();
            pnlGenStatus.SuspendLayout();
            SuspendLayout();
            // 
            // btGenerate
            // 
            btGenerate.DialogResult = DialogResult.None;
            btGenerate.DisabledBackColor = Color.Empty;
            btGenerate.DisabledColor = Color.Empty;
            btGenerate.Font = new Font("Arial", 16F, FontStyle.Regular);
            btGenerate.Location = new Point(407, 337);
            btGenerate.Name = "btGenerate";
            btGenerate.Size = new Size(145, 50);
            btGenerate.TabIndex = 3;
            btGenerate.Text = "Generate";
            btGenerate.Click += new EventHandler(btGenerate_Click);
            // 
            // pnlGenInfo
            // 
            pnlGenInfo.BorderColor = Color.Black;
            pnlGenInfo.Controls.Add(pnlSelect);
            pnlGenInfo.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            pnlGenInfo.GradientBackground.Color4 = Color.Silver;
            pnlGenInfo.Location = new Point(9, 84);
            pnlGenInfo.Name = "pnlGenInfo";
            pnlGenInfo.Radius = 24;
            pnlGenInfo.Size = new Size(561, 223);
            // 
            // pnlSelect
            // 
            pnlSelect.BorderColor = Color.Black;
            pnlSelect.Controls.Add(btLev);
            pnlSelect.Controls.Add(pnlOutput);
            pnlSelect.Controls.Add(btSeq);
            pnlSelect.Controls.Add(btAuto);
            pnlSelect.Controls.Add(btGPTZ);
            pnlSelect.Controls.Add(btGPTPS);
            pnlSelect.Controls.Add(btPurge);
            pnlSelect.Controls.Add(btManual);
            pnlSelect.Controls.Add(btGPT);
            pnlSelect.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            pnlSelect.GradientBackground.Color4 = Color.Silver;
            pnlSelect.Location = new Point(0, 0);
            pnlSelect.Name = "pnlSelect";
            pnlSelect.Radius = 15;
            pnlSelect.Size = new Size(561, 223);
            // 
            // pnlOutput
            // 
            pnlOutput.BorderColor = Color.Black;
            pnlOutput.Controls.Add(cbOutput);
            pnlOutput.Controls.Add(lbOutput);
            pnlOutput.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            pnlOutput.GradientBackground.Color4 = Color.Silver;
            pnlOutput.Location = new Point(398, 156);
            pnlOutput.Name = "pnlOutput";
            pnlOutput.Radius = 12;
            pnlOutput.Size = new Size(145, 64);
            pnlOutput.MouseUp += new MouseEventHandler(pnlOutput_MouseUp);
            // 
            // cbOutput
            // 
            cbOutput.DisabledBackColor = Color.Empty;
            cbOutput.DisabledColor = Color.Empty;
            cbOutput.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("cbOutput.ImageCheckedDesignerOnly");
            cbOutput.ImageFileChecked = "Icons\\B_slider.png";
            cbOutput.ImageFileUnchecked = "Icons\\A_slider.png";
            cbOutput.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("cbOutput.ImageUncheckedDesignerOnly");
            cbOutput.Location = new Point(25, 34);
            cbOutput.Name = "cbOutput";
            cbOutput.Size = new Size(94, 27);
            cbOutput.StretchImage = true;
            cbOutput.TabIndex = 62;
            cbOutput.Text = "";
            cbOutput.MouseUp += new MouseEventHandler(cbOutput_MouseUp);
            // 
            // lbOutput
            // 
            lbOutput.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbOutput.BackColor = Color.Transparent;
            lbOutput.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbOutput.Location = new Point(3, 0);
            lbOutput.MarginLeftRight = 2;
            lbOutput.Name = "lbOutput";
            lbOutput.Size = new Size(139, 38);
            lbOutput.Text = "Output";
            lbOutput.TextAlignHorizontal = StringAlignment.Center;
            lbOutput.TextAlignVertical = StringAlignment.Center;
            lbOutput.OnTouch += new EventHandler(lbOutput_Touch);
            // 
            // btSeq
            // 
            btSeq.DialogResult = DialogResult.None;
            btSeq.DisabledBackColor = Color.Empty;
            btSeq.DisabledColor = Color.Empty;
            btSeq.Font = new Font("Arial", 16F, FontStyle.Regular);
            btSeq.Location = new Point(18, 156);
            btSeq.Name = "btSeq";
            btSeq.Size = new Size(145, 50);
            btSeq.TabIndex = 10;
            btSeq.Text = "SEQUENCE";
            btSeq.Click += new EventHandler(btSeq_Click);
            // 
            // btAuto
            // 
            btAuto.DialogResult = DialogResult.None;
            btAuto.DisabledBackColor = Color.Empty;
            btAuto.DisabledColor = Color.Empty;
            btAuto.Font = new Font("Arial", 16F, FontStyle.Regular);
            btAuto.Location = new Point(20, 16);
            btAuto.Name = "btAuto";
            btAuto.Size = new Size(145, 50);
            btAuto.TabIndex = 9;
            btAuto.Text = "AUTO";
            btAuto.Click += new EventHandler(btAuto_Click);
            // 
            // btGPTZ
            // 
            btGPTZ.DialogResult = DialogResult.None;
            btGPTZ.DisabledBackColor = Color.Empty;
            btGPTZ.DisabledColor = Color.Empty;
            btGPTZ.Font = new Font("Arial", 16F, FontStyle.Regular);
            btGPTZ.Location = new Point(208, 86);
            btGPTZ.Name = "btGPTZ";
            btGPTZ.Size = new Size(145, 50);
            btGPTZ.TabIndex = 8;
            btGPTZ.Text = "GPTZ";
            btGPTZ.Click += new EventHandler(btGPTZ_Click);
            // 
            // btGPTPS
            // 
            btGPTPS.DialogResult = DialogResult.None;
            btGPTPS.DisabledBackColor = Color.Empty;
            btGPTPS.DisabledColor = Color.Empty;
            btGPTPS.Font = new Font("Arial", 16F, FontStyle.Regular);
            btGPTPS.Location = new Point(398, 86);
            btGPTPS.Name = "btGPTPS";
            btGPTPS.Size = new Size(145, 50);
            btGPTPS.TabIndex = 7;
            btGPTPS.Text = "GPTPS";
            btGPTPS.Click += new EventHandler(btGPTPS_Click);
            // 
            // btPurge
            // 
            btPurge.DialogResult = DialogResult.None;
            btPurge.DisabledBackColor = Color.Empty;
            btPurge.DisabledColor = Color.Empty;
            btPurge.Font = new Font("Arial", 16F, FontStyle.Regular);
            btPurge.Location = new Point(398, 16);
            btPurge.Name = "btPurge";
            btPurge.Size = new Size(145, 50);
            btPurge.TabIndex = 6;
            btPurge.Text = "PURGE";
            btPurge.Click += new EventHandler(btPurge_Click);
            // 
            // btManual
            // 
            btManual.DialogResult = DialogResult.None;
            btManual.DisabledBackColor = Color.Empty;
            btManual.DisabledColor = Color.Empty;
            btManual.Font = new Font("Arial", 16F, FontStyle.Regular);
            btManual.Location = new Point(208, 16);
            btManual.Name = "btManual";
            btManual.Size = new Size(145, 50);
            btManual.TabIndex = 5;
            btManual.Text = "MANUAL";
            btManual.Click += new EventHandler(btManual_Click);
            // 
            // btGPT
            // 
            btGPT.DialogResult = DialogResult.None;
            btGPT.DisabledBackColor = Color.Empty;
            btGPT.DisabledColor = Color.Empty;
            btGPT.Font = new Font("Arial", 16F, FontStyle.Regular);
            btGPT.Location = new Point(18, 86);
            btGPT.Name = "btGPT";
            btGPT.Size = new Size(145, 50);
            btGPT.TabIndex = 4;
            btGPT.Text = "GPT";
            btGPT.Click += new EventHandler(btGPT_Click);
            // 
            // pnlGenStatus
            // 
            pnlGenStatus.BorderColor = Color.Black;
            pnlGenStatus.Controls.Add(lbGenStatusDetails);
            pnlGenStatus.Controls.Add(lbMode);
            pnlGenStatus.Controls.Add(lbGenStatus);
            pnlGenStatus.GradientBackground.Color1 = Color.FromArgb(224, 224, 224);
            pnlGenStatus.GradientBackground.Color4 = Color.Silver;
            pnlGenStatus.Location = new Point(9, 3);
            pnlGenStatus.Name = "pnlGenStatus";
            pnlGenStatus.Radius = 15;
            pnlGenStatus.Size = new Size(561, 72);
            // 
            // lbGenStatusDetails
            // 
            lbGenStatusDetails.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbGenStatusDetails.BackColor = Color.Transparent;
            lbGenStatusDetails.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbGenStatusDetails.Location = new Point(251, 3);
            lbGenStatusDetails.MarginLeftRight = 2;
            lbGenStatusDetails.Name = "lbGenStatusDetails";
            lbGenStatusDetails.Size = new Size(293, 66);
            lbGenStatusDetails.Text = "Status ";
            lbGenStatusDetails.TextAlignVertical = StringAlignment.Center;
            lbGenStatusDetails.WrapperMode = BeeMobile.TransparentControls.WrapperMode.TruncateAndEllipsis;
            // 
            // lbMode
            // 
            lbMode.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbMode.BackColor = Color.Transparent;
            lbMode.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbMode.Location = new Point(3, 3);
            lbMode.MarginLeftRight = 2;
            lbMode.Name = "lbMode";
            lbMode.Size = new Size(128, 66);
            lbMode.Text = "Inst Mode";
            lbMode.TextAlignHorizontal = StringAlignment.Far;
            lbMode.TextAlignVertical = StringAlignment.Center;
            // 
            // lbGenStatus
            // 
            lbGenStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            lbGenStatus.BackColor = Color.Transparent;
            lbGenStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            lbGenStatus.Location = new Point(137, 3);
            lbGenStatus.MarginLeftRight = 2;
            lbGenStatus.Name = "lbGenStatus";
            lbGenStatus.Size = new Size(108, 66);
            lbGenStatus.Text = "MODE";
            lbGenStatus.TextAlignVertical = StringAlignment.Center;
            // 
            // btStandby
            // 
            btStandby.DialogResult = DialogResult.None;
            btStandby.DisabledBackColor = Color.Empty;
            btStandby.DisabledColor = Color.Empty;
            btStandby.Font = new Font("Arial", 16F, FontStyle.Regular);
            btStandby.Location = new Point(27, 337);
            btStandby.Name = "btStandby";
            btStandby.Size = new Size(145, 50);
            btStandby.TabIndex = 10;
            btStandby.Text = "Standby";
            btStandby.Click += new EventHandler(btStandby_Click);
            // 
            // btCancel
            // 
            btCancel.DialogResult = DialogResult.None;
            btCancel.DisabledBackColor = Color.Empty;
            btCancel.DisabledColor = Color.Empty;
            btCancel.Font = new Font("Arial", 16F, FontStyle.Regular);
            btCancel.Location = new Point(217, 337);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(145, 50);
            btCancel.TabIndex = 13;
            btCancel.Text = "Cancel";
            btCancel.Click += new EventHandler(btCancel_Click);
            // 
            // btLev
            // 
            btLev.DialogResult = DialogResult.None;
            btLev.DisabledBackColor = Color.Empty;
            btLev.DisabledColor = Color.Empty;
            btLev.Font = new Font("Arial", 16F, FontStyle.Regular);
            btLev.Location = new Point(208, 156);
            btLev.Name = "btLev";
            btLev.Size = new Size(145, 50);
            btLev.TabIndex = 11;
            btLev.Text = "LEVEL";
            btLev.Click += new EventHandler(btLev_Click);
            // 
            // GenerateScreen
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.FromArgb(192, 192, 192);
            Controls.Add(btCancel);
            Controls.Add(btStandby);
            Controls.Add(pnlGenInfo);
            Controls.Add(pnlGenStatus);
            Controls.Add(btGenerate);
            Name = "GenerateScreen";
            Size = new Size(582, 390);
            pnlGenInfo.ResumeLayout(false);
            pnlSelect.ResumeLayout(false);
            pnlOutput.ResumeLayout(false);
            pnlGenStatus.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
