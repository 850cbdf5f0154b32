/*
 * Shows a device's paired drive and flow table as a touch list and lets the operator edit it.
 * Initialize sets tableSize and builds blank rows, so it must run before OpenScreen; OpenScreen
 * then copies the tag tables into driveArray and flowArray and fills the rows. Edits change only
 * those local arrays and enable Apply. Apply, or answering Yes on close, writes them back to the
 * tags. Selecting a row loads that row's drive into CfgDrive, and the checkbox and its label
 * toggle CfgDriveEnable, which opening and closing force off. Most methods re-run themselves on
 * the control's thread through Invoke.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Cylavel.Tags;
using Cylavel.Tags.MFC;
using System.Linq;
using Cylavel.Common;


using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class TableScreen : HmiSubScreen
    {
        // Create a list array linearly using Drive/Flow tags
        private TagMFC mfcTag;
        /// <summary>
        /// Working copy of the drive table, filled on open and set to null on close; selection and
        /// toggle code fall back to the tag table when it is null.
        /// </summary>
        private double[] driveArray;
        /// <summary>
        /// Working copy of the flow table, with the same lifetime as driveArray.
        /// </summary>
        private double[] flowArray;
        /// <summary>
        /// Number of rows shown and copied: the shorter table's length, capped at 21, and 0 until
        /// Initialize runs.
        /// </summary>
        private int tableSize;
        /// <summary>
        /// -1 means no row chosen yet; the edit handlers return early while it is negative.
        /// </summary>
        private int selectedIndex = -1;
        
        /// <summary>
        /// The tag is stored before the controls are built; applySkin does nothing when Shell is
        /// null.
        /// </summary>
        public TableScreen(HmiScreen screen, TagMFC mfc) : base(screen)
        {
            this.mfcTag = mfc;
            InitializeComponent();
            applySkin();
        }


        /// <summary>
        /// Reloads the working arrays from the tags each time, so edits left unapplied on an
        /// earlier visit are not shown again.
        /// </summary>
        public override void OpenScreen()
        {
            if (InvokeRequired)
            {
                // on this screen thread, call OpenScreen
                Invoke(new MethodInvoker(OpenScreen));
                return;
            }
            try
            {
                driveArray = new double[tableSize];
                // Copies only the first tableSize entries; with a 30-entry table and tableSize 21,
                // indices 0 to 20 are copied.
                Array.Copy(mfcTag.DriveTable.Value, driveArray, tableSize);
                flowArray = new double[tableSize];
                Array.Copy(mfcTag.FlowTable.Value, flowArray, tableSize);

                // Rows read driveArray and flowArray by their Index, so this must follow the two
                // copies above.
                UpdateTableValues();

                // Nothing has been edited yet, so Apply starts disabled; CloseScreen uses this
                // state to detect unsaved changes.
                btApply.Enabled = false;
                // The drive enable starts off on every open, whatever state it was left in.
                DisableDrive();
                try
                {
                    // A failure to set this flag is swallowed so the screen still opens.
                    mfcTag.CfgScreenActive.Value = true;
                }
                catch (Exception) { }
                BringToFront();
                UpdateTableValues();
                this.Show();
            }
            catch (Exception ex)
            {   // just in case an exception occurs that we didn't foresee... just log it for now
                // Any failure while loading is logged, and the screen then continues to the base
                // open.
                Shell.Log.Info(string.Format("TableScreen.OpenScreen exception: {0}", ex.Message));
            }
            finally
            {
                // Runs even when loading threw, so the base screen bookkeeping always happens.
                base.OpenScreen();
            }
        }


        /// <summary>
        /// Turns the drive enable off, clears the active flag, offers to save unapplied edits, then
        /// releases the arrays and hides.
        /// </summary>
        public override void CloseScreen()
        {
            if (InvokeRequired)
            {
                // on this screen thread, call CloseScreen
                Invoke(new MethodInvoker(CloseScreen));
                return;
            }
            // The drive enable is forced off before anything else on close.
            DisableDrive();
            // Raise a flag that the config dialog has been closed, if we can
            try
            {
                // A failure to clear the flag is swallowed so closing continues.
                mfcTag.CfgScreenActive.Value = false;
            }
            catch (Exception) { }
            // Check if we closed this screen with changes we haven't applied
            if (btApply.Enabled)
            {
                try {

                    // Yes writes the working arrays to the tags; No discards them. Any exception
                    // from the prompt or the write is swallowed.
                    var result = Shell.ShowMessageBox(Localizer.GetRequiredString("ChangesWillBeLost"), Localizer.GetRequiredString("ChangesWillBeLostMsg"), MessageBoxButtons.YesNo, true);

                    if (result == DialogResult.Yes)
                        UpdateTags();
                 }
                catch { }
            }
            // After this, selection and toggle read drive values straight from DriveTable.
            driveArray = null;
            flowArray = null;

            try
            {
                // A failing Hide is logged rather than thrown, and the base close still runs.
                this.Hide();
            }
            catch (Exception ex)
            {   // just in case an exception occurs that we didn't foresee... just log it for now
                Shell.Log.Info(string.Format("TableScreen.CloseScreen already called: {0}", ex.Message));
            }
            finally
            {
                base.CloseScreen();
            }
        }


        /// <summary>
        /// Sets the localized texts, fixes tableSize and builds the list rows; failures are logged
        /// as errors.
        /// </summary>
        public override void Initialize()
        {
            if (InvokeRequired)
            {
                // on this screen thread, call this method
                Invoke(new MethodInvoker(Initialize));
                return;
            }
            try
            {
                lbTitle.Text = Localizer.GetRequiredString("TableScreenTitle");
                btDone.Text = Localizer.GetRequiredString("Done");
                btEditDrive.Text = Localizer.GetRequiredString("EditDrive");
                btEditFlow.Text = Localizer.GetRequiredString("EditFlow");
                lbDriveEnable.Text = Localizer.GetRequiredString("EnableDrive");

                // Do some initial validation on the table
                tableSize = Math.Min(mfcTag.DriveTable.Value.Count(), mfcTag.FlowTable.Value.Count());
                // Example: a 25-entry drive table and an 18-entry flow table give min(25, 18) =
                // 18, then min(18, 21) = 18 rows.
                tableSize = Math.Min(tableSize, 21);
                // Initialize the list using the flow table
                InitTable();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize Flow Table screen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Writes the tag first and then mirrors it in the checkbox, so the two agree.
        /// </summary>
        private void DisableDrive()
        {
            if (InvokeRequired)
            {
                // on this screen thread, call this method
                Invoke(new MethodInvoker(DisableDrive));
                return;
            }
            mfcTag.CfgDriveEnable.Value = false;
            chkDriveEnable.Checked = false;
        }

        /// <summary>
        /// Builds tableSize blank rows; their text is filled later by UpdateTableValues when the
        /// screen opens.
        /// </summary>
        private void InitTable()
        {
            if (InvokeRequired)
            {
                // on this screen thread, call this method
                Invoke(new MethodInvoker(InitTable));
                return;
            }
            listBoxFlow.Items.Clear();
            listBoxFlow.SuspendLayout();
            // Create and add an item for each point in the flow table (blank)
            for (int i = 0; i < tableSize; i++)
            {
                var item = initItem();
                listBoxFlow.Items.Add(item);
            }
            // Update the individual item values
            listBoxFlow.UpdateList();
            listBoxFlow.setIndexInRange(selectedIndex);
            listBoxFlow.ResumeLayout();
            listBoxFlow.Show();
        }

        /// <summary>
        /// Fills each row from the working arrays; it relies on OpenScreen having created them.
        /// </summary>
        private void UpdateTableValues()
        {
            foreach (TouchListDefaultItemA item in listBoxFlow.Items)
            {
                UpdateItem(item);
            }
        }

        /// <summary>
        /// Returns without writing if the tag or either table is missing.
        /// </summary>
        private void UpdateTags()
        {
            if (mfcTag == null ||
                mfcTag.DriveTable == null ||
                mfcTag.FlowTable == null)
                return;

            // Starts from a copy of the whole tag table, so entries beyond tableSize keep their
            // values; with 25 entries and tableSize 21, indices 21 to 24 are unchanged.
            var drive = mfcTag.DriveTable.Value.ToArray();
            Array.Copy(driveArray, drive, tableSize);
            var flow = mfcTag.FlowTable.Value.ToArray();
            Array.Copy(flowArray, flow, tableSize);
            // Assigns new arrays to Value instead of changing the existing ones in place.
            mfcTag.DriveTable.Value = drive;
            mfcTag.FlowTable.Value = flow;
        }


        /// <summary>
        /// Styles the screen and each control from the shell skin; listBoxFlow only gets the list
        /// background colour here.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null) { return; }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(pnlList, SkinType.Dark);
            listBoxFlow.BackColor = Shell.Skin.ListBackground;
            HmiSkinner.Apply(btEditDrive, SkinType.Regular);
            HmiSkinner.Apply(btEditFlow, SkinType.Regular);
            HmiSkinner.Apply(btApply, SkinType.Regular);
            HmiSkinner.Apply(btDone, SkinType.Regular);
            HmiSkinner.Apply(chkDriveEnable, SkinType.Regular);
            HmiSkinner.Apply(lbDriveEnable, SkinType.Regular);
        }


        /// <summary>
        /// Gives a row the skin's list fonts and colours, with separate odd and even row
        /// backgrounds and one selected background.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), new object[] { item });
                return;
            }

            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            // Fixed 60-pixel rows with top-aligned text leave room for the flow subtext under the
            // drive text.
            item.TextPosition.LeftSpace = 20;
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 1;
            item.Height = 60;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }


        /// <summary>
        /// Each row is selectable and shows subtext, which holds the flow value under the drive
        /// value.
        /// </summary>
        private TouchListDefaultItemA initItem()
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxFlow);
            item.IsSelectable = true;
            item.ShowSubText = true;
            item.TrimText = true;
            applySkinToListItem(item);

            return item;
        }

        /// <summary>
        /// The null check comes before the thread hop so a null item is never marshalled.
        /// </summary>
        private void UpdateItem(TouchListDefaultItemA item)
        {
            if (item == null)
                return;
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<TouchListDefaultItemA>(UpdateItem), new object[] { item });
                return;
            }
            item.Text = FormatDrive(driveArray[item.Index]);
            item.SubText = FormatFlow(flowArray[item.Index]);
        }


        /// <summary>
        /// Out-of-range indices are ignored; only the drive text is changed, and the flow subtext
        /// is left as it was.
        /// </summary>
        private void UpdateItemDrive(int index)
        {
            if (index < 0 || index >= tableSize)
                return;

            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<int>(UpdateItemDrive), new object[] { index });
                return;
            }
            
            ((TouchListDefaultItemA)listBoxFlow.Items[index]).Text = FormatDrive(driveArray[index]);
        }


        /// <summary>
        /// Formats through a clone of the Drive tag, so the value gets that tag's engineering-unit
        /// text and units; the result is empty if there is no Drive tag.
        /// </summary>
        private string FormatDrive(double drive)
        {
            string s = string.Empty;
            if (mfcTag != null && mfcTag.Drive != null)
            {
                var t = (TagDouble)mfcTag.Drive.Clone();
                t.Value = drive;
                s = string.Format("{0} {1,-1}", t.EU.HmiValueStr, t.EU.HmiUnitsStr);
            }
            return s;
        }


        /// <summary>
        /// Out-of-range indices are ignored; only the flow subtext is changed.
        /// </summary>
        private void UpdateItemFlow(int index)
        {
            if (index < 0 || index >= tableSize)
                return;

            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<int>(UpdateItemFlow), new object[] { index });
                return;
            }

            ((TouchListDefaultItemA)listBoxFlow.Items[index]).SubText = FormatFlow(flowArray[index]);
        }


        /// <summary>
        /// Same as FormatDrive, but uses TargetFlow's units and formatting.
        /// </summary>
        private string FormatFlow(double flow)
        {
            string s = string.Empty;
            if (mfcTag != null && mfcTag.TargetFlow != null)
            {
                var t = (TagDouble)mfcTag.TargetFlow.Clone();
                t.Value = flow;
                s = string.Format("{0} {1,-1}", t.EU.HmiValueStr, t.EU.HmiUnitsStr);
            }
            return s;
        }


        /// <summary>
        /// Loads the selected row's drive into CfgDrive before toggling, so the enable applies to
        /// that value. With no row selected, indexing with -1 throws and the catch leaves the
        /// enable unchanged.
        /// </summary>
        private void ToggleDriveEnable()
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new MethodInvoker(ToggleDriveEnable));
                return;
            }
            try
            {
                if (driveArray != null)
                {
                    mfcTag.CfgDrive.Value = driveArray[selectedIndex];
                }
                else
                {
                    mfcTag.CfgDrive.Value = mfcTag.DriveTable.Value[selectedIndex];
                }

                mfcTag.CfgDriveEnable.Toggle();
                // The checkbox is set from the tag after the toggle, not flipped on its own.
                chkDriveEnable.Checked = mfcTag.CfgDriveEnable.Value;
            }
            catch { }
        }

        #region Event handlers

        /// <summary>
        /// Returns unless a row in range is selected and a Drive tag exists.
        /// </summary>
        private void btEditDrive_Click(object sender, EventArgs e)
        {
            if (mfcTag == null || mfcTag.Drive == null ||
                selectedIndex < 0 || selectedIndex >= tableSize)
                return;

            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btEditDrive_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // The index is captured once so the write-back uses the row the editor was opened
                // for.
                var index = selectedIndex;
                var driveTag = driveArray[index];
                var driveClone = (TagDouble)mfcTag.Drive.Clone();
                driveClone.Value = driveTag;
                // The editor's string goes through the clone's unit conversion, and EU.Value reads
                // the converted number back.
                driveClone.EU.HmiValueStr = Shell.ShowEditor(driveClone);
                var newValue = driveClone.EU.Value;
                // An unchanged value leaves Apply as it was. A changed value also updates CfgDrive
                // straight away, while the table tags wait for Apply.
                if (newValue != driveTag)
                {
                    // update driveArray & selected CfgDrive
                    driveArray[index] = newValue;
                    mfcTag.CfgDrive.Value = newValue;
                    // update list box value
                    UpdateItemDrive(index);
                    btApply.Enabled = true;
                }
            }
            catch { }
        }


        /// <summary>
        /// Edits only the local flow value; unlike the drive edit, it does not touch CfgDrive.
        /// </summary>
        private void btEditFlow_Click(object sender, EventArgs e)
        {
            if (mfcTag == null || mfcTag.TargetFlow == null ||
                selectedIndex < 0)
                return;

            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btEditFlow_Click), new object[] { sender, e });
                return;
            }

            try
            {
                var index = selectedIndex;
                var flowTag = flowArray[index];
                var flowClone = (TagDouble)mfcTag.TargetFlow.Clone();
                flowClone.Value = flowTag;
                flowClone.EU.HmiValueStr = Shell.ShowEditor(flowClone);
                var newValue = flowClone.EU.Value;
                if (newValue != flowTag)
                {
                    // update flowArray
                    flowArray[index] = newValue;
                    // update list box value
                    UpdateItemFlow(index);
                    // Marks unsaved changes, so Apply and the prompt on close become active.
                    btApply.Enabled = true;
                }
            }
            catch { }
        }


        /// <summary>
        /// Writes the working arrays to the tags, then disables Apply because nothing is left
        /// unsaved.
        /// </summary>
        private void btApply_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btApply_Click), new object[] { sender, e });
                return;
            }
            UpdateTags();
            btApply.Enabled = false;
        }


        /// <summary>
        /// Done goes through CloseScreen, so unapplied edits still get the save prompt.
        /// </summary>
        private void btDone_Click(object sender, System.EventArgs e)
        {
            this.CloseScreen();
        }


        /// <summary>
        /// Negative indices, such as a cleared selection, are ignored, so selectedIndex keeps the
        /// last chosen row.
        /// </summary>
        private void listBoxFlow_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, int, int>(listBoxFlow_OnSelectedIndexChanged), new object[] { sender, oldIndex, newIndex });
                return;
            }
            if (newIndex < 0)
                return;

            selectedIndex = newIndex;
            // Uses the working copy while the screen is open, so a drive edited but not yet
            // applied still reaches CfgDrive.
            if (driveArray != null)
            {
                mfcTag.CfgDrive.Value = driveArray[selectedIndex];
            }
            else
            {
                mfcTag.CfgDrive.Value = mfcTag.DriveTable.Value[selectedIndex];
            }
        }


        /// <summary>
        /// Re-selects the remembered row after a touch ends, if the list reports it as in view.
        /// </summary>
        private void listBoxFlow_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, MouseEventArgs>(listBoxFlow_MouseUp), new object[] { sender, e });
                return;
            }
            listBoxFlow.selectIfInView(selectedIndex);
        }


        /// <summary>
        /// Same re-selection once the list's scroll has finished slowing down.
        /// </summary>
        private void listBoxFlow_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // on this method's thread, call this method again
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(listBoxFlow_ScrollDecelEnd), new object[] { sender, e });
                return;
            }
            listBoxFlow.selectIfInView(selectedIndex);
        }


        /// <summary>
        /// Touching the label acts like pressing the checkbox.
        /// </summary>
        private void lbDriveEnable_OnTouch(object sender, EventArgs e)
        {
            ToggleDriveEnable();
        }


        /// <summary>
        /// Uses MouseDown and the tag's state, so the checkbox shows CfgDriveEnable rather than its
        /// own click toggle.
        /// </summary>
        private void chkDriveEnable_MouseDown(object sender, MouseEventArgs e)
        {
            ToggleDriveEnable();
        }
        #endregion
    }
}
