/*
 * Lists the datalog tags held by the tags manager and lets the operator add, edit or delete them
 * with the buttons under the list, using an embedded TagDatalogEditor that covers the whole screen
 * for add and edit. OnGotFocus rebuilds the list, hides the editor and subscribes to tag create
 * and delete events and to the editor's close event. OnLostFocus clears the list and removes those
 * same subscriptions, so the two calls must come in pairs or handlers get added twice. Create and
 * delete events for datalog tags rebuild the list, and the editor closing hides it to reveal the
 * list again. Each entry point first re-invokes itself on the UI thread when called from another
 * thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class ConfigDatalogScreen : HmiScreen
    {
        #region Fields (1) 

        /// <summary>
        /// Sized to the whole screen and layered above the list; it is shown for add and edit, and
        /// showTagList hides it.
        /// </summary>
        private TagDatalogEditor editor;
        #endregion Fields 

        #region Constructors (1) 

        public ConfigDatalogScreen(string title)
            : base(title)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add the tag datalog editor
            editor = new TagDatalogEditor(this);
            this.Controls.Add(editor);
            editor.Location = new Point(0, 0);
            editor.Size = this.Size;
            // BringToFront puts the editor above the panel and buttons created in
            // InitializeComponent, so while it is visible it covers them completely.
            editor.BringToFront();

            // Skinning runs after the editor is added; applySkin does nothing while Shell is null.
            applySkin();

            // Connect the help
            this.HelpTitle = Localizer.GetRequiredString("ConfigDatalogHelpTitle");
            this.HelpText = Localizer.GetRequiredString("ConfigDatalogHelp");
        }

        #endregion Constructors 

        #region Methods (19) 

        // Public Methods (5) 

        /// <summary>
        /// Called when the screen is created
        /// </summary>
        public override void OnInitialize()
        {
            // Re-enters itself through Invoke on the thread that owns the controls and returns, so
            // control properties are only touched on the UI thread; the other handlers follow the
            // same pattern.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            // Any exception while setting the button texts is logged, and finally makes sure
            // base.OnInitialize still runs.
            try
            {
                buttonListAdd.Text = Localizer.GetRequiredString("Add");
                buttonListDelete.Text = Localizer.GetRequiredString("Delete");
                buttonListEdit.Text = Localizer.GetRequiredString("Edit");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        /// <summary>
        /// Called when the screen gets the focus
        /// </summary>
        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            // Refresh datalog list with the tags commited to the database
            loadTagList();

            // Edit stays disabled until listBoxDatalogs_OnSelectedIndexChanged reports a selected
            // row.
            buttonListEdit.Enabled = false;

            // Hides the editor, so the freshly rebuilt list is what appears when the screen gains
            // focus.
            showTagList();

            // Hook the Tags OnCreateTag event
            Shell.TagsManager.OnCreateTag += Tags_OnCreateTag;
            // Removed again in OnLostFocus; a second OnGotFocus without an OnLostFocus between
            // them would add a second handler, and each event would then rebuild the list twice.
            Shell.TagsManager.OnDeleteTag += Tags_OnDeleteTag;
            editor.OnScreenClose += OnTagDatalogEditor_Closed;
            
            base.OnGotFocus();
        }

        /// <summary>
        /// Called when the screen loses the focus
        /// </summary>
        public override void OnLostFocus()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // Recover memory
            listBoxDatalogs.Items.Clear();
            // UpdateList is called after Clear, the same way loadTagList calls it after filling,
            // so the emptied item collection reaches the control before it is hidden; loadTagList
            // calls Show again.
            listBoxDatalogs.UpdateList();
            listBoxDatalogs.Hide();                        

            // Unhook the Tags OnCreateTag event
            Shell.TagsManager.OnCreateTag -= Tags_OnCreateTag;
            // Mirrors the subscriptions made in OnGotFocus, so tag events stop rebuilding this
            // list while the screen is not focused.
            Shell.TagsManager.OnDeleteTag -= Tags_OnDeleteTag;
            editor.OnScreenClose -= OnTagDatalogEditor_Closed;

            base.OnLostFocus();
        }

        // Private Methods (14) 

        /// <summary>
        /// Apply the skin to the controls on this screen
        /// </summary>
        private void applySkin()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Nothing is skinned while Shell is null; applySkinToListItem has no such check and
            // needs Shell to be set.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelList, SkinType.Dark);
            listBoxDatalogs.BackColor = Shell.Skin.ListBackground;          
      
            HmiSkinner.Apply(buttonListAdd, SkinType.Regular);
            HmiSkinner.Apply(buttonListDelete, SkinType.Regular);
            HmiSkinner.Apply(buttonListEdit, SkinType.Regular);
        }

        /// <summary>
        /// Apply the skin to a list item
        /// </summary>
        private void applySkinToListItem(mirabyte.Mobile.TouchControls2.TouchListSimpleItem item)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<mirabyte.Mobile.TouchControls2.TouchListSimpleItem>(applySkinToListItem), item);
                return;
            }

            // Unselected rows use ListFontSizeSmall and the selected row uses ListFontSize, each
            // with its own font style from the skin.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;

            // Rows alternate colors by index: indexes 0, 2, 4 get ListBackEven and 1, 3, 5 get
            // ListBackOdd; loadTagList calls this only after the item has been added to the list.
            if (item.Index % 2 == 0)
                item.BackgroundColor = Shell.Skin.ListBackEven;
            else
                item.BackgroundColor = Shell.Skin.ListBackOdd;
        }

        /// <summary>
        /// Loads the tag datalog list with the committed data log tags in the tag manager
        /// </summary>
        private void loadTagList()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(loadTagList));
                return;
            }

            // Layout is suspended while rows are cleared and re-added, and resumed once the whole
            // list has been built.
            listBoxDatalogs.SuspendLayout();

            // Recover memory
            listBoxDatalogs.Items.Clear();

            // Load the tags
            foreach (ITag tag in Shell.TagsManager)
            {
                // Only tags whose TagType is exactly "TagDatalog" get a row; for example, a
                // manager holding five tags of which two are datalogs yields two rows.
                if (tag.TagType != "TagDatalog")
                    continue;

                var item = new mirabyte.Mobile.TouchControls2.TouchListSimpleItem(listBoxDatalogs);
                // The row's Tag holds the tag object itself; the edit and delete handlers read it
                // back by selected index and cast it to TagDatalog.
                item.Tag = tag;
                item.Text = tag.Name;

                // Add the new list item to the list
                listBoxDatalogs.Items.Add(item);
                // Apply the skin to the list item
                applySkinToListItem(item);
            }

            // Set the list
            listBoxDatalogs.UpdateList();

            // Restore the screen
            listBoxDatalogs.ResumeLayout();
            // Show undoes the Hide done in OnLostFocus.
            listBoxDatalogs.Show();
        }

        /// <summary>
        /// Shows the tags list
        /// </summary>
        private void showTagList()
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(showTagList));
                return;
            }

            // The list stays in place underneath, so hiding the editor that covers it is all it
            // takes to reveal it.
            editor.Hide();
        }

        /// <summary>
        /// Invoked when add tag button is clicked
        /// </summary>
        private void buttonListAdd_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(buttonListAdd_Click), sender, e);
                return;
            }

            // Show the tag editor
            editor.Show();

            // Initialize the view with a new datalog tag  
            editor.EditTag(null);
        }

        /// <summary>
        /// Invoked when the edit button is clicked
        /// </summary>
        private void buttonListEdit_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(buttonListEdit_Click), sender, e);
                return;
            }

            // Cache the selected index
            int idx = listBoxDatalogs.SelectedIndex;

            // Get the selected index
            if (idx < 0)
            {
                // An index of -1 means no row is selected, and the click does nothing.
                return;
            }

            // Associated tag
            var tag = listBoxDatalogs.Items[idx].Tag as TagDatalog;
            // A row whose Tag is not a TagDatalog is ignored rather than opened.
            if (tag != null)
            {
                // Initialize the editor with the tag specified
                editor.Show();
                // The editor is shown before it is loaded with the tag; when it raises
                // OnScreenClose, OnTagDatalogEditor_Closed hides it again.
                editor.EditTag(tag);
            }
        }

        /// <summary>
        /// Invoked when the delete button is clicked
        /// </summary>
        private void buttonListDelete_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(buttonListDelete_Click), sender, e);
                return;
            }

            int idx = listBoxDatalogs.SelectedIndex;
            if (idx < 0)
            {
                return;
            }

            // Associated tag
            var tag = listBoxDatalogs.Items[idx].Tag as TagDatalog;
            if (tag != null)
            {
                try
                {
                    // The tag is removed only after a Yes answer; this handler never touches the
                    // list, and rows change only when Tags_OnDeleteTag or another rebuild runs.
                    if (Shell.ShowMessageBox(Localizer.GetRequiredString("ConfirmDelete"), Localizer.GetRequiredString("ConfirmDeleteMsg"), 
                        MessageBoxButtons.YesNo, true) == DialogResult.Yes)
                    {
                        Shell.TagsManager.RemoveTag(tag);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the confirmation or from RemoveTag is shown to the
                    // operator instead of escaping the click handler.
                    Shell.ShowMessageBox("Failed to delete datalog!", ex.Message, MessageBoxButtons.OK);
                }
            }
        }

        private void Tags_OnCreateTag(object sender, TagEventArgs e)
        {
            // The tag type is tested before marshalling, so events for other tag types return on
            // the raising thread without a call to Invoke.
            if (e.Tag.TagType == "TagDatalog")
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker<object, TagEventArgs>(Tags_OnCreateTag), sender, e);
                    return;
                }

                // Refresh datalog list with the tags commited to the database
                loadTagList();
            }
        }

        private void Tags_OnDeleteTag(object sender, TagEventArgs e)
        {
            if (e.Tag.TagType == "TagDatalog")
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker<object, TagEventArgs>(Tags_OnDeleteTag), sender, e);
                    return;
                }

                // Refresh datalog list with the tags commited to the database
                loadTagList();
            }
        }


        /// <summary>
        /// Invoked when the datalog list selection changed
        /// </summary>
        private void listBoxDatalogs_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxDatalogs_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }

            // A newIndex of -1 means nothing is selected; any other index enables Edit.
            buttonListEdit.Enabled = (newIndex == -1 ? false : true);
        }

        /// <summary>
        /// Invoked when the tag editor screen closes
        /// </summary>
        private void OnTagDatalogEditor_Closed(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(OnTagDatalogEditor_Closed), sender, e);
                return;
            }

            // Only hides the editor; the list itself is rebuilt by the tag events or by
            // OnGotFocus, not here.
            showTagList();
        }

        #endregion Methods 

        #region Component-related events (4) 

        /// <summary>
        /// Dispose the components
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the components
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonListAdd = new HmiButton();
            this.buttonListDelete = new HmiButton();
            this.buttonListEdit = new HmiButton();
            this.panelList = new HmiPanel();
            this.listBoxDatalogs = new TouchListBoxA();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonListAdd
            // 
            this.buttonListAdd.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonListAdd.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonListAdd.DisabledColor = System.Drawing.Color.Empty;
            this.buttonListAdd.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonListAdd.Location = new System.Drawing.Point(31, 337);
            this.buttonListAdd.Name = "buttonListAdd";
            this.buttonListAdd.Size = new System.Drawing.Size(101, 40);
            this.buttonListAdd.TabIndex = 3;
            this.buttonListAdd.Text = "ADD";
            this.buttonListAdd.Click += new System.EventHandler(this.buttonListAdd_Click);
            // 
            // buttonListDelete
            // 
            this.buttonListDelete.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonListDelete.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonListDelete.DisabledColor = System.Drawing.Color.Empty;
            this.buttonListDelete.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonListDelete.Location = new System.Drawing.Point(471, 337);
            this.buttonListDelete.Name = "buttonListDelete";
            this.buttonListDelete.Size = new System.Drawing.Size(101, 40);
            this.buttonListDelete.TabIndex = 4;
            this.buttonListDelete.Text = "DELETE";
            this.buttonListDelete.Click += new System.EventHandler(this.buttonListDelete_Click);
            // 
            // buttonListEdit
            // 
            this.buttonListEdit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonListEdit.DisabledBackColor = System.Drawing.Color.Empty;
            this.buttonListEdit.DisabledColor = System.Drawing.Color.Empty;
            this.buttonListEdit.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonListEdit.Location = new System.Drawing.Point(241, 337);
            this.buttonListEdit.Name = "buttonListEdit";
            this.buttonListEdit.Size = new System.Drawing.Size(101, 40);
            this.buttonListEdit.TabIndex = 5;
            this.buttonListEdit.Text = "EDIT";
            this.buttonListEdit.Click += new System.EventHandler(this.buttonListEdit_Click);
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxDatalogs);
            this.panelList.Location = new System.Drawing.Point(7, 3);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(581, 328);
            // 
            // listBoxDatalogs
            // 
            this.listBoxDatalogs.Location = new System.Drawing.Point(3, 3);
            this.listBoxDatalogs.Name = "listBoxDatalogs";
            this.listBoxDatalogs.Size = new System.Drawing.Size(575, 322);
            this.listBoxDatalogs.TabIndex = 2;
            this.listBoxDatalogs.Text = "touchListBox1";
            this.listBoxDatalogs.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxDatalogs_OnSelectedIndexChanged);
            // 
            // ConfigDatalogScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.buttonListDelete);
            this.Controls.Add(this.buttonListAdd);
            this.Controls.Add(this.buttonListEdit);
            this.Name = "ConfigDatalogScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component-related events 

        #region Attributes (2) 

        private System.ComponentModel.IContainer components;
        private TouchListBoxA listBoxDatalogs;
        private HmiButton buttonListAdd;
        private HmiButton buttonListDelete;
        private HmiButton buttonListEdit;
        private HmiPanel panelList;

        #endregion Attributes 
    }
}
