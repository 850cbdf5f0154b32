/*
 * Lists every tag in the "FO" group, sorted by its HMI label, in a touch list, and lets the
 * operator edit the selected tag's value. The list items are built each time the screen gains
 * focus and disposed each time it loses focus. Each item with a tag subscribes to its value-change
 * event so that its subtext shows the current value and units. The chosen row is kept in
 * selectedIndex across these rebuilds. It drives both the description box and the Edit button,
 * which opens the shell's editor and writes the result back to the tag. Most handlers re-invoke
 * themselves on the control's thread before touching any controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class FactoryOptionsScreen : HmiScreen
    {
        /// <summary>
        /// -1 means no row is chosen. The field is not reset when the list is rebuilt, and negative
        /// indexes from the list are ignored, so once set it only moves to another valid row.
        /// </summary>
        private int selectedIndex = -1;

        public FactoryOptionsScreen(string title)
            : base(title)
        {
            InitializeComponent();

            applySkin();
            HelpTitle = Localizer.GetRequiredString("FactoryOptionsHelpTitle");
            HelpText = Localizer.GetRequiredString("FactoryOptionsHelp");

        }

        public override void OnInitialize()
        {
            // A call from another thread is re-posted to the control's thread and then returns, so
            // the body runs once, on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                boxInfo.Text = Cylavel.Common.Localizer.GetRequiredString("FactoryOptionsInfo");
                btEdit.Text = Cylavel.Common.Localizer.GetRequiredString("Edit");

            }
            catch (Exception e)
            {
                // A localization failure is only logged, and the finally block still runs the base
                // initialization.
                HmiScreen.Shell.Log.Error(string.Format("Failed to initialize [{0}]: {1}", Title, e.Message));
            }

            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // The query is deferred and only runs in the foreach below, so it sees the tags
            // present at each focus gain.
            var tagList = from t in HmiScreen.Shell.TagsManager where t.Groups.Contains("FO") orderby t.HmiLabel select t;

            // Layout is suspended while items are added, then resumed after the list is updated.
            listBoxVars.SuspendLayout();

            foreach (ITag tag in tagList)
            {
                TouchListDefaultItemA item = initItem(tag);
                listBoxVars.Items.Add(item);
            }
            listBoxVars.UpdateList();
            // Hands the remembered index back to the rebuilt list so that the previous choice is
            // restored.
            listBoxVars.setIndexInRange(selectedIndex);
            listBoxVars.ResumeLayout();
            listBoxVars.Show();

            // The base handler runs only after the list has been filled.
            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                foreach (TouchListDefaultItemA item in listBoxVars.Items)
                {
                    // Unsubscribing before disposal stops the disposed items from calling back
                    // into this screen. The next focus gain builds fresh items.
                    item.OnTagValueChange -= new EventHandler<Cylavel.Common.TagEventArgs>(item_OnTagValueChange);
                    item.Dispose();
                }
                listBoxVars.Items.Clear();
                // After clearing, the list is updated so that it no longer draws the removed
                // items.
                listBoxVars.UpdateList();
                listBoxVars.Hide();
            }
            catch (Exception e)
            {
                HmiScreen.Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }

            finally
            {
                // The base handler runs even when cleanup throws.
                base.OnLostFocus();
            }
        }

        // private init functions
        private void applySkin()
        {
            // The shell check comes before the thread check, so without a shell nothing is invoked
            // at all.
            if (HmiScreen.Shell == null) return;

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(boxDescription, SkinType.Light);
            HmiSkinner.Apply(btEdit, SkinType.Regular);
            HmiSkinner.Apply(panelList, SkinType.Dark);
            listBoxVars.BackColor = HmiScreen.Shell.Skin.ListBackground;
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // Subtext is drawn at 80% of the list font size; for example, a ListFontSizeSmall of
            // 15 gives a 12-point subtext.
            float subtextFontFactor = 0.8f;

            // New Font objects are created for every item, each time the list is rebuilt.
            item.TextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall, HmiScreen.Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall, HmiScreen.Shell.Skin.ListFontStyle);
            item.TextFontColor = HmiScreen.Shell.Skin.ListText;
            item.TextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall * subtextFontFactor, HmiScreen.Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(HmiScreen.Shell.Skin.HmiFontFamily, HmiScreen.Shell.Skin.ListFontSizeSmall * subtextFontFactor, HmiScreen.Shell.Skin.ListFontStyle);
            item.SubTextFontColor = HmiScreen.Shell.Skin.ListText;
            item.SubTextFontColorSelected = HmiScreen.Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            // Rows alternate between the odd and even background colors, while a selected row uses
            // the same color in both slots.
            item.BackgroundColor = HmiScreen.Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = HmiScreen.Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = HmiScreen.Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = HmiScreen.Shell.Skin.ListBackSelected;
        }

        // Private events
        private TouchListDefaultItemA initItem(ITag tag)
        {
            // The item is bound to listBoxVars, and its Tag holds the ITag so that later handlers
            // can cast it back.
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxVars);

            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;
            item.Tag = tag;

            // A null tag leaves the item without text or subtext and without a value-change
            // subscription.
            if (tag != null)
            {
                item.Text = tag.HmiLabel;
                item.SubText = FormatTagInfo(tag);
                item.OnTagValueChange += new EventHandler<Cylavel.Common.TagEventArgs>(item_OnTagValueChange);
            }

            applySkinToListItem(item);
            return item;
        }

        private void item_OnTagValueChange(object sender, TagEventArgs e)
        { 
            if (this.InvokeRequired)
            {
                // Events raised off the UI thread are marshalled over with the same sender and
                // arguments.
                this.Invoke(new MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_OnTagValueChange), sender, e);
                return;
            }

            // A sender that is not a list item is ignored.
            TouchListDefaultItemA item = sender as TouchListDefaultItemA;

            if (item != null)
                item.SubText = FormatTagInfo(item.Tag as ITag);
        }

        private string FormatTagInfo(ITag tag)
        {
            // Joins the value and units with a space; for example, "12.5" and "bar" give "12.5
            // bar". A null tag gives an empty string.
            string tagInfo = string.Empty;
            if (tag != null)
            {
                tagInfo = tag.HmiValueStr + " " + tag.Units;
            }
            return tagInfo;
        }

        private void updateSelectedTagInfo()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(updateSelectedTagInfo));
                return;
            }

            // With a valid row chosen, the description comes from that row's tag; otherwise the
            // box is cleared.
            if (selectedIndex >= 0)
            {
                ITag tag = (ITag)listBoxVars.Items[selectedIndex].Tag;

                boxDescription.Text = tag.Description;
            }
            else
            {
                boxDescription.Text = "";
            }

        }

        private void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(listBoxVars_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // Deselection, reported as a negative index, is ignored, so the last valid choice and
            // its description remain.
            if (newIndex < 0) return;

            selectedIndex = newIndex;
            updateSelectedTagInfo();
        }

        private void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), sender, e);
                return;
            }

            // After a touch is released, the remembered row is selected again if it is still in
            // view.
            listBoxVars.selectIfInView(selectedIndex);
        }

        private void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(listBoxVars_ScrollDecelEnd), sender, e);
                return;
            }

            // The same reselection runs when a flick scroll finishes decelerating.
            listBoxVars.selectIfInView(selectedIndex);
        }

        private void btEdit_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(btEdit_Click), sender, e);
                return;
            }

            try
            {
                // Does nothing until a row has been chosen. The string returned by the editor
                // becomes the tag's new HMI value.
                if (selectedIndex >= 0)
                {
                    TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxVars.Items[selectedIndex];
                    ITag tag = (ITag)item.Tag;
                    
                    // Show the value editor screens
                    tag.HmiValueStr = HmiScreen.Shell.ShowEditor(tag);
                }
            }
            catch { }
        }

        #region Component Designer generated code

        /// <summary>
        /// The container disposed in Dispose along with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides laying out the controls, this wires the list's selection, scroll and mouse-up
        /// events and the Edit button's click to the handlers above. It also places listBoxVars
        /// inside panelList.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxVars = new TouchListBoxA();
            this.boxDescription = new HmiTextViewer();
            this.boxInfo = new HmiLabel();
            this.panelList = new HmiPanel();
            this.btEdit = new HmiButton();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxVars
            // 
            this.listBoxVars.Location = new System.Drawing.Point(3, 3);
            this.listBoxVars.Name = "listBoxVars";
            this.listBoxVars.Size = new System.Drawing.Size(343, 381);
            this.listBoxVars.TabIndex = 1;
            this.listBoxVars.Text = "touchListBox1";
            this.listBoxVars.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listBoxVars_OnSelectedIndexChanged);
            this.listBoxVars.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxVars_ScrollDecelEnd);
            this.listBoxVars.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxVars_MouseUp);
            // 
            // boxDescription
            // 
            this.boxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.boxDescription.BackColor = System.Drawing.Color.Transparent;
            this.boxDescription.BorderColor = System.Drawing.Color.Transparent;
            this.boxDescription.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.boxDescription.Location = new System.Drawing.Point(373, 143);
            this.boxDescription.Name = "boxDescription";
            this.boxDescription.Opacity = ((byte)(100));
            this.boxDescription.Radius = 15;
            this.boxDescription.Size = new System.Drawing.Size(206, 175);
            this.boxDescription.TabIndex = 6;
            this.boxDescription.Text = "no description";
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(373, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(206, 117);
            this.boxInfo.Text = "Select a Factory Option then touch Edit to adjust the value.";
            this.boxInfo.WrapperMode = BeeMobile.TransparentControls.WrapperMode.WordWrap;
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxVars);
            this.panelList.Location = new System.Drawing.Point(3, 3);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(349, 387);
            // 
            // btEdit
            // 
            this.btEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.btEdit.DisabledColor = System.Drawing.Color.Empty;
            this.btEdit.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btEdit.Location = new System.Drawing.Point(435, 340);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new System.Drawing.Size(91, 47);
            this.btEdit.TabIndex = 18;
            this.btEdit.Text = "Edit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // FactoryOptionsScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.boxDescription);
            this.Controls.Add(this.boxInfo);
            this.Name = "FactoryOptionsScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TouchListBoxA listBoxVars;
        private HmiTextViewer boxDescription;
        private HmiLabel boxInfo;
        private HmiPanel panelList;
        private HmiButton btEdit;
    }
}
