/*
 * Edits a log trigger that fires at a list of specific times. Each time is held in the Tag of a
 * touch list item, and the list box is the working copy. The specificTimes array is filled from a
 * tag by Update and turned into items by initList. Reading SpecificTimes rebuilds the array from
 * the items by way of extractTimes. The add, edit and delete buttons change the items directly,
 * and the delete button is enabled only while more than one entry exists, so at least one time is
 * kept. Each list operation is sent to the UI thread through Invoke when InvokeRequired is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using mirabyte.Mobile.TouchControls2;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class TriggerTimeEditor : UserControl, ILogTriggerEditor, IHmiControl
    {
        #region Private Fields
        private SkinType skin;
        private HmiScreen screen;
        /// <summary>
        /// A snapshot only. Button edits change the list items, and this array is rebuilt from them
        /// each time SpecificTimes is read.
        /// </summary>
        private DateTime[] specificTimes;
        #endregion

        #region Construction
        public TriggerTimeEditor(HmiScreen screen)
        {
            this.screen = screen;

            this.InitializeComponent();

            lbEventTime.Text = Localizer.GetRequiredString("EventTimes");
            this.btAdd.Text = Localizer.GetRequiredString("Add");
            this.btDelete.Text = Localizer.GetRequiredString("Delete");
            this.btEdit.Text = Localizer.GetRequiredString("Edit");
        }
        #endregion

        #region Public Properties
        public SkinType Skin
        {
            get { return this.skin; }
            set
            {
                this.skin = value;

                HmiSkinner.Control(this, value);
                HmiSkinner.Apply(lbEventTime, value);
                HmiSkinner.Apply(this.btAdd, value);
                HmiSkinner.Apply(this.btDelete, value);
                HmiSkinner.Apply(this.btEdit, value);

                // The list background comes from the shell's current skin, not from value. Item
                // colors are set one item at a time in applySkinToListItem.
                this.listBoxTimes.BackColor = Shell.Skin.ListBackground;
            }
        }

        public TagDatalog.CategoryType TriggerType
        {
            get { return TagDatalog.CategoryType.SpecificTimes; }
        }

        public DateTime[] SpecificTimes
        {
            get
            {
                // Rebuilding the array first makes any adds, edits and deletes made through the
                // buttons appear in the result.
                this.extractTimes();
                return this.specificTimes;
            }
            private set
            {
                this.specificTimes = value;
                this.initList();
            }
        }
        
        #endregion

        #region Public Static Properties
        public static IHmiShell Shell
        {
            get { return HmiForm.Shell; }
        }
        #endregion

        #region Public Methods
        private void initList()
        {
            // Runs the method again on the UI thread and returns, so the list is changed only from
            // that thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.initList));
                return;
            }
            
            this.listBoxTimes.SuspendLayout();

            listBoxTimes.Items.Clear();

            foreach (DateTime dt in this.specificTimes)
            {
                this.addToList(dt);
            }

            listBoxTimes.UpdateList();

            // The first entry is selected only when nothing is selected yet, which gives the edit
            // and delete buttons a target.
            if(listBoxTimes.Items.Count > 0 && listBoxTimes.SelectedIndex < 0)
            {
                listBoxTimes.SelectedIndex = 0;
            }

            this.listBoxTimes.ResumeLayout();

            // Delete needs two or more entries. With one entry it is disabled, so the list cannot
            // be emptied from the UI.
            this.btDelete.Enabled = listBoxTimes.Items.Count > 1;
            
        }


        private void extractTimes()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker(this.extractTimes));
                return;
            }
            // Count() is the LINQ extension. The array keeps the same order as the list items.
            int count = listBoxTimes.Items.Count();

            specificTimes = new DateTime[count];
            for (int i = 0; i < count ; i++ )
            {
                // The cast holds because addToList sets each Tag to a DateTime and btEdit_Click
                // replaces it only with another DateTime.
                this.specificTimes[i] = (DateTime)listBoxTimes.Items[i].Tag;
            }
        }

        private void applySkinToList()
        {
            foreach(TouchListSimpleItem item in listBoxTimes.Items)
            {
                this.applySkinToListItem(item);
            }
        }

        private void applySkinToListItem(TouchListSimpleItem item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListSimpleItem>(this.applySkinToListItem), item);
                return;
            }
            item.TextFont = new System.Drawing.Font(Shell.Skin.HmiFontFamily,
                Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new System.Drawing.Font(Shell.Skin.HmiFontFamily,
                Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);

            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;

            // Items with even indexes (0, 2, ...) get ListBackEven and items with odd indexes get
            // ListBackOdd, which gives striped rows.
            if (item.Index % 2 == 0)
            {
                item.BackgroundColor = Shell.Skin.ListBackEven;
            }
            else
            {
                item.BackgroundColor = Shell.Skin.ListBackOdd;
            }
        }

        public void Update(TagDatalog tag)
        {
            if (tag != null && tag.SpecificTimes != null)
            {
                specificTimes = tag.SpecificTimes;
            }
            else
            {
                // A missing tag or missing times gives a single entry with the current time, so
                // the list is never empty after Update.
                specificTimes = new DateTime[] { DateTime.Now };
            }
            this.initList();
        }

        private void addToList(DateTime dt)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<DateTime>(this.addToList), dt);
                return;
            }
            // The text of the item is derived from its Tag by formatListItem. Callers must call
            // UpdateList afterwards, as initList and btAdd_Click do.
            TouchListSimpleItem item = new TouchListSimpleItem(this.listBoxTimes);
            item.Tag = dt;
            item.TextPosition.LeftSpace = 4;
            this.formatListItem(item);
            this.applySkinToListItem(item);
            this.listBoxTimes.Items.Add(item);

        }

        private void removeFromList(TouchListSimpleItem item)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListSimpleItem>(this.removeFromList), item);
                return;
            }
            this.listBoxTimes.Items.Remove(item);
        }

        private void formatListItem(TouchListSimpleItem item)
        {
            // DateTime.ToString() uses the current culture's date and time format.
            item.Text = ((DateTime)item.Tag).ToString();
        }
        #endregion

        #region ILogTriggerEditor Members

        public IList<string> Validate()
        {
            List<string> problems = new List<string>();

            if (listBoxTimes.Items.Count == 0)
            {
                // An empty list is the only problem checked. The message is a fixed string, not a
                // label text.
                problems.Add("Missing SpecificTimes");
            }

            return problems;
        }

        #endregion

        #region Event Handlers

        private void btEdit_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(this.btEdit_Click), sender, e);
                return;
            }
            int selIndex = listBoxTimes.SelectedIndex;
            if (selIndex >= 0)
            {
                TouchListSimpleItem item = (TouchListSimpleItem)listBoxTimes.Items[selIndex];
                // The stored DateTime is replaced with the editor's result and the item text is
                // refreshed. The position in the list does not change, even if the new time would
                // sort elsewhere.
                item.Tag = Shell.ShowEditor((DateTime)item.Tag);
                this.formatListItem(item);
            }
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(this.btAdd_Click), sender, e);
                return;
            }
            this.addToList(DateTime.Now);
            this.listBoxTimes.UpdateList();
            // The new item, which is the last one, is selected. If the list was empty before,
            // delete is now enabled with one entry, but the count check in btDelete_Click still
            // stops that entry from being removed.
            listBoxTimes.SelectedIndex = listBoxTimes.Items.Count - 1;
            this.btDelete.Enabled = true;
        }

        private void btDelete_Click(object sender, EventArgs e)
        {

            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(this.btDelete_Click), sender, e);
                return;
            }
            int selIndex = listBoxTimes.SelectedIndex;
            // A selection and more than one entry are required, so the last time is never removed.
            // For example, deleting one of two items leaves one, and delete is then disabled.
            if (selIndex >= 0 && listBoxTimes.Items.Count() > 1)
            {
                this.listBoxTimes.SuspendLayout();
                this.removeFromList((TouchListSimpleItem)listBoxTimes.Items[selIndex]);
                this.listBoxTimes.UpdateList();
                this.listBoxTimes.ResumeLayout();
                this.btDelete.Enabled = listBoxTimes.Items.Count > 1;
            }
        }

        private void listBoxTimes_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, int, int>(this.listBoxTimes_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            this.btEdit.Enabled = newIndex >= 0;
            // Edit needs only a selection, while delete also needs more than one entry.
            this.btDelete.Enabled = newIndex >= 0 && listBoxTimes.Items.Count() > 1;
        }

        private void TriggerTimeEditor_EnabledChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<object, EventArgs>(this.TriggerTimeEditor_EnabledChanged), sender, e);
                return;
            }
            // When the control becomes enabled, the more-than-one rule is applied to the delete
            // button again. Nothing changes here when it becomes disabled.
            if (this.Enabled)
            {
                this.btDelete.Enabled = listBoxTimes.Items.Count > 1;
            }
        }
        #endregion
    }
}
