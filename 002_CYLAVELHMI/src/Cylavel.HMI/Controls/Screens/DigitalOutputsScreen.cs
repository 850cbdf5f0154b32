/*
 * Provides a touch screen for mapping digital output tags to boolean signal tags and choosing each
 * mapping's polarity. Each time the screen gains focus it builds two lists from the shell's tag
 * manager: outputs in the "DOUT" group, and TagBool signals in the "DOUTMAP" group followed by an
 * unmap entry. For every output it loads a TagDigitalOutput and keeps a second working copy, so
 * Map and Polarity edits touch only the copy until Apply, or a Yes on leaving, assigns the copies
 * back. Losing focus disposes the list items and clears both dictionaries, so the next visit
 * rebuilds everything from the tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Outputs;

using MethodInvoker = Cylavel.Common.MethodInvoker;


namespace Cylavel.HMI.Controls.Screens
{
    public class DigitalOutputsScreen : HmiScreen
    {
        #region Constants

        /// <summary>
        /// Prefixes put in front of the mapped signal in an output's subtext: "+" when Polarity is
        /// true, "-" when it is false.
        /// </summary>
        private const string POS_POLARITY = "+";
        private const string NEG_POLARITY = "-";

        #endregion

        /// <summary>
        /// Both indices start at -1, meaning no selection. OnLostFocus does not reset them, so the
        /// next OnGotFocus passes them to setIndexInRange to restore the earlier selection.
        /// </summary>
        private int selectedOutIndex = -1;
        private int selectedSigIndex = -1;

        /// <summary>
        /// Recreated on every OnGotFocus and disposed in OnLostFocus. It is added as the last
        /// signal, so choosing it maps an output to the name "Not Mapped".
        /// </summary>
        private Cylavel.Tags.TagBool unmapTag;

        /// <summary>
        /// Holds the loaded output tags keyed by tag name. localOuts holds the editable copies
        /// under the same keys. IsSettingChange and UpdateOutputTags index localOuts by BaseName,
        /// so BaseName must match the name passed to the constructor, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, TagDigitalOutput> tagOuts;
        private Dictionary<string, TagDigitalOutput> localOuts;

        private System.ComponentModel.IContainer components = null;
        private HmiPanel panelListOuts;
        private TouchListBoxA listBoxOuts;
        private HmiButton btPolarity;
        private TouchListBoxA listBoxSigs;
        private HmiPanel panelListSigs;
        private HmiButton btMap;
        private HmiButton btApply;
        private HmiLabel lbSignals;
        private HmiLabel lbOutputs;
        

        /// <summary>
        /// Builds the controls before applySkin runs, because applySkin styles them. applySkin does
        /// nothing while Shell is null.
        /// </summary>
        public DigitalOutputsScreen(string title)
            : base(title)
        {
            this.InitializeComponent();
            this.applySkin();

            HelpTitle = Localizer.GetRequiredString("DigitalOutputsHelpTitle");
            HelpText = Localizer.GetRequiredString("DigitalOutputsHelp");
        }

        /// <summary>
        /// Creates the two dictionaries. This must run before OnGotFocus, because addToTagList adds
        /// to them.
        /// </summary>
        public override void OnInitialize()
        {
            // Localize
            lbOutputs.Text = Localizer.GetRequiredString("Outputs");
            lbSignals.Text = Localizer.GetRequiredString("Signals");
            btPolarity.Text = Localizer.GetRequiredString("Polarity");
            btMap.Text = Localizer.GetRequiredString("Map");
            btApply.Text = Localizer.GetRequiredString("Apply");
            
            this.tagOuts = new Dictionary<string, TagDigitalOutput>();
            this.localOuts = new Dictionary<string, TagDigitalOutput>();

            base.OnInitialize();
        }

        /// <summary>
        /// Runs on the UI thread by re-invoking itself, then fills both lists from the current tag
        /// set.
        /// </summary>
        public override void OnGotFocus()
        {
            // Invoke On Main thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnGotFocus));
                return;
            } 
            
            // Add the unmap tag
            var unmapTagProperties = new Cylavel.Tags.TagBool.Properties();
            unmapTagProperties.Name = "Not Mapped";
            unmapTagProperties.HmiLabel = "Not Mapped";
            unmapTagProperties.Description = "";
            unmapTagProperties.IsValueValid = true;
            // A new instance is needed on each visit because OnLostFocus disposes the previous
            // one.
            unmapTag = new TagBool("Not Mapped", unmapTagProperties);

            // Apply starts disabled because every working copy has just been cloned from its
            // loaded original and so matches it.
            btApply.Enabled = false;

            // get the digital output tags
            var outputTags = from t in HmiScreen.Shell.TagsManager
                             where t.Groups.Contains("DOUT")
                             orderby t.HmiLabel
                             select t;

            listBoxOuts.SuspendLayout();
            // addToTagList uses Dictionary.Add. An output name already present, such as after a
            // second OnGotFocus without an OnLostFocus between them, throws ArgumentException.
            foreach (var tag in outputTags)
            {
                addToTagList(tag);
            }
            listBoxOuts.UpdateList();
            listBoxOuts.setIndexInRange(selectedOutIndex);
            listBoxOuts.ResumeLayout();
            listBoxOuts.Show();

            // get the boolean signal tags that can be mapped to the digital outputs
            var sigTags = (from t in HmiScreen.Shell.TagsManager
                          where t.Groups.Contains("DOUTMAP") && t is TagBool
                          orderby t.TagType
                          orderby t.HmiLabel
                          select t);

            // In the query above, the second orderby re-sorts the whole sequence. LINQ ordering is
            // stable, so signals end up sorted by HmiLabel, and equal labels keep their TagType
            // order.
            listBoxSigs.SuspendLayout();
            foreach (var tag in sigTags)
            {
                addToSigList(tag);
            }
            // Added after the sorted signals so the unmap entry is always last in the list.
            addToSigList(unmapTag);
            listBoxSigs.UpdateList();
            listBoxSigs.setIndexInRange(selectedSigIndex);
            listBoxSigs.ResumeLayout();
            listBoxSigs.Show();

            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            // Invoke On Main thread
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.OnLostFocus));
                return;
            }

            // An enabled Apply button means the working copies differ from the originals.
            // Answering Yes assigns them before everything below is torn down. Any other answer
            // discards them.
            if (btApply.Enabled && HmiScreen.Shell.ShowMessageBox(Localizer.GetRequiredString("ChangesWillBeLost"), Localizer.GetRequiredString("ChangesWillBeLostMsg"), MessageBoxButtons.YesNo, true) == DialogResult.Yes)
            {
                UpdateOutputTags();
            }

            try
            {
                foreach (TouchListDefaultItemA item in (List<TouchListItem>)this.listBoxOuts.Items)
                {
                    ITag tag = (ITag)item.Tag;
                    if (tag != null)
                    {
                        TagDigitalOutput outTag;
                        if (this.tagOuts.TryGetValue(tag.Name, out outTag))
                        {
                            outTag = null;
                        }

                        if (this.localOuts.TryGetValue(tag.Name, out outTag))
                        {
                            outTag = null;
                        }
                    }

                    // Each item is disposed before the Items list is cleared.
                    item.Dispose();
                }
                // Clearing both dictionaries lets the next OnGotFocus add the same names again
                // without a duplicate-key exception.
                this.tagOuts.Clear();
                this.localOuts.Clear();
                this.listBoxOuts.Items.Clear();
                this.listBoxOuts.UpdateList();
                this.listBoxOuts.Hide();

                foreach (TouchListDefaultItemA item in (List<TouchListItem>)this.listBoxSigs.Items)
                {
                    item.Dispose();
                }
                this.listBoxSigs.Items.Clear();
                this.listBoxSigs.UpdateList();
                this.listBoxSigs.Hide();

                unmapTag.Dispose();
            }
            catch (System.Exception ex)
            {
                HmiScreen.Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        #region Private Methods

        /// <summary>
        /// Returns early when no Shell exists yet, because the skin colours come from Shell.Skin.
        /// Otherwise it marshals to the UI thread.
        /// </summary>
        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }
            
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.applySkin));
                return;
            }

            HmiSkinner.Apply(this);

            // List Outs
            HmiSkinner.Apply(panelListOuts, SkinType.Regular);
            HmiSkinner.Apply(panelListSigs, SkinType.Regular);
            HmiSkinner.Apply(btPolarity, SkinType.Regular);
            HmiSkinner.Apply(btMap, SkinType.Regular);
            HmiSkinner.Apply(btApply, SkinType.Regular);
            HmiSkinner.Apply(lbOutputs, SkinType.Regular);
            HmiSkinner.Apply(lbSignals, SkinType.Regular);

            // Applied after the Regular pass so the Dark style is what the two list panels keep.
            HmiSkinner.Apply(panelListOuts, SkinType.Dark);
            listBoxOuts.BackColor = Shell.Skin.ListBackground;

            // List Sigs
            HmiSkinner.Apply(panelListSigs, SkinType.Dark);
            listBoxSigs.BackColor = Shell.Skin.ListBackground;
        }

        /// <summary>
        /// Output and signal items both use a 0.8 subtext ratio. For example, a ListFontSizeSmall
        /// of 10 gives an 8-point subtext.
        /// </summary>
        private void applySkinToOutListItem(TouchListDefaultItemA item)
        {
            this.applySkinToListItem(item, 0.8f);
        }

        private void applySkinToSigListItem(TouchListDefaultItemA item)
        {
            this.applySkinToListItem(item, 0.8f);
        }

        /// <summary>
        /// Builds new Font objects for the normal and selected states. The subtext size is the
        /// small list size times subFontRatio. Odd and even rows get alternating backgrounds.
        /// </summary>
        private void applySkinToListItem(TouchListDefaultItemA item, float subFontRatio)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA, float>(applySkinToListItem), item, subFontRatio);
                return;
            }

            // Fonts
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subFontRatio, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * subFontRatio, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            // Position and Color
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// Creates two TagDigitalOutput instances for the same output. The first is loaded, and the
        /// second receives its configuration through CloneCfg, so only the second is edited. The
        /// subtext is then computed from the working copy.
        /// </summary>
        private void addToTagList(ITag tag)
        {
            var item = new TouchListDefaultItemA(listBoxOuts);
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;
            
            item.Tag = tag;
            item.Text = tag.HmiLabel;
            TagDigitalOutput outTag = new TagDigitalOutput(Shell.TagsManager, tag.Name);
            outTag.Load();
            this.tagOuts.Add(tag.Name, outTag);
            TagDigitalOutput localTag = new TagDigitalOutput(Shell.TagsManager, tag.Name);
            localTag.CloneCfg(outTag);
            this.localOuts.Add(tag.Name, localTag);

            this.updateOutInfo(item);
            listBoxOuts.Items.Add(item);

            this.applySkinToOutListItem(item);
        }

        /// <summary>
        /// Signal items show the tag description as subtext. The Tag property keeps the signal so
        /// btMap_Click can read its Name.
        /// </summary>
        private void addToSigList(ITag tag)
        {
            var item = new TouchListDefaultItemA(listBoxSigs);
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;

            item.Tag = tag;
            item.Text = tag.HmiLabel;
            item.SubText = tag.Description;

            this.updateSigInfo(item);
            this.listBoxSigs.Items.Add(item);

            this.applySkinToSigListItem(item);
        }

        /// <summary>
        /// Shows the working copy's mapping. For example, a copy mapped to a signal whose
        /// HmiValueStr is "Pump1" shows "+Pump1" when Polarity is true and "-Pump1" when it is
        /// false. An item without a tag, without a copy, or that is not mapped shows "Not Mapped".
        /// </summary>
        private void updateOutInfo(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(updateOutInfo), item);
                return;
            }
             
            ITag tag = (ITag)item.Tag;
            TagDigitalOutput localTag;
            if (tag != null && this.localOuts.TryGetValue(tag.Name, out localTag) && localTag.IsMapped())
            {
                item.SubText = (localTag.Polarity.Value ? POS_POLARITY : NEG_POLARITY) + localTag.Map.HmiValueStr;
            }
            else
            {
                item.SubText = "Not Mapped";
            }
        }

        /// <summary>
        /// Polarity can only be toggled for a mapped output. If the selected item has no tag or no
        /// copy, the button keeps its current state.
        /// </summary>
        private void updateSelectedOutInfo()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateSelectedOutInfo));
                return;
            }

            if (selectedOutIndex >= 0)
            {
                TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxOuts.Items[selectedOutIndex];
                ITag tag = (ITag)item.Tag;
                TagDigitalOutput localTag;
                if (tag != null && this.localOuts.TryGetValue(tag.Name, out localTag))
                {
                    btPolarity.Enabled = localTag.IsMapped();

                }
            }
            else
            {
                btPolarity.Enabled = false;
            }
        }

        private void updateSigInfo(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(updateSigInfo), item);
                return;
            }
        }

        private void updateSelectedSigInfo()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateSelectedSigInfo));
                return;
            }
        }

        /// <summary>
        /// Compares each loaded tag with its working copy and stops at the first pair that
        /// IsEquivCfg reports as different. This drives whether Apply is enabled.
        /// </summary>
        private Boolean IsSettingChange()
        {
            foreach (TagDigitalOutput outTag in this.tagOuts.Values)
            {
                if (!this.localOuts[outTag.BaseName].IsEquivCfg(outTag))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes each working copy's configuration into its loaded original through AssignCfg. The
        /// copies themselves are left unchanged.
        /// </summary>
        private void UpdateOutputTags()
        {
            foreach (TagDigitalOutput outTag in this.tagOuts.Values)
            { 
                outTag.AssignCfg(localOuts[outTag.BaseName]);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// A negative index is ignored, so the remembered selection survives a deselect.
        /// </summary>
        private void listBoxOuts_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxOuts_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            if (newIndex >= 0)
            {
                this.selectedOutIndex = newIndex;
                updateSelectedOutInfo();
            }
        }

        /// <summary>
        /// After a touch is released, re-selects the remembered output if it is in view.
        /// </summary>
        private void listBoxOuts_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxOuts_MouseUp), sender, e);
                return;
            }

            listBoxOuts.selectIfInView(selectedOutIndex);
        }

        /// <summary>
        /// Does the same after a scroll stops decelerating, so the selection survives list
        /// scrolling.
        /// </summary>
        private void listBoxOuts_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxOuts_ScrollDecelEnd), sender, e);
                return;
            }

            listBoxOuts.selectIfInView(selectedOutIndex);
        }

        private void listBoxSigs_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxSigs_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }


            // A negative index is ignored, keeping the last selected signal for btMap_Click.
            if (newIndex < 0)
            {
                return;
            }

            selectedSigIndex = newIndex;
            updateSelectedSigInfo();
        }

        private void listBoxSigs_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxSigs_MouseUp), sender, e);
                return;
            }

            // Re-selects the remembered signal after a touch release, as the output list does.
            listBoxSigs.selectIfInView(selectedSigIndex);
        }

        private void listBoxSigs_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxSigs_ScrollDecelEnd), sender, e);
                return;
            }

            listBoxSigs.selectIfInView(selectedSigIndex);
        }

        /// <summary>
        /// Inverts the polarity of the selected output's working copy, but only when it is mapped.
        /// It then refreshes the Apply state and the item's subtext. Exceptions are swallowed.
        /// </summary>
        private void btPolarity_Click(object sender, System.EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btPolarity_Click), sender, e);
                return;
            }

            try
            {
                if (selectedOutIndex >= 0)
                {
                    TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxOuts.Items[selectedOutIndex];
                    ITag tag = (ITag)item.Tag;
                    TagDigitalOutput localTag;
                    if (tag != null && this.localOuts.TryGetValue(tag.Name, out localTag) && localTag.IsMapped())
                    {
                        localTag.Polarity.Value = !localTag.Polarity.Value;
                        btApply.Enabled = IsSettingChange();
                        this.updateOutInfo(item);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Needs both an output and a signal selected. It writes the signal's name into the copy's
        /// Map, resets Polarity to true, and refreshes the subtext. Choosing the unmap entry
        /// disables the Polarity button, while any other signal enables it. Exceptions are
        /// swallowed.
        /// </summary>
        private void btMap_Click(object sender, System.EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btMap_Click), sender, e);
                return;
            }

            try
            {
                if (selectedOutIndex >= 0 && selectedSigIndex >= 0)
                {
                    // Find the selected signal tag
                    TouchListDefaultItemA sigItem = (TouchListDefaultItemA)listBoxSigs.Items[selectedSigIndex];
                    ITag sigTag = (ITag)sigItem.Tag;

                    // Find the selected output tag
                    TouchListDefaultItemA outItem = (TouchListDefaultItemA)listBoxOuts.Items[selectedOutIndex];
                    ITag outTag = (ITag)outItem.Tag;

                    // if both properly exist set the configuration of the local copy of the tag and update the display
                    TagDigitalOutput localTag;
                    if (outTag != null && this.localOuts.TryGetValue(outTag.Name, out localTag))
                    {
                        localTag.Map.Value = sigTag.Name;
                        localTag.Polarity.Value = true;
                        this.updateOutInfo(outItem);
                    }

                    btPolarity.Enabled = (sigTag.Name != unmapTag.Name);
                    btApply.Enabled = IsSettingChange();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// After the copies are assigned, originals and copies match, so Apply is disabled until
        /// the next edit.
        /// </summary>
        private void btApply_Click(object sender, System.EventArgs e)
        {
            UpdateOutputTags();

            btApply.Enabled = false;
        }

        #endregion

        #region Dispose/Component

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose(true). The
            // base class then handles its own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the labels, buttons and the two list boxes inside their panels. It
        /// also wires the list selection, touch-release and scroll-end events, and the button click
        /// handlers, to the methods above.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelListOuts = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxOuts = new Cylavel.HMI.Controls.TouchListBoxA();
            this.btPolarity = new Cylavel.HMI.Controls.HmiButton();
            this.listBoxSigs = new Cylavel.HMI.Controls.TouchListBoxA();
            this.panelListSigs = new Cylavel.HMI.Controls.HmiPanel();
            this.btMap = new Cylavel.HMI.Controls.HmiButton();
            this.btApply = new Cylavel.HMI.Controls.HmiButton();
            this.lbSignals = new Cylavel.HMI.Controls.HmiLabel();
            this.lbOutputs = new Cylavel.HMI.Controls.HmiLabel();
            this.panelListOuts.SuspendLayout();
            this.panelListSigs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelListOuts
            // 
            this.panelListOuts.BorderLineSpace = 0;
            this.panelListOuts.BorderLineWidth = 1;
            this.panelListOuts.Controls.Add(this.listBoxOuts);
            this.panelListOuts.Location = new System.Drawing.Point(4, 38);
            this.panelListOuts.Name = "panelListOuts";
            this.panelListOuts.Size = new System.Drawing.Size(218, 290);
            // 
            // listBoxOuts
            // 
            this.listBoxOuts.Location = new System.Drawing.Point(3, 3);
            this.listBoxOuts.Name = "listBoxOuts";
            this.listBoxOuts.Size = new System.Drawing.Size(212, 284);
            this.listBoxOuts.TabIndex = 1;
            this.listBoxOuts.Text = "listBoxOuts";
            this.listBoxOuts.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxOuts_OnSelectedIndexChanged);
            this.listBoxOuts.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxOuts_ScrollDecelEnd);
            this.listBoxOuts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxOuts_MouseUp);
            // 
            // btPolarity
            // 
            this.btPolarity.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btPolarity.DisabledBackColor = System.Drawing.Color.Empty;
            this.btPolarity.DisabledColor = System.Drawing.Color.Empty;
            this.btPolarity.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btPolarity.Location = new System.Drawing.Point(7, 348);
            this.btPolarity.Name = "btPolarity";
            this.btPolarity.Size = new System.Drawing.Size(91, 40);
            this.btPolarity.TabIndex = 19;
            this.btPolarity.Text = "Polarity";
            this.btPolarity.Click += new System.EventHandler(this.btPolarity_Click);
            // 
            // listBoxSigs
            // 
            this.listBoxSigs.Location = new System.Drawing.Point(3, 3);
            this.listBoxSigs.Name = "listBoxSigs";
            this.listBoxSigs.Size = new System.Drawing.Size(338, 284);
            this.listBoxSigs.TabIndex = 1;
            this.listBoxSigs.Text = "touchListSigs";
            this.listBoxSigs.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxSigs_OnSelectedIndexChanged);
            this.listBoxSigs.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxSigs_ScrollDecelEnd);
            this.listBoxSigs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxSigs_MouseUp);
            // 
            // panelListSigs
            // 
            this.panelListSigs.BorderLineSpace = 0;
            this.panelListSigs.BorderLineWidth = 1;
            this.panelListSigs.Controls.Add(this.listBoxSigs);
            this.panelListSigs.Location = new System.Drawing.Point(247, 38);
            this.panelListSigs.Name = "panelListSigs";
            this.panelListSigs.Size = new System.Drawing.Size(344, 290);
            // 
            // btMap
            // 
            this.btMap.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btMap.DisabledBackColor = System.Drawing.Color.Empty;
            this.btMap.DisabledColor = System.Drawing.Color.Empty;
            this.btMap.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btMap.Location = new System.Drawing.Point(187, 348);
            this.btMap.Name = "btMap";
            this.btMap.Size = new System.Drawing.Size(91, 40);
            this.btMap.TabIndex = 20;
            this.btMap.Text = "Map";
            this.btMap.Click += new System.EventHandler(this.btMap_Click);
            // 
            // btApply
            // 
            this.btApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btApply.DisabledBackColor = System.Drawing.Color.Empty;
            this.btApply.DisabledColor = System.Drawing.Color.Empty;
            this.btApply.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btApply.Location = new System.Drawing.Point(499, 348);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(91, 40);
            this.btApply.TabIndex = 23;
            this.btApply.Text = "Apply";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // lbSignals
            // 
            this.lbSignals.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbSignals.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbSignals.Location = new System.Drawing.Point(250, 3);
            this.lbSignals.Name = "labelSignals";
            this.lbSignals.Size = new System.Drawing.Size(342, 32);
            this.lbSignals.Text = "Signals";
            this.lbSignals.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            // 
            // lbOutputs
            // 
            this.lbOutputs.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbOutputs.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbOutputs.Location = new System.Drawing.Point(5, 3);
            this.lbOutputs.Name = "labelOutputs";
            this.lbOutputs.Size = new System.Drawing.Size(212, 32);
            this.lbOutputs.Text = "Outputs";
            this.lbOutputs.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            // 
            // DigitalOutputsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lbOutputs);
            this.Controls.Add(this.lbSignals);
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.btMap);
            this.Controls.Add(this.panelListSigs);
            this.Controls.Add(this.panelListOuts);
            this.Controls.Add(this.btPolarity);
            this.Name = "DigitalOutputsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelListOuts.ResumeLayout(false);
            this.panelListSigs.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
