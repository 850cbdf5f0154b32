/*
 * Shows the Hessen gas entries held by the controller in a touch list and lets the user insert,
 * edit and delete them through tag commands. Choosing an entry writes its index to the select tag
 * and APPLY to the select-control tag. When the select-state tag answers, the detail tags (name,
 * id, range, reported) describe that entry. The list is built by chaining these selections from
 * index 0 to the last, adding one item per answer. Config commands go to a separate command tag;
 * its state tag reports whether to rebuild the list, refresh one item or show an error. Tags are
 * looked up in OnInitialize, and the state handlers are attached only while the screen has focus.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigHessenGasListScreen : HmiScreen
    {
        #region CONSTANT

        private const int listLoadTimeout = 2000;

        #endregion

        #region PRIVATE

        /// <summary>
        /// Index the user last picked in the list, or -1 before any pick; FinishGasListUpdate
        /// selects it again after each rebuild.
        /// </summary>
        private int selectedIndex = -1;

        #endregion

        #region TAGS

        /// <summary>
        /// Number of entries held by the controller; SelectGas rejects indexes outside
        /// 0..gasCount-1.
        /// </summary>
        private TagInt gasCount;
        /// <summary>
        /// Index of the entry that the detail tags below currently describe.
        /// </summary>
        private TagInt gasSelect;
        /// <summary>
        /// Gas names as enum items; an item's Param is "INVALID" for gases not available on this
        /// unit and empty for usable ones.
        /// </summary>
        private TagEnum gasName;
        private TagInt gasId;
        private TagInt gasRange;
        private TagBool gasReported;

        /// <summary>
        /// Command/state pair for insert, apply and delete; the state values are handled in
        /// GasState_OnTagValueChange.
        /// </summary>
        private TagEnum gasCmd;
        private TagEnum gasState;

        /// <summary>
        /// Command/state pair for the select handshake started by SelectGas.
        /// </summary>
        private TagEnum gasSelCmd;
        private TagEnum gasSelState;

        /// <summary>
        /// Optional sensor-installed flags; they stay null when the tag does not exist, so every
        /// use checks for null.
        /// </summary>
        private TagBool foO2Sensor;
        private TagBool foCO2Sensor;
        private TagEnum stepType;
        private TagBool dualOutOpt;

        #endregion

        /// <summary>
        /// The edit screen is created as a hidden child at this screen's location and shown by
        /// btEdit_Click. Skinning runs after InitializeComponent because it styles the
        /// designer-created controls.
        /// </summary>
        public ConfigHessenGasListScreen(string title) : base(title)
        {
            InitializeComponent();

            gasScreen = new ConfigHessenGasScreen(this);
            Controls.Add(gasScreen);

            gasScreen.Location = Location;
            gasScreen.Hide();

            applySkin();

            HelpTitle = Localizer.GetRequiredString("ConfigHessenGasListHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigHessenGasListHelp");
        }

        /// <summary>
        /// Required tags use FindByName, while the sensor flags use TryFindByName so their absence
        /// only leaves the fields null. Names are set up before the sensor handlers are attached.
        /// An exception is logged and cuts the remaining steps short, but base.OnInitialize still
        /// runs from the finally block.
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
                gasScreen.Initialize();

                btInsertBefore.Text = Localizer.GetRequiredString("InsertBefore");
                btInsertAfter.Text = Localizer.GetRequiredString("InsertAfter");
                btDelete.Text = Localizer.GetRequiredString("Delete");
                btEdit.Text = Localizer.GetRequiredString("Edit");

                gasCount = Shell.TagsManager.FindByName<TagInt>("HESSEN_GAS_COUNT");
                gasSelect = Shell.TagsManager.FindByName<TagInt>("HESSEN_GAS_SELECT");

                gasName = Shell.TagsManager.FindByName<TagEnum>("HESSEN_GAS_NAME");
                gasId = Shell.TagsManager.FindByName<TagInt>("HESSEN_GAS_ID");
                gasRange = Shell.TagsManager.FindByName<TagInt>("HESSEN_GAS_RANGE");
                gasReported = Shell.TagsManager.FindByName<TagBool>("HESSEN_GAS_REPORTED");

                gasCmd = Shell.TagsManager.FindByName<TagEnum>("HESSEN_GAS_CONFIG_CONTROL");
                gasState = Shell.TagsManager.FindByName<TagEnum>("HESSEN_GAS_CONFIG_STATE");

                gasSelCmd = Shell.TagsManager.FindByName<TagEnum>("HESSEN_GAS_SELECT_CONTROL");
                gasSelState = Shell.TagsManager.FindByName<TagEnum>("HESSEN_GAS_SELECT_STATE");

                Shell.TagsManager.TryFindByName("FO_CO2_SENSOR_INSTALLED", out foCO2Sensor);
                Shell.TagsManager.TryFindByName("FO_O2_SENSOR_INSTALLED", out foO2Sensor);

                InitHessenGasNames();

                if (foCO2Sensor != null) foCO2Sensor.OnTagValueChange += FO_Sensor_OnTagValueChange;
                if (foO2Sensor != null) foO2Sensor.OnTagValueChange += FO_Sensor_OnTagValueChange;
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", this.Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// The insert buttons stay disabled until FinishGasListUpdate re-enables them at the end of
        /// the load. Both command tags are set to IDLE before the state handlers are attached and
        /// the list is rebuilt.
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
                btInsertBefore.Enabled = false;
                btInsertAfter.Enabled = false;

                gasCmd.ValueStr = "IDLE";
                gasSelCmd.ValueStr = "IDLE"; 

                gasState.OnTagValueChange += GasState_OnTagValueChange;
                gasSelState.OnTagValueChange += GasSelState_OnTagValueChange;

                UpdateGasList();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", this.Title, e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        /// <summary>
        /// Detaching the handlers keeps controller replies from changing the list while the screen
        /// is away. Items are disposed and the list is hidden until the next load finishes.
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
                gasState.OnTagValueChange -= GasState_OnTagValueChange;
                gasSelState.OnTagValueChange -= GasSelState_OnTagValueChange;

                ClearGasList();

                listBoxGasList.Hide();
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", this.Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        #region NIMITZ

        /// <summary>
        /// Does nothing when no shell exists, because the skin colours come from Shell.Skin.
        /// </summary>
        private void applySkin()
        {
            if (HmiScreen.Shell == null) return;

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(btInsertBefore, SkinType.Regular);
            HmiSkinner.Apply(btInsertAfter, SkinType.Regular);
            HmiSkinner.Apply(btDelete, SkinType.Regular);
            HmiSkinner.Apply(btEdit, SkinType.Regular);

            HmiSkinner.Apply(panelList, SkinType.Dark);

            listBoxGasList.BackColor = HmiScreen.Shell.Skin.ListBackground;
        }

        /// <summary>
        /// The sub-text font is 0.85 of the small list font size; for example, 12 becomes 10.2.
        /// Rows alternate between the odd and even background colours, while both selected
        /// backgrounds use the same colour.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            float multiplier = 0.85f;

            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * multiplier, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * multiplier, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// The item's text is read from the detail tags at creation time. It must therefore be
        /// built while those tags describe the entry it stands for.
        /// </summary>
        private TouchListDefaultItemA InitItem()
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxGasList);
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;

            UpdateItemText(item);
            applySkinToListItem(item);

            return item;
        }

        /// <summary>
        /// The sub-text reads like "Id: 5, Range: 2, Reported: True" with localized labels. It is
        /// set only when all three tags were found, and the name only when gasName exists.
        /// </summary>
        private void UpdateItemText(TouchListDefaultItemA gasItem)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(UpdateItemText), gasItem);
                return;
            }

            if (gasName != null)
                gasItem.Text = gasName.HmiValueStr;

            if (gasId != null && gasRange != null && gasReported != null)
                gasItem.SubText = String.Format("{0}: {1}, {2}: {3}, {4}: {5}",
                    Localizer.GetRequiredString("Id"), gasId.HmiValueStr,
                    Localizer.GetRequiredString("Range"), gasRange.HmiValueStr,
                    Localizer.GetRequiredString("Reported"), gasReported.HmiValueStr);
        }

        /// <summary>
        /// Requires selectedIndex to be a valid item index. It relies on the detail tags still
        /// describing that entry after an APPLIED config reply.
        /// </summary>
        private void UpdateCurrentItemText()
        {
            UpdateItemText((TouchListDefaultItemA)listBoxGasList.Items[selectedIndex]);
        }

        private ConfigHessenGasScreen gasScreen;

        #endregion

        #region METHODS

        /// <summary>
        /// Every name is first marked INVALID. Then each name matching the label of a TagDouble in
        /// group PRIGAS or PRIGAS_NOCAL is cleared to valid. Each match is also written to
        /// gasName.ValueStr, so the tag ends on the last match found.
        /// </summary>
        private void InitHessenGasNames()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(InitHessenGasNames));
                return;
            }

            foreach (EnumItem item in gasName.Enums) item.Param = "INVALID";

            // Primary Gases

            var priGasConcs = Shell.TagsManager.Where(t => (t.Groups.Contains("PRIGAS") || t.Groups.Contains("PRIGAS_NOCAL")) && t is TagDouble);

            foreach (TagDouble tag in priGasConcs)
            {
                foreach (EnumItem item in gasName.Enums)
                {
                    if (item.Name == Cylavel.Tags.Concentration.Conc.GasNameFromTagHmiLabel(tag.HmiLabel))
                    {
                        item.Param = String.Empty;
                        gasName.ValueStr = item.Name;
                    }
                }
            }

            // Optional Gases (CO2 and O2)

            UpdateOptionalSensorHessenGasNames();
        }

        /// <summary>
        /// O2 and CO2 follow their sensor-installed flags. When a flag tag is absent, that item
        /// keeps the state InitHessenGasNames gave it.
        /// </summary>
        private void UpdateOptionalSensorHessenGasNames()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateOptionalSensorHessenGasNames));
                return;
            }

            foreach (EnumItem item in gasName.Enums)
            {
                if (foO2Sensor != null && item.Name == "O2")
                    item.Param = foO2Sensor.Value ? String.Empty : "INVALID";
                else if (foCO2Sensor != null && item.Name == "CO2")
                    item.Param = foCO2Sensor.Value ? String.Empty : "INVALID";
            }
        }

        /// <summary>
        /// Layout is suspended here and resumed in FinishGasListUpdate. With entries present,
        /// loadingGasList is set and selecting index 0 starts the item chain. With none, the list
        /// is finished at once with edit and delete disabled.
        /// </summary>
        private void UpdateGasList()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateGasList));
                return;
            }

            listBoxGasList.SuspendLayout();

            ClearGasList();

            if (gasCount.Value > 0)
            {
                loadingGasList = true;
                SelectGas(0);
            }
            else
            {
                UpdateEditingButtons(false);
                FinishGasListUpdate();
            }
        }

        /// <summary>
        /// Items are disposed before removal; the finally block clears the collection even if a
        /// Dispose call throws.
        /// </summary>
        private void ClearGasList()
        {
            try
            {
                foreach (TouchListDefaultItemA listItem in listBoxGasList.Items) listItem.Dispose();
            }
            finally
            {
                listBoxGasList.Items.Clear();
            }
        }

        /// <summary>
        /// An entry whose name is empty gets no list item, so the list can hold fewer items than
        /// gasCount.
        /// </summary>
        private void UpdateGasListItem()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateGasListItem));
                return;
            }

            if (gasName != null && !String.IsNullOrEmpty(gasName.ValueStr))
            {
                TouchListDefaultItemA item = InitItem();
                listBoxGasList.Items.Add(item);
            }
        }

        /// <summary>
        /// The loading flag is cleared first. The SelectGas call below then runs in normal mode:
        /// its APPLIED reply enables the edit buttons instead of adding another item. Re-selecting
        /// the remembered index points the detail tags, and so the edit screen, back at the user's
        /// entry.
        /// </summary>
        private void FinishGasListUpdate()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(FinishGasListUpdate));
                return;
            }

            loadingGasList = false;

            listBoxGasList.UpdateList();
            listBoxGasList.setIndexInRange(selectedIndex);

            listBoxGasList.ResumeLayout();
            listBoxGasList.Show();

            if (selectedIndex >= 0) SelectGas(selectedIndex);

            btInsertBefore.Enabled = true;
            btInsertAfter.Enabled = true;
        }

        private void UpdateEditingButtons(bool enable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<bool>(UpdateEditingButtons), enable);
                return;
            }

            btEdit.Enabled = enable;
            btDelete.Enabled = enable;
        }

        /// <summary>
        /// Out-of-range indexes are ignored; with gasCount 3, index 3 returns at once. The index is
        /// written before APPLY so the controller selects the intended entry. Edit and delete stay
        /// disabled until the reply arrives.
        /// </summary>
        private void SelectGas(int seqNum)
        {
            if (seqNum < 0 || seqNum >= gasCount.Value)
                return;

            UpdateEditingButtons(false);

            gasSelect.Value = seqNum;
            gasSelCmd.ValueStr = "APPLY";
        }

        /// <summary>
        /// True while the list is being built one selection at a time; it decides how select
        /// replies are handled.
        /// </summary>
        private bool loadingGasList;

        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// APPLIED and ERROR both return the command to IDLE. During a load they go on to the next
        /// item; otherwise they re-enable edit and delete. On ERROR the message is shown, but the
        /// load still continues.
        /// </summary>
        void GasSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (gasSelState.ValueStr)
            {
                case "NONE":
                    // Do Nothing
                    break;

                case "APPLIED":

                    gasSelCmd.ValueStr = "IDLE";

                    if (loadingGasList)
                        ProcessGasListItem();
                    else
                        UpdateEditingButtons(true);

                    break;

                case "ERROR":

                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("SequenceOutOfRange"), MessageBoxButtons.OK);
                    gasSelCmd.ValueStr = "IDLE";

                    if (loadingGasList)
                        ProcessGasListItem();
                    else
                        UpdateEditingButtons(true);

                    break;
            }
        }

        /// <summary>
        /// Adds an item for the entry just selected, then selects the next index until the last
        /// one. With gasCount 3, items come from indexes 0, 1 and 2. At index 2 the check 2 &lt; 2
        /// fails, so the list is finished.
        /// </summary>
        private void ProcessGasListItem()
        {
            if (!loadingGasList) return;

            UpdateGasListItem();

            if (gasSelect.Value < gasCount.Value - 1)
            {
                SelectGas(gasSelect.Value + 1);
            }
            else
            {
                FinishGasListUpdate();
            }
        }

        /// <summary>
        /// INSERTED and DELETED change the count and order of entries, so the whole list is
        /// rebuilt. APPLIED changes only the selected entry, so only its text is refreshed.
        /// </summary>
        void GasState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (gasState.ValueStr)
            {
                case "NONE":
                    // Do Nothing
                    break;

                case "INSERTED":

                    gasCmd.ValueStr = "IDLE";
                    UpdateGasList();
                    break;

                case "APPLIED":

                    gasCmd.ValueStr = "IDLE";
                    UpdateCurrentItemText();
                    break;

                case "DELETED":

                    gasCmd.ValueStr = "IDLE";
                    UpdateGasList();
                    break;

                case "ERROR":

                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
                    gasCmd.ValueStr = "IDLE";

                    break;
            }
        }

        private void SeqCount_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateEditingButtons(gasCount.Value > 0);
        }

        /// <summary>
        /// Re-evaluates the O2 and CO2 name validity when either sensor flag changes.
        /// </summary>
        void FO_Sensor_OnTagValueChange(object sender, TagEventArgs e)
        {
            UpdateOptionalSensorHessenGasNames();
        }

        /// <summary>
        /// A negative index means no selection and is ignored. Otherwise the index is remembered
        /// and the entry is selected on the controller.
        /// </summary>
        void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxVars_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            if (newIndex < 0) return;

            selectedIndex = newIndex;
            SelectGas(newIndex);
        }

        /// <summary>
        /// After the touch is released, the remembered entry is highlighted again if it is in view.
        /// </summary>
        void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), sender, e);
                return;
            }

            listBoxGasList.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Same re-highlighting as on mouse up, once scrolling momentum stops.
        /// </summary>
        void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxVars_ScrollDecelEnd), sender, e);
                return;
            }

            listBoxGasList.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// The controller answers through the config state tag, and INSERTED rebuilds the list.
        /// </summary>
        private void btInsertBefore_Click(object sender, EventArgs e)
        {
            gasCmd.ValueStr = "INSERTBEFORE";
        }

        private void btInsertAfter_Click(object sender, EventArgs e)
        {
            gasCmd.ValueStr = "INSERTAFTER";
        }

        /// <summary>
        /// The child screen edits the entry currently selected through the detail tags.
        /// </summary>
        private void btEdit_Click(object sender, EventArgs e)
        {
            gasScreen.OpenScreen();
        }

        /// <summary>
        /// DELETE is sent only after the user confirms with Yes; the prompt names the entry from
        /// gasName.
        /// </summary>
        private void btDelete_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btDelete_Click), sender, e);
                return;
            }

            try
            {
                if (Shell.ShowMessageBox(
                    Localizer.GetRequiredString("Delete"),
                    Localizer.GetRequiredString("Delete") + " " + gasName.ValueStr + "?",
                    MessageBoxButtons.YesNo,
                    true) == DialogResult.Yes) gasCmd.ValueStr = "DELETE";
            }
            catch { }
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the list panel on the left and the four buttons stacked on the right. The list
        /// box's selection, scroll-end and mouse-up events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxGasList = new Cylavel.HMI.Controls.TouchListBoxA();
            this.btEdit = new Cylavel.HMI.Controls.HmiButton();
            this.btInsertBefore = new Cylavel.HMI.Controls.HmiButton();
            this.btDelete = new Cylavel.HMI.Controls.HmiButton();
            this.btInsertAfter = new Cylavel.HMI.Controls.HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            //
            // panelList
            //
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxGasList);
            this.panelList.Location = new System.Drawing.Point(7, 6);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 381);
            //
            // listBoxGasList
            //
            this.listBoxGasList.Location = new System.Drawing.Point(3, 3);
            this.listBoxGasList.Name = "listBoxGasList";
            this.listBoxGasList.Size = new System.Drawing.Size(343, 375);
            this.listBoxGasList.TabIndex = 1;
            this.listBoxGasList.Text = "touchListBox1";
            this.listBoxGasList.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxVars_OnSelectedIndexChanged);
            this.listBoxGasList.ScrollDecelEnd += new System.EventHandler<EventArgs>(this.listBoxVars_ScrollDecelEnd);
            this.listBoxGasList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            //
            // btEdit
            //
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(398, 223);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(172, 54);
            this.btEdit.TabIndex = 17;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            //
            // btInsertBefore
            //
            this.btInsertBefore.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btInsertBefore.DisabledBackColor = System.Drawing.Color.Empty;
            this.btInsertBefore.DisabledColor = System.Drawing.Color.Empty;
            this.btInsertBefore.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btInsertBefore.Location = new System.Drawing.Point(398, 9);
            this.btInsertBefore.Name = "btInsertBefore";
            this.btInsertBefore.Size = new System.Drawing.Size(172, 54);
            this.btInsertBefore.TabIndex = 19;
            this.btInsertBefore.Text = "Insert Before";
            this.btInsertBefore.Click += new System.EventHandler(this.btInsertBefore_Click);
            //
            // btDelete
            //
            this.btDelete.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btDelete.DisabledBackColor = System.Drawing.Color.Empty;
            this.btDelete.DisabledColor = System.Drawing.Color.Empty;
            this.btDelete.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btDelete.Location = new System.Drawing.Point(398, 330);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(172, 54);
            this.btDelete.TabIndex = 20;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            //
            // btInsertAfter
            //
            this.btInsertAfter.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btInsertAfter.DisabledBackColor = System.Drawing.Color.Empty;
            this.btInsertAfter.DisabledColor = System.Drawing.Color.Empty;
            this.btInsertAfter.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btInsertAfter.Location = new System.Drawing.Point(398, 113);
            this.btInsertAfter.Name = "btInsertAfter";
            this.btInsertAfter.Size = new System.Drawing.Size(172, 54);
            this.btInsertAfter.TabIndex = 22;
            this.btInsertAfter.Text = "Insert After";
            this.btInsertAfter.Click += new System.EventHandler(this.btInsertAfter_Click);
            //
            // ConfigHessenGasListScreen
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btInsertAfter);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btInsertBefore);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigHessenGasListScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        private Cylavel.HMI.Controls.HmiPanel panelList;

        private Cylavel.HMI.Controls.TouchListBoxA listBoxGasList;

        private Cylavel.HMI.Controls.HmiButton btEdit;
        private Cylavel.HMI.Controls.HmiButton btInsertBefore;
        private Cylavel.HMI.Controls.HmiButton btDelete;
        private Cylavel.HMI.Controls.HmiButton btInsertAfter;

        #endregion

    }
}
