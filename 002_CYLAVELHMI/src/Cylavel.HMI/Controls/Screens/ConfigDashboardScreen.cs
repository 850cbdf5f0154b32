/*
 * Lets the user choose which tags appear on the dashboard. The left list holds every tag whose
 * CanDashboard is true, sorted by HmiLabel, and the right list holds those with IsDashboard set.
 * Each dashboard item's Tag points to its item in the tags list, whose Tag is the ITag; this link
 * lets a selection in one list be mirrored in the other. OnGotFocus builds both lists, the add and
 * remove buttons flip IsDashboard and the checkmark, and OnLostFocus flushes the tags and empties
 * both lists. Each override and event handler re-invokes itself on the UI thread when called from
 * another thread.
 */
using System;
using System.Linq;
using mirabyte.Mobile.TouchControls2;
using System.Windows.Forms;
using System.Drawing;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens {
    public partial class ConfigDashboardScreen : HmiScreen {
        /// <summary>
        /// Last selected dashboard index, or -1 for none. OnGotFocus derives it from the remembered
        /// tag selection, and MouseUp and ScrollDecelEnd pass it to selectIfInView. The change
        /// handler returns before updating it when the new index is -1, so clearing the selection
        /// leaves the old value in place.
        /// </summary>
        private int selectedDashIndex = -1;
        /// <summary>
        /// Last non-negative index selected in the tags list. It survives OnLostFocus, so
        /// OnGotFocus can reuse it after the lists are rebuilt.
        /// </summary>
        private int selectedTagIndex = -1;

        public ConfigDashboardScreen(string title)
            : base(title) {
            InitializeComponent();
            applySkin();
            HelpTitle = Localizer.GetRequiredString("ConfigDashboardHelpTitle");
            HelpText = Localizer.GetRequiredString("ConfigDashboardHelp");
        }

        #region HmiScreen Overrides

        /// <summary>
        /// Replaces the designer's label texts with localized strings. Any exception is logged with
        /// the screen title, and the finally block still calls base.OnInitialize.
        /// </summary>
        public override void OnInitialize() {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }
            try {
                labelDash.Text = Localizer.GetRequiredString("Dashboard");
                labelTags.Text = Localizer.GetRequiredString("AvailableTags");
            }
           catch(Exception e) {
               Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, e.Message));
           }
           finally {
               base.OnInitialize();
           }
        }
        public override void OnGotFocus() {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }
            TouchListDefaultItemA item;
            // Both buttons stay disabled until a selection-change handler finds something they can
            // act on.
            buttonAdd.Enabled = false;
            buttonRemove.Enabled = false;
            listBoxTags.SuspendLayout();
            listBoxDash.SuspendLayout();
            // addToList puts every tag in the tags list and each IsDashboard tag in the dashboard
            // list, in this order. Because of that, the dashboard list also starts out sorted by
            // HmiLabel.
            var tagList = Shell.TagsManager.Where(t => t.CanDashboard).OrderBy(t => t.HmiLabel);
            foreach (ITag tag in tagList) {
                addToList(tag);
            }
            listBoxTags.UpdateList();
            listBoxDash.UpdateList();
            listBoxTags.setIndexInRange(selectedTagIndex);
            listBoxTags.ResumeLayout();
            listBoxTags.Show();

            // Derives the dashboard selection from the remembered tag. For example, if tag index 3
            // is on the dashboard at position 1, selectedDashIndex becomes 1; if that tag is not
            // on the dashboard, findMatchingDashItem gives -1.
            if (selectedTagIndex >= 0) {
                item = (TouchListDefaultItemA)listBoxTags.Items[selectedTagIndex];
                selectedDashIndex = findMatchingDashItem(item);
            }
            else {
                selectedDashIndex = -1;
            }
            listBoxDash.SelectedIndex = selectedDashIndex;
            listBoxDash.ResumeLayout();
            listBoxDash.Show();

            base.OnGotFocus();
        }

        public override void OnLostFocus() {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }
            // Flush all dashboard tags immediately since
            // some of the changes may have just been committed
            Cylavel.Library.Utility.Tags.ForceImmediateFlush(Shell.TagsManager);
            try {
                // Every item is disposed before its collection is cleared. The lists are rebuilt
                // from Shell.TagsManager on the next OnGotFocus. Any error is logged, and the
                // finally block still runs base.OnLostFocus.
                foreach (TouchListDefaultItemA item in listBoxDash.Items) {
                    item.Dispose();
                }

                listBoxDash.Items.Clear();
                listBoxDash.UpdateList();
                listBoxDash.Hide();

                foreach (TouchListDefaultItemA item in listBoxTags.Items) {
                    item.Dispose();
                }
                listBoxTags.Items.Clear();
                listBoxTags.UpdateList();
                listBoxTags.Hide();
            }
           catch(Exception e) {
               Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, e.Message));
           }
           finally {
               base.OnLostFocus();
           }
        }
        #endregion

        #region UI Methods
        private void applySkin() {
            if (Shell == null) {
                return;
            }
            if (InvokeRequired) {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // The list boxes take their colour straight from Shell.Skin.ListBackground, while
            // their surrounding panels use the Dark skin.
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(buttonAdd, SkinType.Regular);
            HmiSkinner.Apply(buttonRemove, SkinType.Regular);
            HmiSkinner.Apply(labelTags, SkinType.Regular);
            HmiSkinner.Apply(labelDash, SkinType.Regular);
            listBoxTags.BackColor = Shell.Skin.ListBackground;
            HmiSkinner.Apply(panelTags, SkinType.Dark);
            listBoxDash.BackColor = listBoxTags.BackColor = Shell.Skin.ListBackground;
            HmiSkinner.Apply(panelDash, SkinType.Dark);
        }

        private void applySkinToListItem(TouchListDefaultItemA item) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            // The selected and unselected fonts are the same: 80% of ListFontSizeSmall. For
            // example, a size of 15 gives 12.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 0.8f, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 0.8f, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.ShowSubText = false;
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 4;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;

            // Odd and even rows get different backgrounds, but both selected colours are
            // ListBackSelected, so a selected row looks the same wherever it falls.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        // Adds the given tag to entire dashboard tags list (listBoxTags)
        // and optionally, the current dashboard list (listBoxDash) if tag.IsDashboard is true
        private void addToList(ITag tag) {
            // The tags-list item carries the ITag itself in Tag. The dashboard items reach the
            // ITag through this item.
            TouchListDefaultItemA newItem = new TouchListDefaultItemA(listBoxTags);
            newItem.Text = tag.HmiLabel;
            newItem.Tag = tag;
            formatListItem(newItem);

            // Turn off the checkbox by default.  Only switch it on in the dashboard list
            newItem.LeftIconPosition.LeftSpace = 4;
            newItem.ShowLeftIcon = false;
            newItem.LeftIcon = Shell.GetAlphaImage("checkmark_small");

            if (tag.IsDashboard) {
                newItem.ShowLeftIcon = true;
                addToDashList(newItem);
            }

            listBoxTags.Items.Add(newItem);
            applySkinToListItem(newItem);
        }

        /// <summary>
        /// Creates the dashboard counterpart of a tags-list item. Reaching the ITag from a
        /// dashboard item takes two casts: the dashboard item's Tag gives the tags-list item, and
        /// that item's Tag gives the ITag. The new item is returned so buttonAdd_Click can select
        /// it after sorting.
        /// </summary>
        private TouchListDefaultItemA addToDashList(TouchListDefaultItemA tagItem) {
            TouchListDefaultItemA dashItem = new TouchListDefaultItemA(listBoxDash);
            dashItem.Text = ((ITag)tagItem.Tag).HmiLabel;
            dashItem.Tag = tagItem;    // hold onto tag item so we can easily ref it later
            formatListItem(dashItem);

            listBoxDash.Items.Add(dashItem);
            applySkinToListItem(dashItem);

            return dashItem;
        }

        /// <summary>
        /// Both lists use trimmed text with a margin of 24 on each side. The left margin leaves
        /// room for the checkmark icon, which sits at LeftSpace 4.
        /// </summary>
        private void formatListItem(TouchListDefaultItemA item) {
            item.TrimText = true;
            item.TextPosition.LeftSpace = 24;
            item.TextPosition.RightSpace = 24;
        }

        // Verify that the given tag item still exists in dashboard list and is correctly marked as a dashboard item.
        // The HMI code may be allowed to remove the tag from the dashboard list, in which case we would want
        // to signify that the tag item no longer exists in the dashboard list.
        // Returns dash list index of matching tag item or -1 if not found
        private int findMatchingDashItem(TouchListDefaultItemA item) {
            int retVal;
            try {
                // Matches by reference to the tags-list item, not by label, so tags with the same
                // HmiLabel stay distinct. Any exception is treated the same as not found.
                retVal = listBoxDash.Items.FindIndex(x => x.Tag == item);
            }
            catch {
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// Takes the selected dashboard item off the dashboard. It clears IsDashboard on its ITag
        /// and hides the checkmark on the linked tags-list item, then removes and disposes the
        /// dashboard item.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, EventArgs>(buttonRemove_Click), sender, e);
                return;
            }

            // Remove selected tag item from the dashboard list.  Select the last previously viewable item
            // of the dashboard list afterwards if a valid item still exists.
            int currentDashIndex = listBoxDash.SelectedIndex;
            if (currentDashIndex < 0)            // no selection
                return;

            if (listBoxDash.Items.Count <= 0)        // nothing to select
                return;

            // Read before the removal changes the list.
            int lastViewIndex = listBoxDash.LastViewableItemIndex;

            listBoxDash.SuspendLayout();

            // remove selected item from list box
            TouchListDefaultItemA selectedItem = (TouchListDefaultItemA)listBoxDash.Items[currentDashIndex];

            TouchListDefaultItemA refItem = (TouchListDefaultItemA)selectedItem.Tag;
            ITag tag = (ITag)refItem.Tag;
            tag.IsDashboard = false;
            refItem.ShowLeftIcon = false;

            // The tag is no longer on the dashboard, so it can be added again.
            buttonAdd.Enabled = true;

            listBoxDash.Items.RemoveAt(selectedItem.Index);
            selectedItem.Dispose();

            listBoxDash.UpdateList();
            listBoxDash.ResumeLayout();

            if (listBoxDash.Items.Count > 0) {
                // Assigning lastViewIndex and then -1 leaves nothing selected in the dashboard
                // list. When the list becomes empty, Remove is disabled instead.
                listBoxDash.SelectedIndex = lastViewIndex;
                listBoxDash.SelectedIndex = -1;
            }
            else {
                buttonRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Puts the selected tag on the dashboard. It sets IsDashboard, shows the checkmark and
        /// appends a linked dashboard item. Disabling Add stops the same tag from being added
        /// twice; listBoxTags_OnSelectedIndexChanged only re-enables it for a tag that is not on
        /// the dashboard.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, EventArgs>(buttonAdd_Click), sender, e);
                return;
            }

            // Add tag item that is currently selected to the dashboard list.  Select the new item
            // of the dashboard list afterwards.
            int currentTagIndex = listBoxTags.SelectedIndex;
            if (currentTagIndex < 0)            // no selection
                return;

            int lastViewIndex = listBoxDash.LastViewableItemIndex;

            listBoxDash.SuspendLayout();

            // add to dashboard
            TouchListDefaultItemA selectedItem = (TouchListDefaultItemA)listBoxTags.Items[currentTagIndex];

            ITag tag = (ITag)selectedItem.Tag;
            tag.IsDashboard = true;
            selectedItem.ShowLeftIcon = true;

            buttonAdd.Enabled = false;

            TouchListDefaultItemA newItem = addToDashList(selectedItem);
            // Re-sorts the list by Text so the appended item moves to its alphabetical place. This
            // keeps the order OnGotFocus produced.
            listBoxDash.Items.Sort((x, y) => string.Compare(((TouchListDefaultItemA)x).Text, ((TouchListDefaultItemA)y).Text));

            listBoxDash.UpdateList();
            // The new item is selected only after the sort and UpdateList, so its Index comes from
            // the reordered list. For example, adding Flow to Alpha, Speed selects position 1.
            listBoxDash.SelectedIndex = newItem.Index;
            listBoxDash.ResumeLayout();
        }

        /// <summary>
        /// Mirrors a tags-list click into the dashboard list. A tag already on the dashboard has
        /// its dashboard item selected, or -1 if no link is found. Any other tag clears the
        /// dashboard selection, and the dashboard change handler then disables Remove. Cast
        /// failures and similar errors are logged.
        /// </summary>
        private void listBoxTags_ItemClick(object sender, ItemEventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, ItemEventArgs>(listBoxTags_ItemClick), sender, e);
                return;
            }

            int tagIndex = listBoxTags.SelectedIndex;
            if (tagIndex < 0)       // no selection
                return;

            try {
                TouchListDefaultItemA tagItem = (TouchListDefaultItemA)e.Item;
                ITag tag = (ITag)tagItem.Tag;

                if (tag.IsDashboard) {
                    // already inside dashboard list., find corresponding item and select it
                    int dashIndex = findMatchingDashItem(tagItem);
                    listBoxDash.SelectedIndex = dashIndex;
                }
                else {
                    // dash list can add.  Make sure all dash items are unselected
                    listBoxDash.SelectedIndex = -1;
                }
            }
           catch(Exception ex) {
               Shell.Log.Error(string.Format("{0} listBoxTags_ItemClick error: {1}", Title, ex.Message));
           }
        }

        /// <summary>
        /// Selects the linked tags-list item through the Index stored on the dashboard item's
        /// reference. Because that tag is on the dashboard, the tags change handler leaves Add
        /// disabled.
        /// </summary>
        private void listBoxDash_ItemClick(object sender, ItemEventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, ItemEventArgs>(listBoxDash_ItemClick), sender, e);
                return;
            }

            int dashIndex = listBoxDash.SelectedIndex;
            if (dashIndex < 0)      // no selection
                return;

            try {
                TouchListDefaultItemA dashItem = (TouchListDefaultItemA)e.Item;
                TouchListDefaultItemA refItem = (TouchListDefaultItemA)dashItem.Tag;

                listBoxTags.SelectedIndex = refItem.Index;
            }
           catch(Exception ex) {
               Shell.Log.Error(string.Format("{0} listBoxDash_ItemClick error: {1}", Title, ex.Message));
           }
        }

        private void listBoxTags_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, int, int>(listBoxTags_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // Add is enabled only for a selected tag that exists, carries an ITag and is not on
            // the dashboard. Every other path leaves it disabled.
            buttonAdd.Enabled = false;
            if (newIndex < 0)
                return;

            // Remembered before the null checks, so even an unusable item still updates the index
            // that focus and scroll handlers restore.
            selectedTagIndex = newIndex;
            var selectedItem = listBoxTags.Items[newIndex] as TouchListDefaultItemA;
            if (selectedItem == null)
                return;

            var tag = selectedItem.Tag as ITag;
            if (tag == null)
                return;

            if (!tag.IsDashboard) {
                buttonAdd.Enabled = true;
            }
        }

        private void listBoxDash_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, int, int>(listBoxDash_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // Any valid index enables Remove, because every dashboard item represents a removable
            // tag.
            buttonRemove.Enabled = false;
            if (newIndex < 0)
                return;

            selectedDashIndex = newIndex;
            buttonRemove.Enabled = true;
        }

        private void listBoxTags_MouseUp(object sender, MouseEventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxTags_MouseUp), sender, e);
                return;
            }

            // After a touch is released, the remembered index is reapplied through selectIfInView.
            listBoxTags.selectIfInView(selectedTagIndex);
        }

        private void listBoxDash_MouseUp(object sender, MouseEventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxDash_MouseUp), sender, e);
                return;
            }

            // Same as the tags list, using the remembered dashboard index.
            listBoxDash.selectIfInView(selectedDashIndex);
        }

        private void listBoxTags_ScrollDecelEnd(object sender, EventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxTags_ScrollDecelEnd), sender, e);
                return;
            }

            // When a flick scroll stops, the remembered tag selection is reapplied the same way as
            // after a touch release.
            listBoxTags.selectIfInView(selectedTagIndex);
        }

        private void listBoxDash_ScrollDecelEnd(object sender, EventArgs e) {
            // must Invoke for correct thread
            if (InvokeRequired) {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxDash_ScrollDecelEnd), sender, e);
                return;
            }

            // When a flick scroll stops, the remembered dashboard selection is reapplied.
            listBoxDash.selectIfInView(selectedDashIndex);
        }
        #endregion
    }
}
