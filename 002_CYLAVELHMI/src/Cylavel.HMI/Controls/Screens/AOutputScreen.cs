/*
 * Lists every double-valued tag in the analog output group, showing for each its mapped tag and
 * its current engineering value. It also lets the operator override a selected output through a
 * diagnostic setpoint. On gaining focus it builds one list item and one loaded TagAnalogOutput per
 * tag, keyed by tag name in tagOuts, and subscribes to item and diagnostic setpoint changes; on
 * losing focus it turns off active diagnostic modes, unsubscribes, disposes the items and empties
 * the dictionary. selectedIndex is shared state read by setSelection, outTagFromSelection and the
 * button click. Every handler re-enters itself through Invoke so controls are only touched on the
 * UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    public class AOutputScreen : HmiScreen
    {
        /// <summary>
        /// OnGotFocus lists only tags whose Groups contain this name and that are TagDouble.
        /// </summary>
        private const string TagGroup = "AOUT";
        /// <summary>
        /// Prefix for SetupScreen; the suffix is the 1-based row number, so the constructor's
        /// "AnalogOutputsScreen1" matches the first row.
        /// </summary>
        private const string SetupBase = "AnalogOutputsScreen";

        /// <summary>
        /// These texts are shown directly in list items, the input label and the value button.
        /// </summary>
        private const string TO_BE_LOCALIZED_NOT_MAPPED = "Not Mapped";
        private const string TO_BE_LOCALIZED_UN_CAL = "Not Calibrated";
        private const string TO_BE_LOCALIZED_PRESS_PROMPT = "Press to Set Output";

        private TouchListBoxA listBoxIO;
        private HmiLabel lbTitle;
        private HmiRoundPanel panelInfo;
        private HmiLabel lbInput;
        private HmiPanel panelList;
        private HmiButton btValue;

        /// <summary>
        /// Keyed by tag name, filled by addToTagList and emptied in OnLostFocus. Dictionary.Add
        /// throws on a duplicate name, so each rebuild in OnGotFocus relies on the preceding
        /// OnLostFocus having cleared it.
        /// </summary>
        private Dictionary<string, Cylavel.Tags.Outputs.TagAnalogOutput> tagOuts;
        /// <summary>
        /// -1 means no row chosen; the value survives focus changes and is handed to
        /// setIndexInRange so the previous row is restored.
        /// </summary>
        private int selectedIndex = -1;

        public AOutputScreen(string title) : base(title)
        {
            InitializeComponent();
            // applySkin returns at once when the shell is null, leaving designer colours in place.
            applySkin();

            this.HelpTitle = Localizer.GetRequiredString("AOutputHelpTitle");
            this.HelpText = Localizer.GetRequiredString("AOutputHelp");
            this.SetupScreen = SetupBase + "1";
        }

        public override void OnInitialize()
        {
            // Created here rather than in the constructor; it must exist before the first
            // OnGotFocus, because addToTagList adds to it.
            tagOuts = new Dictionary<string, Tags.Outputs.TagAnalogOutput>();
            base.OnInitialize();
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // Ordered by HmiLabel, so row order and therefore the SetupScreen number follow label
            // order, not tag registration order.
            IEnumerable<ITag> L = from t in HmiScreen.Shell.TagsManager 
                                  where t.Groups.Contains(TagGroup) && t is TagDouble
                                  orderby t.HmiLabel
                                  select t;

            listBoxIO.Items.Clear();
            listBoxIO.SuspendLayout();
            foreach (ITag t in L)
            {
                addToTagList(t);
                // Every output's diagnostic setpoint is watched; the handler itself filters for
                // the selected one.
                if (tagOuts.TryGetValue(t.Name, out Tags.Outputs.TagAnalogOutput taOut))
                    if (taOut.DiagSetpt != null)
                        taOut.DiagSetpt.OnTagValueChange += diagSetpt_OnTagValueChanged;
            }
            // UpdateList runs after all items are added, and the stored index is applied only once
            // the rows exist.
            listBoxIO.UpdateList();
            listBoxIO.setIndexInRange(selectedIndex);
            listBoxIO.ResumeLayout();
            listBoxIO.Show();

            // This section controls what the main title for this screen will be displayed
            // as per the status of the device defined analog outputs.
            if (listBoxIO.Items.Count == 0)
                    lbTitle.Text = "No Analog Outputs detected";
                else lbTitle.Text = "Select an Analog Output";

            // Base focus handling runs after the list and title are ready.
            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // Clears the info panel so stale values are not shown when the screen returns.
            btValue.Text = "0.00";
            lbInput.Text = string.Empty;
            try
            {
                TouchListDefaultItemA listItem;
                ITag t;
                Tags.Outputs.TagAnalogOutput taOut;

                // Items are walked before tagOuts is cleared, since each item's tag name is needed
                // to find its output and detach handlers.
                foreach (var item in listBoxIO.Items)
                {
                    listItem = (TouchListDefaultItemA)item;
                    t = (ITag)listItem.Tag;
                    if (t != null) 
                        if (tagOuts.TryGetValue(t.Name, out taOut))
                        {
                            // An output left in diagnostic mode is switched back off when the
                            // screen is left.
                            if (taOut.DiagMode != null)
                                if (taOut.DiagMode.Value)
                                    taOut.DiagMode.Value = false;

                            // dereference 
                            if (taOut.DiagSetpt != null)
                                taOut.DiagSetpt.OnTagValueChange -= diagSetpt_OnTagValueChanged;
                            taOut = null;
                        }
                    // Unsubscribing before Dispose keeps tag events from reaching a disposed item.
                    listItem.OnTagValueChange -= item_OnTagValueChange;
                    listItem.Dispose();
                }
                tagOuts.Clear();
                listBoxIO.Items.Clear();
                listBoxIO.UpdateList();
                listBoxIO.Hide();

            }
            catch (Exception x)
            {
                // Errors are only logged; the finally block still lets the base class complete
                // losing focus.
                HmiScreen.Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, x.Message));
            }
            finally { base.OnLostFocus(); }
        }

        private void applySkin()
        {
            if (HmiScreen.Shell == null) return;

            // The screen is skinned first, then individual controls with their own skin types.
            HmiSkinner.Apply((HmiScreen)this);
            HmiSkinner.Apply(lbTitle, SkinType.Regular);
            HmiSkinner.Apply(panelInfo, SkinType.Light);
            HmiSkinner.Apply(lbInput, SkinType.Light);
            HmiSkinner.Apply(btValue, SkinType.Editable);
            HmiSkinner.Apply(panelList, SkinType.Dark);

            listBoxIO.BackColor = HmiScreen.Shell.Skin.ListBackground;
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Fonts are built fresh from the shell's skin for each item.
            item.TextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSize, HmiScreen.Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSize, HmiScreen.Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = HmiScreen.Shell.Skin.ListText;
            item.TextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;
            item.SubTextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall, HmiScreen.Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall, HmiScreen.Shell.Skin.ListFontStyle);
            item.SubTextFontColor = HmiScreen.Shell.Skin.ListText;
            item.SubTextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;
            // This runs after addToTagList set LeftSpace to 6, so the final left margin is 20
            // while RightSpace stays 6.
            item.TextPosition.LeftSpace = 20;
            item.TextPosition.TopSpace = 0;
            item.TextPosition.BottomSpace = 0;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;
            // Rows alternate between the odd and even colours; both selected colours are the same,
            // so a selected row looks alike at any position.
            item.BackgroundColor = HmiScreen.Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = HmiScreen.Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = HmiScreen.Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = HmiScreen.Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// Items whose tag is not a TagDouble are still added, but with no text, output entry or
        /// change handler.
        /// </summary>
        private void addToTagList(ITag t)
        {
            TagDouble tag = t as TagDouble;

            TouchListDefaultItemA item = new TouchListDefaultItemA(this.listBoxIO);
                item.IsSelectable = true;
                item.TextPosition.LeftSpace = 6;
                item.TextPosition.RightSpace = 6;
                item.ShowSubText = true;
                item.TrimText = true;
                item.Tag = tag;

            if (tag != null)
            {
                // The output is built from the tag manager and the tag name and loaded before use;
                // its mapping and calibration are read from it afterwards.
                Tags.Outputs.TagAnalogOutput taOut = new Tags.Outputs.TagAnalogOutput(HmiScreen.Shell.TagsManager, tag.Name);
                taOut.Load();

                tagOuts.Add(tag.Name, taOut);

                Tags.TagDouble mapTag = taOut.MappedTag();
                string mapName = mapTag != null ? mapTag.HmiLabel : TO_BE_LOCALIZED_NOT_MAPPED;
                // For a tag labelled "AO 1" mapped to a tag labelled "Flow" the row reads "AO 1:
                // Flow"; unmapped it reads "AO 1: Not Mapped".
                item.Text = string.Format("{0}: {1}", tag.HmiLabel, mapName);
                item.SubText = FormatTagInfo(tag);
                item.OnTagValueChange += new EventHandler<TagEventArgs>(item_OnTagValueChange);
            }
            // Skinning comes after text setup and may marshal onto the UI thread.
            applySkinToListItem(item);
            listBoxIO.Items.Add(item);
        }

        /// <summary>
        /// Keeps a row's sub-text current whenever its tag value changes.
        /// </summary>
        private void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_OnTagValueChange), sender, e);
                return;
            }

            TouchListDefaultItemA item = sender as TouchListDefaultItemA;
            if (item != null)
            {
                Tags.TagDouble tag = item.Tag as TagDouble;
                item.SubText = FormatTagInfo(tag);
            }
        }

        /// <summary>
        /// Returns an empty string for a null tag, a tag with no output entry, or an unmapped
        /// output, and "Not Calibrated" for a mapped but uncalibrated one. Otherwise it returns
        /// value then units, e.g. "12.50 mA"; the {1,-1} field left-aligns the units in at least
        /// one character, so empty units leave a trailing space.
        /// </summary>
        private string FormatTagInfo(Tags.TagDouble tag)
        {
            string tagInfoStr = string.Empty;
            if (tag != null)
            {
                Tags.Outputs.TagAnalogOutput taOut; 
                if (tagOuts.TryGetValue(tag.Name, out taOut))
                    if (taOut.IsMapped())
                    { 
                        if (taOut.IsCalibrated())
                            tagInfoStr = String.Format("{0} {1,-1}", taOut.Val.EU.HmiValueStr, taOut.Val.EU.HmiUnitsStr);
                        else tagInfoStr = TO_BE_LOCALIZED_UN_CAL;
                    }
                    else tagInfoStr = string.Empty;
            }

            return tagInfoStr;
        }

        /// <summary>
        /// Formats a setpoint as value and units; a null setpoint gives an empty string.
        /// </summary>
        private string FormatSetpt(Tags.TagDouble setpt)
        {
            string tempStr = string.Empty;
            if (setpt != null)
            {
                tempStr = string.Format("{0} {1}", setpt.EU.HmiValueStr, setpt.EU.HmiUnitsStr);
            }
            return tempStr;
        }

        /// <summary>
        /// Fills the info panel from the selected row. The button is enabled only for a mapped,
        /// calibrated output with both diagnostic tags. In that case it shows the diagnostic
        /// setpoint while diagnostic mode is on and the press prompt otherwise. An uncalibrated
        /// output disables it with "Not Calibrated", and an unmapped one sets the label to "Not
        /// Mapped" with an empty button.
        /// </summary>
        private void setSelection()
        {
            if (this.InvokeRequired) 
            {
                Invoke(new MethodInvoker(setSelection));
                return; 
            }

                        
            string inputStr = string.Empty;
            bool canBeEdited = false;
            string btnValStr = string.Empty;
            if (selectedIndex >= 0)
            {
                TouchListDefaultItemA listItem = (TouchListDefaultItemA)listBoxIO.Items[selectedIndex];
                Tags.Outputs.TagAnalogOutput outTag = (Tags.Outputs.TagAnalogOutput)outTagFromSelection();
                if (outTag != null)
                {
    
                    Tags.TagDouble mapTag = outTag.MappedTag();
                    if (mapTag != null)
                    {
  
                        inputStr = mapTag.HmiLabel;
                        canBeEdited = (outTag.IsCalibrated() && outTag.DiagMode != null && outTag.DiagSetpt != null);
                        if (canBeEdited)
                        {
                            if (outTag.DiagMode.Value)
                            {
                                btnValStr = FormatSetpt(outTag.DiagSetpt);
                            }
                            else btnValStr = TO_BE_LOCALIZED_PRESS_PROMPT;
                        }
                        else btnValStr = TO_BE_LOCALIZED_UN_CAL;
                    }
                    else inputStr = TO_BE_LOCALIZED_NOT_MAPPED;
                }
            }
            lbInput.Text = inputStr;

            btValue.Enabled = canBeEdited;
            btValue.Text = btnValStr;
        }

        /// <summary>
        /// Assumes selectedIndex is within Items; returns null when nothing is selected, the row
        /// has no tag, or the name has no output entry.
        /// </summary>
        private Tags.Outputs.TagAnalogOutput outTagFromSelection()
        {
            Tags.Outputs.TagAnalogOutput result = null;
            if (selectedIndex >= 0)
            {
                TouchListDefaultItemA listItem = (TouchListDefaultItemA)listBoxIO.Items[selectedIndex];
                ITag t = (ITag)listItem.Tag;
                if (t != null)
                    tagOuts.TryGetValue(t.Name,out result);
            }
            return result;
        }

        /// <summary>
        /// Requires the diagnostic mode, the diagnostic setpoint and the regular setpoint to be
        /// present before opening the editor.
        /// </summary>
        private void btValue_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btValue_Click), sender, e);
                return;
            }

            if (selectedIndex >= 0) 
            { 
                TouchListDefaultItemA listItem = (TouchListDefaultItemA)listBoxIO.Items[selectedIndex];
                Tags.Outputs.TagAnalogOutput outTag = (Tags.Outputs.TagAnalogOutput)outTagFromSelection();
                if (outTag != null && outTag.DiagMode != null && outTag.DiagSetpt != null && outTag.Setpt != null)
                {
                    // The editor is given DiagSetpt while diagnostic mode is on and Setpt
                    // otherwise; either way the accepted text is written to DiagSetpt.
                    ITag tag = outTag.DiagMode.Value ? outTag.DiagSetpt : outTag.Setpt;

                    string newString = HmiScreen.Shell.ShowEditor(tag);
                    // ShowEditor's outcome is read from the shell's DialogResult after it returns.
                    if (HmiScreen.Shell.DialogResult == DialogResult.OK)
                    {
                        outTag.DiagMode.Value = true; //default it to on  since we are editing.
                        outTag.DiagSetpt.EU.HmiValueStr = newString;
                        // The grey colours persist until the items are disposed, since
                        // applySkinToListItem only runs when an item is created.
                        listItem.TextFontColor = Color.Gray;
                        listItem.TextFontColorSelected = Color.Gray;
                        listItem.SubTextFontColor = Color.Gray;
                        listItem.SubTextFontColorSelected = Color.Gray;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only when the changed tag is, by reference, the selected output's diagnostic
        /// setpoint and diagnostic mode is on; otherwise the button is left as setSelection set it.
        /// </summary>
        private void diagSetpt_OnTagValueChanged(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, TagEventArgs>(diagSetpt_OnTagValueChanged), sender, e);
                return;
            }

            Tags.Outputs.TagAnalogOutput outTag = (Tags.Outputs.TagAnalogOutput)outTagFromSelection();
            if (outTag != null)
            {
                if (e.Tag == outTag.DiagSetpt)
                    if (outTag.DiagMode != null)
                        if (outTag.DiagMode.Value)
                            btValue.Text = FormatSetpt(outTag.DiagSetpt);
            }
        }

        /// <summary>
        /// Negative indices are ignored, so selectedIndex keeps the last real row; newIndex 2 gives
        /// SetupScreen "AnalogOutputsScreen3".
        /// </summary>
        private void listBoxIO_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxIO_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            if (newIndex < 0) return;

            selectedIndex = newIndex;
            setSelection();
            SetupScreen = SetupBase + (selectedIndex+1).ToString();

        }

        /// <summary>
        /// After a tap, re-selects the stored row if it is visible.
        /// </summary>
        private void listBoxIO_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxIO_MouseUp), sender, e);
                return;
            }
            listBoxIO.selectIfInView(selectedIndex); 
        }

        /// <summary>
        /// Same re-selection once a scroll has finished decelerating.
        /// </summary>
        private void listBoxIO_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxIO_ScrollDecelEnd), sender, e);
                return;
            }
            listBoxIO.selectIfInView(selectedIndex);
        }

        private void lbInput_Click(object sender, EventArgs e)
        {

        }

        #region Designer

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the designer container before the base class releases the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the list box selection, scroll and mouse-up events and the
        /// value button click.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxIO = new Cylavel.HMI.Controls.TouchListBoxA();
            this.panelInfo = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.btValue = new Cylavel.HMI.Controls.HmiButton();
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
            this.listBoxIO.Text = "touchListBox1";
            this.listBoxIO.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxIO_OnSelectedIndexChanged);
            this.listBoxIO.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxIO_ScrollDecelEnd);
            this.listBoxIO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxIO_MouseUp);
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.btValue);
            this.panelInfo.Controls.Add(this.lbInput);
            this.panelInfo.Location = new System.Drawing.Point(10, 290);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Radius = 15;
            this.panelInfo.Size = new System.Drawing.Size(577, 100);
            // 
            // btValue
            // 
            this.btValue.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btValue.DisabledBackColor = System.Drawing.Color.Empty;
            this.btValue.DisabledColor = System.Drawing.Color.Empty;
            this.btValue.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btValue.ForeColor = System.Drawing.Color.White;
            this.btValue.Location = new System.Drawing.Point(283, 25);
            this.btValue.Name = "btValue";
            this.btValue.Size = new System.Drawing.Size(254, 50);
            this.btValue.TabIndex = 4;
            this.btValue.Text = "Value";
            this.btValue.Click += new System.EventHandler(this.btValue_Click);
            // 
            // lbInput
            // 
            this.lbInput.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.RightTrim;
            this.lbInput.BackColor = System.Drawing.Color.Transparent;
            this.lbInput.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbInput.ForeColor = System.Drawing.Color.White;
            this.lbInput.Location = new System.Drawing.Point(7, 33);
            this.lbInput.Name = "lbInput";
            this.lbInput.Size = new System.Drawing.Size(270, 32);
            this.lbInput.Text = "Analog Output:";
            this.lbInput.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbInput.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(10, 5);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(530, 34);
            this.lbTitle.Text = "Select an Analog Output";
            // 
            // AOutputScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.lbTitle);
            this.Name = "AOutputScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
