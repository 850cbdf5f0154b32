/*
 * Lets the user choose which realtime numeric tag each of three meters displays, storing the
 * choice as a tag name in one of three string tags. OnInitialize localizes the texts and looks up
 * the meter string tags; OnGotFocus then fills the touch list with tags from the REALTIME group
 * that are TagDouble or TagInt and subscribes to value changes of the three meter tags, and
 * OnLostFocus undoes both. Selecting a row records its index, and touching a meter button writes
 * that row's tag name into the meter's string tag. The meter's change handler then relabels its
 * button with the named tag's HmiLabel. Most entry points re-run themselves through Invoke when
 * called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using Cylavel.HMI.Controls;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigHomeScreen : HmiScreen
    {
        /// <summary>
        /// String tags whose value is the name of the tag a meter shows; they stay null until
        /// OnInitialize finds them, and the focus handlers that use them run inside try blocks that
        /// log failures.
        /// </summary>
        private TagString meter1;
        private TagString meter2;
        private TagString meter3;

        /// <summary>
        /// Index of the last selected list row, with -1 meaning none yet; it is kept across focus
        /// changes while the list is rebuilt, so it names a position rather than a tag.
        /// </summary>
        private int selectedTagIndex = -1;

        private IContainer components;
        private HmiLabel labelTags;
        private HmiPanel panelTags;
        private HmiRoundPanel panelMeters;
        private HmiLabel labelMeters;
        private HmiButton buttonMeter1;
        private HmiButton buttonMeter2;
        private TouchListBoxA listBoxTags;
        private HmiButton buttonMeter3;
        private HmiLabel boxInfo;

        public ConfigHomeScreen(string title)
            : base(title)
        {
            // Controls must exist before applySkin styles them, which is why InitializeComponent
            // comes first.
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("ConfigHomeHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigHomeHelp");
        }

        public override void OnInitialize()
        {
            // Off the UI thread the call is marshalled synchronously and the return stops the body
            // from also running on the calling thread.
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                labelMeters.Text = Localizer.GetRequiredString("Meters");
                labelTags.Text = Localizer.GetRequiredString("AvailableTags");
                boxInfo.Text = Localizer.GetRequiredString("ConfigHomeInfo");

                // The MeterNumber format's {0} slot gets 1, 2 or 3; these are only defaults until
                // an UpdateMeterInfo method finds the tag a meter names.
                buttonMeter1.Text = string.Format(Localizer.GetRequiredString("MeterNumber"), 1);
                buttonMeter2.Text = string.Format(Localizer.GetRequiredString("MeterNumber"), 2);
                buttonMeter3.Text = string.Format(Localizer.GetRequiredString("MeterNumber"), 3);

                meter1 = Shell.TagsManager.FindByName<TagString>("HOME_METER1");
                meter2 = Shell.TagsManager.FindByName<TagString>("HOME_METER2");
                meter3 = Shell.TagsManager.FindByName<TagString>("HOME_METER3");

                Invalidate();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // Runs in finally so the base initialization happens even when a lookup throws and
                // is logged.
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            listBoxTags.SuspendLayout();

            // Only tags in the REALTIME group that hold an int or double value are offered. For
            // example, a REALTIME TagString is skipped, and so is a TagDouble outside that group.
            IEnumerable<ITag> tags = Shell.TagsManager.Where(t => t.Groups.Contains("REALTIME") && (t is TagDouble || t is TagInt));
            foreach (ITag tag in tags)
            {
                addToList(tag);
            }
            listBoxTags.UpdateList();
            // Hands the kept index back to the freshly built list so the earlier selection can
            // reappear.
            listBoxTags.setIndexInRange(selectedTagIndex);

            listBoxTags.ResumeLayout();
            listBoxTags.Show();

            try
            {
                // Subscriptions are paired with the removals in OnLostFocus, so each focus cycle
                // leaves no extra handler behind.
                meter1.OnTagValueChange += meter1_TagValueChange;
                meter2.OnTagValueChange += meter2_TagValueChange;
                meter3.OnTagValueChange += meter3_TagValueChange;

                // Changes made while the screen was unfocused were not observed, so all three
                // button labels are refreshed here.
                UpdateAllMeterInfo();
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
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                meter1.OnTagValueChange -= meter1_TagValueChange;
                meter2.OnTagValueChange -= meter2_TagValueChange;
                meter3.OnTagValueChange -= meter3_TagValueChange;

                // OnGotFocus creates new items every time, so the old ones are disposed and the
                // list cleared; without this the tags would appear twice after the second focus.
                foreach (TouchListDefaultItemA item in listBoxTags.Items)
                {
                    item.Dispose();
                }
                listBoxTags.Items.Clear();
                listBoxTags.UpdateList();
                listBoxTags.Hide();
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
            // Before the shell exists there is no skin to read, so styling is skipped.
            if (Shell == null)
                return;

            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(labelTags, SkinType.Regular);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            listBoxTags.BackColor = Shell.Skin.ListBackground;

            HmiSkinner.Apply(panelTags, SkinType.Dark);
            HmiSkinner.Apply(panelMeters, SkinType.Light);
            HmiSkinner.Apply(labelMeters, SkinType.Light);
            HmiSkinner.Apply(buttonMeter1, SkinType.Light);
            HmiSkinner.Apply(buttonMeter2, SkinType.Light);
            HmiSkinner.Apply(buttonMeter3, SkinType.Light);
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Normal and selected text share one size and style, so selection changes only colors,
            // not layout.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1.0f, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1.0f, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        private void addToList(ITag tag)
        {
            // The ITag is kept in the item's Tag property, which selectedTagName later reads back
            // to get the name.
            TouchListDefaultItemA newItem = new TouchListDefaultItemA(listBoxTags);
            newItem.IsSelectable = true;
            newItem.TrimText = true;
            newItem.ShowSubText = false;
            newItem.TextPosition.LeftSpace = 6;
            newItem.TextPosition.RightSpace = 6;
            newItem.Text = tag.HmiLabel;
            newItem.Tag = tag;

            listBoxTags.Items.Add(newItem);
            // Styling happens after the item is added to the list.
            applySkinToListItem(newItem);
        }

        private void UpdateAllMeterInfo()
        {
            UpdateMeter1Info();
            UpdateMeter2Info();
            UpdateMeter3Info();
        }

        private void UpdateMeter1Info()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateMeter1Info));
                return;
            }

            ITag tag;
            // ValueStr holds a tag name; when no tag has that name, for example an empty string
            // written with no selection, the button keeps its current text.
            if (Shell.TagsManager.TryFindByName(meter1.ValueStr, out tag))
            {
                buttonMeter1.Text = tag.HmiLabel;
            }
        }

        private void UpdateMeter2Info()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateMeter2Info));
                return;
            }

            ITag tag;
            if (Shell.TagsManager.TryFindByName(meter2.ValueStr, out tag))
            {
                buttonMeter2.Text = tag.HmiLabel;
            }
        }

        private void UpdateMeter3Info()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateMeter3Info));
                return;
            }

            ITag tag;
            if (Shell.TagsManager.TryFindByName(meter3.ValueStr, out tag))
            {
                buttonMeter3.Text = tag.HmiLabel;
            }
        }

        /// <summary>
        /// Raised on meter1's value change; UpdateMeter1Info marshals itself to the UI thread if
        /// needed.
        /// </summary>
        private void meter1_TagValueChange(object sender, TagEventArgs e)
        {
            UpdateMeter1Info();
        }

        private void meter2_TagValueChange(object sender, TagEventArgs e)
        {
            UpdateMeter2Info();
        }

        private void meter3_TagValueChange(object sender, TagEventArgs e)
        {
            UpdateMeter3Info();
        }

        private void buttonMeter1_Click(object sender, EventArgs e)
        {
            // Only the stored name changes here; the button text is updated through
            // meter1_TagValueChange.
            meter1.ValueStr = selectedTagName();
        }

        private void buttonMeter2_Click(object sender, EventArgs e)
        {
            meter2.ValueStr = selectedTagName();
        }

        private void buttonMeter3_Click(object sender, EventArgs e)
        {
            meter3.ValueStr = selectedTagName();
        }

        private string selectedTagName()
        {
            string tagName = string.Empty;

            // Out-of-range indexes give an empty name, for example -1 before any selection, or 4
            // when the list holds three items.
            if (selectedTagIndex < 0 || selectedTagIndex >= listBoxTags.Items.Count)
                return tagName;

            TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxTags.Items[selectedTagIndex];
            // The as cast yields null when the item's Tag holds no ITag, leaving the empty name.
            ITag tag = item.Tag as ITag;
            if (tag != null)
            {
                tagName = tag.Name;
            }

            return tagName;
        }

        private void listBoxTags_ItemClick(object sender, ItemEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, ItemEventArgs>(listBoxTags_ItemClick), sender, e);
                return;
            }
            
            int idx = listBoxTags.SelectedIndex;
        }

        private void listBoxTags_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxTags_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // A negative index is ignored, so clearing the list selection keeps the previous
            // choice for the meter buttons.
            if (newIndex < 0)
                return;

            selectedTagIndex = newIndex;
        }

        private void listBoxTags_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxTags_MouseUp), sender, e);
                return;
            }

            // After a touch is released, the stored row is selected again if it is visible.
            listBoxTags.selectIfInView(selectedTagIndex);
        }

        private void listBoxTags_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxTags_ScrollDecelEnd), sender, e);
                return;
            }
            
            // Same as after a touch release, but once a flick scroll has stopped moving.
            listBoxTags.selectIfInView(selectedTagIndex);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; list items are disposed in
            // OnLostFocus.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout with English placeholder texts, which OnInitialize replaces with
        /// localized strings; the list events and the three button Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTags = new HmiLabel();
            this.panelTags = new HmiPanel();
            this.listBoxTags = new TouchListBoxA();
            this.panelMeters = new HmiRoundPanel();
            this.buttonMeter3 = new HmiButton();
            this.buttonMeter1 = new HmiButton();
            this.buttonMeter2 = new HmiButton();
            this.labelMeters = new HmiLabel();
            this.boxInfo = new HmiLabel();
            this.panelTags.SuspendLayout();
            this.panelMeters.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTags
            // 
            this.labelTags.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelTags.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.labelTags.Location = new Point(31, 3);
            this.labelTags.Name = "labelTags";
            this.labelTags.Size = new Size(235, 32);
            this.labelTags.Text = "Available Tags";
            this.labelTags.TextAlignHorizontal = StringAlignment.Center;
            // 
            // panelTags
            // 
            this.panelTags.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.panelTags.BackColor = SystemColors.ControlDark;
            this.panelTags.Controls.Add(this.listBoxTags);
            this.panelTags.Location = new Point(15, 38);
            this.panelTags.Name = "panelTags";
            this.panelTags.Size = new Size(270, 344);
            // 
            // listBoxTags
            // 
            this.listBoxTags.Location = new Point(3, 3);
            this.listBoxTags.Name = "listBoxTags";
            this.listBoxTags.Size = new Size(264, 338);
            this.listBoxTags.TabIndex = 1;
            this.listBoxTags.Text = "touchListBoxA1";
            this.listBoxTags.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listBoxTags_OnSelectedIndexChanged);
            this.listBoxTags.ScrollDecelEnd += new EventHandler<EventArgs>(this.listBoxTags_ScrollDecelEnd);
            this.listBoxTags.MouseUp += new MouseEventHandler(this.listBoxTags_MouseUp);
            // 
            // panelMeters
            // 
            this.panelMeters.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.panelMeters.BackColor = SystemColors.ControlDark;
            this.panelMeters.Controls.Add(this.buttonMeter3);
            this.panelMeters.Controls.Add(this.buttonMeter1);
            this.panelMeters.Controls.Add(this.buttonMeter2);
            this.panelMeters.Location = new Point(330, 41);
            this.panelMeters.Name = "panelMeters";
            this.panelMeters.Size = new Size(228, 243);
            this.panelMeters.Radius = 15;
            // 
            // buttonMeter3
            // 
            this.buttonMeter3.DialogResult = DialogResult.None;
            this.buttonMeter3.DisabledBackColor = Color.Empty;
            this.buttonMeter3.DisabledColor = Color.Empty;
            this.buttonMeter3.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.buttonMeter3.Location = new Point(18, 171);
            this.buttonMeter3.Name = "buttonMeter3";
            this.buttonMeter3.Size = new Size(191, 60);
            this.buttonMeter3.TabIndex = 8;
            this.buttonMeter3.Text = "Meter 3";
            this.buttonMeter3.Click += new EventHandler(this.buttonMeter3_Click);
            // 
            // buttonMeter1
            // 
            this.buttonMeter1.DialogResult = DialogResult.None;
            this.buttonMeter1.DisabledBackColor = Color.Empty;
            this.buttonMeter1.DisabledColor = Color.Empty;
            this.buttonMeter1.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.buttonMeter1.Location = new Point(18, 17);
            this.buttonMeter1.Name = "buttonMeter1";
            this.buttonMeter1.Size = new Size(191, 60);
            this.buttonMeter1.TabIndex = 6;
            this.buttonMeter1.Text = "Meter 1";
            this.buttonMeter1.Click += new EventHandler(this.buttonMeter1_Click);
            // 
            // buttonMeter2
            // 
            this.buttonMeter2.DialogResult = DialogResult.None;
            this.buttonMeter2.DisabledBackColor = Color.Empty;
            this.buttonMeter2.DisabledColor = Color.Empty;
            this.buttonMeter2.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.buttonMeter2.Location = new Point(18, 96);
            this.buttonMeter2.Name = "buttonMeter2";
            this.buttonMeter2.Size = new Size(191, 60);
            this.buttonMeter2.TabIndex = 7;
            this.buttonMeter2.Text = "Meter 2";
            this.buttonMeter2.Click += new EventHandler(this.buttonMeter2_Click);
            // 
            // labelMeters
            // 
            this.labelMeters.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelMeters.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.labelMeters.Location = new Point(325, 3);
            this.labelMeters.Name = "labelMeters";
            this.labelMeters.Size = new Size(236, 32);
            this.labelMeters.Text = "Meters";
            this.labelMeters.TextAlignHorizontal = StringAlignment.Center;
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Font = new Font("Tahoma", 12F, FontStyle.Italic);
            this.boxInfo.Location = new Point(325, 309);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new Size(243, 73);
            this.boxInfo.Text = "Select a TAG then touch a Meter to assign it.";
            // 
            // ConfigHomeScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.boxInfo);
            this.Controls.Add(this.labelTags);
            this.Controls.Add(this.labelMeters);
            this.Controls.Add(this.panelMeters);
            this.Controls.Add(this.panelTags);
            this.Name = "ConfigHomeScreen";
            this.Size = new Size(597, 393);
            this.panelTags.ResumeLayout(false);
            this.panelMeters.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
