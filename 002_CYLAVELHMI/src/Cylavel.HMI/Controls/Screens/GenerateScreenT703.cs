/*
 * Drives a gas-generation screen by reading and writing named tags, and shows whichever of three
 * generation sub-screens matches the current generation mode. The mode buttons write the mode tag,
 * whose update event closes the current sub-screen and opens the matching one; Generate and
 * Standby write an APPLY command, and the state tag's APPLIED or ERROR reply resets the command to
 * IDLE. On focus the screen subscribes its tag handlers and walks every sequence and level index
 * through a select/APPLY/APPLIED handshake to fill the name lists. On losing focus it unsubscribes
 * the same handlers and clears both lists, so OnInitialize must have resolved the tags before
 * focus events arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Generation screen
    /// </summary>
    public class GenerateScreenT703 : HmiScreen
    {
        /// <summary>
        /// Creates the three sub-screens, each stacked at the info panel's position and hidden, so
        /// that at most one is made visible later through infoSubScreen.
        /// </summary>
        public GenerateScreenT703(string title)
            : base(title)
        {
            // The designer controls must exist first, because the sub-screens are positioned from
            // pnlGenInfo.Location.
            InitializeComponent();

            generateScreen = new StepGenerateScreen(this, Generation.Type.NONE);
            Controls.Add(generateScreen);
            generateScreen.Location = pnlGenInfo.Location;
            generateScreen.Hide();

            seqScreen = new StepExecSeqScreen(this, Generation.Type.NONE);
            Controls.Add(seqScreen);
            seqScreen.Location = pnlGenInfo.Location;
            seqScreen.Hide();

            levScreen = new ExecLevScreen(this, Generation.Type.NONE);
            Controls.Add(levScreen);
            levScreen.Location = pnlGenInfo.Location;
            levScreen.Hide();

            // Skinning runs after the sub-screens are added; applySkin returns early and styles
            // nothing when Shell is null.
            applySkin();

            // Help functioning
            HelpTitle = Localizer.GetRequiredString("GenerateHelpTitle");
            HelpText = Localizer.GetRequiredString("GenerateHelp");
        }

        #region Operations
        /// <summary>
        /// Generate screen initialization
        /// </summary>
        public override void OnInitialize()
        {
            // Tag and control work is marshalled to the UI thread; the re-invoked call does all
            // the work and this call returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            // An exception anywhere in this block skips the remaining tag lookups and is only
            // logged, so later handlers may meet unresolved tags.
            try
            {
                generateScreen.Initialize();
                seqScreen.Initialize();
                levScreen.Initialize();

                lbMode.Text = Localizer.GetRequiredString("InstMode") + ":";
                btGenerate.Text = Localizer.GetRequiredString("Generate");
                btCancel.Text = Localizer.GetRequiredString("Cancel");
                btStandby.Text = Localizer.GetRequiredString("Standby");
                btAuto.Text = Localizer.GetRequiredString("Auto").ToUpper();
                btSeq.Text = Localizer.GetRequiredString("Sequence").ToUpper();

                // Generate and Cancel start disabled; only OpenGenInfoScreen enables them, once a
                // sub-screen is shown.
                btGenerate.Enabled = false;
                btCancel.Enabled = false;

                genCmd = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_CONTROL");
                genState = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_STATE");
                genMode = Shell.TagsManager.FindByName<TagEnum>("GAS_GENERATE_MODE");
                instMode = Shell.TagsManager.FindByName<TagEnum>("INST_MODE");
                calGasName = Shell.TagsManager.FindByName<TagString>("CAL_GAS_PRI_NAME");
                calGasConc = Shell.TagsManager.FindByName<TagDouble>("CAL_GAS_PRI_TARGET");
                calGasUnits = Shell.TagsManager.FindByName<TagString>("CAL_GAS_PRI_UNITS");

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
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // Runs whether or not the lookups succeeded, so base initialization is never
                // skipped.
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Event handler OnGotFocus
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
                // Both list buttons stay disabled until their list-loading chains finish.
                UpdateSeqEditingButton(false);
                UpdateLevEditingButton(false);
                // The command is reset to IDLE before anything is shown, so a stale APPLY from
                // earlier is not left standing.
                genCmd.ValueStr = "IDLE";
                UpdateGenStatus();
                // Reopens the sub-screen still held in infoSubScreen; the sequence sub-screen is
                // cleared on every close, so only the auto or level sub-screen can come back here.
                OpenGenInfoScreen();

                genState.OnTagValueChange += GenState_OnTagValueChange;
                genMode.OnTagValueUpdate += GenMode_OnTagValueUpdate;
                instMode.OnTagValueUpdate += InstMode_OnTagValueUpdate;

                calGasConc.OnTagValueChange += Setpoint_OnTagValueChange;
                calGasName.OnTagValueChange += Setpoint_OnTagValueChange;
                calGasUnits.OnTagValueChange += Setpoint_OnTagValueChange;

                o3GenConc.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GasName.OnTagValueChange += Setpoint_OnTagValueChange;
                o3GenUnits.OnTagValueChange += Setpoint_OnTagValueChange;

                // The select command is set to IDLE before the state handler is attached and
                // before UpdateSeqList writes APPLY, so the first load request is a fresh command.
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
        /// Event handler OnLostFocus
        /// </summary>
        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Passing false keeps the chosen auto or level sub-screen for the next focus;
                // CloseGenInfoScreen still drops the sequence sub-screen.
                CloseGenInfoScreen(false);

                // Each handler added in OnGotFocus is removed here, so repeated focus cycles do
                // not stack duplicate handlers.
                genState.OnTagValueChange -= GenState_OnTagValueChange;
                genMode.OnTagValueUpdate -= GenMode_OnTagValueUpdate;
                instMode.OnTagValueUpdate -= InstMode_OnTagValueUpdate;
                seqSelState.OnTagValueChange -= SeqSelState_OnTagValueChange;
                levSelState.OnTagValueChange -= LevSelState_OnTagValueChange;
                
                calGasConc.OnTagValueChange -= Setpoint_OnTagValueChange;
                calGasName.OnTagValueChange -= Setpoint_OnTagValueChange;
                calGasUnits.OnTagValueChange -= Setpoint_OnTagValueChange;

                o3GenConc.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GasName.OnTagValueChange -= Setpoint_OnTagValueChange;
                o3GenUnits.OnTagValueChange -= Setpoint_OnTagValueChange;

                // Lists are emptied here and rebuilt from the tags on the next focus.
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
        /// Apply skin to controls
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            // The whole screen gets the default skin first, then panels and labels get Light and
            // buttons Regular, overriding it per control.
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(pnlGenStatus, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(lbMode, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(lbGenStatus, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(lbGenStatusDetails, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(pnlGenInfo, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(pnlSelect, Cylavel.HMI.SkinType.Light);
            HmiSkinner.Apply(btAuto, Cylavel.HMI.SkinType.Regular);
            HmiSkinner.Apply(btSeq, Cylavel.HMI.SkinType.Regular);
            HmiSkinner.Apply(btLev, Cylavel.HMI.SkinType.Regular);
            HmiSkinner.Apply(btGenerate, Cylavel.HMI.SkinType.Regular);
            HmiSkinner.Apply(btCancel, Cylavel.HMI.SkinType.Regular);
            HmiSkinner.Apply(btStandby, Cylavel.HMI.SkinType.Regular);
        }
        #endregion

        #region Private tags operations
        /// <summary>
        /// Event handler OnTagValueChange for genState
        /// </summary>
        private void GenState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // States other than APPLIED and ERROR are ignored, and the command stays as it is.
            switch (genState.ValueStr)
            {
                case "APPLIED":
                    // After an APPLIED reply the sub-screen is closed and its choice cleared,
                    // unless the command tag reads STBY at that moment.
                    if (genCmd.ValueStr != "STBY")
                    {
                        CloseGenInfoScreen(true);
                    }
                    // Resetting to IDLE after each reply lets the next APPLY be seen as a new
                    // command.
                    genCmd.ValueStr = "IDLE";
                    break;
                case "ERROR":
                    // On ERROR the message is shown and the command returns to IDLE; the
                    // sub-screen stays open so the user can retry.
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
                    genCmd.ValueStr = "IDLE";
                    break;
            }
        }

        /// <summary>
        /// Set Command with change
        /// </summary>
        /// <param name="cmd">Command to set</param>
        private void SetCmdWithChange(string cmd)
        {
            // Writing the same value again would not change the tag, so the command first drops to
            // IDLE; for example a second Generate press while genCmd is APPLY writes APPLY, then
            // IDLE, then APPLY.
            if (genCmd.ValueStr == cmd)
            {
                genCmd.ValueStr = "IDLE";
            }
            genCmd.ValueStr = cmd;
        }

        /// <summary>
        /// Update the screen
        /// </summary>
        private void UpdateGenInfoScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGenInfoScreen));
                return;
            }

            // Closes with clearScreenChoice true so that STBY or an unknown mode leaves no
            // sub-screen selected.
            CloseGenInfoScreen(true);

            // Maps the mode to a sub-screen: AUTO shows the generate sub-screen, EXECSEQ the
            // sequence one, EXECLEV the level one; STBY and any other value show none.
            switch (genMode.ValueStr)
            {   
                case "STBY":
                    infoSubScreen = null;
                    break;
                case "AUTO":
                    infoSubScreen = generateScreen;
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

            // Generate and Cancel end up enabled only when a sub-screen was chosen, since
            // CloseGenInfoScreen disabled them above.
            OpenGenInfoScreen();
        }

        /// <summary>
        /// Open Gen Info Screen
        /// </summary>
        private void OpenGenInfoScreen()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenGenInfoScreen));
                return;
            }

            // With no sub-screen chosen nothing is opened and the buttons keep their current
            // state.
            if (infoSubScreen != null)
            {
                infoSubScreen.OpenScreen();
                btGenerate.Enabled = true;
                btCancel.Enabled = true;
            }
        }

        /// <summary>
        /// Close Gen Info Screen
        /// </summary>
        private void CloseGenInfoScreen(bool clearScreenChoice)
        {
            if (InvokeRequired)
            {
                // The bool argument is passed through Invoke so the UI-thread call keeps the
                // caller's choice.
                Invoke(new Cylavel.Common.MethodInvoker<bool>(CloseGenInfoScreen), clearScreenChoice);
                return;
            }

            if (infoSubScreen != null)
            {
                infoSubScreen.CloseScreen();
                // The sequence sub-screen is always dropped on close, even when clearScreenChoice
                // is false, so it is never reopened automatically on the next focus.
                if (clearScreenChoice || (infoSubScreen == seqScreen))
                {
                    infoSubScreen = null;
                }
            }

            // Buttons are disabled even when no sub-screen was open.
            btGenerate.Enabled = false;
            btCancel.Enabled = false;
        }

        /// <summary>
        /// Update the Generation Status
        /// </summary>
        private void UpdateGenStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateGenStatus));
                return;
            }

            string genStatus;
            string genStatusDetails;

            // The status label shows the instrument mode; details are filled only in GENERATE, and
            // STANDBY or any other mode leaves them empty.
            switch (instMode.ValueStr)
            {
                case "GENERATE":
                    genStatus = Localizer.GetRequiredString("Auto");
                    // The ZERO test uses the raw tag value, while the empty-name test below uses
                    // the display string.
                    if (calGasName.ValueStr != "ZERO")
                    {
                        string prsGasName = calGasName.HmiValueStr;
                        // An empty primary gas display name falls back to the ozone values;
                        // otherwise a concentration of 50.0, units PPB and name NO give the text
                        // "50.0 PPB NO".
                        if (string.IsNullOrEmpty(prsGasName))
                            genStatusDetails = string.Format("{0} {1} {2}", o3GenConc.HmiValueStr, o3GenUnits.HmiValueStr, o3GasName.HmiValueStr);
                        else
                            genStatusDetails = string.Format("{0} {1} {2}", calGasConc.HmiValueStr, calGasUnits.HmiValueStr, prsGasName); ;
                    }
                    else
                        genStatusDetails = string.Format("{0}", Localizer.GetRequiredString("ZeroGasSymbol"));
                    // In the ZERO case the details show only the localized zero-gas symbol, with
                    // no concentration or units.
                    break;
                case "STANDBY":
                    genStatus = Localizer.GetRequiredString("Standby");
                    genStatusDetails = string.Empty;
                    break;
                default:
                    genStatus = instMode.HmiValueStr;
                    genStatusDetails = string.Empty;
                    break;
            }

            // The status is upper-cased for display; the details text is shown as built.
            lbGenStatus.Text = genStatus.ToUpper();
            lbGenStatusDetails.Text = genStatusDetails;
        }

        /// <summary>
        /// Show ozonator info
        /// </summary>
        private string O3GenInfo()
        {
            string oz3GenInfo = string.Empty;
            // Modes other than OFF, CNST and BNCH leave the result as an empty string.
            switch (o3GenMode.ValueStr)
            { 
                case "OFF":
                    oz3GenInfo = Localizer.GetRequiredString("Off").ToUpper();
                    break;
                case "CNST":
                    // Constant mode reports the generator drive value with a millivolt unit.
                    oz3GenInfo = string.Format("{0} {1} {2}",Localizer.GetRequiredString("Constant").ToUpper(), o3GenMV.HmiValueStr, Localizer.GetRequiredString("MillivoltAbbrev"));
                    break;
                case "BNCH":
                    // Bench mode reports the ozone target with a PPB unit.
                    oz3GenInfo = string.Format("{0} {1} {2}", Localizer.GetRequiredString("Bench").ToUpper(), o3GenConc.HmiValueStr, Localizer.GetRequiredString("PPB"));                    
                    break;
            }
            return oz3GenInfo;
        }
        #endregion

        #region Sequencing functionality
        /// <summary>
        /// Update list of sequence names
        /// </summary>
        private void UpdateSeqList()
        {
            // Starts an asynchronous chain: index 0 is requested here and
            // SeqSelState_OnTagValueChange requests each next index until the last one replies.
            ClearSeqList();
            // With zero sequences the load finishes at once and btSeq stays disabled, as
            // OnGotFocus left it.
            if (seqCount.Value > 0)
            {
                // The flag must be set before SelectSequence writes APPLY, otherwise the state
                // handler would ignore the first reply.
                loadingSeqList = true;
                SelectSequence(0);
            }
            else
            {
                FinishSeqListUpdate();
            }
        }

        /// <summary>
        /// Clear list of sequence names
        /// </summary>
        private void ClearSeqList()
        {
            seqNameList.Clear();
        }

        /// <summary>
        /// Finish sequence list update
        /// </summary>
        private void FinishSeqListUpdate()
        {
            // Clearing the flag makes the state handler ignore later sequence selection replies.
            loadingSeqList = false;
        }

        /// <summary>
        /// Set sequence editing button enabled / disabled depending on state
        /// </summary>
        /// <param name="enable">true to enable</param>
        private void UpdateSeqEditingButton(bool enable)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<bool>(UpdateSeqEditingButton), enable);
                return;
            }

            btSeq.Enabled = enable;
        }

        /// <summary>
        /// Get sequence name
        /// </summary>
        /// <param name="seqNum">Sequence number</param>
        private void SelectSequence(int seqNum)
        {
            // Out-of-range indices are ignored, so no APPLY is written and the chain stops without
            // clearing the loading flag.
            if (seqNum >= 0 && seqNum < seqCount.Value)
            {
                UpdateSeqEditingButton(false);
                // The index is written before the APPLY command so the command acts on the new
                // selection.
                seqSelect.Value = seqNum;
                seqSelCmd.ValueStr = "APPLY";
            }
        }
        #endregion

        #region Level Execution functionality
        /// <summary>
        /// Update list of level numbers
        /// </summary>
        private void UpdateLevList()
        {
            // Same chain as the sequence list: index 0 is requested here and
            // LevSelState_OnTagValueChange steps through the rest.
            ClearLevList();
            if (levCount.Value > 0)
            {
                // Set before SelectLevel so the first reply is handled.
                loadingLevList = true;
                SelectLevel(0);
            }
            else
            {
                FinishLevListUpdate();
            }
        }

        /// <summary>
        /// Clear list of level numbers
        /// </summary>
        private void ClearLevList()
        {
            levNameList.Clear();
        }

        /// <summary>
        /// Finish level list update
        /// </summary>
        private void FinishLevListUpdate()
        {
            loadingLevList = false;
        }

        /// <summary>
        /// Get Level Number
        /// </summary>
        /// <param name="levNum">Level index</param>
        private void SelectLevel(int levNum)
        {
            // An index outside 0 to levCount-1 writes nothing.
            if (levNum >= 0 && levNum < levCount.Value)
            {
                UpdateLevEditingButton(false);
                // Index first, then APPLY, so the command acts on the selected level.
                levSelect.Value = levNum;
                levSelCmd.ValueStr = "APPLY";
            }
        }

        /// <summary>
        /// Set level editing button enabled / disabled depending on state
        /// </summary>
        /// <param name="enable">true to enable</param>
        private void UpdateLevEditingButton(bool enable)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<bool>(UpdateLevEditingButton), enable);
                return;
            }

            btLev.Enabled = enable;
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Event handler OnTagValueChange for seqSelState
        /// </summary>
        private void SeqSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Replies that arrive while no list is loading are ignored.
            if (loadingSeqList)
            {
                switch (seqSelState.ValueStr)
                {
                    case "APPLIED":
                        seqSelCmd.ValueStr = "IDLE";
                        // The name is read only after APPLIED, once the selected index has been
                        // applied.
                        seqNameList.Add(seqName.HmiValueStr);
                        // Advances while the current index is below the last one; with seqCount 3
                        // the chain runs 0, 1, 2, and after the reply for 2 it finishes and
                        // enables btSeq.
                        if (seqSelect.Value < (seqCount.Value - 1))
                        {
                            SelectSequence(seqSelect.Value + 1);
                        }
                        else
                        {
                            FinishSeqListUpdate();
                            UpdateSeqEditingButton(seqCount.Value > 0);
                        }
                        break;

                    case "ERROR":
                        // A failed index is reported and skipped without adding a name, so the
                        // list can end shorter than seqCount.
                        Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("SequenceOutOfRange"), MessageBoxButtons.OK);
                        seqSelCmd.ValueStr = "IDLE";
                        if (seqSelect.Value < seqCount.Value - 1)
                        {
                            SelectSequence(seqSelect.Value + 1);
                        }
                        else
                        {
                            FinishSeqListUpdate();
                            // The button is enabled whenever the count is positive, even if every
                            // index failed.
                            UpdateSeqEditingButton(seqCount.Value > 0);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Event handler OnTagValueChange for levSelState
        /// </summary>
        private void LevSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Level replies are handled only during a load started by UpdateLevList.
            if (loadingLevList)
            {
                switch (levSelState.ValueStr)
                {
                    case "APPLIED":
                        levSelCmd.ValueStr = "IDLE";
                        // Stores the level number's display string, read after the reply for the
                        // selected index.
                        levNameList.Add(levNumber.HmiValueStr);
                        // Same step-or-finish rule as the sequence chain: continue while below
                        // levCount-1, otherwise finish and enable btLev.
                        if (levSelect.Value < (levCount.Value - 1))
                        {
                            SelectLevel(levSelect.Value + 1);
                        }
                        else
                        {
                            FinishLevListUpdate();
                            UpdateLevEditingButton(levCount.Value > 0);
                        }
                        break;

                    case "ERROR":
                        // The failed level is skipped with no entry added, and loading continues
                        // with the next index.
                        Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("LevelOutOfRange"), MessageBoxButtons.OK);
                        levSelCmd.ValueStr = "IDLE";
                        if (levSelect.Value < levCount.Value - 1)
                        {
                            SelectLevel(levSelect.Value + 1);
                        }
                        else
                        {
                            FinishLevListUpdate();
                            UpdateLevEditingButton(levCount.Value > 0);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// General mode state change
        /// </summary>
        private void GenMode_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            // Every mode update rebuilds the info area, which also disables Generate and Cancel
            // until a sub-screen is open again.
            UpdateGenInfoScreen();
        }

        /// <summary>
        /// Operational mode change
        /// </summary>
        private void InstMode_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            // Status text is recomputed from the instrument mode and current gas tags.
            UpdateGenStatus();
        }

        /// <summary>
        /// Channel setpoint concentration change
        /// </summary>
        private void Setpoint_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Shared by all six gas name, concentration and unit tags; any change redraws the
            // status line.
            UpdateGenStatus();
        }

        #endregion

        #region Event processing
        /// <summary>
        /// Handle click for btAuto
        /// </summary>
        private void btAuto_Click(object sender, EventArgs e)
        {
            // Only the mode tag is written; the sub-screen switch happens in
            // GenMode_OnTagValueUpdate.
            genMode.ValueStr = "AUTO";
        }

        /// <summary>
        /// Handle click for btSeq
        /// </summary>
        private void btSeq_Click(object sender, EventArgs e)
        {
            // Selects the sequence sub-screen through the mode tag's update event.
            genMode.ValueStr = "EXECSEQ";
        }

        /// <summary>
        /// Handle click for btLev
        /// </summary>
        private void btLev_Click(object sender, EventArgs e)
        {
            // Selects the level sub-screen through the mode tag's update event.
            genMode.ValueStr = "EXECLEV";
        }


        /// <summary>
        /// Handle click for btStandby
        /// </summary>
        private void btStandby_Click(object sender, EventArgs e)
        {
            // The mode is written before the command so the APPLY acts on standby.
            genMode.ValueStr = "STBY";
            SetCmdWithChange("APPLY");
        }

        /// <summary>
        /// Handle click for btGenerate
        /// </summary>
        private void btGenerate_Click(object sender, EventArgs e)
        {
            // Sends APPLY even if the last command was APPLY, through the IDLE step in
            // SetCmdWithChange.
            SetCmdWithChange("APPLY");
        }

        /// <summary>
        /// Handle click for btCancel
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Only the display is cleared; no command is written to the tags.
            CloseGenInfoScreen(true);
        }
        #endregion

        #region Component Designer
        /// <summary>
        /// Designer layout: pnlSelect and pnlGenInfo share the same position and size (9, 84, 561
        /// by 89), and the constructor places the sub-screens at that same spot.
        /// </summary>
        private void InitializeComponent()
        {
            this.btGenerate = new HmiButton();
            this.pnlGenInfo = new HmiRoundPanel();
            this.pnlSelect = new HmiRoundPanel();
            this.btSeq = new HmiButton();
            this.btAuto = new HmiButton();
            this.pnlGenStatus = new HmiRoundPanel();
            this.lbGenStatusDetails = new HmiLabel();
            this.lbMode = new HmiLabel();
            this.lbGenStatus = new HmiLabel();
            this.btStandby = new HmiButton();
            this.btCancel = new HmiButton();
            this.btLev = new HmiButton();
            this.pnlSelect.SuspendLayout();
            this.pnlGenStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // btGenerate
            // 
            this.btGenerate.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btGenerate.DisabledBackColor = System.Drawing.Color.Empty;
            this.btGenerate.DisabledColor = System.Drawing.Color.Empty;
            this.btGenerate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btGenerate.Location = new System.Drawing.Point(407, 337);
            this.btGenerate.Name = "btGenerate";
            this.btGenerate.Size = new System.Drawing.Size(145, 50);
            this.btGenerate.TabIndex = 3;
            this.btGenerate.Text = "Generate";
            this.btGenerate.Click += new System.EventHandler(this.btGenerate_Click);
            // 
            // pnlGenInfo
            // 
            this.pnlGenInfo.BorderColor = System.Drawing.Color.Black;
            this.pnlGenInfo.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlGenInfo.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlGenInfo.Location = new System.Drawing.Point(9, 84);
            this.pnlGenInfo.Name = "pnlGenInfo";
            this.pnlGenInfo.Radius = 24;
            this.pnlGenInfo.Size = new System.Drawing.Size(561, 89);
            // 
            // pnlSelect
            // 
            this.pnlSelect.BorderColor = System.Drawing.Color.Black;
            this.pnlSelect.Controls.Add(this.btLev);
            this.pnlSelect.Controls.Add(this.btSeq);
            this.pnlSelect.Controls.Add(this.btAuto);
            this.pnlSelect.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlSelect.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlSelect.Location = new System.Drawing.Point(9, 84);
            this.pnlSelect.Name = "pnlSelect";
            this.pnlSelect.Radius = 15;
            this.pnlSelect.Size = new System.Drawing.Size(561, 89);
            // 
            // btSeq
            // 
            this.btSeq.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btSeq.DisabledBackColor = System.Drawing.Color.Empty;
            this.btSeq.DisabledColor = System.Drawing.Color.Empty;
            this.btSeq.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btSeq.Location = new System.Drawing.Point(208, 16);
            this.btSeq.Name = "btSeq";
            this.btSeq.Size = new System.Drawing.Size(145, 50);
            this.btSeq.TabIndex = 10;
            this.btSeq.Text = "SEQUENCE";
            this.btSeq.Click += new System.EventHandler(this.btSeq_Click);
            // 
            // btAuto
            // 
            this.btAuto.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btAuto.DisabledBackColor = System.Drawing.Color.Empty;
            this.btAuto.DisabledColor = System.Drawing.Color.Empty;
            this.btAuto.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btAuto.Location = new System.Drawing.Point(20, 16);
            this.btAuto.Name = "btAuto";
            this.btAuto.Size = new System.Drawing.Size(145, 50);
            this.btAuto.TabIndex = 9;
            this.btAuto.Text = "AUTO";
            this.btAuto.Click += new System.EventHandler(this.btAuto_Click);
            // 
            // pnlGenStatus
            // 
            this.pnlGenStatus.BorderColor = System.Drawing.Color.Black;
            this.pnlGenStatus.Controls.Add(this.lbGenStatusDetails);
            this.pnlGenStatus.Controls.Add(this.lbMode);
            this.pnlGenStatus.Controls.Add(this.lbGenStatus);
            this.pnlGenStatus.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlGenStatus.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlGenStatus.Location = new System.Drawing.Point(9, 3);
            this.pnlGenStatus.Name = "pnlGenStatus";
            this.pnlGenStatus.Radius = 15;
            this.pnlGenStatus.Size = new System.Drawing.Size(561, 72);
            // 
            // lbGenStatusDetails
            // 
            this.lbGenStatusDetails.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGenStatusDetails.BackColor = System.Drawing.Color.Transparent;
            this.lbGenStatusDetails.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenStatusDetails.Location = new System.Drawing.Point(251, 3);
            this.lbGenStatusDetails.MarginLeftRight = 2;
            this.lbGenStatusDetails.Name = "lbGenStatusDetails";
            this.lbGenStatusDetails.Size = new System.Drawing.Size(293, 66);
            this.lbGenStatusDetails.Text = "Status ";
            this.lbGenStatusDetails.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.lbGenStatusDetails.WrapperMode = BeeMobile.TransparentControls.WrapperMode.TrimText;
            // 
            // lbMode
            // 
            this.lbMode.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbMode.BackColor = System.Drawing.Color.Transparent;
            this.lbMode.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbMode.Location = new System.Drawing.Point(3, 3);
            this.lbMode.MarginLeftRight = 2;
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size(128, 66);
            this.lbMode.Text = "Inst Mode";
            this.lbMode.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbMode.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbGenStatus
            // 
            this.lbGenStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbGenStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbGenStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGenStatus.Location = new System.Drawing.Point(137, 3);
            this.lbGenStatus.MarginLeftRight = 2;
            this.lbGenStatus.Name = "lbGenStatus";
            this.lbGenStatus.Size = new System.Drawing.Size(108, 66);
            this.lbGenStatus.Text = "MODE";
            this.lbGenStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btStandby
            // 
            this.btStandby.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btStandby.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStandby.DisabledColor = System.Drawing.Color.Empty;
            this.btStandby.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStandby.Location = new System.Drawing.Point(27, 337);
            this.btStandby.Name = "btStandby";
            this.btStandby.Size = new System.Drawing.Size(145, 50);
            this.btStandby.TabIndex = 10;
            this.btStandby.Text = "Standby";
            this.btStandby.Click += new System.EventHandler(this.btStandby_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btCancel.DisabledBackColor = System.Drawing.Color.Empty;
            this.btCancel.DisabledColor = System.Drawing.Color.Empty;
            this.btCancel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btCancel.Location = new System.Drawing.Point(217, 337);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(145, 50);
            this.btCancel.TabIndex = 13;
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btLev
            // 
            this.btLev.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btLev.DisabledBackColor = System.Drawing.Color.Empty;
            this.btLev.DisabledColor = System.Drawing.Color.Empty;
            this.btLev.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btLev.Location = new System.Drawing.Point(398, 16);
            this.btLev.Name = "btLev";
            this.btLev.Size = new System.Drawing.Size(145, 50);
            this.btLev.TabIndex = 11;
            this.btLev.Text = "LEVEL";
            this.btLev.Click += new System.EventHandler(this.btLev_Click);
            // 
            // GenerateScreenT703
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.Controls.Add(this.pnlSelect);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btStandby);
            this.Controls.Add(this.pnlGenInfo);
            this.Controls.Add(this.pnlGenStatus);
            this.Controls.Add(this.btGenerate);
            this.Name = "GenerateScreenT703";
            this.Size = new System.Drawing.Size(582, 390);
            this.pnlSelect.ResumeLayout(false);
            this.pnlGenStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private field members
        /// <summary>
        /// Resolved by name in OnInitialize; the handlers read and write these without null checks.
        /// </summary>
        private TagEnum genCmd;
        private TagEnum genState;
        private TagEnum genMode;
        private TagEnum instMode;
        private TagString calGasName;
        private TagDouble calGasConc;
        private TagString calGasUnits;
        private TagString o3GasName;
        private TagEnum o3GenMode;
        private TagDouble o3GenMV;
        private TagDouble o3GenConc;
        private TagString o3GenUnits;

        //AUTO Generation
        private StepGenerateScreen generateScreen = null;

        //SEQ Editing
        private StepExecSeqScreen seqScreen = null;
        /// <summary>
        /// True only while a sequence list load chain is running; set by UpdateSeqList and cleared
        /// by FinishSeqListUpdate.
        /// </summary>
        private bool loadingSeqList = false;
        private TagInt seqCount;
        private TagString seqName;
        private TagInt seqSelect;
        private TagEnum seqSelCmd;
        private TagEnum seqSelState;
        /// <summary>
        /// Sequence names in index order, minus any index that replied ERROR; filled on focus and
        /// emptied on lost focus.
        /// </summary>
        public readonly List<string> seqNameList = new List<string>();

        //LEV Editing
        private ExecLevScreen levScreen = null;
        /// <summary>
        /// True only while the level load chain is running.
        /// </summary>
        private bool loadingLevList = false;
        private TagInt levCount;
        private TagInt levNumber;
        private TagInt levSelect;
        private TagEnum levSelCmd;
        private TagEnum levSelState;
        /// <summary>
        /// Level number strings collected by the level load chain, emptied on lost focus.
        /// </summary>
        public readonly List<string> levNameList = new List<string>();

        /// <summary>
        /// The sub-screen chosen for the current mode, or null; Open and CloseGenInfoScreen read it
        /// and UpdateGenInfoScreen sets it.
        /// </summary>
        private HmiSubScreen infoSubScreen = null;
        #endregion

        #region Private Controls members
        private HmiButton btGenerate;
        private HmiRoundPanel pnlGenInfo;
        private HmiRoundPanel pnlGenStatus;
        private HmiLabel lbGenStatus;
        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlSelect;
        private HmiButton btStandby;
        private HmiButton btAuto;
        private HmiLabel lbMode;
        private HmiButton btCancel;
        private HmiLabel lbGenStatusDetails;
        private HmiButton btSeq;
        private HmiButton btLev;
        #endregion
    }
}
