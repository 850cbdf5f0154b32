/*
 * Shows every analog input tag (group "AIN", type TagDouble) as a live list with its engineering
 * value, and provides a calibration panel driven by two enum tags. OnInitialize resolves the
 * calibration command and state tags once. Each OnGotFocus rebuilds the list and subscribes to
 * state changes, and OnLostFocus undoes both. Clicking Calibrate writes "CALIBRATE" to the command
 * tag, and state changes update the status label and button and set the command back to "NONE".
 * Handlers that can run off the UI thread re-post themselves with Invoke or BeginInvoke, and
 * selectedIndex is shared between handlers so the selection survives list rebuilds and scrolling.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Cylavel.Common;
using Cylavel.Tags;
using mirabyte.Mobile.TouchControls2;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public class AInputScreen : HmiScreen
    {
        /// <summary>
        /// Group name used by OnGotFocus to pick which tags are listed.
        /// </summary>
        private const string TagGroup = "AIN";
        /// <summary>
        /// Command tag, resolved in OnInitialize; this screen writes only "CALIBRATE" or "NONE" to
        /// it.
        /// </summary>
        private TagEnum calCmd; 
        /// <summary>
        /// State tag, read as a string; "CALIBRATING" is the only value isActive treats as running.
        /// </summary>
        private TagEnum calState;
        private System.ComponentModel.IContainer components;
        private TouchListBoxA listBoxIO;
        private HmiLabel lbTitle;
        private HmiPanel panelList;
        private HmiRoundPanel panelCalibrate;
        private HmiLabel lbStatusVal;
        private HmiLabel lbStatus;
        private HmiButton btCalibrate;
        /// <summary>
        /// Starts at -1 for no selection and is only ever set to a non-negative index, so the last
        /// real choice is kept when the list reports a cleared selection.
        /// </summary>
        int selectedIndex = -1;

        public AInputScreen(string title) : base(title)
        {
            InitializeComponent();
            applySkin();
            HelpTitle = Localizer.GetRequiredString("AInputHelpTitle");
            HelpText = Localizer.GetRequiredString("AInputHelp");
        }

        public override void OnInitialize()
        {
            // Invoke runs this same method synchronously on the UI thread, so the body below
            // always runs on that thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                // set text to localized strings
                lbStatus.Text = Localizer.GetRequiredString("Status") + ":";
                btCalibrate.Text = Localizer.GetRequiredString("Calibrate");

                // find the commands and states
                calCmd = Shell.TagsManager.FindByName<TagEnum>("AI_CAL_CONTROL");
                calState = Shell.TagsManager.FindByName<TagEnum>("AI_CAL_STATE");
                
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnInitialize error: {1}", Title, ex.Message));
            }
            finally
            {
                // In the finally block, so the base handler runs even when a lookup throws.
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // get all the analog inputs
                var taglist =
                    from t in Shell.TagsManager
                    where t.Groups.Contains(TagGroup) && t is TagDouble
                    orderby t.HmiLabel
                    select t;
                
                // add the tags to the listbox
                listBoxIO.Items.Clear();
                // Layout is suspended after clearing, so adding each item does not trigger a
                // relayout.
                listBoxIO.SuspendLayout();

                TagDouble tag;
                TouchListDefaultItemA item;
                foreach (ITag t in taglist)
                {
                    tag = t as TagDouble;
                    if (tag != null)
                    {
                        // initItem also subscribes the item's value-change handler, which
                        // OnLostFocus removes again.
                        item = initItem(tag);    
                        listBoxIO.Items.Add(item);
                    }
                }
                listBoxIO.UpdateList();

                // keep the index in range
                listBoxIO.setIndexInRange(selectedIndex);

                listBoxIO.ResumeLayout();
                listBoxIO.Show();

                // update heading
                if (listBoxIO.Items.Count == 0)
                {
                    lbTitle.Text = "No Analog Inputs detected";
                }
                else
                {
                    // For example, three matching tags give the heading "3 Analog Inputs".
                    lbTitle.Text = string.Format("{0} Analog Inputs", listBoxIO.Items.Count.ToString());
                }
                
                // track cal state
                calState.OnTagValueChange += OnCalStateChange;

                // update cal status
                updateCalStatus();
                // Runs after updateCalStatus, so the button's enabled state finally follows
                // isActive.
                updateCalButton();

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
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            try
            {
                // stop tracking cal state
                calState.OnTagValueChange -= OnCalStateChange;

                // stop tracking tag changes
                foreach (TouchListDefaultItemA i in listBoxIO.Items)
                {
                    // The handler is detached before Dispose, so a disposed item cannot reach
                    // item_OnTagValueChange.
                    i.OnTagValueChange -= item_OnTagValueChange;
                    i.Dispose();
                }
                listBoxIO.Items.Clear();
                listBoxIO.UpdateList();
                listBoxIO.Hide();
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
            // Without a shell there is no skin to read, so the controls keep the defaults from
            // InitializeComponent.
            if (Shell == null)
                return;

            HmiSkinner.Apply(this);

            HmiSkinner.Apply(lbTitle, SkinType.Regular);

            HmiSkinner.Apply(panelList, SkinType.Dark);
            listBoxIO.BackColor = Shell.Skin.ListBackground;

            HmiSkinner.Apply(panelCalibrate, SkinType.Light);
            HmiSkinner.Apply(lbStatus, SkinType.Light);
            HmiSkinner.Apply(lbStatusVal, SkinType.Light);
            HmiSkinner.Apply(btCalibrate, SkinType.Light);
        }

        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call without waiting, and the item is styled later on the
                // UI thread.
                BeginInvoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), new object[] { item });
                return;
            }

            // The normal and selected fonts share family and size and differ only in style.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListSelectedFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            // These values replace the LeftSpace of 6 set in initItem, because this method runs
            // after those assignments.
            item.TextPosition.LeftSpace = 20;
            item.TextPosition.TopSpace = 2;
            item.TextPosition.BottomSpace = 2;
            item.TextPosition.VerticalAlignment = StringAlignment.Near;

            // The two background colours alternate between odd and even rows, and both selected
            // colours are the same.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }

        /// <summary>
        /// Each item stores its tag in Tag, and item_OnTagValueChange reads it back to rebuild the
        /// subtext.
        /// </summary>
        private TouchListDefaultItemA initItem(TagDouble tag)
        {
            var item = new TouchListDefaultItemA(listBoxIO);
            item.IsSelectable = true;
            item.TextPosition.LeftSpace = 6;
            item.TextPosition.RightSpace = 6;
            item.ShowSubText = true;
            item.TrimText = true;
            item.Tag = tag;
            if (tag != null)
            {
                item.Text = tag.HmiLabel;
                item.SubText = FormatTagInfo(tag);
                
                // Attached only when a tag is present, because a null tag has no values to track.
                item.OnTagValueChange += new EventHandler<TagEventArgs>(item_OnTagValueChange);
            }
            applySkinToListItem(item);

            return item;
        }

        private bool isActive()
        {
            // A null state string counts as not calibrating.
            var state = calState.ValueStr;
            return state != null && state.Equals("CALIBRATING");
        }

        private void updateCalButton()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateCalButton));
                return;
            }

            btCalibrate.Enabled = !isActive();
            // A pending "CALIBRATE" is set back to "NONE" here, so after a click the command stays
            // set only until the next state change or focus gain.
            if (calCmd.ValueStr.Equals("CALIBRATE"))
            {
                calCmd.ValueStr = "NONE";
            }
        }

        private void updateCalStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateCalStatus));
                return;
            }

            // Any state string not listed here leaves the label and button as they were.
            switch (calState.ValueStr)
            {
                case "NEVER_RUN":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("NeverRun");
                    break;
                case "CALIBRATING":
                    btCalibrate.Enabled = false;
                    lbStatusVal.Text = Localizer.GetRequiredString("Calibrating");
                    break;
                case "FAILED":
                    // A finished run, whether failed or successful, sets the command back to
                    // "NONE".
                    calCmd.ValueStr = "NONE";
                    lbStatusVal.Text = Localizer.GetRequiredString("Failed");
                    btCalibrate.Enabled = true;
                    break;
                case "SUCCESS":
                    btCalibrate.Enabled = true;
                    lbStatusVal.Text = Localizer.GetRequiredString("Success");
                    calCmd.ValueStr = "NONE";
                    break;
                default:
                    break;
            }
        }

        private void btCalibrate_Click(object sender, EventArgs e)
        {
            // The check repeats the button's disabled state, so no new command is written while a
            // run is in progress.
            if (!isActive())
            {
                calCmd.ValueStr = "CALIBRATE";
            }
        }

        private void OnCalStateChange(object sender, TagEventArgs e)
        {
            updateCalStatus();
            updateCalButton();
        }

        private void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke lets the thread that raised the tag event continue without waiting
                // for the UI update.
                BeginInvoke(new MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_OnTagValueChange), new object[] { sender, e });
                return;
            }

            TouchListDefaultItemA item = sender as TouchListDefaultItemA;
            if (item != null)
            {
                // FormatTagInfo returns an empty string when Tag is not a TagDouble.
                item.SubText = FormatTagInfo(item.Tag as TagDouble);
            }
        }

        private string FormatTagInfo(TagDouble tag)
        {
            string s = String.Empty;
            if (tag != null)
            {
                // Alignment -1 left-aligns the units in a field at least one character wide, so a
                // value "12.5" with units "mA" gives "12.5 mA", and empty units give "12.5"
                // followed by two spaces.
                s = String.Format("{0} {1,-1}", tag.EU.HmiValueStr, tag.EU.HmiUnitsStr);
            }
            return s;
        }

        private void listBoxIO_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker<object, int, int>(listBoxIO_OnSelectedIndexChanged), new object[] { sender, oldIndex, newIndex });
                return;
            }

            // A negative index means the selection was cleared, and it is ignored so selectedIndex
            // keeps the last real row.
            if (newIndex < 0) return;
            selectedIndex = newIndex;
        }

        private void listBoxIO_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker<object, MouseEventArgs>(listBoxIO_MouseUp), new object[] { sender, e });
                return;
            }

            // After a touch is released, the stored selection is applied again if that row is
            // visible.
            listBoxIO.selectIfInView(selectedIndex);
        }

        private void listBoxIO_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker<object, EventArgs>(listBoxIO_ScrollDecelEnd), new object[] { sender, e });
                return;
            }

            // Does the same when a flick scroll finishes decelerating.
            listBoxIO.selectIfInView(selectedIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Only components created through the container are released here; the list items
                // are disposed in OnLostFocus.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout and wires the list's selection, scroll-end and mouse-up events
        /// and the button's click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelList = new HmiPanel();
            this.listBoxIO = new TouchListBoxA();
            this.lbTitle = new HmiLabel();
            this.panelCalibrate = new HmiRoundPanel();
            this.lbStatusVal = new HmiLabel();
            this.lbStatus = new HmiLabel();
            this.btCalibrate = new HmiButton();
            this.panelList.SuspendLayout();
            this.panelCalibrate.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelList
            // 
            this.panelList.BorderLineSpace = 0;
            this.panelList.BorderLineWidth = 1;
            this.panelList.Controls.Add(this.listBoxIO);
            this.panelList.Location = new Point(10, 36);
            this.panelList.Name = "panelList";
            this.panelList.Size = new Size(577, 231);
            // 
            // listBoxIO
            // 
            this.listBoxIO.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.listBoxIO.Location = new Point(3, 3);
            this.listBoxIO.Name = "listBoxIO";
            this.listBoxIO.Size = new Size(571, 225);
            this.listBoxIO.TabIndex = 3;
            this.listBoxIO.Text = "touchListBox1";
            this.listBoxIO.OnSelectedIndexChanged += new TouchListBox.SelectedIndexChanged(this.listBoxIO_OnSelectedIndexChanged);
            this.listBoxIO.ScrollDecelEnd += new EventHandler<EventArgs>(this.listBoxIO_ScrollDecelEnd);
            this.listBoxIO.MouseUp += new MouseEventHandler(this.listBoxIO_MouseUp);
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = Color.Transparent;
            this.lbTitle.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbTitle.Location = new Point(10, 5);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(415, 34);
            this.lbTitle.Text = "Analog Inputs";
            // 
            // panelCalibrate
            // 
            this.panelCalibrate.Controls.Add(this.lbStatusVal);
            this.panelCalibrate.Controls.Add(this.lbStatus);
            this.panelCalibrate.Controls.Add(this.btCalibrate);
            this.panelCalibrate.GradientBackground.Color1 = Color.LightGray;
            this.panelCalibrate.GradientBackground.Color4 = Color.DarkGray;
            this.panelCalibrate.Location = new Point(83, 273);
            this.panelCalibrate.Name = "panelCalibrate";
            this.panelCalibrate.Radius = 24;
            this.panelCalibrate.Size = new Size(430, 115);
            // 
            // lbStatusVal
            // 
            this.lbStatusVal.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatusVal.BackColor = Color.Transparent;
            this.lbStatusVal.BackColorOpacity = ((byte)(200));
            this.lbStatusVal.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatusVal.Location = new Point(138, 5);
            this.lbStatusVal.Name = "lbStatusVal";
            this.lbStatusVal.Size = new Size(286, 44);
            this.lbStatusVal.Text = "Never Run";
            this.lbStatusVal.TextAlignVertical = StringAlignment.Center;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbStatus.BackColor = Color.Transparent;
            this.lbStatus.BackColorOpacity = ((byte)(200));
            this.lbStatus.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbStatus.Location = new Point(3, 5);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(135, 44);
            this.lbStatus.Text = "Status:";
            this.lbStatus.TextAlignHorizontal = StringAlignment.Far;
            this.lbStatus.TextAlignVertical = StringAlignment.Center;
            // 
            // btCalibrate
            // 
            this.btCalibrate.DialogResult = DialogResult.None;
            this.btCalibrate.DisabledBackColor = Color.Empty;
            this.btCalibrate.DisabledColor = Color.Empty;
            this.btCalibrate.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btCalibrate.Location = new Point(135, 51);
            this.btCalibrate.Name = "btCalibrate";
            this.btCalibrate.Size = new Size(160, 50);
            this.btCalibrate.TabIndex = 0;
            this.btCalibrate.Text = "Calibrate";
            this.btCalibrate.Click += new EventHandler(this.btCalibrate_Click);
            // 
            // AInputScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panelCalibrate);
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.lbTitle);
            this.Name = "AInputScreen";
            this.Size = new Size(597, 393);
            this.panelList.ResumeLayout(false);
            this.panelCalibrate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }

}
