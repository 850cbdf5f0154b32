/*
 * Lists the tags whose TagType is "TagEvent" from the shell's tag manager and lets the user add,
 * edit or delete them, using an editor control laid over the whole screen. Gaining focus rebuilds
 * the list and attaches handlers for tag creation, tag deletion and editor close; losing focus
 * clears the list and detaches them, so the two calls must stay paired. Add and Edit show the
 * editor on top of the list, and closing the editor hides it again. A deletion goes through the
 * tag manager, whose delete event then triggers the reload. Each UI method first re-runs itself on
 * the control's thread through Invoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using mirabyte.Mobile.TouchControls2;

using Cylavel.Tags;
using Cylavel.Common;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	public class ConfigEventScreen : HmiScreen
	{
		#region Initialization

		public ConfigEventScreen(string title)
			: base(title)
		{
			InitializeComponent();

			// The editor is created after InitializeComponent, so this.Size is already 597x393 and
			// the editor covers the list and buttons; BringToFront keeps it above them.
			editor = new TagRoundEventEditor(this);
			Controls.Add(editor);
			editor.Location = new Point(0, 0);
			editor.Size = this.Size;
			editor.BringToFront();

			applySkin();

			this.HelpTitle = Localizer.GetRequiredString("ConfigEventHelpTitle");
			this.HelpText = Localizer.GetRequiredString("ConfigEventHelp");
		}

		/// <summary>
		/// A localization failure is only logged; the finally block still runs base.OnInitialize.
		/// </summary>
		public override void OnInitialize()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnInitialize));
				return;
			}

			try
			{
				buttonListAdd.Text = Localizer.GetRequiredString("Add");
				buttonListDelete.Text = Localizer.GetRequiredString("Delete");
				buttonListEdit.Text = Localizer.GetRequiredString("Edit");

			}
			catch (Exception ex)
			{
				HmiScreen.Shell.Log.Error(String.Format("{0} OnInitialize error: {1}", this.Title, ex.Message));
			}
			finally
			{
				base.OnInitialize();
			}
		}

		/// <summary>
		/// Edit starts disabled until a selection change reports a valid index.
		/// </summary>
		public override void OnGotFocus()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnGotFocus));
				return;
			}

			// Fill in the list of tag events.
			loadTagList();
			buttonListEdit.Enabled = false;
			showTagList(); // start by showing the list of tags

			// register event hooks
			Shell.TagsManager.OnCreateTag += this.Tags_OnCreateTag;
			Shell.TagsManager.OnDeleteTag += this.Tags_OnDeleteTag;
			// These handlers are added on every focus, so OnLostFocus must remove them or each one
			// would run once per past focus.
			editor.OnScreenClose += this.OnTagEventEditor_Closed;

			base.OnGotFocus();
		}

		public override void OnLostFocus()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(OnLostFocus));
				return;
			}

			// The list is emptied and hidden while off screen; loadTagList shows it again.
			listBoxEvents.Items.Clear();
			listBoxEvents.UpdateList();
			listBoxEvents.Hide();

			// remove event hooks
			Shell.TagsManager.OnCreateTag -= this.Tags_OnCreateTag;
			Shell.TagsManager.OnDeleteTag -= this.Tags_OnDeleteTag;
			editor.OnScreenClose -= this.OnTagEventEditor_Closed;

			base.OnLostFocus();
		}

		private void applySkin()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(applySkin));
				return;
			}

			// Skin values all come from Shell.Skin, so nothing is applied without a shell.
			if (HmiScreen.Shell == null)
			{
				return;
			}

			HmiSkinner.Apply(this);			// iterates through all controls on this screen and applies skin color definitions

			HmiSkinner.Apply(panelList, SkinType.Dark);

			listBoxEvents.BackColor = Shell.Skin.ListBackground;

			HmiSkinner.Apply(buttonListAdd, SkinType.Regular);
			HmiSkinner.Apply(buttonListEdit, SkinType.Regular);
			HmiSkinner.Apply(buttonListDelete, SkinType.Regular);
		}

		/// <summary>
		/// loadTagList calls this after adding the item, so rows alternate by position: index 0
		/// gets ListBackEven, index 1 ListBackOdd, index 2 ListBackEven again.
		/// </summary>
		private void applySkinToListItem(TouchListSimpleItem item)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<TouchListSimpleItem>(applySkinToListItem), item);
				return;
			}

			item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
			item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
			item.TextFontColor = Shell.Skin.ListText;
			item.TextFontColorSelected = Shell.Skin.ListSelectedText;
			item.BackgroundColorSelected = Shell.Skin.ListBackSelected;

			if ((item.Index % 2) == 0)
			{
				//Even items
				item.BackgroundColor = Shell.Skin.ListBackEven;
			}
			else
			{
				//Odd items
				item.BackgroundColor = Shell.Skin.ListBackOdd;
			}
		}

		private void loadTagList()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(loadTagList));
				return;
			}

			// Layout is suspended while the whole list is rebuilt, then resumed after UpdateList.
			listBoxEvents.SuspendLayout(); 

			listBoxEvents.Items.Clear();

			foreach (ITag tag in Shell.TagsManager)
			{
				if (tag.TagType != "TagEvent")
				{
					continue;
				}

				TouchListSimpleItem li = new TouchListSimpleItem(listBoxEvents);
				// The tag is kept on the list item so Edit and Delete can read it back from the
				// selected row.
				li.Tag = tag;
				li.Text = tag.HmiLabel;

				listBoxEvents.Items.Add(li);
				applySkinToListItem(li);
			}

			listBoxEvents.UpdateList();

			listBoxEvents.ResumeLayout();
			listBoxEvents.Show();
		}

		private void showTagList()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(showTagList));
				return;
			}

			this.editor.Hide();
		}

		private void buttonListAdd_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<object, EventArgs>(buttonListAdd_Click), sender, e);
				return;
			}
			
			// Add passes null to the editor, where Edit passes the selected TagEvent.
			editor.Show();
			this.editor.Edit(null);
		}

		private void buttonListEdit_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<object, EventArgs>(buttonListEdit_Click), sender, e);
				return;
			}

			// An index of -1 means nothing is selected; a row whose Tag is not a TagEvent is
			// ignored.
			int index = listBoxEvents.SelectedIndex;
			if (index < 0)
				return;
			TagEvent tagEvent = listBoxEvents.Items[index].Tag as TagEvent;
			if (tagEvent != null)
			{
				editor.Show();
				this.editor.Edit(tagEvent);
			}
		}

		private void buttonListDelete_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<object, EventArgs>(buttonListDelete_Click), sender, e);
				return;
			}

			int index = listBoxEvents.SelectedIndex;
			if (index < 0)
				return;
			TagEvent tagEvent = listBoxEvents.Items[index].Tag as TagEvent;
			if (tagEvent != null)
			{
				try
				{
					// The list is not reloaded here; Tags_OnDeleteTag does that when the manager
					// raises OnDeleteTag. A failure is shown in a message box instead.
					HmiScreen.Shell.TagsManager.RemoveTag(tagEvent);
				}
				catch (Exception ex)
				{
					HmiScreen.Shell.ShowMessageBox("Failed to delete datalog!", ex.Message, MessageBoxButtons.OK);
				}
			}
		}

		private void listBoxEvents_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<object, int, int>(listBoxEvents_OnSelectedIndexChanged), sender, oldIndex, newIndex);
				return;
			}

			// Only Edit is toggled; Delete checks the selected index itself.
			buttonListEdit.Enabled = (newIndex != -1);
		}

		#region tag management event handlers

		private void Tags_OnCreateTag(object sender, TagEventArgs e)
		{
			// The type test runs before any thread switch, so non-event tags are dropped at once
			// and cause no reload.
			if (e.Tag.TagType == "TagEvent")
			{
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker<object, TagEventArgs>(Tags_OnCreateTag), sender, e);
					return;
				}

				loadTagList();
			}
		}

		private void Tags_OnDeleteTag(object sender, TagEventArgs e)
		{
			if (e.Tag.TagType == "TagEvent")
			{
				if (this.InvokeRequired)
				{
					this.Invoke(new MethodInvoker<object, TagEventArgs>(Tags_OnDeleteTag), sender, e);
					return;
				}

				loadTagList();
			}
		}

		/// <summary>
		/// Closing the editor only hides it; the list itself is refreshed by the tag create and
		/// delete handlers.
		/// </summary>
		private void OnTagEventEditor_Closed(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker<object, EventArgs>(OnTagEventEditor_Closed), sender, e);
				return;
			}

			showTagList();
		}

		#endregion

		#endregion Initialization

		#region Designer Code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.listBoxEvents = new Cylavel.HMI.Controls.TouchListBoxA();
			this.buttonListAdd = new Cylavel.HMI.Controls.HmiButton();
			this.buttonListDelete = new Cylavel.HMI.Controls.HmiButton();
			this.buttonListEdit = new Cylavel.HMI.Controls.HmiButton();
			this.panelList = new Cylavel.HMI.Controls.HmiPanel();
			this.panelList.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxEvents
			// 
			this.listBoxEvents.Location = new System.Drawing.Point(3, 3);
			this.listBoxEvents.Name = "listBoxEvents";
			this.listBoxEvents.Size = new System.Drawing.Size(575, 319);
			this.listBoxEvents.TabIndex = 2;
			this.listBoxEvents.Text = "touchListBox1";
			this.listBoxEvents.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listBoxEvents_OnSelectedIndexChanged);
			// 
			// buttonListAdd
			// 
			this.buttonListAdd.DialogResult = System.Windows.Forms.DialogResult.None;
			this.buttonListAdd.DisabledBackColor = System.Drawing.Color.Empty;
			this.buttonListAdd.DisabledColor = System.Drawing.Color.Empty;
			this.buttonListAdd.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.buttonListAdd.Location = new System.Drawing.Point(31, 334);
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
			this.buttonListDelete.Location = new System.Drawing.Point(474, 334);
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
			this.buttonListEdit.Location = new System.Drawing.Point(243, 334);
			this.buttonListEdit.Name = "buttonListEdit";
			this.buttonListEdit.Size = new System.Drawing.Size(101, 40);
			this.buttonListEdit.TabIndex = 5;
			this.buttonListEdit.Text = "EDIT";
			this.buttonListEdit.Click += new System.EventHandler(this.buttonListEdit_Click);
			// 
			// panelList
			// 
			this.panelList.Controls.Add(this.listBoxEvents);
			this.panelList.Location = new System.Drawing.Point(7, 3);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(581, 325);
			// 
			// ConfigEventScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelList);
			this.Controls.Add(this.buttonListDelete);
			this.Controls.Add(this.buttonListAdd);
			this.Controls.Add(this.buttonListEdit);
			this.Name = "ConfigEventScreen";
			this.Size = new System.Drawing.Size(597, 393);
			this.panelList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private TouchListBoxA listBoxEvents;
		private HmiButton buttonListAdd;
		private HmiButton buttonListDelete;
		private HmiButton buttonListEdit;
		private HmiPanel panelList;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Its visibility decides which view is shown: when hidden, the list and buttons beneath it
		/// are visible.
		/// </summary>
		private TagRoundEventEditor editor;

		#endregion
	}
}
