/*
 * Shows the digital output tags in a scrolling touch list and lets the operator force the selected
 * output on or off through diagnostics mode. On focus the list is rebuilt from boolean tags in the
 * fixed and mappable output groups. Each listed tag gets a loaded TagDigitalOutput helper, stored
 * in tagOuts under the tag name. Mappable items also show the polarity and label of the tag they
 * are mapped to. Releasing the on/off checkbox turns on diagnostics mode for the selected output
 * and writes the checkbox state as its setpoint. On lost focus diagnostics mode is switched off,
 * the items are unhooked and disposed, and both the list and tagOuts are emptied.
 */
namespace Cylavel.HMI.Controls.Screens
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Linq;
    using mirabyte.Mobile.TouchControls2;
    using Cylavel.Common;
    using Cylavel.Tags;
    using Cylavel.Tags.Outputs;
    using MethodInvoker = Cylavel.Common.MethodInvoker;

    public class DOutputScreen : HmiScreen
    {
        /// <summary>
        /// Group names that pick which tags appear; fixed outputs are listed first, then mappable
        /// ones, each sorted by HmiLabel.
        /// </summary>
        private const string TagGroupFixed = "DOUTFIXED";
        private const string TagGroupMappable = "DOUT";
        /// <summary>
        /// Prefixes put before the mapped tag's label: "+" when the output's Polarity is true, "-"
        /// when it is false.
        /// </summary>
        private const string POS_POLARITY = "+";
        private const string NEG_POLARITY = "-";
        private const string NOT_MAPPED = "Not Mapped";

        /// <summary>
        /// Helpers for the listed tags, keyed by tag name. addToTagList fills it, updateTagInfo and
        /// the checkbox handler read it, and OnLostFocus clears it. Since Add is used, a tag name
        /// met twice throws; the fixed-group loop swallows that, the mappable-group loop lets it
        /// propagate.
        /// </summary>
        private Dictionary<string, TagDigitalOutput> tagOuts;

        // track selection - index can easily change during scroll so this offers 
        // a way to display the correct selection
        private int selectedIndex = -1;

        private IContainer components;
        private TouchListBoxA listBoxIO;
        private HmiLabel lbTitle;
        private HmiRoundPanel panelInfo;
        private HmiLabel lbInput;
        private HmiPanel panelList;
        private HmiCheckbox checkOnOff;

        public DOutputScreen(string title) : base(title)
        {
            InitializeComponent();
            applySkin();

            this.HelpTitle = Localizer.GetRequiredString("DOutputHelpTitle");
            this.HelpText = Localizer.GetRequiredString("DOutputHelp");
            this.SetupScreen = "DigitalOutputsScreen";
        }

        /// <summary>
        /// tagOuts has to exist before the first OnGotFocus, because addToTagList adds to it.
        /// </summary>
        public override void OnInitialize()
        {
            tagOuts = new Dictionary<string, TagDigitalOutput>();
            base.OnInitialize();
        }

        public override void OnGotFocus()
        {
            // List and label changes must run on the UI thread, so calls from other threads are
            // re-invoked there.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // The list is rebuilt from scratch on each focus; layout stays suspended until every
            // item is added.
            this.listBoxIO.SuspendLayout();
            this.listBoxIO.Items.Clear();

            // Fixed DOUTS
            foreach (var t in Shell.TagsManager.Where(t => t.Groups.Contains(TagGroupFixed) && t is TagBool).OrderBy(t => t.HmiLabel))
            {
                // A failure for one fixed tag is ignored, so the remaining fixed tags are still
                // listed.
                try
                {
                    addToTagList(t, false);
                }
                catch (Exception)
                {
                }
            }

            // Mappable DOUTS
            foreach (var t in Shell.TagsManager.Where(t => t.Groups.Contains(TagGroupMappable) && t is TagBool).OrderBy(t => t.HmiLabel))
            {
                    // Unlike the fixed loop, there is no try here, so an exception leaves
                    // OnGotFocus before the list is finished.
                    addToTagList(t, true);
            }

            this.listBoxIO.UpdateList();
            // selectedIndex survives focus changes, so the previous selection is restored after
            // the rebuild.
            this.listBoxIO.setIndexInRange(selectedIndex);
            this.listBoxIO.ResumeLayout();
            this.listBoxIO.Show();

            if (this.listBoxIO.Items.Count == 0)
            {
                lbTitle.Text = "No Digital Outputs detected";
                // With no items, the index is reset to -1 so setSelection and the checkbox handler
                // do nothing.
                selectedIndex = -1;
            }
            else
            {
                lbTitle.Text = "Select a Digital Output";
            }

            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // Clears the selected output's label so no stale name shows on the next visit.
            lbInput.Text = string.Empty;

            try
            {
                // dispose of any copied tags
                foreach (TouchListDefaultItemA anItem in this.listBoxIO.Items)
                {
                    TagBool outputTag = anItem.Tag as TagBool;
                    if (outputTag != null)
                    {
                        TagDigitalOutput tagOut;
                        // Only items whose tag has a helper in tagOuts can be in diagnostics mode.
                        if (tagOuts.TryGetValue(outputTag.Name, out tagOut))
                        {
                            // turn off diagnostics mode if entered
                            if (tagOut.DiagMode != null && tagOut.DiagMode.Value)
                            {
                                tagOut.DiagMode.Value = false;
                            }

                            tagOut = null;
                        }
                    }
    
                    // Unhooked before disposal so later tag changes no longer reach updateTagInfo.
                    anItem.OnTagValueChange -= item_OnTagValueChange;
                    anItem.Dispose();
                }

                // Emptied so that the next OnGotFocus can add the same tag names again without a
                // duplicate key.
                tagOuts.Clear();

                this.listBoxIO.Items.Clear();
                this.listBoxIO.UpdateList();
                this.listBoxIO.Hide();
            }
            catch (Exception ex)
            {
                // Errors are only logged; base.OnLostFocus still runs in the finally block.
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        #region Helpers

        private void applySkin()
        {
            // With no Shell there are no skin values, so the designer defaults stay.
            if (Shell == null) return;

            // first apply to all in container, then step in to any that need special attn
            HmiSkinner.Apply(this);

            // Re-skins these controls after the container-wide pass so they get their specific
            // skin type.
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(panelInfo, SkinType.Regular);
            HmiSkinner.Apply(lbInput, SkinType.Regular);
            HmiSkinner.Apply(panelList, SkinType.Dark);
            this.listBoxIO.BackColor = Shell.Skin.ListBackground;
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(this.applySkinToListItem), item);
                return;
            }

            // setup standard list item font/style
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            // Runs after addToTagList has set LeftSpace to 6, so 80 is the value that stays.
            item.TextPosition.LeftSpace = 80;
            item.TextPosition.TopSpace = 0;
            item.TextPosition.BottomSpace = 0;
            item.TextPosition.HorizontalAlignment = StringAlignment.Near;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;
            // Two background colours give alternating odd and even rows; a selected row uses one
            // colour either way.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        // this tag list lets user scroll thru all the tags and select one edit
        // if isMappable then get the tag mapped list label to form the edit label
        private void addToTagList(ITag tag, bool isMappable)
        {
            // add this tag item to the list
            TouchListDefaultItemA aItem = new TouchListDefaultItemA(this.listBoxIO);

            aItem.IsSelectable = true;
            aItem.ShowLeftIcon = true;

            aItem.TextPosition.LeftSpace = 6;
            aItem.TextPosition.RightSpace = 6;
            // hide unneeded sub list text line
            aItem.ShowSubText = false;
            // safety
            aItem.TrimText = true;

            // The ITag is kept on the item; later code casts it to TagBool, and items whose tag is
            // not a TagBool get no icon or state updates.
            aItem.Tag = tag;

            if (tag != null)
            { 
                // The helper is loaded at once, so its Polarity, DiagMode and mapping are ready
                // before the label is built.
                TagDigitalOutput tOut = new TagDigitalOutput(Shell.TagsManager, tag.Name);
                tOut.Load();
                tagOuts.Add(tag.Name, tOut);

                if (isMappable)
                {
                    // Example: a tag labelled "DO3" mapped to a tag labelled "Pump" with Polarity
                    // false shows "DO3: -Pump"; with no mapped tag it shows "DO3: Not Mapped".
                    var mappedTag = tOut.MappedTag();
                    string mapLabel;
                    if (mappedTag != null)
                    {
                        bool polarity = tOut.Polarity.Value;
                        mapLabel = (polarity ? POS_POLARITY : NEG_POLARITY) + mappedTag.HmiLabel;
                    }
                    else
                    {
                        mapLabel = NOT_MAPPED;
                    }

                    aItem.Text = string.Format("{0}: {1}", tag.HmiLabel, mapLabel);
                }
                else
                {
                    aItem.Text = tag.HmiLabel;
                }

                // Sets the first icon now; later changes arrive through item_OnTagValueChange.
                updateTagInfo(aItem);
                aItem.OnTagValueChange += item_OnTagValueChange;
            }

            applySkinToListItem(aItem);
            this.listBoxIO.Items.Add(aItem);
        }

        // event handler for list item value changed
        private void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            TouchListDefaultItemA anItem = sender as TouchListDefaultItemA;
            if (anItem != null)
            {
                updateTagInfo(anItem);
            }
        }

        // classic method to update tag control disp vals
        public void updateTagInfo(TouchListDefaultItem item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(this.updateTagInfo), item);
                return;
            }

            // update display
            TagBool aTag = item.Tag as TagBool;

            if (aTag != null)
            {
                // The left icon shows the tag's current on or off value.
                item.LeftIcon = aTag.Value ? Shell.GetAlphaImage("on_button") : Shell.GetAlphaImage("off_button");

                // Only the selected item drives the checkbox; the comparison skips writes when it
                // already matches.
                if (item.Selected)
                {
                    if (checkOnOff.Checked != aTag.Value)
                    {
                        checkOnOff.Checked = aTag.Value;
                    }
                }

                TagDigitalOutput tOut;
                // Outputs in diagnostics mode are shown in grey text.
                if (tagOuts.TryGetValue(aTag.Name, out tOut) && tOut.DiagMode.Value)
                {
                    item.TextFontColor = Color.Gray;
                    item.TextFontColorSelected = Color.Gray;
                }
            }
        }

        private void setSelection()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.setSelection));
                return;
            }

            // -1 means nothing is selected.
            if (selectedIndex >= 0)
            {
                TouchListDefaultItemA anItem = this.listBoxIO.Items[selectedIndex] as TouchListDefaultItemA;

                TagBool aTag = anItem.Tag as TagBool;
                if (aTag != null)
                {
                    // Shows the selected output's label and its current value in the info panel.
                    lbInput.Text = aTag.HmiLabel;
                    checkOnOff.Checked = aTag.Value;
                }  
            }
        }

        #endregion

        #region Event Handling

        private void checkOnOff_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(this.checkOnOff_MouseUp), sender, e);
                return;
            }

            // Uses the stored selectedIndex, not the list's current selection, which can move
            // during scrolling.
            if (selectedIndex >= 0)
            {
                TouchListDefaultItemA anItem = this.listBoxIO.Items[selectedIndex] as TouchListDefaultItemA;

                TagBool aTag = anItem.Tag as TagBool;               
                TagDigitalOutput tOut;
                
                if (aTag != null && tagOuts.TryGetValue(aTag.Name, out tOut))
                {
                    // Diagnostics mode is entered before the setpoint is written; the setpoint is
                    // the checkbox state read at mouse-up.
                    tOut.DiagMode.Value = true; // enter diag mode
                    tOut.DiagSetpt.Value = checkOnOff.Checked;
                }
            }
        }

        private void listBoxIO_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(this.listBoxIO_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // A negative index, such as no selection, is ignored so the stored selection is kept.
            if (newIndex < 0) return;

            selectedIndex = newIndex;
            setSelection();
        }

        private void listBoxIO_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(this.listBoxIO_MouseUp), sender, e);
                return;
            }
            // Re-selects the stored item if it is visible, so the highlight matches selectedIndex
            // after a touch.
            this.listBoxIO.selectIfInView(selectedIndex);
        }

        private void listBoxIO_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(this.listBoxIO_ScrollDecelEnd), sender, e);
                return;
            }
            // Same re-selection once a scroll has finished decelerating.
            this.listBoxIO.selectIfInView(selectedIndex);
        }
        #endregion

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // Frees the designer-created components before the base control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Lays out the list panel above the info panel, which holds the output label and on/off
        /// checkbox, and wires the list and checkbox events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DOutputScreen));
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxIO = new TouchListBoxA();
            this.panelInfo = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.checkOnOff = new Cylavel.HMI.Controls.HmiCheckbox();
            this.lbInput = new Cylavel.HMI.Controls.HmiLabel();
            this.lbTitle = new Cylavel.HMI.Controls.HmiLabel();
            this.panelList.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxIO);
            this.panelList.Location = new System.Drawing.Point(10, 36);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(577, 241);
            // 
            // listBoxIO
            // 
            this.listBoxIO.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxIO.Location = new System.Drawing.Point(3, 3);
            this.listBoxIO.Name = "listBoxIO";
            this.listBoxIO.Size = new System.Drawing.Size(571, 235);
            this.listBoxIO.TabIndex = 3;
            this.listBoxIO.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxIO_OnSelectedIndexChanged);
            this.listBoxIO.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxIO_ScrollDecelEnd);
            this.listBoxIO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxIO_MouseUp);
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.checkOnOff);
            this.panelInfo.Controls.Add(this.lbInput);
            this.panelInfo.Location = new System.Drawing.Point(10, 290);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Radius = 15;
            this.panelInfo.Size = new System.Drawing.Size(577, 100);
            // 
            // checkOnOff
            // 
            this.checkOnOff.DisabledBackColor = System.Drawing.Color.Empty;
            this.checkOnOff.DisabledColor = System.Drawing.Color.Empty;
            this.checkOnOff.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("checkOnOff.ImageCheckedDesignerOnly")));
            this.checkOnOff.ImageFileChecked = "Icons\\On_slider.png";
            this.checkOnOff.ImageFileUnchecked = "Icons\\Off_slider.png";
            this.checkOnOff.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("checkOnOff.ImageUncheckedDesignerOnly")));
            this.checkOnOff.Location = new System.Drawing.Point(283, 31);
            this.checkOnOff.Name = "checkOnOff";
            this.checkOnOff.Size = new System.Drawing.Size(114, 38);
            this.checkOnOff.StretchImage = true;
            this.checkOnOff.TabIndex = 0;
            this.checkOnOff.Text = "";
            this.checkOnOff.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkOnOff_MouseUp);
            // 
            // lbInput
            // 
            this.lbInput.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbInput.BackColor = System.Drawing.Color.Transparent;
            this.lbInput.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbInput.ForeColor = System.Drawing.Color.White;
            this.lbInput.Location = new System.Drawing.Point(7, 33);
            this.lbInput.Name = "lbInput";
            this.lbInput.Size = new System.Drawing.Size(270, 32);
            this.lbInput.Text = "Digital Output:";
            this.lbInput.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbInput.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(10, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(415, 30);
            this.lbTitle.Text = "Select a Digital Output:";
            // 
            // DOutputScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.lbTitle);
            this.Name = "DOutputScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
