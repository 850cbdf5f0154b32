/*
 * A touch-screen picker for moving tags from an available list on the left into a selection list
 * on the right. ShowInputPad fills the left list with the given tags and mirrors the caller's
 * selection on the right. Each right-hand item's Tag points to its left-hand item, whose Tag holds
 * the ITag, and a visible checkmark marks a left item as in use. The >> and << buttons move items
 * across, and item clicks enable only the button that applies. OK refills the caller's list object
 * in place and raises OnClose, and HideInputPad must run before the next ShowInputPad because
 * showing appends without clearing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Common;
using TouchControls2 = mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls.Editors
{
    public class MultiTagPicker : UserControl, IInputControl
    {
        private IContainer components;
        private TouchListBoxA listTags;
        private Button buttonAdd;
        private Button buttonOK;
        private TouchListBoxA selectedTags;
        private Button buttonRemove;
        private HmiLabel labelTitle;

        /// <summary>
        /// SelectedList stays null until ShowInputPad hands in the caller's list.
        /// </summary>
        public MultiTagPicker()
        {
            InitializeComponent();
            SelectedList = null;
        }

        /// <summary>
        /// This is the caller's own list object, not a copy; buttonOK_Click clears and refills it,
        /// and HideInputPad sets it back to null.
        /// </summary>
        public List<ITag> SelectedList { get; private set; }

        public event EventHandler OnClose;
        public event EventHandler OnCancel;

        /// <summary>
        /// Selection entries are matched to left items with == on the ITag interface, so this is
        /// reference equality. A selected tag that is not in tags gets no right-hand item.
        /// </summary>
        public void ShowInputPad(IList<ITag> tags, List<ITag> selection)
        {
            SelectedList = selection;

            //this will prevent annoying flickering
            listTags.SuspendLayout();
            selectedTags.SuspendLayout();

            foreach(var tag in tags)
            {
                var newItem = new TouchListDefaultItemA(listTags);
                newItem.Tag = tag;
                newItem.Text = tag.HmiLabel;
                // Every left item carries the checkmark icon, but SetInUse hides it; the icon's
                // visibility is the only in-use flag the control keeps.
                formatListItem(newItem);
                newItem.LeftIconPosition.LeftSpace = 4;
                newItem.LeftIcon = HmiSkinner.Shell.GetAlphaImage("checkmark_small");
                SetInUse(newItem, false);
                listTags.Items.Add(newItem);
            }
            applySkinToList(listTags);
            listTags.UpdateList();

            // The right list starts in the order of the selection list; only buttonAdd_Click sorts
            // it.
            foreach (var tag in SelectedList)
            {
                var newItem = new TouchListDefaultItemA(selectedTags);
                newItem.Text = tag.HmiLabel;
                foreach (TouchListDefaultItemA item in listTags.Items)
                {
                    ITag iTag = item.Tag as ITag;
                    if(iTag != null && iTag == tag)
                    {
                        SetInUse(item, true);
                        // The right item stores the left item rather than the ITag, so remove,
                        // click and OK can reach both the checkmark and the tag.
                        newItem.Tag = item;
                        formatListItem(newItem);
                        selectedTags.Items.Add(newItem);
                        break;
                    }
                }
            }
            applySkinToList(selectedTags);
            selectedTags.UpdateList();

            listTags.ResumeLayout();
            selectedTags.ResumeLayout();

            listTags.Show();
            selectedTags.Show();

            //nothing is selected initially
            setButtonColors(buttonAdd, false);
            setButtonColors(buttonRemove, false);
            // Both buttons stay disabled until an item click or a move enables one of them.
            buttonRemove.Enabled = false;
            buttonAdd.Enabled = false;
            Show();
        }

        /// <summary>
        /// Enabled buttons show black text on gray. Disabled buttons get gray text, and Color.Empty
        /// resets the background to its default.
        /// </summary>
        private void setButtonColors(Button btn, bool enabled)
        {
            if(enabled)
            {
                btn.ForeColor = Color.Black;   
                btn.BackColor = Color.Gray;
            } else
            {
                btn.BackColor = Color.Empty;
                btn.ForeColor = Color.Gray;
            }
        }

        /// <summary>
        /// Clears and hides both lists and drops the reference to the caller's list without raising
        /// any event.
        /// </summary>
        public void HideInputPad()
        {
            selectedTags.Items.Clear();
            selectedTags.UpdateList();
            selectedTags.Hide();

            listTags.Items.Clear();
            listTags.UpdateList();
            listTags.Hide();

            Hide();
            SelectedList = null;
        }

        /// <summary>
        /// Reads the checkmark's visibility, so the display and the in-use state cannot diverge.
        /// </summary>
        private static bool IsInUse(TouchListDefaultItemA item)
        {
            return item.ShowLeftIcon;
        }

        private static void SetInUse(TouchListDefaultItemA item, bool inUse)
        {
            item.ShowLeftIcon = inUse;
        }

        private static void formatListItem(TouchListDefaultItemA item)
        {
            item.TrimText = true;
            item.TextPosition.LeftSpace = 24;
            item.TextPosition.RightSpace = 24;
        }

        /// <summary>
        /// Finds the right-hand item whose Tag is this left item. Both a miss and an exception from
        /// the lookup give -1.
        /// </summary>
        private int findMatchingSelectedItem(TouchListDefaultItemA item)
        {
            int index;
            try
            {
                index = selectedTags.Items.FindIndex(x => x.Tag == item);
            }
            catch
            {
                index = -1;
            }
            return index;
        }

        /// <summary>
        /// Even and odd row colors depend on the item's index, so a list must be re-skinned after
        /// any insert, sort or removal shifts positions.
        /// </summary>
        private static void applySkinToListItem(TouchListDefaultItemA item)
        {
            item.TextFont = new Font("Tahoma", 12, FontStyle.Regular);
            item.TextFontColor = HmiSkinner.Shell.Skin.ListText;
            item.TextFontSelected = new Font("Tahoma", 12, FontStyle.Regular);
            item.TextFontColorSelected = HmiSkinner.Shell.Skin.ListSelectedText;
            item.BackgroundColorSelected = HmiSkinner.Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = HmiSkinner.Shell.Skin.ListBackSelected;
            if (item.Index % 2 == 0)
            {
                item.BackgroundColor = HmiSkinner.Shell.Skin.ListBackEven;
            }
            else
            {
                item.BackgroundColor = HmiSkinner.Shell.Skin.ListBackOdd;
            }
        }

        private static void applySkinToList(TouchControls2.TouchListBox list)
        {
            foreach (TouchListDefaultItemA item in list.Items)
            {
                applySkinToListItem(item);
            }
        }

        /// <summary>
        /// Sorts right-hand items by their displayed label using culture-sensitive String.Compare.
        /// </summary>
        private static Comparison<TouchListItem> comp = (x, y) => String.Compare((x as TouchListDefaultItemA).Text, (y as TouchListDefaultItemA).Text);

        /// <summary>
        /// Does nothing without a left selection. Already-used items cannot be added twice because
        /// listTags_ItemClick disables Add for them, and the add itself disables Add by selecting
        /// the new item.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            var index = listTags.SelectedIndex;
            if(index < 0) return;
            var item = (TouchListDefaultItemA) listTags.Items[index];
            SetInUse(item, true);
            var tag = (ITag)item.Tag;
            selectedTags.SuspendLayout();
            var newItem = new TouchListDefaultItemA(selectedTags);
            newItem.Tag = item;
            newItem.Text = tag.HmiLabel;
            formatListItem(newItem);
            selectedTags.Items.Add(newItem);
            selectedTags.Items.Sort(comp);
            // After sorting, newItem.Index gives the position where the new item landed, so the
            // highlight follows it.
            selectedTags.SelectedIndex = newItem.Index;
            SelectedTagsItemSelected(true);
            selectedTags.UpdateList(true);
            // Skinning runs after the sort, so the alternating colors match the new order.
            applySkinToList(selectedTags);
            selectedTags.ResumeLayout();
        }

        /// <summary>
        /// Removes the selected right item and frees its left item. For example, if the last of
        /// three items is removed at index 2, the count drops to 2, so the index steps back to 1;
        /// with one item left it becomes -1.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int index = selectedTags.SelectedIndex;
            if(index < 0) return;
            var item = (TouchListDefaultItemA)selectedTags.Items[index].Tag;
            selectedTags.SuspendLayout();
            
            selectedTags.Items.RemoveAt(index);
            if(index >= selectedTags.Items.Count)
                index--;

            SelectedTagsItemSelected(index >= 0);
            selectedTags.SelectedIndex = index;
            applySkinToList(selectedTags);

            // The left item is re-selected, which enables Add and disables Remove. The right
            // selection is then cleared, so the net state leaves only Add active for the returned
            // tag.
            if (item != null)
            {
                listTags.SuspendLayout();
                SetInUse(item, false);
                ListTagsItemSelected(item.Index >= 0);
                listTags.SelectedIndex = item.Index;
                listTags.UpdateList(true);
                listTags.ResumeLayout();
                selectedTags.SelectedIndex = -1;
            }

            selectedTags.UpdateList(true);
            selectedTags.ResumeLayout();
        }

        private int FindNearestSelectableItem(TouchControls2.TouchListBox box)
        {
            int up = box.SelectedIndex - 1;
            int down = box.SelectedIndex + 1;
            while (up >= 0 || down < box.Items.Count)
            {
                if(down < box.Items.Count)
                {
                    if (!IsInUse((TouchListDefaultItemA) (box.Items[down])))
                        return down;
                    down++;
                }
                if(up >= 0)
                {
                    if (!IsInUse((TouchListDefaultItemA) (box.Items[up])))
                        return up;
                    up--;
                }
            }
            return -1;
        }

        /// <summary>
        /// Enabling Add always disables Remove, while disabling Add leaves Remove as it is;
        /// SelectedTagsItemSelected mirrors this rule.
        /// </summary>
        private void ListTagsItemSelected(bool enabled)
        {
            buttonAdd.Enabled = enabled; 
            setButtonColors(buttonAdd, enabled);
            if (enabled)
            {
                buttonRemove.Enabled = false;
                setButtonColors(buttonRemove, false);
            }
        }

        private void SelectedTagsItemSelected(bool enabled)
        {
            buttonRemove.Enabled = enabled;
            setButtonColors(buttonRemove, enabled);
            if(enabled)
            {
                buttonAdd.Enabled = false;
                setButtonColors(buttonAdd, false);
            }
        }

        /// <summary>
        /// Walks the right list in its displayed order and unwraps two levels, from right item to
        /// left item to ITag. Any item missing either link is skipped.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SelectedList.Clear();
            foreach (var item1 in selectedTags.Items)
            {
                var item2 = item1.Tag as TouchListItem;
                if (item2 != null)
                {
                    var item = item2.Tag as ITag;
                    if (item != null)
                        SelectedList.Add(item);
                }
            }
            EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
        }

        /// <summary>
        /// Enables Remove and disables Add, then highlights the matching left entry through the
        /// stored link.
        /// </summary>
        private void selectedTags_ItemClick(object sender, TouchControls2.ItemEventArgs e)
        {
            SelectedTagsItemSelected(true);
            if (e.Item != null)
            {
                var item = (TouchListDefaultItemA) e.Item;
                if(item.Tag != null)
                {
                    var selectedItem = (TouchListDefaultItemA) item.Tag;
                    listTags.SelectedIndex = selectedItem.Index;
                }
            }
        }

        /// <summary>
        /// A free item enables Add and clears the right selection. An in-use item disables Add and
        /// jumps to its mirror on the right, and Remove is enabled only if that mirror is found.
        /// </summary>
        private void listTags_ItemClick(object sender, TouchControls2.ItemEventArgs e)
        {
            var item = (TouchListDefaultItemA)e.Item;
            bool inUse = IsInUse(item);
            ListTagsItemSelected(!inUse);
            if(inUse)
            {
                var index = findMatchingSelectedItem(item);
                selectedTags.SelectedIndex = index;
                SelectedTagsItemSelected(index >= 0);
            }
            else
            {
                selectedTags.SelectedIndex = -1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the available list on the left and the selection list on the right, with
        /// &gt;&gt; and &lt;&lt; between them, OK below, and a title above. It also wires the click
        /// handlers that drive all of the picker's state changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.listTags = new TouchListBoxA();
            this.buttonAdd = new Button();
            this.buttonOK = new Button();
            this.selectedTags = new TouchListBoxA();
            this.buttonRemove = new Button();
            this.labelTitle = new HmiLabel();
            this.SuspendLayout();
            // 
            // listTags
            // 
            this.listTags.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.listTags.BackColor = Color.FromArgb(224, 224, 224);
            this.listTags.CacheDistance = 1000;
            this.listTags.FlipBack = true;
            this.listTags.Location = new Point(3, 3);
            this.listTags.Name = "listTags";
            this.listTags.ScrollBarColor = Color.Gray;
            this.listTags.ScrollBarMinHeight = 20;
            this.listTags.ScrollBarWidth = 6;
            this.listTags.SelectedIndex = -1;
            this.listTags.SelectionTimerInterval = 200;
            this.listTags.ShowScrollBar = true;
            this.listTags.Size = new Size(256, 427);
            this.listTags.TabIndex = 6;
            this.listTags.Text = "touchListBox1";
            this.listTags.UseCache = true;
            this.listTags.ItemClick += new TouchListBox.OnItemClick(this.listTags_ItemClick);
            // 
            // buttonAdd
            // 
            this.buttonAdd.BackColor = Color.Gray;
            this.buttonAdd.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.buttonAdd.Location = new Point(267, 114);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(46, 38);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = ">>";
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = Color.Gray;
            this.buttonOK.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonOK.Location = new Point(380, 385);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(146, 38);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // selectedTags
            // 
            this.selectedTags.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.selectedTags.BackColor = Color.FromArgb(224, 224, 224);
            this.selectedTags.CacheDistance = 1000;
            this.selectedTags.FlipBack = true;
            this.selectedTags.Location = new Point(321, 46);
            this.selectedTags.Name = "selectedTags";
            this.selectedTags.ScrollBarColor = Color.Gray;
            this.selectedTags.ScrollBarMinHeight = 20;
            this.selectedTags.ScrollBarWidth = 6;
            this.selectedTags.SelectedIndex = -1;
            this.selectedTags.SelectionTimerInterval = 200;
            this.selectedTags.ShowScrollBar = true;
            this.selectedTags.Size = new Size(256, 329);
            this.selectedTags.TabIndex = 10;
            this.selectedTags.Text = "touchListBox1";
            this.selectedTags.UseCache = true;
            this.selectedTags.ItemClick += new TouchListBox.OnItemClick(this.selectedTags_ItemClick);
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackColor = Color.Gray;
            this.buttonRemove.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.buttonRemove.Location = new Point(267, 285);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(46, 38);
            this.buttonRemove.TabIndex = 11;
            this.buttonRemove.Text = "<<";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.labelTitle.ForeColor = Color.White;
            this.labelTitle.Location = new Point(333, 3);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(231, 37);
            this.labelTitle.Text = "Your Selection";
            this.labelTitle.TextAlignHorizontal = StringAlignment.Center;
            this.labelTitle.TextAlignVertical = StringAlignment.Center;
            // 
            // MultiTagPicker
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.selectedTags);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listTags);
            this.Name = "MultiTagPicker";
            this.Size = new Size(580, 433);
            this.ResumeLayout(false);
        }
    }
}
