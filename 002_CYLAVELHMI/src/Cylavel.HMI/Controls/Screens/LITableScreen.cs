/*
 * The string tag named by targetTable holds a comma-separated list of TagListDouble tag names, and
 * each tag fills one aligned column of text on every list line; the first tag's value length sets
 * the number of data lines. OnInitialize resolves the tags and calls InitTable, which snapshots
 * their values into DataArray and CurrentDataArray and fills the list with a header item plus one
 * item per data line. UpdateTableValues recomputes column widths and passes every item to
 * UpdateItem, which may copy fresh tag values and re-render the text through FormatItem and
 * FormatEntry. While the screen has focus, a value change on any column tag triggers
 * UpdateTableValues again. Columns are aligned by prepending spaces whose count comes from
 * measured text widths in the list font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.HMI.Controls;
using System.Linq;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Screen to show a table built from list tags
    /// Width x Height = 582x390 (default)
    /// </summary>
    public class LITableScreen : HmiScreen
    {
        /// <summary>
        /// Passed to the list box after it is filled; -1 requests no particular selection.
        /// </summary>
        private int selectedIndex = -1;
        string targetTable = string.Empty;
        /// <summary>
        /// Indexed [tag][data line]; InitTable fills it from each tag's Value, CommitTagChange
        /// overwrites single lines, and ItemChanged compares it with CurrentDataArray.
        /// </summary>
        double[][] DataArray;
        /// <summary>
        /// Same shape as DataArray; FormatEntry reads the displayed values from here.
        /// </summary>
        double[][] CurrentDataArray;
        Cylavel.Tags.TagListDouble[] dataTags;
        /// <summary>
        /// True until InitTable's first pass, which forces every item to be formatted; later passes
        /// go through ItemChanged.
        /// </summary>
        private bool ForceDataRefresh = true;
        /// <summary>
        /// When true, UpdateItem copies the tags' current values into both snapshots before it
        /// re-renders a line.
        /// </summary>
        private bool TakeTagValues = true;
        /// <summary>
        /// Pixel width of one space in the list font, used to turn leftover pixels into a number of
        /// padding spaces.
        /// </summary>
        private float spaceWeight = 1.0f;
        /// <summary>
        /// One entry per column tag; only Width is used, as the pixel width of that column's slot.
        /// </summary>
        private SizeF[] rowWidths;
        /// <summary>
        /// Number of data lines; stays -1 until OnInitialize succeeds, in which case InitTable adds
        /// only the header item.
        /// </summary>
        private int tableSize = -1;
        private System.ComponentModel.IContainer components;
        private HmiRoundPanel pnlList;
        private HmiLabel lbTitle;
        private TouchListBoxA listBoxFlow;
        private HmiButton btApply;

        /// <summary>
        /// Create the screen
        /// </summary>
        public LITableScreen(string title, string table)
            : base(title)
        {
            InitializeComponent();
            targetTable = table;
            applySkin();
        }

        public override void OnInitialize()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(OnInitialize));
                return;
            }
            try
            {
                Cylavel.Tags.TagString DummyTag = null;
                // A missing table tag leaves DummyTag null and leads to the ArgumentException
                // below.
                Shell.TagsManager.TryFindByName<TagString>(targetTable, out DummyTag);
                if (DummyTag != null)
                {
                    this.lbTitle.Text = DummyTag.HmiLabel;
                    this.btApply.Text = Common.Localizer.GetRequiredString("Apply");
                    // For example a ValueStr of "FLOW_A,FLOW_B" gives two column tags and arrays
                    // of length 2.
                    string[] splitstring = DummyTag.ValueStr.Split(',');
                    int size = splitstring.Length;
                    dataTags = new TagListDouble[size];
                    rowWidths = new SizeF[size];
                    DataArray = new double[size][];
                    CurrentDataArray = new double[size][];

                    for (int index = 0; index < size; index++)
                    {
                        // Any name that does not resolve aborts initialization; the catch below
                        // then shows the error title, and the arrays remain partly filled.
                        if (!Shell.TagsManager.TryFindByName<Cylavel.Tags.TagListDouble>(splitstring[index], out dataTags[index]))
                        {
                            throw new System.ArgumentException("Could not load target table Tag: " + targetTable + "Row:" + splitstring[index]);
                        }
                    }
                    // The line count is taken from the first tag only.
                    if (dataTags.Length > 0)
                        tableSize = dataTags.First().Value.Length;
                    else
                        tableSize = -1;

                    InitTable();                        
                }
                else
                {
                    throw new System.ArgumentException("Could not load target table Tag: " + targetTable);
                }
            }
            catch (Exception ex)
            {
                // Every initialization failure ends here: the title shows a localized error text
                // and the message is logged.
                this.lbTitle.Text = Common.Localizer.GetRequiredString("ErrorLoadingTable");
                Shell.Log.Error(string.Format("Failed to initialize LI Table screen: {0}", ex.Message));
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.OnGotFocus));
                return;
            }
            try
            {
                // Refreshes before subscribing; if initialization failed, dataTags is null and the
                // exception is caught and logged below, and base.OnGotFocus still runs.
                UpdateTableValues();
                foreach (Cylavel.Tags.TagListDouble data in this.dataTags)
                {
                    data.OnTagValueChange += onDataChange;
                }
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnGotFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnGotFocus();
            }
        }

        public override void OnLostFocus() 
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.OnLostFocus));
                return;
            }
            try
            {
                // Removes exactly the handlers added in OnGotFocus so a hidden screen gets no tag
                // callbacks.
                foreach (Cylavel.Tags.TagListDouble data in this.dataTags)
                {
                    data.OnTagValueChange -= onDataChange;
                }
            }
            catch (Exception e)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", Title, e.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void InitTable()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(InitTable));
                return;
            }
            listBoxFlow.Items.Clear();
            this.listBoxFlow.SuspendLayout();

            for (int j = 0; j < dataTags.Length; j++)
            {
                // Both snapshots start from each tag's current Value.
                DataArray[j] = dataTags[j].Value;
                CurrentDataArray[j] = dataTags[j].Value;
            }
            // Item 0 is the header and items 1 to tableSize are data lines; for example tableSize
            // 10 gives 11 items.
            for (int i = 0; i < tableSize + 1; i++)
            {
                TouchListDefaultItemA item = initItem(i == 0);
                this.listBoxFlow.Items.Add(item);
            }
            // Runs while ForceDataRefresh is still true, so every item gets its text; clearing the
            // flag afterwards lets later updates go through ItemChanged.
            UpdateTableValues();

            ForceDataRefresh = false;
            this.listBoxFlow.UpdateList();
            this.listBoxFlow.setIndexInRange(this.selectedIndex);
            this.listBoxFlow.ResumeLayout();
            this.listBoxFlow.Show();
        }

        /// <summary>
        /// On Tables Tag change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onDataChange(object sender, TagEventArgs e) 
        {
            UpdateTableValues();
        }

        private void UpdateTableValues()
        {
            using (System.Drawing.Graphics g = this.CreateGraphics())
            using (Font f = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle))
            {
                int i;
                // Measured again on each pass because the skin font defines the padding unit.
                spaceWeight = g.MeasureString(" ", f).Width;
                for (i = 0; i < dataTags.Length; i++)
                {
                    rowWidths[i] = new SizeF(0.0f, 0.0f);
                    // Width is split evenly in integer pixels, minus 5: a 425-pixel list with 2
                    // tags gives 425 / 2 = 212, then 207.
                    rowWidths[i].Width = this.listBoxFlow.Width / dataTags.Length-5;
                }

                // Includes the header item, so header labels are realigned along with the data
                // lines.
                foreach (TouchListDefaultItemA item in this.listBoxFlow.Items)
                {
                    UpdateItem(item, g);
                }
            }
        }

        private void UpdateTags()
        {
        }

        private void applySkin()
        {
            // Without a Shell there is no skin to read, so styling is skipped.
            if (Shell == null)
            {
                return;
            }
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(this.lbTitle, SkinType.Regular); 
            HmiSkinner.Apply(this.pnlList, SkinType.Regular);
            this.listBoxFlow.BackColor = Shell.Skin.ListBackground;
            HmiSkinner.Apply(this.btApply, SkinType.Regular);
        }

        private void applySkinToListItem(TouchListDefaultItemA item, bool header)
        {
            if (this.InvokeRequired)
            {
                // Re-invoked on the UI thread with the same item and header flag.
                this.Invoke(new Common.MethodInvoker<TouchListDefaultItemA, bool>(this.applySkinToListItem), new object[] { item, header });
                return;
            }
            // Text 
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle); 
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;
            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListSelectedFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;
            item.TextPosition.LeftSpace = 5;
            item.TextPosition.RightSpace = 0;
            item.TextPosition.TopSpace = 4;
            item.TextPosition.BottomSpace = 1;
            item.Height = 35;
            item.TextPosition.VerticalAlignment = StringAlignment.Center;
            // Background
            item.BackgroundColor = Shell.Skin.ListBackOdd; 
            item.BackgroundColor2 = Shell.Skin.ListBackEven; 
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected; 
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
            // Header doesn't selected
            if (header)
            {
                // The header cannot be selected and is 1.5 times as tall: 35 becomes 52 after
                // truncation.
                item.IsSelectable = false;
                item.Height = (int)(item.Height * 1.5);
            }
        }

        private TouchListDefaultItemA initItem(bool header)
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(this.listBoxFlow);
            // Every item starts selectable; applySkinToListItem turns this off for the header.
            item.IsSelectable = true;
            applySkinToListItem(item, header);
            return item;
        }

        private void UpdateItem(TouchListDefaultItemA item, Graphics g)
        {
            if (item == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker<TouchListDefaultItemA, Graphics>(this.UpdateItem), new object[] { item, g });               
                return;
            }
            // item.Index is passed unchanged to ItemChanged and CommitTagChange; FormatItem
            // subtracts one from it for data lines.
            if (this.ItemChanged(item.Index))
            {
                if (this.TakeTagValues)
                    this.CommitTagChange(item.Index);
                item.Text = FormatItem(item.Index, g, item.TextFont);                                                
            }
        }

        private bool ItemChanged(int index)
        {
            // Any exception while comparing, such as an index past an array end, also yields true,
            // so that item is re-rendered.
            if (this.ForceDataRefresh)
                return true;
            try
            {
                bool result = true;

                for (int i = 0; i < dataTags.Length; i++)
                {
                    double internalData = DataArray[i][index];
                    double tagData = CurrentDataArray[i][index];
                    // The result stays true only if every tag's two snapshots hold equal values at
                    // this index.
                    result &= (internalData == tagData);
                }
                return result;
            }
            catch
            {
                return true;
            }

        }

        private void CommitTagChange(int index)
        {
            try
            {
                // Writes the live tag value into both snapshots at once; an error such as an index
                // beyond a tag's values ends the loop silently.
                for (int i = 0; i < dataTags.Length; i++)
                    CurrentDataArray[i][index] = DataArray[i][index] = dataTags[i].Value[index];
            }
            catch
            {
            }
        }

        private string FormatItem(int index, Graphics g, Font f)
        {
            StringBuilder sb = new StringBuilder();
            string tmp = string.Empty;
            int spaceCount; 
            float spaceSize;
            SizeF ExpectedSize;
            String tempString;
            // Item 0 shows each tag's HmiLabel as a column heading.
            if (index == 0)
            {
                for (int i = 0; i < dataTags.Length; i++)
                {
                    tempString = dataTags[i].HmiLabel;
                    ExpectedSize = g.MeasureString(tempString, f);
                    spaceSize = this.rowWidths[i].Width - ExpectedSize.Width;
                    // Right-aligns text within its slot: a 207-pixel slot, text 60 pixels wide and
                    // a 4-pixel space give (207 - 60) / 4 = 36.75, so 36 spaces; text wider than
                    // the slot gets none.
                    spaceCount = spaceSize > 0 ? (int)(spaceSize / spaceWeight) : 0;
                    sb.Append(' ', spaceCount);
                    sb.Append(tempString);                    
                }
                
                tmp = sb.ToString();
                tmp = tmp.TrimEnd(' ');
            }
            else
            {
                index--;
                // Items past the last data line get an empty string.
                if (index < this.tableSize)
                {
                    for (int i = 0; i < dataTags.Length; i++)
                    {
                        tempString = FormatEntry(i, index);
                        ExpectedSize = g.MeasureString(tempString, f);
                        spaceSize = this.rowWidths[i].Width - ExpectedSize.Width;
                        spaceCount = spaceSize > 0 ? (int)(spaceSize / spaceWeight) : 0;
                        sb.Append(' ', spaceCount);
                        sb.Append(tempString);
                    }

                    tmp = sb.ToString();
                    tmp = tmp.TrimEnd(' ');
                }
            }
            return tmp;
        }

        private string FormatEntry(int RowIndex, int index)
        {
            string data = string.Empty;
            TagListDouble tag = dataTags[RowIndex];
            if (tag != null && index > -1)
            {
                // A temporary TagDouble carries the column tag's validity, precision and units so
                // that its EU formatting produces the value and units text.
                TagDouble temp = new TagDouble();
                temp.IsValueValid = tag.IsValueValid;
                temp.HmiPrecision = tag.Precision;
                temp.Units = tag.Units;
                temp.Value = this.CurrentDataArray[RowIndex][index];

                data = string.Format("{0} {1}", temp.EU.HmiValueStr, temp.EU.HmiUnitsStr);
            }
            return data;
        }

        public SizeF CheckRowWidth(int row, Graphics g, Font f)
        {
            SizeF Result = new SizeF(0.0f, 0.0f);

            // Returns a zero size when row is not below tableSize; otherwise the size of the
            // widest padded "value units" string among that tag's values.
            if (row < this.tableSize)
            {
                string Unit = dataTags[row].Units;
                foreach (double data in dataTags[row].Value)
                {
                    double d = data;
                    String s = "  " + d.ToString() + " " + Unit + "   ";
                    SizeF test = g.MeasureString(s, f);
                    if (test.Width > Result.Width)
                        Result = test;
                }
            }
            return Result;
        }

        #region Event Actions

        /// <summary>
        /// Set tag values from GUI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btApply_Click(object sender, EventArgs e)
        {
            // The button is created hidden in InitializeComponent; a click from another thread is
            // replayed on the UI thread, and the button is disabled after UpdateTags.
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker<object, System.EventArgs>(this.btApply_Click), new object[] { sender, e });
                return;
            }
            UpdateTags();
            btApply.Enabled = false;
        }
        #endregion

        /// <summary>
        /// The apply button sits at x = 459, to the right of the 453-pixel panel, inside the
        /// 582x390 screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlList = new HmiRoundPanel();
            this.listBoxFlow = new TouchListBoxA();
            this.lbTitle = new HmiLabel();
            this.btApply = new HmiButton();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlList
            // 
            this.pnlList.BorderWidth = 2F;
            this.pnlList.Controls.Add(this.listBoxFlow);
            this.pnlList.Controls.Add(this.lbTitle);
            this.pnlList.GradientBackground.Color1 = Color.LightGray;
            this.pnlList.GradientBackground.Color4 = Color.DarkGray;
            this.pnlList.Location = new Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Radius = 15;
            this.pnlList.Size = new Size(453, 387);
            // 
            // listBoxFlow
            // 
            this.listBoxFlow.Location = new Point(14, 51);
            this.listBoxFlow.Name = "listBoxFlow";
            this.listBoxFlow.Size = new Size(425, 320);
            this.listBoxFlow.TabIndex = 4;
            this.listBoxFlow.Text = "touchListBoxA1";
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = Color.Transparent;
            this.lbTitle.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbTitle.Location = new Point(25, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(414, 38);
            this.lbTitle.Text = " Table";
            // 
            // btApply
            // 
            this.btApply.DialogResult = DialogResult.None;
            this.btApply.DisabledBackColor = Color.Empty;
            this.btApply.DisabledColor = Color.Empty;
            this.btApply.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btApply.Location = new Point(459, 321);
            this.btApply.Name = "btApply";
            this.btApply.Size = new Size(120, 50);
            this.btApply.TabIndex = 8;
            this.btApply.Text = "Apply";
            this.btApply.Visible = false;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // LITableScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.pnlList);
            this.Name = "LITableScreen";
            this.Size = new Size(582, 390);
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
