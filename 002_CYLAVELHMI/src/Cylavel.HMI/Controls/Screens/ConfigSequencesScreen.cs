/*
 * Shows the configured sequences in a touch list and lets the user add, edit, edit the steps of
 * and delete them, all by writing and watching shared tags. The list is filled one entry at a
 * time: SelectSequence writes an index to SEQUENCE_SELECT and APPLY to the select control tag, and
 * when the select state tag turns APPLIED the handler reads the name, step count and timer tags
 * into a new item and requests the next index until FinishSeqListUpdate shows the list. Level
 * numbers are gathered into levNameList by the same select-and-wait walk. Three loaded flags gate
 * the editing buttons, so they stay disabled while either walk or a single select is pending.
 * OnInitialize must look up the tags before OnGotFocus attaches the tag handlers, and OnLostFocus
 * detaches them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigSequencesScreen : HmiScreen
    {
        private const int seqLoadTimeout = 2000;

        /// <summary>
        /// Number of sequences; it bounds every select walk, and each update event of this tag
        /// rebuilds the whole list.
        /// </summary>
        TagInt seqCount;
        /// <summary>
        /// Index written just before APPLY; the select handlers read it back to decide which index
        /// to request next.
        /// </summary>
        TagInt seqSelect;
        TagInt seqStepCount;
        /// <summary>
        /// Name of the sequence last applied by a select; an empty value means no list item is
        /// created for that index.
        /// </summary>
        TagString seqName;
        TagBool seqTimerEnable;

        /// <summary>
        /// Config command tag: set to INSERT or DELETE by the buttons and put back to IDLE by
        /// SeqState_OnTagValueChange once any result arrives.
        /// </summary>
        TagEnum seqCmd;
        TagEnum seqState;
        /// <summary>
        /// Select command and state tags form a handshake: write APPLY, wait for the state tag to
        /// report APPLIED or ERROR, then write IDLE.
        /// </summary>
        TagEnum seqSelCmd;
        TagEnum seqSelState;

        /// <summary>
        /// Level tags mirror the sequence select tags, and levNumber is read after each applied
        /// level select.
        /// </summary>
        TagInt levCount;
        TagInt levSelect;
        TagInt levNumber;

        TagEnum levSelCmd;
        TagEnum levSelState;

        /// <summary>
        /// Step type enumeration whose items get their Param set in OnGotFocus from the level count
        /// and the dual output option.
        /// </summary>
        TagEnum stepType;
        /// <summary>
        /// Stays null when the instrument family is "703", which makes the "SET GAS OUTPUT" step
        /// type get the "INVALID" Param.
        /// </summary>
        TagBool dualOutOpt;

        /// <summary>
        /// HMI names of the listed sequences, in the same order as the list items; indexes whose
        /// name is empty are skipped, and the list is emptied whenever the sequence list is
        /// cleared.
        /// </summary>
        public readonly List<string> seqNameList = new List<string>();

        /// <summary>
        /// HMI level numbers in select order; a level whose select reports ERROR adds no entry.
        /// </summary>
        public readonly List<string> levNameList = new List<string>();

        /// <summary>
        /// List index last picked by the user, -1 until the first pick; it survives list reloads
        /// and is used to reselect that sequence after each reload.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// Set once the sequence walk ends; while false, an APPLIED select result is treated as the
        /// next list entry instead of a user selection.
        /// </summary>
        private bool loadedSeqList = false;

        /// <summary>
        /// False while a single sequence select is waiting for its result.
        /// </summary>
        private bool loadedSeqItem = false;

        /// <summary>
        /// Set once the level walk ends.
        /// </summary>
        private bool loadedLevList = false;

        // Child screens
        SequenceScreen sequenceScreen;

        /// <summary>
        /// Child screens share this screen's location and stay hidden until their button opens
        /// them.
        /// </summary>
        ConfigStepsScreen configStepsScreen;

        SequenceIOBitScreen defaultCCOutputScreen;

        private IContainer components;

        private HmiPanel panelList;
        private TouchListBoxA listBoxSeqs;
        private HmiButton btEdit;
        private HmiButton btInsert;
        private HmiButton btDelete;
        private HmiButton btEditSteps;
        private HmiButton btEditDefaultCCOut;

        /// <summary>
        /// InitializeComponent must run first because the child screens are added to Controls and
        /// applySkin styles the designer-created buttons and list.
        /// </summary>
        public ConfigSequencesScreen(string title)
            : base(title)
        {
            InitializeComponent();

            sequenceScreen = new SequenceScreen(this);
            Controls.Add(sequenceScreen);
            sequenceScreen.Location = Location;
            sequenceScreen.Hide();

            configStepsScreen = new ConfigStepsScreen(this);
            Controls.Add(configStepsScreen);
            configStepsScreen.Location = Location;
            configStepsScreen.Hide();

            // The tag name passed here tells this child screen which tag to edit.
            defaultCCOutputScreen = new SequenceIOBitScreen(this,"SEQUENCE_CCOUTPUT_DEFAULT_VALUE");
            Controls.Add(defaultCCOutputScreen);
            defaultCCOutputScreen.Location = Location;
            defaultCCOutputScreen.Hide();

            applySkin();

            HelpTitle = Localizer.GetRequiredString("ConfigSequencesHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigSequencesHelp");
        }

        /// <summary>
        /// Marshals itself onto the UI thread, and the finally block makes sure base.OnInitialize
        /// runs even if a tag lookup throws. An exception partway through is only logged, so any
        /// tag after the failing lookup keeps its previous value.
        /// </summary>
        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                sequenceScreen.Initialize();

                configStepsScreen.Initialize();

                defaultCCOutputScreen.Initialize();

                btInsert.Text = Localizer.GetRequiredString("New");
                btDelete.Text = Localizer.GetRequiredString("Delete");
                btEdit.Text = Localizer.GetRequiredString("Edit");
                btEditSteps.Text = Localizer.GetRequiredString("EditSteps");
                btEditDefaultCCOut.Text = Localizer.GetRequiredString("EditDefaultCCOut");

                seqCount = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_COUNT");

                seqSelect = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_SELECT");

                seqStepCount = Shell.TagsManager.FindByName<TagInt>("SEQUENCE_STEP_COUNT");

                seqName = Shell.TagsManager.FindByName<TagString>("SEQUENCE_NAME");

                seqTimerEnable = Shell.TagsManager.FindByName<TagBool>("SEQUENCE_TIMER_ENABLE");

                seqCmd = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_CONFIG_CONTROL");

                seqState = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_CONFIG_STATE");

                seqSelCmd = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_SELECT_CONTROL");

                seqSelState = Shell.TagsManager.FindByName<TagEnum>("SEQUENCE_SELECT_STATE");

                levCount = Shell.TagsManager.FindByName<TagInt>("LEVEL_COUNT");

                levSelect = Shell.TagsManager.FindByName<TagInt>("LEVEL_SELECT");

                levNumber = Shell.TagsManager.FindByName<TagInt>("LEVEL_NUMBER");

                levSelCmd = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_CONTROL");

                levSelState = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_STATE");

                stepType = Shell.TagsManager.FindByName<TagEnum>("STEP_TYPE");

                // The family string decides whether the dual gas output option tag is looked up at
                // all.
                string instrumentRange = Configuration.Instance.InstrumentFamily;

                switch (instrumentRange)
                {
                    case "703":
                        dualOutOpt = null;
                        break;
                    default:
                        dualOutOpt = Shell.TagsManager.FindByName<TagBool>("FO_DUAL_GAS_OUTPUT");
                        break;
                }

            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Prepares the screen each time it gains focus: it resets the command tags, attaches the
        /// tag handlers and starts both the sequence and the level walks. The lists are rebuilt
        /// from scratch on every focus.
        /// </summary>
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Marks step types that cannot be used now: "SET GAS OUTPUT" gets "INVALID" unless
                // the dual output option exists and is true, and "LEVEL" gets "INVALID" unless at
                // least one level is configured; every other item keeps its Param.
                foreach (EnumItem item in stepType.Enums)
                {
                    if (item.Name == "SET GAS OUTPUT")
                        item.Param = dualOutOpt != null && dualOutOpt.Value ? string.Empty : "INVALID";
                    else if (item.Name == "LEVEL")
                        item.Param = levCount != null && levCount.Value > 0 ? string.Empty : "INVALID";
                }

                // Both list flags start false so the buttons stay disabled until both walks
                // finish; loadedSeqItem starts true because no single select is pending yet.
                loadedSeqList = false;

                loadedLevList = false;

                loadedSeqItem = true;

                UpdateEditingButtons();

                // Cmd tag should always be IDLE initially!
                seqCmd.ValueStr = "IDLE";

                // Watch the results of Sequence config commands
                seqState.OnTagValueChange += SeqState_OnTagValueChange;

                // Cmd tag should always be IDLE initially!
                seqSelCmd.ValueStr = "IDLE";

                // Watch the results of Sequence select commands
                seqSelState.OnTagValueChange += SeqSelState_OnTagValueChange;

                // Attached on every focus and removed in OnLostFocus, so exactly one subscription
                // exists while the screen is shown.
                configStepsScreen.OnScreenClose += ConfigStepsScreen_OnScreenClose;

                // Sequence count has been updated
                seqCount.OnTagValueUpdate += SeqCount_OnTagValueUpdate;

                // Update the Sequence list
                UpdateSeqList();


                // Cmd tag should always be IDLE initially!
                levSelCmd.ValueStr = "IDLE";

                // Watch the results of Level select commands
                levSelState.OnTagValueChange += LevSelState_OnTagValueChange;

                // Update the Level list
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
        /// Detaches every handler added in OnGotFocus; without this, each new focus would stack
        /// another subscription and every tag result would be handled more than once. The list box
        /// stays hidden until the next FinishSeqListUpdate shows it.
        /// </summary>
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                seqState.OnTagValueChange -= SeqState_OnTagValueChange;

                seqSelState.OnTagValueChange -= SeqSelState_OnTagValueChange;

                configStepsScreen.OnScreenClose -= ConfigStepsScreen_OnScreenClose;

                seqCount.OnTagValueUpdate -= SeqCount_OnTagValueUpdate;

                levSelState.OnTagValueChange -= LevSelState_OnTagValueChange;

                ClearSeqList();

                listBoxSeqs.Hide();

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
        /// Apply main skin elements
        /// </summary>
        private void applySkin()
        {
            // Skin values come from Shell.Skin, so nothing is styled when no shell exists.
            if (HmiScreen.Shell == null) return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(btInsert, SkinType.Regular);
            HmiSkinner.Apply(btDelete, SkinType.Regular);
            HmiSkinner.Apply(btEdit, SkinType.Regular);
            HmiSkinner.Apply(btEditSteps, SkinType.Regular);
            HmiSkinner.Apply(btEditDefaultCCOut, SkinType.Regular);

            HmiSkinner.Apply(panelList, SkinType.Dark);
            

            listBoxSeqs.BackColor = Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Apply skin to list item
        /// </summary>
        /// <param name="item"></param>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            // Both fonts use the skin's small list size, and the sub text is scaled by 0.85; for
            // example, a small size of 12 gives a sub text of 10.2.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            const float smallFactor = 0.85f;

            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * smallFactor, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * smallFactor, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = System.Drawing.StringAlignment.Near;
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// Initialize list item
        /// </summary>
        /// <returns></returns>
        private TouchListDefaultItemA InitItem()
        {
            // The item text is read from the current select tags, so this must be called while
            // those tags hold the sequence that was just applied.
            TouchListDefaultItemA seqItem = new TouchListDefaultItemA(listBoxSeqs);

            seqItem.IsSelectable = true;

            seqItem.TextPosition.LeftSpace = 6;

            seqItem.TextPosition.RightSpace = 6;
            
            seqItem.ShowSubText = true;

            seqItem.TrimText = true;
            
            UpdateItemText(seqItem);
            
            applySkinToListItem(seqItem);
            
            return seqItem;
        }

        /// <summary>
        /// Update text that will display in list item
        /// </summary>
        /// <param name="seqItem"></param>
        private void UpdateItemText(TouchListDefaultItemA seqItem)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(UpdateItemText), seqItem);
                return;
            }
            
            // Sub text is built from the step count and timer tags; for example, a step count
            // shown as 5 gives "5 Steps, Timer " followed by the timer tag's HMI text.
            if (seqName != null)
                seqItem.Text = seqName.HmiValueStr; 

            if (seqStepCount != null)
                seqItem.SubText = string.Format("{0} Steps, Timer {1}", seqStepCount.HmiValueStr, seqTimerEnable.HmiValueStr);
        }

        /// <summary>
        /// Updates the text on the current Sequence
        /// </summary>
        private void UpdateCurrentItemText()
        {
            // Rewrites only the item at selectedIndex, using whatever the select tags currently
            // hold; an index outside the list is ignored.
            if (selectedIndex >= 0 && selectedIndex < listBoxSeqs.Items.Count)
                UpdateItemText((TouchListDefaultItemA)listBoxSeqs.Items[selectedIndex]);
        }

        /// <summary>
        /// Update list of Sequences
        /// </summary>
        private void UpdateSeqList()
        {
            // SuspendLayout here is matched by ResumeLayout in FinishSeqListUpdate, which is
            // reached either at once when the count is zero or at the end of the select walk.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateSeqList));
                return;
            }

            // Suspend layout while updating
            listBoxSeqs.SuspendLayout();

            // Clear the list
            ClearSeqList();
            
            // Then reload it
            if (seqCount.Value > 0) SelectSequence(0); // First item
            else FinishSeqListUpdate();
        }

        /// <summary>
        /// Clear all list items
        /// </summary>
        private void ClearSeqList()
        {
            // The finally block clears the names, the flag and the items even if disposing an item
            // throws, so the list box never keeps disposed items.
            try
            {
                foreach (TouchListDefaultItemA item in listBoxSeqs.Items)
                {
                    item.Dispose();
                }
            }
            finally
            {
                seqNameList.Clear();

                loadedSeqList = false;

                listBoxSeqs.Items.Clear();
            }
        }

        /// <summary>
        /// Update list text from current tags
        /// </summary>
        private void UpdateSeqListItem()
        {
            // Called for each APPLIED result during the walk; an empty name adds neither an item
            // nor a name, so the two lists stay the same length.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateSeqListItem));
                return;
            }

            if (seqName != null && !string.IsNullOrEmpty(seqName.ValueStr))
            {
                TouchListDefaultItemA seqItem = InitItem();

                listBoxSeqs.Items.Add(seqItem);

                seqNameList.Add(seqName.HmiValueStr);
            }

        }

        /// <summary>
        /// Finish updating list, active list selected item
        /// </summary>
        private void FinishSeqListUpdate()
        {
            // loadedSeqList is set before the reselect below so that its APPLIED result only
            // refreshes the buttons and adds no duplicate item.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(FinishSeqListUpdate));
                return;
            }
            loadedSeqList = true;

            listBoxSeqs.UpdateList();

            // Keep selected index in range
            listBoxSeqs.setIndexInRange(selectedIndex);

            listBoxSeqs.ResumeLayout();

            listBoxSeqs.Refresh();
            
            listBoxSeqs.Show();

            // After the walk the select tags hold the last index visited; reselecting the user's
            // index makes them describe the chosen sequence again.
            if (selectedIndex >= 0)
                SelectSequence(selectedIndex); // Item

            UpdateEditingButtons();
        }

        /// <summary>
        /// Enable buttons if list and item is loaded
        /// </summary>
        private void UpdateEditingButtons()
        {
            // Insert needs only the three loaded flags, while Edit, Edit Steps and Delete also
            // need at least one sequence; the default CCOut button is not changed here.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateEditingButtons));
                return;
            }

            if (loadedSeqList && loadedSeqItem && loadedLevList)
            {
                btInsert.Enabled = true;
                bool countNotZero = seqCount.Value > 0;
                btEdit.Enabled = countNotZero;
                btEditSteps.Enabled = countNotZero;
                btDelete.Enabled = countNotZero;
            }
            else
            {
                btInsert.Enabled = false;
                btEdit.Enabled = false;
                btEditSteps.Enabled = false;
                btDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Select a Sequence for edit
        /// </summary>
        /// <param name="seqNum"></param>
        private void SelectSequence(int seqNum)
        {
            // An index out of range ends a walk that is still running; for example, with a count
            // of 3, index 3 goes to FinishSeqListUpdate if the list is not yet loaded, and does
            // nothing otherwise.
            if (seqNum >= 0 && seqNum < seqCount.Value)
            {
                // The buttons are disabled until the select result arrives, so no edit can act on
                // tags that are about to change.
                loadedSeqItem = false;

                UpdateEditingButtons();

                seqSelect.Value = seqNum;

                seqSelCmd.ValueStr = "APPLY";
            }
            else
            {
                if (!loadedSeqList) FinishSeqListUpdate();
            }

        }

        /// <summary>
        /// Handle the result of the Sequence select command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SeqSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // During the walk, APPLIED records the current index and moves on; once the list is
            // loaded, it only re-enables the buttons. Writing IDLE re-arms the handshake for the
            // next APPLY.
            switch (seqSelState.ValueStr)
            {
                case "NONE":
                default:
                    break;
                case "APPLIED":
                    seqSelCmd.ValueStr = "IDLE";
                    loadedSeqItem = true;
                    if (loadedSeqList)
                        UpdateEditingButtons();
                    else
                        ProcessSequenceListItem();
                    break;
                // On ERROR during the walk, the failing index is skipped; for example, with a
                // count of 4, an error at index 2 selects 3, and an error at 3 finishes the list.
                case "ERROR":
                    HmiScreen.Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("SequenceOutOfRange"), MessageBoxButtons.OK);

                    seqSelCmd.ValueStr = "IDLE";
                    loadedSeqItem = true;
                    if (loadedSeqList)
                        UpdateEditingButtons();
                    else
                        if (seqSelect.Value < seqCount.Value - 1)
                            SelectSequence(seqSelect.Value + 1);
                        else
                            FinishSeqListUpdate();
                    break;
            }
        }

        /// <summary>
        /// Process the current item in the Sequence list, and request the next item
        /// </summary>
        private void ProcessSequenceListItem()
        {
            // The next index comes from the select tag, not a local counter; with a count of 3 the
            // walk selects 0, 1 and 2, and at 2 the test 2 < 2 fails, so the list is finished.
            UpdateSeqListItem();
            if (seqSelect.Value < seqCount.Value - 1)
                SelectSequence(seqSelect.Value + 1);
            else
                FinishSeqListUpdate();
        }

        /// <summary>
        /// Update list of configured Levels
        /// </summary>
        private void UpdateLevList()
        {
            // Unlike UpdateSeqList, this does not marshal to the UI thread and runs on the
            // caller's thread.
            ClearLevList();

            if (levCount.Value > 0)
                SelectLevel(0);
            else
                FinishLevListUpdate();
        }

        /// <summary>
        /// Clear list of configured Levels
        /// </summary>
        private void ClearLevList()
        {
            // Only the names and the flag are reset; no list control shows levels.
            levNameList.Clear();
            loadedLevList = false;
        }

        /// <summary>
        /// Declare that list is updated
        /// </summary>
        private void FinishLevListUpdate()
        {
            // Refreshing the buttons is needed because the sequence walk may have finished first
            // and left them disabled.
            loadedLevList = true;
            UpdateEditingButtons();
        }

        /// <summary>
        /// Select a Level to enable bit stepping
        /// </summary>
        /// <param name="levNum"></param>
        private void SelectLevel(int levNum)
        {
            // An index out of range writes nothing, and no result then arrives to continue the
            // walk.
            if (levNum >= 0 && levNum < levCount.Value)
            {
                levSelect.Value = levNum;

                levSelCmd.ValueStr = "APPLY";
            }
        }

        /// <summary>
        /// Update Level list depending on results of LevelSelect command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LevSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // During the level walk, APPLIED adds the level number and requests the next one;
            // after the walk it only refreshes the buttons. ERROR skips the failing level and,
            // once the walk is done, changes nothing beyond resetting the command tag.
            switch (levSelState.ValueStr)
            {
                case "NONE":
                default:
                    break;
                case "APPLIED":
                    levSelCmd.ValueStr = "IDLE";
                    if (!loadedLevList)
                        ProcessLevelListItem();
                    else
                        UpdateEditingButtons();
                    break;
                case "ERROR":
                    HmiScreen.Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("LevelOutOfRange"), MessageBoxButtons.OK);

                    levSelCmd.ValueStr = "IDLE";
                    if (!loadedLevList)
                        if (levSelect.Value < levCount.Value - 1)
                            SelectLevel(levSelect.Value + 1);
                        else
                            FinishLevListUpdate();
                    break;
            }
        }

        /// <summary>
        /// Process the current item in the Level list, and request the next item
        /// </summary>
        private void ProcessLevelListItem()
        {
            // Read after APPLIED, when the number tag describes the selected level.
            levNameList.Add(levNumber.HmiValueStr);

            if (levSelect.Value < levCount.Value - 1)
                SelectLevel(levSelect.Value + 1);
            else
                FinishLevListUpdate();
        }

        /// <summary>
        /// Handle the result of the Sequence config command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SeqState_OnTagValueChange(object sender, TagEventArgs e)
        {
            // INSERTED and DELETED only reset the command tag, so the list is rebuilt only through
            // SeqCount_OnTagValueUpdate; APPLIED also refreshes the selected item's text from the
            // tags.
            switch (seqState.ValueStr)
            {
                case "NONE":
                default:
                    break;
                case "INSERTED":
                    seqCmd.ValueStr = "IDLE";
                    break;
                case "APPLIED":
                    seqCmd.ValueStr = "IDLE";
                    UpdateCurrentItemText();
                    break;
                case "DELETED":
                    seqCmd.ValueStr = "IDLE";
                    break;
                case "ERROR":
                    HmiScreen.Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
                    seqCmd.ValueStr = "IDLE";
                    break;
            }
        }

        /// <summary>
        /// Update sequence list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SeqCount_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            // Each update restarts the walk from index 0 and keeps selectedIndex, so the chosen
            // sequence is reselected at the end.
            UpdateSeqList();
        }
        
        /// <summary>
        /// When ConfigSteps close, generate update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigStepsScreen_OnScreenClose(object sender, EventArgs e)
        {
            // Step edits can change the step count, so the selected item's text is read again from
            // the tags.
            UpdateCurrentItemText();
        }
        

        #region UI Events

        /// <summary>
        /// Request item select when clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="oldIndex"></param>
        /// <param name="newIndex"></param>
        private void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object,int,int>(listBoxVars_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            

            // A negative index is ignored, so clearing the selection keeps the last selectedIndex
            // and the tags stay on that sequence.
            if (newIndex < 0) return;

            // The index is stored before the select so that later reloads reselect the same entry.
            selectedIndex = newIndex;

            SelectSequence(newIndex);

        }

        /// <summary>
        /// Select item if not in view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            // Runs after a touch is released, and the scroll handler below runs after a scroll
            // stops; both pass the remembered selectedIndex back to the list box.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), sender, e);
                return;
            }
            
            listBoxSeqs.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Select item if not in view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object,EventArgs>(listBoxVars_ScrollDecelEnd), sender, e);
                return;
            }
            
            listBoxSeqs.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Insert a new Sequence into the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btInsert_Click(object sender, EventArgs e)
        {
            // Only the command is written here; the result arrives through
            // SeqState_OnTagValueChange and the resulting count update.
            seqCmd.ValueStr = "INSERT";
        }

        /// <summary>
        /// Edit selected sequence
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btEdit_Click(object sender, EventArgs e)
        {
            // The child screen opens on whatever sequence the select tags currently hold.
            sequenceScreen.OpenScreen();
        }

        /// <summary>
        /// Edit selected sequence steps
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btEditSteps_Click(object sender, EventArgs e)
        {
            configStepsScreen.OpenScreen();
        }

        /// <summary>
        /// Edit default CCOut  settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btEditDefaultCCOut_Click(object sender, EventArgs e)
        {
            defaultCCOutputScreen.OpenScreen();
        }

        /// <summary>
        /// Delete selected sequence
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btDelete_Click(object sender, EventArgs e)
        {
            // The confirmation shows the current name tag, and DELETE is written only on Yes. Any
            // exception from the dialog or the tags is caught and ignored, so seqCmd is left
            // unchanged.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btDelete_Click), sender, e);
                return;
            }
            
            try
            {
            if (HmiScreen.Shell.ShowMessageBox(Localizer.GetRequiredString("Delete"), Localizer.GetRequiredString("Delete") + " " + seqName.ValueStr + "?", MessageBoxButtons.YesNo, true) == DialogResult.Yes)
                {
                    seqCmd.ValueStr = "DELETE";
                }
            }
            catch
            {

            }
        }

        #endregion

        #region Purge
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is only disposed on an explicit dispose, and the base class
            // still runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxSeqs = new Cylavel.HMI.Controls.TouchListBoxA();
            this.btEdit = new Cylavel.HMI.Controls.HmiButton();
            this.btInsert = new Cylavel.HMI.Controls.HmiButton();
            this.btDelete = new Cylavel.HMI.Controls.HmiButton();
            this.btEditSteps = new Cylavel.HMI.Controls.HmiButton();
            this.btEditDefaultCCOut = new Cylavel.HMI.Controls.HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxSeqs);
            this.panelList.Location = new System.Drawing.Point(7, 6);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 381);
            // 
            // listBoxSeqs
            // 
            this.listBoxSeqs.Location = new System.Drawing.Point(3, 3);
            this.listBoxSeqs.Name = "listBoxSeqs";
            this.listBoxSeqs.Size = new System.Drawing.Size(343, 375);
            this.listBoxSeqs.TabIndex = 1;
            this.listBoxSeqs.Text = "touchListBox1";
            this.listBoxSeqs.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxVars_OnSelectedIndexChanged);
            this.listBoxSeqs.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxVars_ScrollDecelEnd);
            this.listBoxSeqs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(398, 89);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(172, 54);
            this.btEdit.TabIndex = 17;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btInsert
            // 
            this.btInsert.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btInsert.DisabledBackColor = System.Drawing.Color.Empty;
            this.btInsert.DisabledColor = System.Drawing.Color.Empty;
            this.btInsert.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btInsert.Location = new System.Drawing.Point(398, 9);
            this.btInsert.Name = "btInsert";
            this.btInsert.Size = new System.Drawing.Size(172, 54);
            this.btInsert.TabIndex = 19;
            this.btInsert.Text = "New";
            this.btInsert.Click += new System.EventHandler(this.btInsert_Click);
            // 
            // btDelete
            // 
            this.btDelete.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDelete.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDelete.DisabledColor = System.Drawing.Color.Empty;
            this.btDelete.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btDelete.Location = new System.Drawing.Point(398, 249);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(172, 54);
            this.btDelete.TabIndex = 20;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btEditSteps
            // 
            this.btEditSteps.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEditSteps.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEditSteps.DisabledColor = System.Drawing.Color.Empty;
            this.btEditSteps.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEditSteps.Location = new System.Drawing.Point(398, 169);
            this.btEditSteps.Name = "btEditSteps";
            this.btEditSteps.Size = new System.Drawing.Size(172, 54);
            this.btEditSteps.TabIndex = 22;
            this.btEditSteps.Text = "Edit Steps";
            this.btEditSteps.Click += new System.EventHandler(this.btEditSteps_Click);
            // 
            // btEditDefaultCCOut
            // 
            this.btEditDefaultCCOut.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEditDefaultCCOut.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEditDefaultCCOut.DisabledColor = System.Drawing.Color.Empty;
            this.btEditDefaultCCOut.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEditDefaultCCOut.Location = new System.Drawing.Point(398, 330);
            this.btEditDefaultCCOut.Name = "btDefaultCCOutput";
            this.btEditDefaultCCOut.Size = new System.Drawing.Size(172, 54);
            this.btEditDefaultCCOut.TabIndex = 24;
            this.btEditDefaultCCOut.Text = "Default CCOut";
            this.btEditDefaultCCOut.Click += new System.EventHandler(this.btEditDefaultCCOut_Click);
            // 
            // ConfigSequencesScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btEditDefaultCCOut);
            this.Controls.Add(this.btEditSteps);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btInsert);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigSequencesScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
