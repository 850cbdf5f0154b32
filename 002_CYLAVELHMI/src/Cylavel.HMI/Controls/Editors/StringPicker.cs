/*
 * ShowInputPad fills a touch list with one skinned item per Tuple and keeps the list, so
 * SelectedObject can map the selected row back to its Tuple. OK raises OnClose and CANCEL raises
 * OnCancel. The caller then reads SelectedObject and calls HideInputPad.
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
  /// Picks one entry out of a list of labelled objects.
  /// </summary>
  public class StringPicker : UserControl, IInputControl
  {
    /// <summary>
    /// A label shown in the list and the object it stands for.
    /// </summary>
    public class Tuple
    {
      public string Label;
      public object Tag;
    }

    public static Tuple CreateTuple(string label, object tag)
    {
      Tuple t = new Tuple();
      t.Label = label;
      t.Tag = tag;
      return t;
    }

    #region Private Member Variables
    private IList<Tuple> list;
    private TouchListBoxA listItems;
    private Button buttonOK;
    private Button buttonCancel;
    #endregion

    public StringPicker()
    {
      InitializeComponent();
    }

    public event EventHandler OnClose;
    public event EventHandler OnCancel;

    public Tuple SelectedObject
    {
      get
      {
        int index = listItems.SelectedIndex;
        // Returns null when no list has been shown, when no row is selected, or when the index
        // falls outside the list kept from the last ShowInputPad.
        if (list == null || index < 0 || index >= list.Count) return null;
        return list[index];
      }
    }

    public void ShowInputPad(IList<Tuple> list, int selection)
    {
      this.list = list;
      // Layout is suspended while the items are replaced and the selection is set, then resumed
      // once at the end.
      listItems.SuspendLayout();
      listItems.Items.Clear();
      foreach (Tuple t in list)
      {
        TouchListSimpleItem li = new TouchListSimpleItem(listItems);
        li.Text = t.Label;
        // The item's Tag carries the Tuple itself, while SelectedObject looks it up by index in
        // the kept list.
        li.Tag = t;
        listItems.Items.Add(li);
        // The skin is applied after the item is added and uses the item's Index to alternate row
        // colours: even rows take ListBackEven, odd rows ListBackOdd.
        applyItemSkin(li);
      }
      listItems.UpdateList();
      listItems.setIndexInRange(selection);
      listItems.ResumeLayout();
      Enabled = true;
      Show();
      BringToFront();
    }

    public void HideInputPad()
    {
      Enabled = false;
      Visible = false;
    }

    private void applyItemSkin(TouchListSimpleItem item)
    {
      item.TextFont = item.TextFontSelected = new Font("Tahoma", 14F, FontStyle.Bold);
      item.TextFontColor = HmiSkinner.Shell.Skin.ListText;
      item.TextFontColorSelected = HmiSkinner.Shell.Skin.ListSelectedText;
      item.BackgroundColorSelected = HmiSkinner.Shell.Skin.ListBackSelected;
      item.BackgroundColor = item.Index % 2 == 0 ? HmiSkinner.Shell.Skin.ListBackEven : HmiSkinner.Shell.Skin.ListBackOdd;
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
      this.listItems = new TouchListBoxA();
      this.buttonOK = new Button();
      this.buttonCancel = new Button();
      this.SuspendLayout();
      //
      // listItems
      //
      this.listItems.BackColor = Color.FromArgb(224, 224, 224);
      this.listItems.Location = new Point(8, 8);
      this.listItems.Name = "listItems";
      this.listItems.ScrollBarColor = Color.Gray;
      this.listItems.ScrollBarMinHeight = 20;
      this.listItems.ScrollBarWidth = 6;
      this.listItems.ShowScrollBar = true;
      this.listItems.Size = new Size(378, 295);
      //
      // buttonOK
      //
      this.buttonOK.BackColor = Color.Gray;
      this.buttonOK.Font = new Font("Tahoma", 14F, FontStyle.Bold);
      this.buttonOK.Location = new Point(8, 311);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new Size(185, 44);
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
      //
      // buttonCancel
      //
      this.buttonCancel.BackColor = Color.Gray;
      this.buttonCancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
      this.buttonCancel.Location = new Point(201, 311);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new Size(185, 44);
      this.buttonCancel.Text = "CANCEL";
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      //
      // StringPicker
      //
      this.BackColor = Color.FromArgb(64, 64, 64);
      this.Controls.Add(this.listItems);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Name = "StringPicker";
      this.Size = new Size(394, 363);
      this.ResumeLayout(false);
    }
  }
}
