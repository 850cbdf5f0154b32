/*
 * Shows the steps of the sequence named by SEQUENCE_NAME as a touch list and lets the user add,
 * edit or delete steps by writing command tags and then reacting to state tags. The list is built
 * one step at a time. A step index is written to STEP_SELECT with an APPLY command, and when
 * STEP_SELECT_STATE reports APPLIED the current STEP_* tags are formatted into a row and the next
 * index is requested, until the step count is reached. The loadedStepList and loadedStepItem flags
 * track this handshake and gate the editing buttons. Initialize caches the tags and must run
 * before OpenScreen; OpenScreen subscribes to the state tags, and CloseScreen unsubscribes and
 * empties the list.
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
    /// Edit opens a hidden StepScreen child, and the list relies on the STEP_* tags holding the
    /// values of whichever step was last requested through STEP_SELECT.
    /// </summary>
    public class ConfigStepsScreen : HmiSubScreen
    {
        #region Fields
        private const int stepLoadTimeout = 2000;

        // Member tags
        Tags.TagString  seqName = null;
        /// <summary>
        /// Number of steps in the sequence. It bounds every index that SelectStep will request and
        /// decides whether Edit and Delete can be enabled.
        /// </summary>
        TagInt  stepCount = null;
        /// <summary>
        /// Index of the step whose values should be loaded into the STEP_* tags. SelectStep writes
        /// it, and during a build it is read back to find the next index.
        /// </summary>
        TagInt  stepSelect = null;

        TagEnum stepType = null;
        /// <summary>
        /// Command and reply pair for the loaded step: INSERT and DELETE are written to the control
        /// tag, and the state tag answers APPLIED, INSERTED, DELETED or ERROR. Each handled answer
        /// sets the command back to IDLE.
        /// </summary>
        TagEnum stepCmd = null;
        TagEnum stepState = null;
        /// <summary>
        /// Writing APPLY here asks for the step at STEP_SELECT to be loaded. The state tag answers
        /// APPLIED or ERROR, and the handler then sets the command back to IDLE.
        /// </summary>
        TagEnum stepSelCmd = null;
        TagEnum stepSelState = null;

        TagBool stepOutputEnable = null;
        TagInt  stepOutputValue = null;

        TagEnum  stepCalGas = null;
        TagDouble stepCalGasConc = null;
        TagEnum  stepCalGasUnits = null;

        TagDouble stepTotalFlow = null;

        TagEnum stepO3GenMode = null;
        TagDouble stepO3GenPPB = null;
        TagDouble stepO3GenMV = null;

        TagDouble stepDuration = null;

        TagString stepExecSeqName = null;

        /// <summary>
        /// These two tags and stepOutputSelect are looked up only when the instrument family is not
        /// 703; otherwise they stay null.
        /// </summary>
        TagDouble stepGPTO3Conc = null;
        TagEnum stepGPTO3Units = null;

        TagInt  stepExecLevNumber = null;

        TagBool stepStatusBlock1Enable = null;
        TagInt  stepStatusBlock1Value = null;

        TagBool stepStatusBlock2Enable = null;
        TagInt  stepStatusBlock2Value = null;

        TagEnum stepOutputSelect = null;
        #endregion

        #region State
        /// <summary>
        /// Row last chosen in the list, or -1 until the user picks one. After each rebuild this
        /// step is requested again, so the STEP_* tags end up pointing back at it.
        /// </summary>
        int selectedIndex = -1;
        /// <summary>
        /// True once every step has become a row. While it is false, an APPLIED selection reply
        /// appends a row and requests the next step.
        /// </summary>
        bool loadedStepList = false;
        /// <summary>
        /// False while a selection request is outstanding. Both this flag and loadedStepList must
        /// be true for any editing button to be enabled.
        /// </summary>
        bool loadedStepItem = false;

        StepScreen  stepScreen;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private HmiPanel panelList;
        private TouchListBoxA listBoxSteps;
        private HmiButton btEdit;
        private HmiButton btInsert;
        private HmiButton btDelete;
        private HmiLabel lbSeqName;
        private HmiButton btDone;
        #endregion

        #region Initialization
        public ConfigStepsScreen(HmiScreen screen)
            : base(screen)
        {
            InitializeComponent();

            // Create screens
            stepScreen = new StepScreen(screen);
            // The step editor sits on this screen as a hidden child placed at this screen's
            // location, and it is shown only through the Edit button.
            Controls.Add(stepScreen);
            stepScreen.Location = this.Location;
            stepScreen.Hide();

            // Apply skin
            applySkin();
        }
        public override void OpenScreen()
        {
            // If called from another thread, the method re-runs itself on the UI thread and
            // returns. Most methods below follow the same pattern, so they can be called from tag
            // event handlers.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                // Initialize state
                btInsert.Enabled = false;
                this.lbSeqName.Text = this.seqName.HmiValueStr;
                // No list exists yet and no selection is pending, so UpdateEditingButtons disables
                // all three buttons until the first build finishes.
                loadedStepList = false;
                loadedStepItem = true;
                UpdateEditingButtons();

                // Initialize transient tags to be safe
                this.stepCmd.ValueStr = "IDLE";
                // Both command tags are set to IDLE before any new command is written, so a value
                // left from an earlier visit is replaced first.
                this.stepSelCmd.ValueStr = "IDLE";

                // Subscribe for events
                this.stepState.OnTagValueChange += new EventHandler<TagEventArgs>(StepState_OnTagValueChange);
                this.stepCount.OnTagValueChange += new EventHandler<TagEventArgs>(StepCount_OnTagValueChange);
                this.stepSelState.OnTagValueChange += new EventHandler<TagEventArgs>(StepSelState_OnTagValueChange);

                // The handlers are attached before the first APPLY is written, so the reply that
                // drives the list build is received.
                UpdateStepList();
            }
            catch (Exception ex)
            {
                // Failures are only logged. base.OpenScreen still runs in finally, so the screen
                // opens even if the list build never started.
                Shell.Log.Info(String.Format("ConfigStepsScreen.OpenScreen exception: {0}", ex.Message));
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
                this.Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // Unsubscribe
                this.stepState.OnTagValueChange -= new EventHandler<TagEventArgs>(StepState_OnTagValueChange);
                // Removing a newly created delegate works because delegates compare equal when
                // their target and method match.
                this.stepCount.OnTagValueChange -= new EventHandler<TagEventArgs>(StepCount_OnTagValueChange);
                this.stepSelState.OnTagValueChange -= new EventHandler<TagEventArgs>(StepSelState_OnTagValueChange);

                // Clear the list
                ClearStepList();
                // The list stays hidden until FinishStepListUpdate shows it again at the end of
                // the next build.
                this.listBoxSteps.Hide();
            }
            catch (Exception ex)
            {
                Shell.Log.Info(String.Format("ConfigStepsScreen.CloseScreen already called: {0}", ex.Message));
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
                Invoke(new MethodInvoker(Initialize));
                return;
            }

            try
            {
                // Initialize screens
                stepScreen.Initialize();

                // Set control text
                btInsert.Text = Localizer.GetRequiredString("New");
                btDelete.Text = Localizer.GetRequiredString("Delete");
                btEdit.Text = Localizer.GetRequiredString("Edit");
                btDone.Text = Localizer.GetRequiredString("Done");

                // Cache tags
                seqName = Shell.TagsManager.FindByName<TagString>("SEQUENCE_NAME");

                stepCount = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_STEP_COUNT");
                stepSelect = Shell.TagsManager.FindByName<TagInt>("STEP_SELECT");

                stepType = Shell.TagsManager.FindByName<TagEnum>("STEP_TYPE");
                stepCmd = Shell.TagsManager.FindByName<TagEnum>("STEP_CONFIG_CONTROL");
                stepState = Shell.TagsManager.FindByName<TagEnum>("STEP_CONFIG_STATE");
                stepSelCmd = Shell.TagsManager.FindByName<TagEnum>("STEP_SELECT_CONTROL");
                stepSelState = Shell.TagsManager.FindByName<TagEnum>("STEP_SELECT_STATE");

                stepOutputEnable = Shell.TagsManager.FindByName<TagBool>("STEP_CCOUTPUT_ENABLE");	
                stepOutputValue = Shell.TagsManager.FindByName<TagInt>("STEP_CCOUTPUT_VALUE");	

                stepCalGas = Shell.TagsManager.FindByName<TagEnum>("STEP_CAL_GAS");		
                stepCalGasConc = Shell.TagsManager.FindByName<TagDouble>("STEP_GAS_CONC");	
                stepCalGasUnits = Shell.TagsManager.FindByName<TagEnum>("STEP_GAS_UNITS");	

                // For instrument family 703, the GPT O3 and output select tags are not looked up
                // and remain null, while the GPT and SET GAS OUTPUT formatting in UpdateItemText
                // reads them.
                if (Configuration.Instance.InstrumentFamily != "703")
                {
                    stepGPTO3Conc = Shell.TagsManager.FindByName<TagDouble>("STEP_GPT_O3_CONC");	
                    stepGPTO3Units = Shell.TagsManager.FindByName<TagEnum>("STEP_GPT_O3_UNITS");	
                    stepOutputSelect = Shell.TagsManager.FindByName<TagEnum>("STEP_OUTPUT_SELECT");	
                }

                stepTotalFlow = Shell.TagsManager.FindByName<TagDouble>("STEP_TOTAL_FLOW");		

                stepO3GenMode = Shell.TagsManager.FindByName<TagEnum>("STEP_O3_GEN_MODE");		
                stepO3GenPPB = Shell.TagsManager.FindByName<TagDouble>("STEP_O3_GEN_PPB");	
                stepO3GenMV = Shell.TagsManager.FindByName<TagDouble>("STEP_O3_GEN_MV");		

                stepDuration = Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");

                stepExecSeqName = Shell.TagsManager.FindByName<TagString>("STEP_EXECSEQ_SEQUENCE_NAME");

                stepExecLevNumber = Shell.TagsManager.FindByName<TagInt>("STEP_EXECLEV_LEVEL_NUMBER");

                stepStatusBlock1Enable = Shell.TagsManager.FindByName<TagBool>("STEP_STATUS_BLOCK1_ENABLE");
                stepStatusBlock1Value = Shell.TagsManager.FindByName<TagInt>("STEP_STATUS_BLOCK1_VALUE");

                stepStatusBlock2Enable = Shell.TagsManager.FindByName<TagBool>("STEP_STATUS_BLOCK2_ENABLE");
                stepStatusBlock2Value = Shell.TagsManager.FindByName<TagInt>("STEP_STATUS_BLOCK2_VALUE");
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining lookups and leaves the later tag fields
                // null. base.Initialize still runs afterwards.
                Shell.Log.Error(String.Format("ConfigStepsScreen.Initialize error: {0}", ex.Message));
            }
            finally
            {
                base.Initialize();
            }
        }
        private void applySkin()
        {
            // Skinning reads colours from the shell's skin, so nothing is applied when there is no
            // shell.
            if (Shell == null) return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btInsert, SkinType.Regular);
            HmiSkinner.Apply(btDelete, SkinType.Regular);
            HmiSkinner.Apply(btEdit, SkinType.Regular);
            HmiSkinner.Apply(btDone, SkinType.Regular);

            HmiSkinner.Apply(this.panelList, SkinType.Dark);
            this.listBoxSteps.BackColor = Shell.Skin.ListBackground;
        }
        void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), new object[] { item } );
                return;
            }

            // Subtext fonts are 85% of the skin's small list font size; with a size of 12, subtext
            // is drawn at 10.2.
            float subTextScale = 0.85f;

            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;     
       
            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall*subTextScale, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall*subTextScale, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;
 
            // The text is vertically centred in the row, with 2 pixels of space above and below.
            item.TextPosition.TopSpace = 2;
            item.TextPosition.BottomSpace = 2;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;

            // The odd and even colours give alternating row backgrounds, and selected rows use the
            // same colour whatever their position.
            item.BackgroundColor =  Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }
        /// <summary>
        /// Builds a selectable row from whatever the STEP_* tags hold now. It must run only after
        /// the matching step has been applied, or the row would describe another step.
        /// </summary>
        TouchListDefaultItemA InitItem()
        {
            TouchListDefaultItemA stepItem = new TouchListDefaultItemA(this.listBoxSteps);
            stepItem.IsSelectable = true;
            stepItem.TextPosition.LeftSpace = 6;
            stepItem.TextPosition.RightSpace = 6;
            stepItem.ShowSubText = true;
            stepItem.TrimText = true;

            // Field values
            UpdateItemText(stepItem);

            // Skinning
            applySkinToListItem(stepItem);

            return stepItem;
        }
        /// <summary>
        /// Sets the row's main text to the step type and its subtext to a summary of that type's
        /// parameters, mostly ending with the duration in minutes.
        /// </summary>
        void UpdateItemText(TouchListDefaultItemA stepItem)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(UpdateItemText), new object[] { stepItem } );
                return;
            }

            // Field values
            if (this.stepType != null)
            {
                stepItem.Text = this.stepType.ValueStr;

                // Finish up the subtext
                switch (this.stepType.ValueStr)
                {  
                    case "SET CC OUTPUT":  
                        // An enabled output shows as a 12-digit binary mask: a value of 5 becomes
                        // "101", padded to "000000000101".
                        string binstr = this.stepOutputEnable.Value
                            ? Convert.ToString(this.stepOutputValue.Value,2).PadLeft(12,'0')
                            : Localizer.GetRequiredString("Disabled");     
                        stepItem.SubText = String.Format("{0}, {1} {2}",  binstr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;  
                    case "MANUAL":
                        // A gas other than ZERO shows as concentration, units and gas name; ZERO
                        // shows the localized zero symbol. Both forms end with the O3 generator
                        // summary from O3GenInfo.
                        string mstr = (this.stepCalGas.ValueStr != "ZERO")
                            ? String.Format("{0} {1} {2}, {3}",
                                this.stepCalGasConc.HmiValueStr,  this.stepCalGasUnits.HmiValueStr, this.stepCalGas.HmiValueStr, O3GenInfo())
                            : String.Format("{0}, {1}",
                                Localizer.GetRequiredString("ZeroGasSymbol"), O3GenInfo());    
                        stepItem.SubText = String.Format("{0}, {1} {2}", mstr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break; 
                    case "GENERATE":
                        // Similar to MANUAL, but this form adds the total flow in SLPM instead of
                        // the O3 generator summary. For ZERO it uses the literal text "ZERO".
                        string gstr = (this.stepCalGas.ValueStr != "ZERO")
                            ? String.Format("{0} {1} {2}, {3} {4}",
                                this.stepCalGasConc.HmiValueStr, this.stepCalGasUnits.HmiValueStr, this.stepCalGas.HmiValueStr, 
                                this.stepTotalFlow.HmiValueStr, Localizer.GetRequiredString("SLPM"))
                            : String.Format("{0}, {1} {2}", 
                                "ZERO", this.stepTotalFlow.HmiValueStr, Localizer.GetRequiredString("SLPM"));
                        stepItem.SubText = String.Format("{0}, {1} {2}", gstr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;
                    case "GPT":
                    case "GPTZ":
                    case "GPTPS": 
                        // All three GPT types share one format: the gas concentration labelled NO,
                        // then the GPT O3 concentration and units labelled O3.
                        string gptstr = String.Format("{0} {1} NO, {2} {3} O3",
                            this.stepCalGasConc.HmiValueStr, this.stepCalGasUnits.HmiValueStr,
                            this.stepGPTO3Conc.HmiValueStr, this.stepGPTO3Units.HmiValueStr);   
                        stepItem.SubText = String.Format("{0}, {1} {2}", gptstr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;   
                    case "STANDBY":
                        stepItem.SubText = String.Format("{0} {1}", this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;
                    case "PURGE":
                        stepItem.SubText = String.Format("{0} {1}", this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;
                    case "EXECSEQ":
                        // Only the called sequence's name is shown, with no duration.
                        stepItem.SubText = this.stepExecSeqName.ValueStr;
                        break;   
                    case "SET GAS OUTPUT":
                        // Shows the selected gas output and the duration in minutes.
                        stepItem.SubText = String.Format("{0}, {1} {2}", this.stepOutputSelect.ValueStr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;
                    case "LEVEL":
                        // Shows the level number and the duration in minutes.
                        stepItem.SubText = String.Format("{0}, {1} {2}", this.stepExecLevNumber.HmiValueStr, this.stepDuration.HmiValueStr, Localizer.GetRequiredString("Minutes"));
                        break;
                    case "SET STATUS BLOCK":
                        // Each enabled status block shows as an 8-digit binary value, so 3 becomes
                        // "00000011"; a disabled block shows the localized Disabled text instead.
                        string block1 = this.stepStatusBlock1Enable.Value
                            ? Convert.ToString(this.stepStatusBlock1Value.Value, 2).PadLeft(8, '0')
                            : Localizer.GetRequiredString("Disabled");
                        string block2 = this.stepStatusBlock2Enable.Value
                            ? Convert.ToString(this.stepStatusBlock2Value.Value, 2).PadLeft(8, '0')
                            : Localizer.GetRequiredString("Disabled");   
                        stepItem.SubText = String.Format("{0} {1}, {2} {3}", block1, block2, this.stepDuration.HmiValueStr,  Localizer.GetRequiredString("Minutes"));
                        break;   
                }
            }
        }
        /// <summary>
        /// Builds the O3 generator summary for MANUAL rows: Off, bench mode with its PPB value, or
        /// constant mode with its millivolt value. Any other mode gives an empty string.
        /// </summary>
        string O3GenInfo()
        {
            string info = String.Empty;
            switch (this.stepO3GenMode.ValueStr)
            {
                case "OFF":    
                    info = Localizer.GetRequiredString("Off");
                    break;
                case "BNCH":       
                    info = String.Format("{0} {1} {2}", Localizer.GetRequiredString("Bench"), this.stepO3GenPPB.HmiValueStr, Localizer.GetRequiredString("PPB"));
                    break;
                case "CNST":
                    info = String.Format("{0} {1} {2}", Localizer.GetRequiredString("Constant"), this.stepO3GenMV.HmiValueStr, Localizer.GetRequiredString("MillivoltAbbrev"));
                    break;
                default:
                    break;
            }
            return info;
        }
        /// <summary>
        /// Refreshes the row at selectedIndex from the current tags. It assumes selectedIndex is a
        /// valid row index, as set by a list selection.
        /// </summary>
        void UpdateCurrentItemText()
        {
            UpdateItemText((TouchListDefaultItemA)this.listBoxSteps.Items[this.selectedIndex]);
        }

        #endregion

        #region List Management
        /// <summary>
        /// Starts a full rebuild. Layout is suspended here and resumed in FinishStepListUpdate,
        /// which may run only after one tag round trip per step.
        /// </summary>
        void UpdateStepList()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateStepList));
                return;
            }

            this.listBoxSteps.SuspendLayout();  
            
            // Clear the list
            ClearStepList();
            
            // Select the step
            if ((int)stepCount.Value > 0)
                SelectStep(0);   
            else 
                FinishStepListUpdate();   
        }
        /// <summary>
        /// Disposes every row before removing it from the list.
        /// </summary>
        void ClearStepList()
        {
            try
            {
                foreach (TouchListDefaultItemA item in this.listBoxSteps.Items)
                    item.Dispose();
            }
            finally
            {
                // Clearing in finally empties the list and marks it as not loaded, even if
                // disposing a row throws.
                this.listBoxSteps.Items.Clear();
                loadedStepList = false;
            } 
        }
        void UpdateStepListItem()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateStepListItem));
                return;
            }

            // Load new item
            TouchListDefaultItemA stepItem = InitItem();     
            // The new row is appended at the end, so rows follow the order in which steps were
            // requested: 0, 1, 2 and so on.
            this.listBoxSteps.Items.Add(stepItem);   
        }
        void FinishStepListUpdate()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(FinishStepListUpdate));
                return;
            }

            // Set before SelectStep is called below, so that request's reply only refreshes the
            // buttons instead of adding a row.
            loadedStepList = true;

            this.listBoxSteps.UpdateList();
            // Passes the remembered index, which may be -1 or beyond a shorter list, for the list
            // to fit into its range.
            this.listBoxSteps.setIndexInRange(selectedIndex);  
        
            this.listBoxSteps.ResumeLayout();       
            this.listBoxSteps.Refresh();
            this.listBoxSteps.Show();   

            // Requesting the remembered step again makes the STEP_* tags hold the user's selection
            // rather than the last step loaded during the build.
            if (selectedIndex >= 0)
            SelectStep(selectedIndex);

            UpdateEditingButtons();
        }
        void UpdateEditingButtons()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateEditingButtons));
                return;
            }

            // For example, with 3 steps and no request pending all three buttons are enabled; with
            // 0 steps only New is.
            if (loadedStepList && loadedStepItem)
            {
                btInsert.Enabled = true;

                bool enable = (((int)stepCount.Value > 0));
                btEdit.Enabled = enable;
                btDelete.Enabled = enable;
            }
            else
            {
                btInsert.Enabled = false;
                btEdit.Enabled = false;
                btDelete.Enabled = false;
            }
        }
        /// <summary>
        /// Requests the step at stepNum, or ends a running build when stepNum is out of range.
        /// </summary>
        void SelectStep(int stepNum)
        {
            // Select the base step
            if (stepNum >= 0 && stepNum < (int)stepCount.Value)
            {
                // A request is now outstanding, so the buttons stay disabled until its APPLIED or
                // ERROR reply sets loadedStepItem again.
                loadedStepItem = false;
                UpdateEditingButtons();

                stepSelect.Value = stepNum;
                // The index must be written before APPLY, because the APPLY request acts on
                // whatever STEP_SELECT holds.
                this.stepSelCmd.ValueStr = "APPLY";
            }
            else
            {
                // No request is sent for an out-of-range index. If a build is still running, it is
                // ended here, so a build still finishes.
                if (!loadedStepList)
                    FinishStepListUpdate();
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Handles replies to APPLY requests. During a build, a reply adds a row or skips the step;
        /// afterwards, it only re-enables the buttons.
        /// </summary>
        void StepSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (this.stepSelState.ValueStr)
            {
                case "NONE": 
                    break;
                case "APPLIED": 
                    this.stepSelCmd.ValueStr = "IDLE";
                    loadedStepItem = true;
                    if (!loadedStepList)
                    {
                        this.ProcessStepListItem();
                    }
                    else
                    {
                        UpdateEditingButtons();
                    }
                    break;
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("StepOutOfRange"), MessageBoxButtons.OK);
                    this.stepSelCmd.ValueStr = "IDLE";
                    loadedStepItem = true;
                    if (!loadedStepList)
                    {
                        // The failing step gets no row, and the build moves on to the next index
                        // or finishes at the last one. For example, with 4 steps, an error on
                        // index 3 ends the build with three rows.
                        if ((int)stepSelect.Value < (int)stepCount.Value - 1)
                            SelectStep((int)stepSelect.Value + 1);   
                        else 
                            FinishStepListUpdate();  
                    }
                    else
                    {
                        UpdateEditingButtons();
                    }
                    break;
            }
        }  
        /// <summary>
        /// Appends a row for the step just applied, then requests the next one. With stepCount 3
        /// and STEP_SELECT 1, it adds row 1 and requests 2; at 2, it adds the last row and
        /// finishes.
        /// </summary>
        void ProcessStepListItem()
        {
            // Load new item
            UpdateStepListItem();
        
            // Select next item if there are more steps
            if ((int)stepSelect.Value < (int)stepCount.Value - 1)
                SelectStep((int)stepSelect.Value + 1);   
            else 
                FinishStepListUpdate();
        }
        /// <summary>
        /// Handles replies to the INSERT and DELETE commands from this screen, and to any change
        /// applied to the loaded step.
        /// </summary>
        void StepState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (this.stepState.ValueStr)
            {
                case "NONE":
                    break;
                case "APPLIED":  
                    this.stepCmd.ValueStr = "IDLE"; 
                    // An applied change only rewrites the selected row's text. Insert and delete
                    // rebuild the whole list, because step indexes shift.
                    UpdateCurrentItemText();
                    break;
                case "INSERTED":
                    this.stepCmd.ValueStr = "IDLE"; 
                    UpdateStepList();
                    break;
                case "DELETED":
                    this.stepCmd.ValueStr = "IDLE"; 
                    UpdateStepList();
                    break;
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
                    this.stepCmd.ValueStr = "IDLE"; 
                    break;
            }
        }
        void StepCount_OnTagValueChange(object sender, TagEventArgs e)
        {
            // Edit and Delete depend on the step count, so a change in the count refreshes the
            // buttons.
            UpdateEditingButtons();
        }
        void listBoxSteps_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxSteps_OnSelectedIndexChanged), new object[]
					    { sender, oldIndex, newIndex });
                return;
            }

            // Negative indexes are ignored. Otherwise the index is remembered and that step is
            // loaded into the STEP_* tags.
            if (newIndex >= 0)
            {
                this.selectedIndex = newIndex;
                SelectStep(newIndex);
            }
        }
        void listBoxSteps_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxSteps_MouseUp), new object[]
							    { sender, e });
                return;
            }

            // After a touch is released, the remembered index is passed back to the list's
            // selectIfInView.
            this.listBoxSteps.selectIfInView(this.selectedIndex);
        }
        void listBoxSteps_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxSteps_ScrollDecelEnd), new object[]
							    { sender, e });
                return;
            }

            // After a scroll slows to a stop, the remembered index is passed back to the list's
            // selectIfInView, as on a touch release.
            this.listBoxSteps.selectIfInView(this.selectedIndex);
        }
        void btInsert_Click(object sender, EventArgs e)
        {
            // Insert the new step
            this.stepCmd.ValueStr = "INSERT"; 
        }
        void btEdit_Click(object sender, EventArgs e)
        {
            // The editor opens while the STEP_* tags hold the step last requested through
            // STEP_SELECT.
            this.stepScreen.OpenScreen();
        }
        void btDelete_Click(object sender, EventArgs e)
        {
            // Delete the  step
            this.stepCmd.ValueStr = "DELETE"; 
        }
        void btDone_Click(object sender, EventArgs e)
        {
            // Closing unsubscribes from the tags and clears the list, so reopening starts a fresh
            // build.
            this.CloseScreen();
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container when there is one, then lets the base
            // class dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the list panel, four buttons and title label at fixed pixel positions and
        /// connects the list and button events to the handlers above. The button texts set here are
        /// replaced with localized strings in Initialize, and the label text is replaced in
        /// OpenScreen.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new HmiPanel();
            this.listBoxSteps = new TouchListBoxA();
            this.btEdit = new HmiButton();
            this.btInsert = new HmiButton();
            this.btDelete = new HmiButton();
            this.lbSeqName = new HmiLabel();
            this.btDone = new HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxSteps);
            this.panelList.Location = new System.Drawing.Point(7, 53);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 336);
            // 
            // listBoxSteps
            // 
            this.listBoxSteps.Location = new System.Drawing.Point(3, 3);
            this.listBoxSteps.Name = "listBoxSteps";
            this.listBoxSteps.Size = new System.Drawing.Size(343, 330);
            this.listBoxSteps.TabIndex = 1;
            this.listBoxSteps.Text = "touchListBox1";
            this.listBoxSteps.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxSteps_OnSelectedIndexChanged);
            this.listBoxSteps.ScrollDecelEnd += new EventHandler<EventArgs>(this.listBoxSteps_ScrollDecelEnd);
            this.listBoxSteps.MouseUp += new MouseEventHandler(this.listBoxSteps_MouseUp);
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(398, 144);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(172, 54);
            this.btEdit.TabIndex = 17;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new EventHandler(this.btEdit_Click);
            // 
            // btInsert
            // 
            this.btInsert.DialogResult = DialogResult.None;
            this.btInsert.DisabledBackColor = System.Drawing.Color.Empty;
            this.btInsert.DisabledColor = System.Drawing.Color.Empty;
            this.btInsert.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btInsert.Location = new System.Drawing.Point(398, 56);
            this.btInsert.Name = "btInsert";
            this.btInsert.Size = new System.Drawing.Size(172, 54);
            this.btInsert.TabIndex = 19;
            this.btInsert.Text = "New";
            this.btInsert.Click += new EventHandler(this.btInsert_Click);
            // 
            // btDelete
            // 
            this.btDelete.DialogResult = DialogResult.None;
            this.btDelete.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDelete.DisabledColor = System.Drawing.Color.Empty;
            this.btDelete.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btDelete.Location = new System.Drawing.Point(398, 240);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(172, 54);
            this.btDelete.TabIndex = 20;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new EventHandler(this.btDelete_Click);
            // 
            // lbSeqName
            // 
            this.lbSeqName.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbSeqName.BackColor = System.Drawing.Color.Transparent;
            this.lbSeqName.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lbSeqName.Location = new System.Drawing.Point(18, 4);
            this.lbSeqName.Name = "lbSeqName";
            this.lbSeqName.Size = new System.Drawing.Size(560, 43);
            this.lbSeqName.Text = "Sequence Name";
            this.lbSeqName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btDone
            // 
            this.btDone.DialogResult = DialogResult.None;
            this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDone.DisabledColor = System.Drawing.Color.Empty;
            this.btDone.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btDone.Location = new System.Drawing.Point(398, 332);
            this.btDone.Name = "btDone";
            this.btDone.Size = new System.Drawing.Size(172, 54);
            this.btDone.TabIndex = 22;
            this.btDone.Text = "Done";
            this.btDone.Click += new EventHandler(this.btDone_Click);
            // 
            // ConfigStepsScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.btDone);
            this.Controls.Add(this.lbSeqName);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btInsert);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigStepsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
