/*
 * ShowInputPad rebuilds a touch list with one skinned item per tag, labelled by the tag's HmiLabel
 * and carrying the tag in its Tag, and preselects the given tag. SelectedTag reads the tag back
 * from the selected item. OK raises OnClose and CANCEL raises OnCancel for the caller to act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;

using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// Picks one tag out of a list, shown by its HMI label.
  /// </summary>
  internal class TagPicker : UserControl, IInputControl
  {
    #region Private Member Variables
    private TouchListBoxA listTags;
    private Button buttonOK;
    private Button buttonCancel;
    #endregion

    public TagPicker()
    {
      InitializeComponent();
    }

    public event EventHandler OnClose;
    public event EventHandler OnCancel;

    public ITag SelectedTag
    {
      get
      {
        int index = listTags.SelectedIndex;
        // Returns null when no row is selected, which covers the case of a selectedTag that was
        // not in the list.
        if (index < 0 || index >= listTags.Items.Count) return null;
        return listTags.Items[index].Tag as ITag;
      }
    }

    public void ShowInputPad(IList<ITag> tags, ITag selectedTag)
    {
      // Stays −1 when selectedTag is not among the tags; that value is then passed to
      // SelectedIndex.
      int selection = -1;
      listTags.SuspendLayout();
      listTags.Items.Clear();
      foreach (ITag tag in tags)
      {
        TouchListSimpleItem li = new TouchListSimpleItem(listTags);
        li.Text = tag.HmiLabel;
        li.Tag = tag;
        // Read before Add, so Items.Count is the index the new item is about to take. Tags are
        // compared by reference.
        if (tag == selectedTag) selection = listTags.Items.Count;
        listTags.Items.Add(li);
        li.TextFont = li.TextFontSelected = new Font("Tahoma", 14F, FontStyle.Bold);
        li.TextFontColor = HmiSkinner.Shell.Skin.ListText;
        li.TextFontColorSelected = HmiSkinner.Shell.Skin.ListSelectedText;
        li.BackgroundColorSelected = HmiSkinner.Shell.Skin.ListBackSelected;
        // Row colours alternate by index: even rows take ListBackEven, odd rows ListBackOdd.
        li.BackgroundColor = li.Index % 2 == 0 ? HmiSkinner.Shell.Skin.ListBackEven : HmiSkinner.Shell.Skin.ListBackOdd;
      }
      listTags.UpdateList();
      listTags.SelectedIndex = selection;
      listTags.ResumeLayout();
      Enabled = true;
      Show();
      BringToFront();
    }

    public void HideInputPad()
    {
      Enabled = false;
      Visible = false;
    }

    private void buttonOK_Click(object sender, EventArgs e)
    {
      EventsHelper.FireEvent(OnClose, this, EventArgs.Empty);
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      EventsHelper.FireEvent(OnCancel, this, EventArgs.Empty);
    }

    private void InitializeComponent()
    {
      this.listTags = new TouchListBoxA();
      this.buttonOK = new Button();
      this.buttonCancel = new Button();
      this.SuspendLayout();
      //
      // listTags
      //
      this.listTags.BackColor = Color.FromArgb(224, 224, 224);
      this.listTags.Location = new Point(8, 8);
      this.listTags.Name = "listTags";
      this.listTags.ScrollBarColor = Color.Gray;
      this.listTags.ScrollBarMinHeight = 20;
      this.listTags.ScrollBarWidth = 6;
      this.listTags.ShowScrollBar = true;
      this.listTags.Size = new Size(585, 332);
      //
      // buttonOK
      //
      this.buttonOK.BackColor = Color.Gray;
      this.buttonOK.Font = new Font("Tahoma", 14F, FontStyle.Bold);
      this.buttonOK.Location = new Point(8, 348);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new Size(288, 44);
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
      //
      // buttonCancel
      //
      this.buttonCancel.BackColor = Color.Gray;
      this.buttonCancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
      this.buttonCancel.Location = new Point(305, 348);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new Size(288, 44);
      this.buttonCancel.Text = "CANCEL";
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      //
      // TagPicker
      //
      this.BackColor = Color.FromArgb(64, 64, 64);
      this.Controls.Add(this.listTags);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Name = "TagPicker";
      this.Size = new Size(601, 400);
      this.ResumeLayout(false);
    }
  }
}
