/*
 * Shows the tags of one COM port group in a touch list and lets the user edit them without
 * touching the live tags. On focus gain, matching tags are gathered from the tags manager and each
 * is cloned into a working copy that backs a list item; the Edit button changes only that copy.
 * Accept copies every working value back onto its live tag between lowering and raising the port's
 * initialize tag, then starts a timed progress readout on a worker thread. On focus loss, pending
 * edits can be applied after a prompt, then items, clones and both lists are discarded, so the
 * next focus gain rebuilds them.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI;
using System.Drawing;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class ConfigCommScreen : HmiScreen
    {
        /// <summary>
        /// Live tags, kept in the same order as workingTagList and listBoxVars.Items so the three
        /// can be paired by position.
        /// </summary>
        private List<ITag> tagList;
        private List<ITag> workingTagList;   //Used as a working area so currently logged tags are not overwritten live
        /// <summary>
        /// The port's initialize tag, kept out of the list. While it is null, updateApplyEnable
        /// never enables Accept.
        /// </summary>
        private TagBool initializeTag = null;
        private string sComPort;

        /// <summary>
        /// Last valid list selection. It is not reset on focus loss, so OnGotFocus restores it
        /// through setIndexInRange.
        /// </summary>
        int selectedIndex = -1;


        /// <summary>
        /// The port string is used both as the tag group name to filter on and inside the
        /// initialize tag name.
        /// </summary>
        public ConfigCommScreen(string title, string port)
            : base(title)
        {
            this.sComPort = port;
            this.tagList = new List<ITag>();
            this.workingTagList = new List<ITag>();
            this.InitializeComponent();
            this.applySkin();

            this.HelpTitle = Localizer.GetRequiredString("ConfigCommHelpTitle");
            this.HelpText = Localizer.GetRequiredString("ConfigCommHelp");
        }

        public override void OnInitialize()
        {
            // Each handler in this class that checks InvokeRequired re-runs itself on the UI
            // thread and returns.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                this.boxInfo.Text = Localizer.GetRequiredString("ConfigCommInfo");
                btEdit.Text = Localizer.GetRequiredString("Edit");
                btApply.Text = Localizer.GetRequiredString("Accept");
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} port [{1}] OnInitialize error: {2}", this.Title, sComPort, ex.Message));
            }
            finally
            {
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

            // Ordering by HmiLabel fixes the position of every tag, and that position is then
            // shared by tagList, workingTagList and the list items.
            IEnumerable<ITag> tags =
                from t in Shell.TagsManager
                where t.Groups.Contains(sComPort)
                orderby t.HmiLabel
                select t;


            this.listBoxVars.SuspendLayout();

            // For port "COM1" this gives "SV_COM1_INITIALIZE"; the tag with that exact name is
            // held back as the initialize trigger.
            string sInitialize = "SV_" + sComPort + "_INITIALIZE";
            foreach (ITag tag in tags)
            {
                if (sInitialize == tag.Name)
                    this.initializeTag = (TagBool)tag;
                else
                {
                    tagList.Add(tag);
                    // The item is bound to the clone, so edits stay local until applyValues copies
                    // them back.
                    ITag workingTag = (ITag)tag.Clone();
                    workingTagList.Add(workingTag);
                    TouchListDefaultItemA item = initItem(workingTag);
                    
                    listBoxVars.Items.Add(item);
                }
            }

            this.listBoxVars.UpdateList();
            this.listBoxVars.setIndexInRange(selectedIndex);
            this.listBoxVars.ResumeLayout();
            this.listBoxVars.Show();
            
            // A fresh working set always matches the live tags, so there is nothing to accept yet.
            btApply.Enabled = false;
            base.OnGotFocus();
        }

        public override void OnLostFocus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(OnLostFocus));
                return;
            }

            // Accept being enabled is the only record of unapplied edits; Yes applies them before
            // the working set is thrown away.
            if (btApply.Enabled)
            {
                if (DialogResult.Yes == Shell.ShowMessageBox(Localizer.GetRequiredString("ChangesWillBeLost"), Localizer.GetRequiredString("ChangesWillBeLostMsg"), MessageBoxButtons.YesNo, true))
                    applyValues();
            }
            try
            {
                tagList.Clear();
                foreach (TouchListDefaultItemA item in listBoxVars.Items)
                {
                    // Unsubscribing before Dispose keeps value changes from reaching an item that
                    // is already disposed.
                    item.OnTagValueChange -= item_OnTagValueChange;
                    item.Dispose();
                }
                listBoxVars.Items.Clear();
                this.listBoxVars.UpdateList();
                this.listBoxVars.Hide();
                // The clones are disposed here; the live tags in tagList are only dropped from the
                // list, not disposed.
                foreach (ITag tag in workingTagList)
                {
                    (tag as Tag).Dispose();
                }

                workingTagList.Clear();
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("{0} OnLostFocus error: {1}", this.Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }
        }





        private void applySkin()
        {
            // Without a shell there is no skin to read, so the designer colours remain.
            if (Shell == null) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(applySkin));
                return;
            }

            
            HmiSkinner.Apply(this);
            HmiSkinner.Apply(boxInfo, SkinType.Regular);
            HmiSkinner.Apply(boxDescription, SkinType.Light);      
            HmiSkinner.Apply(btEdit, SkinType.Regular);
            HmiSkinner.Apply(btApply, SkinType.Regular);

            panelList.BackColor = Shell.Skin.ScreenDarkPanelBackground;
            listBoxVars.BackColor = Shell.Skin.ListBackground;

        }
        private void applySkinToListItem(TouchListDefaultItemA item)
        {
            if (Shell == null) return;
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), item);
                return;
            }

            
            // Selected and unselected text use the same font and size; only the colours differ.
            item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
            item.TextFontColor = Shell.Skin.ListText;
            item.TextFontColorSelected = Shell.Skin.ListSelectedText;

            item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1, Shell.Skin.ListFontStyle);
            item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall * 1, Shell.Skin.ListFontStyle);
            item.SubTextFontColor = Shell.Skin.ListText;
            item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;

            item.TextPosition.TopSpace = 2;
            item.TextPosition.BottomSpace = 2;
            item.TextPosition.VerticalAlignment = System.Drawing.StringAlignment.Near;


            // Odd and even rows get alternate backgrounds, while a selected row uses one colour
            // whichever row it is.
            item.BackgroundColor = Shell.Skin.ListBackOdd;
            item.BackgroundColor2 = Shell.Skin.ListBackEven;
            item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
            item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
        }



        /// <summary>
        /// Builds a selectable two-line item: the tag label on top and its formatted value below. A
        /// null tag gives an item with no text and no change subscription.
        /// </summary>
        private TouchListDefaultItemA initItem(ITag tag)
        {
            TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxVars);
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

                // Keeps the sub-text current whenever the bound working tag changes, including
                // after an edit.
                item.OnTagValueChange += this.item_OnTagValueChange;
            }
            applySkinToListItem(item);
            return item;
        }
        void item_OnTagValueChange(object sender, TagEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_OnTagValueChange), sender, e);
                return;
            }

            TouchListDefaultItemA item = sender as TouchListDefaultItemA;
            if (item != null)
                item.SubText = FormatTagInfo(item.Tag as ITag);
        }

        private string FormatTagInfo(ITag tag)
        {
            string tagStr = string.Empty;
            if (tag != null)
            {
                // For example, HmiValueStr "12" with Units "s" gives "12 s"; a null tag gives an
                // empty string.
                tagStr = tag.HmiValueStr + " " + tag.Units;
            }
            return tagStr;
        }


        private void updateSelectedTagInfo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateSelectedTagInfo));
                return;
            }

            // With no selection yet the description box keeps its text.
            if (selectedIndex  >= 0)
            {
                ITag tag = listBoxVars.Items[selectedIndex].Tag as ITag;
                if (tag != null)
                {
                    boxDescription.Text = tag.Description;
                }
                else
                {
                    boxDescription.Text = string.Empty;
                }
            }
        }

        private void updateApplyEnable()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateApplyEnable));
                return;
            }

            // Without the initialize tag values could not be applied, so Accept stays in whatever
            // state it already has.
            if (initializeTag == null) return;

            bool bModified = false;
            using (List<ITag>.Enumerator Enum = tagList.GetEnumerator())
            using (List<ITag>.Enumerator Enum2 = workingTagList.GetEnumerator())
            {
                // Walks the live and working lists in step and stops at the first pair whose
                // ValueStr differs. If live "9600" is paired with working "19200", Accept becomes
                // enabled; if all pairs match, it is disabled.
                while (!bModified && Enum.MoveNext() && Enum2.MoveNext())
                {
                    if (!Enum.Current.ValueStr.Equals(Enum2.Current.ValueStr))
                        bModified = true;
                }
            }
            btApply.Enabled = bModified;
        }



        private void applyValues()
        {
            // The initialize tag is lowered before any value is copied and raised only after the
            // last one, so its change to true follows every write.
            initializeTag.Value = false;

            using (List<ITag>.Enumerator Enum = tagList.GetEnumerator())
            using (List<ITag>.Enumerator Enum2 = workingTagList.GetEnumerator())
            {
                while (Enum.MoveNext() && Enum2.MoveNext())
                {
                    // Copying ValueStr rather than the tag objects keeps the live tags in place
                    // and only changes their values.
                    Enum.Current.ValueStr = Enum2.Current.ValueStr;
                }
            }

            initializeTag.Value = true;

            //Thread show progress : NOTE: -> The middleware wont set a progress update on a process that will complete quicker than 500ms, so we need to show
            //a "fake" progress to prevent the user from hitting the apply button again:
            Thread progress = new Thread(showApplyDelayProgress);
            // The progress runs on its own thread so the UI thread is not blocked during its
            // one-second sleeps.
            progress.Start();
        }





        private void listBoxVars_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, int, int>(listBoxVars_OnSelectedIndexChanged), sender, oldIndex, newIndex);
                return;
            }
            // A negative index means nothing is selected; it is ignored so the last valid
            // selection is kept.
            if (newIndex < 0) return;
            selectedIndex = newIndex;
            updateSelectedTagInfo();
        }


        private void listBoxVars_MouseUp(object sender, MouseEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, MouseEventArgs>(listBoxVars_MouseUp), sender, e);
                return;
            }
            // After a touch ends, the remembered item is selected again if it is still visible.
            listBoxVars.selectIfInView(selectedIndex);
        }

        private void listBoxVars_ScrollDecelEnd(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(listBoxVars_ScrollDecelEnd), sender, e);
                return;
            }
            // The same reselection happens once a flick scroll has fully stopped.
            listBoxVars.selectIfInView(selectedIndex);
        }


        private void btEdit_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btEdit_Click), sender, e);
                return;
            }
            
            try
            {
                if (selectedIndex >= 0)
                {
                    // item.Tag is the working clone, so the value chosen in the editor changes
                    // only the working set; updateApplyEnable then compares it with the live
                    // value.
                    TouchListDefaultItemA item = (TouchListDefaultItemA)listBoxVars.Items[selectedIndex];
                    ITag tag = (ITag)item.Tag;
                    tag.HmiValueStr = Shell.ShowEditor(tag);
                    updateApplyEnable();
                }
            }
            catch { }
        }
        private void btApply_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker<object, EventArgs>(btApply_Click), sender, e);
                return;
            }
            applyValues();
            // Accept is disabled at once, since the working and live values now match.
            btApply.Enabled = false;
        }


        private void showApplyDelayProgress()
        {
            //Due to limitation in middleware where the progress tag won't catch a process that runs too fast (within ~500ms), we spoof the progress readout for the user
            TagInt progressTag = Shell.TagsManager.FindByName("ACTION_PROGRESS_PERCENT") as TagInt;
            TagString progressDescTag = Shell.TagsManager.FindByName("ACTION_PROGRESS_TITLE") as TagString;

            // The progress title and percent tags are looked up by name and written from this
            // worker thread.
            progressDescTag.Value = "Applying COM Port Settings...";

            progressTag.Value = 0;
            // It writes 0, then 10 to 90 in steps of ten, each followed by a one-second sleep,
            // then 100, so the readout lasts about nine seconds.
            for (int i = 10; i < 100; i += 10)
            {
                progressTag.Value = i;
                Thread.Sleep(1000);
            }
            progressTag.Value = 100;
        }






    }
}
