/*
 * Lists every tag whose Groups contain "CFGH" in a touch list, sorted by HMI label, with its
 * formatted value and units as subtext, and lets the operator edit the selected tag through the
 * shell editor. Gaining focus rebuilds the list and losing focus clears and hides it. The
 * selectedIndex field is shared by the selection handler, the description box and the Edit button,
 * and it survives rebuilds so the selection can be restored. Handlers that touch controls
 * re-invoke themselves on the UI thread first.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.HMI;
using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigHessenScreen : HmiScreen
    {
        /// <summary>
        /// Group name a tag must carry in its Groups to appear in the list.
        /// </summary>
        private const string TagGroup = "CFGH";

        private IContainer components = null;

        private HmiLabel boxInfo;
        private HmiPanel panelList;
        private HmiTextViewer boxDescription;
        private TouchListBoxA listBoxVars;
        private HmiButton btEdit;
        /// <summary>
        /// Index into listBoxVars.Items, or -1 before any selection; it is not reset when the list
        /// is cleared, so it carries over to the next rebuild.
        /// </summary>
        private int selectedIndex = -1;

        public ConfigHessenScreen(string title)
            : base(title)
        {
            // Must run before applySkin, which reads the controls created here.
            InitializeComponent();

            applySkin();

            HelpTitle = Localizer.GetRequiredString("ConfigHessenHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigHessenHelp");
        }
        
        /// <summary>
        /// Replaces the designer placeholder texts with localized ones.
        /// </summary>
        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                boxInfo.Text = Localizer.GetRequiredString("ConfigHessenInfo");
                btEdit.Text = Localizer.GetRequiredString("Edit");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // Runs in finally so base initialization still happens when a localized string
                // lookup throws.
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // The list is rebuilt on every focus gain, so tags added or changed while the
                // screen was hidden show up.
                UpdateVarList();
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

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // Detaches value handlers and disposes items while the screen is not shown, so
                // hidden items stop reacting to tag changes.
                ClearVarList();
                listBoxVars.Hide();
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

        private void applySkin()
        {
            // Without a Shell there is no skin to read, so the designer colors and fonts stay.
            if (Shell == null)
            {
                return;
            }

            //perform standard skin settings
            HmiSkinner.Apply(this as HmiScreen);

            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(boxDescription, SkinType.Light);
            HmiSkinner.Apply(btEdit, SkinType.Regular);

            HmiSkinner.Apply(panelList, SkinType.Dark);
            listBoxVars.BackColor = Shell.Skin.ListBackground;
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            // Marshall the call to the creator thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), new object[]{ item });
                return;
            }

            // Subtext fonts are this fraction of the list font size; a ListFontSizeSmall of 10
            // gives 8-point subtext.
            float subSize = 0.8f;

            //change fonts
            item.TextFont = new Font(
                Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle
            );
            item.TextFontSelected = new Font(
                Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle
            );

            //change font colors
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            //change fonts
            item.SubTextFont = new Font(
                Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subSize, Shell.Skin.ListFontStyle
            );
            item.SubTextFontSelected = new Font(
                Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subSize, Shell.Skin.ListFontStyle
            );

            //change font colors
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            //change positional attributes
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            //change list colors
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }
        
        /// <summary>
        /// Builds one list row bound to a tag; a null tag gives a selectable row with no text,
        /// subtext or value subscription.
        /// </summary>
        private TouchListDefaultItemA initItem(ITag tag)
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxVars);
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;

            item.Tag = tag;
            if (tag != null)
            {
                item.Text = tag.HmiLabel;
                item.SubText = FormatTagInfo(tag);
                // ClearVarList removes this same handler, so each row stays subscribed only while
                // it is in the list.
                item.OnTagValueChange += new EventHandler<TagEventArgs>(item_OnTagValueChange);
            }

            applySkinToListItem(item);

            return item;
        }

        /// <summary>
        /// Detaching with a new delegate works because delegates compare equal when target and
        /// method match.
        /// </summary>
        private void ClearVarList()
        {
            try
            {
                foreach (TouchListDefaultItemA item in listBoxVars.Items)
                {
                    item.OnTagValueChange -= new EventHandler<TagEventArgs>(item_OnTagValueChange);
                    item.Dispose();
                }
            }
            finally
            {
                // Runs in finally so Items is emptied even if detaching or disposing one item
                // throws.
                listBoxVars.Items.Clear();
            }
        }

        private void UpdateVarList()
        {
            // Marshall the call from a non-UI thread to the creator thread
            // so that we can actually update the UI properly
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateVarList));
                return;
            }

            var unused = Shell.Access.ActiveLevel;
            // The query is deferred and only runs in the foreach below, after the old items have
            // been cleared.
            var tags = Shell.TagsManager.Where(t => t.Groups.Contains(TagGroup)).OrderBy(t => t.HmiLabel);

            // Layout is suspended while all rows are replaced and resumed once the list is
            // complete.
            listBoxVars.SuspendLayout();
            ClearVarList();

            foreach (var tag in tags)
            {
                TouchListDefaultItemA item = initItem(tag);
                listBoxVars.Items.Add(item);
            }
            listBoxVars.UpdateList();
            // Hands the kept selectedIndex, possibly -1 or past the new count, to setIndexInRange
            // to restore the earlier selection.
            listBoxVars.setIndexInRange(selectedIndex);
            listBoxVars.ResumeLayout();
            listBoxVars.Show();
        }
        
        /// <summary>
        /// Raised by a row when its tag value changes; it may arrive off the UI thread, hence the
        /// Invoke.
        /// </summary>
        private void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_OnTagValueChange), new object[]{ sender, e });
                return;
            }

            TouchListDefaultItemA item = sender as TouchListDefaultItemA;
            if (item != null)
            {
                // Only the subtext is recomputed from the row's tag, so label, order and selection
                // are unchanged.
                item.SubText = FormatTagInfo(item.Tag as ITag);
            }
        }

        /// <summary>
        /// Builds "value units" text by tag type: TagDouble and TagInt use their EU values, a
        /// TagInt in the "HEX" group shows "0x" followed by TagInt.ToHex of its EU value, any other
        /// tag uses HmiValueStr and Units, and null gives an empty string.
        /// </summary>
        private string FormatTagInfo(ITag tag)
        {
            string value;

            if (tag == null)
            {
                value = string.Empty;
            }
            else if (tag is TagDouble)
            {
                value = ((TagDouble)tag).EU.HmiValueStr + " " + ((TagDouble)tag).EU.HmiUnitsStr;
            }
            else if (tag is TagInt)
            {
                if (tag.Groups.Contains("HEX"))
                {
                    // For a TagInt in "HEX" with units "mA", the result is "0x", the ToHex text of
                    // EU.Value, a space and "mA".
                    value = string.Format("0x{0} {1}", TagInt.ToHex(((TagInt)tag).EU.Value), ((TagInt)tag).EU.HmiUnitsStr);
                }
                else
                {
                    value = ((TagInt)tag).EU.HmiValueStr + " " + ((TagInt)tag).EU.HmiUnitsStr;
                }
            }
            else
            {
                value = tag.HmiValueStr + " " + tag.Units;
            }

            return value;
        }

        private void updateSelectedTagInfo()
        {
            // Marshall the call from a non-UI thread to the creator thread
            // so that we can actually update the UI properly
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateSelectedTagInfo));
                return;
            }

            // Reads the tag at selectedIndex in the current Items, so the index must lie within
            // the list.
            if (selectedIndex >= 0)
            {
                ITag tag = (ITag)listBoxVars.Items[selectedIndex].Tag;

                boxDescription.Text = tag.Description;
            }
            else
            {
                boxDescription.Text = string.Empty;
            }
        }

        private void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker<object, int, int>(listBoxVars_OnSelectedIndexChanged), new object[] { sender, oldIndex, newIndex });
                return;
            }

            // Negative indexes are ignored, so the previous selection and its description stay in
            // place.
            if (newIndex < 0)
            {
                return;
            }

            selectedIndex = newIndex;

            updateSelectedTagInfo();
        }

        /// <summary>
        /// After a touch is released, asks the list to select the kept index again if that row is
        /// in view.
        /// </summary>
        private void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), new object[] { sender, e });
                return;
            }

            //ensure selection in view
            listBoxVars.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Same re-selection as on touch release, run once a scroll has finished decelerating.
        /// </summary>
        private void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxVars_ScrollDecelEnd), new object[] { sender, e });
                return;
            }

            //ensure selection in view
            listBoxVars.selectIfInView(selectedIndex);
        }

        /// <summary>
        /// Opens the shell editor for the selected tag and writes the returned string back in the
        /// form matching the tag's type.
        /// </summary>
        private void btEdit_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Marshall the call to the creator thread.
                this.Invoke(new MethodInvoker<object, EventArgs>(btEdit_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // With no selection the button does nothing.
                if (selectedIndex >= 0)
                {
                    TouchListDefaultItemA item = (TouchListDefaultItemA) listBoxVars.Items[selectedIndex];
                    ITag tag = (ITag)item.Tag;
                    if (tag is TagDouble)
                    {
                        ((TagDouble)tag).EU.HmiValueStr = Shell.ShowEditor(tag);
                    }
                    else if (tag is TagInt)
                    {
                        string valueString = Shell.ShowEditor(tag);
                        // "HEX" tags take the editor text through TagInt.FromHex into EU.Value,
                        // since their shown value is hexadecimal rather than HmiValueStr.
                        if (tag.Groups.Contains("HEX"))
                        {
                            ((TagInt)tag).EU.Value = TagInt.FromHex(valueString);
                        }
                        else
                        {
                            ((TagInt)tag).EU.HmiValueStr = valueString;
                        }
                    }
                    else
                    {
                        // Tags that are neither TagDouble nor TagInt take the editor text directly
                        // as HmiValueStr.
                        tag.HmiValueStr = Shell.ShowEditor(tag);
                    }
                }
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; list items are disposed in
            // ClearVarList.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the list panel on the left and the info label, description box and Edit button on
        /// the right, and wires the list and button events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new HmiPanel();
            this.listBoxVars = new TouchListBoxA();
            this.boxDescription = new HmiTextViewer();
            this.boxInfo = new HmiLabel();
            this.btEdit = new HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxVars);
            this.panelList.Location = new System.Drawing.Point(7, 6);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 381);
            // 
            // listBoxVars
            // 
            this.listBoxVars.Location = new System.Drawing.Point(3, 3);
            this.listBoxVars.Name = "listBoxVars";
            this.listBoxVars.Size = new System.Drawing.Size(343, 375);
            this.listBoxVars.TabIndex = 1;
            this.listBoxVars.Text = "touchListBox1";
            this.listBoxVars.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxVars_OnSelectedIndexChanged);
            this.listBoxVars.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxVars_ScrollDecelEnd);
            this.listBoxVars.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            // 
            // boxDescription
            // 
            this.boxDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.boxDescription.BackColor = System.Drawing.Color.Transparent;
            this.boxDescription.BorderColor = System.Drawing.Color.Transparent;
            this.boxDescription.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.boxDescription.Location = new System.Drawing.Point(373, 143);
            this.boxDescription.Name = "boxDescription";
            this.boxDescription.Opacity = ((byte)(100));
            this.boxDescription.Radius = 15;
            this.boxDescription.Size = new System.Drawing.Size(206, 175);
            this.boxDescription.TabIndex = 1;
            this.boxDescription.Text = "no description";
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(373, 6);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(206, 117);
            this.boxInfo.Text = "Select VAR then touch Edit to change the value.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(435, 347);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(91, 40);
            this.btEdit.TabIndex = 17;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // ConfigHessenScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.boxDescription);
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.panelList);
            this.Name = "ConfigHessenScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
