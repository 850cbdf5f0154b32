/*
 * Shows the configured levels held in controller tags as a touch list and lets the user insert,
 * edit or delete them through command tags. The list is built one level at a time. SelectLevel
 * writes an index to LEVEL_SELECT and APPLY to LEVEL_SELECT_CONTROL. Each APPLIED reply on
 * LEVEL_SELECT_STATE adds an item read from LEVEL_NUMBER and LEVEL_STEP_TYPE, then selects the
 * next index until the last one, and FinishLevelListUpdate ends the pass. The loadedLevelList flag
 * separates this loading pass from ordinary user selection, and it gates the editing buttons. Tag
 * handlers are attached on focus and detached on focus loss.
 */
using System;
using System.Windows.Forms;

using System.Drawing;

using MethodInvoker = Cylavel.Common.MethodInvoker;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Tag fields stay null until OnInitialize resolves them, so OnGotFocus must not run before
    /// OnInitialize.
    /// </summary>
    public class ConfigLevelsScreen : HmiScreen
    {
        private const int levelLoadTimeout = 2000;

        #region Properties

        /// <summary>
        /// Resolved by name in OnInitialize. LEVEL_SELECT, LEVEL_NUMBER and LEVEL_STEP_TYPE
        /// describe whichever level the controller last applied, not a fixed entry.
        /// </summary>
        private TagInt levelCount;
        private TagInt levelSelect;
        private TagInt levelNumber;
        private TagEnum levelCmd;
        private TagEnum levelState;
        private TagEnum levelSelCmd;
        private TagEnum levelSelState;
        private TagEnum levelStepType;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer controls first, so that applySkin and the nested LevelScreen find
        /// them created.
        /// </summary>
        public ConfigLevelsScreen(string title)
            : base(title)
        {
            InitializeComponent();

            // The editing sub-screen sits at this screen's location and stays hidden until
            // btEdit_Click opens it.
            levelScreen = new LevelScreen(this);
            this.Controls.Add(levelScreen);
            levelScreen.Location = this.Location;
            levelScreen.Hide();

            applySkin();

            this.HelpTitle = Localizer.GetRequiredString("ConfigLevelsHelpTitle");
            this.HelpText = Localizer.GetRequiredString("ConfigLevelsHelp");
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Localizes the button captions and looks up every tag. An exception is only logged, and
        /// base.OnInitialize still runs from the finally block.
        /// </summary>
        public override void OnInitialize()
        {
            // Re-enters on the UI thread when called from another thread. The same pattern recurs
            // below so that handlers reached from tag events can touch controls.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => OnInitialize()));
                return;
            }

            try
            {
                levelScreen.Initialize();
                btInsert.Text = Localizer.GetRequiredString("New");
                btDelete.Text = Localizer.GetRequiredString("Delete");
                btEdit.Text = Localizer.GetRequiredString("Edit");
                levelCount = Shell.TagsManager.FindByName<TagInt>("LEVEL_COUNT");
                levelSelect = Shell.TagsManager.FindByName<TagInt>("LEVEL_SELECT");
                levelNumber = Shell.TagsManager.FindByName<TagInt>("LEVEL_NUMBER");
                levelCmd = Shell.TagsManager.FindByName<TagEnum>("LEVEL_CONFIG_CONTROL");
                levelState = Shell.TagsManager.FindByName<TagEnum>("LEVEL_CONFIG_STATE");
                levelSelCmd = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_CONTROL");
                levelSelState = Shell.TagsManager.FindByName<TagEnum>("LEVEL_SELECT_STATE");
                levelStepType = Shell.TagsManager.FindByName<TagEnum>("LEVEL_STEP_TYPE");
            }
            catch (Exception e)
            {
                Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Each activation disables all buttons, resets both command tags to IDLE, attaches the tag
        /// handlers and starts a fresh list load.
        /// </summary>
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => OnGotFocus()));
                return;
            }

            try
            {
                btInsert.Enabled = false;
                loadedLevelList = false;
                UpdateEditingButtons();

                // Clears any command left from earlier, so the next APPLY, INSERT or DELETE
                // written is a new request.
                levelCmd.ValueStr = "IDLE";
                levelSelCmd.ValueStr = "IDLE";
                // These are attached here and detached in OnLostFocus. A second OnGotFocus without
                // an OnLostFocus in between would attach each handler twice.
                levelState.OnTagValueChange += LevelState_OnTagValueChange;
                levelSelState.OnTagValueChange += LevelSelState_OnTagValueChange;
                levelCount.OnTagValueUpdate += LevelCount_OnTagValueUpdate;

                UpdateLevelList();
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

        /// <summary>
        /// Detaches the same three handlers, disposes the list items and hides the list until the
        /// next load shows it again.
        /// </summary>
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => OnLostFocus()));
                return;
            }

            try
            {
                levelState.OnTagValueChange -= new EventHandler<TagEventArgs>(LevelState_OnTagValueChange);
                levelSelState.OnTagValueChange -= new EventHandler<TagEventArgs>(LevelSelState_OnTagValueChange);
                levelCount.OnTagValueUpdate -= new EventHandler<TagEventArgs>(LevelCount_OnTagValueUpdate);
                ClearLevelList();
                listBoxLevels.Hide();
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

        #region Methods

        // selected index
        private int selectedIndex = -1;

        /// <summary>
        /// Skins the screen, the three buttons and the list panel. It returns early when Shell is
        /// null, because every colour comes from Shell.Skin.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);

            // buttons
            HmiSkinner.Apply(btInsert, SkinType.Regular);
            HmiSkinner.Apply(btDelete, SkinType.Regular);
            HmiSkinner.Apply(btEdit, SkinType.Regular);

            // list panel
            HmiSkinner.Apply(panelList, SkinType.Dark);

            // list

            listBoxLevels.BackColor = Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Gives a list item the skin fonts and colours, with alternating odd and even backgrounds.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Sub-text is 85% of the small list font size; for example, a size of 12 gives 10.2.
            float subTextScale = .85f;

            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextScale, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subTextScale, Shell.Skin.ListFontStyle);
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
        /// Creates one selectable list item with side padding and sub-text. Its text is copied from
        /// the tags at creation time.
        /// </summary>
        private TouchListDefaultItemA InitItem()
        {
            TouchListDefaultItemA levelItem = new TouchListDefaultItemA(listBoxLevels);
            levelItem.IsSelectable = true;
            levelItem.TextPosition.LeftSpace = 6;
            levelItem.TextPosition.RightSpace = 6;
            levelItem.ShowSubText = true;
            levelItem.TrimText = true;

            // This must run right after an APPLIED selection reply, while LEVEL_NUMBER and
            // LEVEL_STEP_TYPE still describe the level just selected.
            UpdateItemText(levelItem);

            applySkinToListItem(levelItem);

            return levelItem;
        }

        /// <summary>
        /// The item caption is the level number and the sub-text is the step type in upper case.
        /// Nothing is set if LEVEL_NUMBER was not found.
        /// </summary>
        private void UpdateItemText(TouchListDefaultItemA levelItem)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(UpdateItemText), levelItem);
                return;
            }

            if (levelNumber != null)
            {
                levelItem.Text = levelNumber.HmiValueStr;
                if (levelStepType != null)
                {
                    levelItem.SubText = levelStepType.HmiValueStr.ToUpper();
                }
            }
        }

        /// <summary>
        /// Refreshes only the item at selectedIndex. It does nothing while no item has been chosen
        /// (-1).
        /// </summary>
        private void UpdateCurrentItemText()
        {
            if (selectedIndex >= 0)
            {
                UpdateItemText((TouchListDefaultItemA)listBoxLevels.Items[selectedIndex]);
            }
        }

        /// <summary>
        /// Starts a load pass. Layout stays suspended until FinishLevelListUpdate resumes it, so
        /// items are added without repeated relayout.
        /// </summary>
        private void UpdateLevelList()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateLevelList()));
                return;
            }

            listBoxLevels.SuspendLayout();
            ClearLevelList();

            // With levels, the first APPLY begins the chain continued by
            // LevelSelState_OnTagValueChange. With zero levels, the pass finishes at once with an
            // empty list.
            if (levelCount.Value > 0)
            {
                SelectLevel(0);
            }
            else
            {
                FinishLevelListUpdate();
            }
        }

        /// <summary>
        /// Disposes every item before clearing. The finally block still clears the list and marks
        /// it unloaded even if a Dispose throws.
        /// </summary>
        private void ClearLevelList()
        {

            try
            {
                foreach (TouchListDefaultItemA levelItem in listBoxLevels.Items)
                {
                    levelItem.Dispose();
                }
            }
            finally
            {
                // Marking the list unloaded makes the next APPLIED selection reply add an item
                // instead of only updating buttons.
                loadedLevelList = false;
                listBoxLevels.Items.Clear();
            }
        }

        /// <summary>
        /// Adds one item for the level the controller just applied.
        /// </summary>
        private void UpdateLevelListItem()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateLevelListItem()));
                return;
            }

            if (levelNumber != null)
            {
                TouchListDefaultItemA levelItem = InitItem();
                listBoxLevels.Items.Add(levelItem);
            }
        }

        /// <summary>
        /// Ends a load pass. It shows the list, restores the remembered selection and enables the
        /// buttons.
        /// </summary>
        private void FinishLevelListUpdate()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => FinishLevelListUpdate()));
                return;
            }

            // Set before SelectLevel below, so the APPLIED reply to that re-selection only updates
            // the buttons instead of appending another item.
            loadedLevelList = true;
            listBoxLevels.UpdateList();
            // Keeps the remembered index within the list, which may have become shorter since the
            // last load.
            listBoxLevels.setIndexInRange(selectedIndex);
            listBoxLevels.ResumeLayout();
            listBoxLevels.Refresh();
            listBoxLevels.Show();

            if (selectedIndex >= 0)
            {
                SelectLevel(selectedIndex);
            }
            UpdateEditingButtons();
        }

        /// <summary>
        /// Insert is allowed once a load pass has finished. Edit and Delete also need LEVEL_COUNT
        /// above zero.
        /// </summary>
        private void UpdateEditingButtons()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateEditingButtons()));
                return;
            }

            if (loadedLevelList)
            {
                btInsert.Enabled = true;

                bool hasLevels = levelCount.Value > 0;
                btEdit.Enabled = hasLevels;
                btDelete.Enabled = hasLevels;
            }
            else
            {
                btInsert.Enabled = false;
                btEdit.Enabled = false;
                btDelete.Enabled = false;
            }
        }

        /// <summary>
        /// Requests that the controller apply level levNum. Indices outside 0..LEVEL_COUNT-1 are
        /// ignored without writing any tag.
        /// </summary>
        private void SelectLevel(int levNum)
        {
            if (levNum >= 0 && levNum < levelCount.Value)
            {
                levelSelect.Value = levNum;
                levelSelCmd.ValueStr = "APPLY";
            }
        }

        /// <summary>
        /// Handles the controller's reply to a level selection. In every case except NONE it
        /// returns LEVEL_SELECT_CONTROL to IDLE.
        /// </summary>
        private void LevelSelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (levelSelState.ValueStr)
            {
                case "NONE":
                    return;
                case "APPLIED":
                    levelSelCmd.ValueStr = "IDLE";
                    // During loading, each APPLIED adds an item and moves on. After loading, it
                    // comes from a user or restore selection and only refreshes the buttons.
                    if (loadedLevelList)
                    {
                        UpdateEditingButtons();
                    }
                    else
                    {
                        ProcessLevelListItem();
                    }
                    return;
                // A rejected level is skipped during loading: the chain moves to the next index,
                // or finishes after the last one, so that one failure does not stall the pass.
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("LevelOutOfRange"), MessageBoxButtons.OK);
                    levelSelCmd.ValueStr = "IDLE";
                    if (!loadedLevelList)
                    {
                        if (levelSelect.Value < levelCount.Value - 1)
                        {
                            SelectLevel(levelSelect.Value + 1);
                        }
                        else
                        {
                            FinishLevelListUpdate();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds the current level and advances. For example, with LEVEL_COUNT 3 the chain selects
        /// 0, 1 and 2, adding an item after each reply. After 2, the test 2 &lt; 2 fails and the
        /// pass finishes.
        /// </summary>
        private void ProcessLevelListItem()
        {
            UpdateLevelListItem();
            if (levelSelect.Value < levelCount.Value - 1)
            {
                SelectLevel(levelSelect.Value + 1);
            }
            else
            {
                FinishLevelListUpdate();
            }
        }

        /// <summary>
        /// Handles replies to INSERT, DELETE and edit commands by returning LEVEL_CONFIG_CONTROL to
        /// IDLE. On ERROR it first tells the user the changes were not applied.
        /// </summary>
        private void LevelState_OnTagValueChange(object sender, TagEventArgs e)
        {
            switch (levelState.ValueStr)
            {
                case "NONE":
                    return;
                case "INSERTED":
                    levelCmd.ValueStr = "IDLE";
                    return;
                case "APPLIED":
                    levelCmd.ValueStr = "IDLE";
                    // An applied edit changes the selected level, so its caption is re-read from
                    // the tags.
                    UpdateCurrentItemText();
                    return;
                case "DELETED":
                    levelCmd.ValueStr = "IDLE";
                    return;
                case "ERROR":
                    Shell.ShowMessageBox(Localizer.GetRequiredString("Error"), Localizer.GetRequiredString("ChangesWereNotApplied"), MessageBoxButtons.OK);
                    levelCmd.ValueStr = "IDLE";
                    break;
            }
        }

        /// <summary>
        /// Any update of LEVEL_COUNT, such as after an insert or delete, rebuilds the whole list
        /// from index 0.
        /// </summary>
        private void LevelCount_OnTagValueUpdate(object sender, TagEventArgs e)
        {
            UpdateLevelList();
        }

        #endregion

        #region Events

        #region listBoxVars events

        // list box selection change
        private void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxVars_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            // A negative index means no selection; it leaves the remembered index and the
            // controller selection unchanged.
            if (newIndex < 0)
            {
                return;
            }

            // Remembered so that later loads, touch releases and scroll stops can restore it.
            // SelectLevel makes it the level that Edit and Delete act on.
            selectedIndex = newIndex;

            SelectLevel(newIndex);
        }

        // list box mouse up
        private void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), sender, e);
                return;
            }

            // Reapplies the remembered selection if that item is visible. The same happens when a
            // scroll finishes decelerating.
            listBoxLevels.selectIfInView(selectedIndex);
        }

        // list box scroll end
        private void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxVars_ScrollDecelEnd), sender, e);
                return;
            }

            listBoxLevels.selectIfInView(selectedIndex);
        }

        #endregion

        #region button events

        // Insert
        private void btInsert_Click(object sender, EventArgs e)
        {
            // The controller replies on LEVEL_CONFIG_STATE, and a change of LEVEL_COUNT then
            // reloads the list.
            levelCmd.ValueStr = "INSERT";
        }

        // Edit
        private void btEdit_Click(object sender, EventArgs e)
        {
            // Opens the editor for the level most recently applied through LEVEL_SELECT.
            levelScreen.OpenScreen();
        }

        // Delete
        private void btDelete_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btDelete_Click), sender, e);
                return;
            }

            try
            {
                // The prompt names the currently selected level number, and DELETE is written only
                // after a Yes. Any exception here is swallowed.
                if (Shell.ShowMessageBox(Localizer.GetRequiredString("Delete"),
                    Localizer.GetRequiredString("Delete") + " " + levelNumber.HmiValueStr + "?", MessageBoxButtons.YesNo, true) == DialogResult.Yes)
                {
                    levelCmd.ValueStr = "DELETE";
                }
            }
            catch
            {
            }
        }

        #endregion

        #endregion

        #region Binder

        /// <summary>
        /// Shared by the load chain, the selection handler and the button logic. It is true only
        /// between FinishLevelListUpdate and the next clear.
        /// </summary>
        bool loadedLevelList = false;

        #region Designer methods

        /// <summary>
        /// Created in the constructor, not in InitializeComponent.
        /// </summary>
        LevelScreen levelScreen;

        private System.ComponentModel.IContainer components = null;

        private HmiPanel panelList;
        private TouchListBoxA listBoxLevels;
        private HmiButton btEdit;
        private HmiButton btInsert;
        private HmiButton btDelete;

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base control
        /// cleanup.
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
        /// Lays out the list panel and the three buttons. The English captions set here are
        /// replaced by localized strings in OnInitialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxLevels = new Cylavel.HMI.Controls.TouchListBoxA();
            this.btEdit = new Cylavel.HMI.Controls.HmiButton();
            this.btInsert = new Cylavel.HMI.Controls.HmiButton();
            this.btDelete = new Cylavel.HMI.Controls.HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxLevels);
            this.panelList.Location = new System.Drawing.Point(7, 6);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 381);
            // 
            // listBoxLevels
            // 
            this.listBoxLevels.Location = new System.Drawing.Point(3, 3);
            this.listBoxLevels.Name = "listBoxLevels";
            this.listBoxLevels.Size = new System.Drawing.Size(343, 375);
            this.listBoxLevels.TabIndex = 1;
            this.listBoxLevels.Text = "touchListBox1";
            this.listBoxLevels.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxVars_OnSelectedIndexChanged);
            this.listBoxLevels.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxVars_ScrollDecelEnd);
            this.listBoxLevels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(398, 166);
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
            this.btDelete.Location = new System.Drawing.Point(398, 330);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(172, 54);
            this.btDelete.TabIndex = 20;
            this.btDelete.Text = "Delete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // ConfigLevelsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btInsert);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigLevelsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
