/*
 * Edits the settings of one analog output channel, keeping a working copy apart from the committed
 * settings. The constructor fixes the channel number, and OnInitialize loads the committed
 * settings into tagOut; it has to run before OnGotFocus, which clones tagOut into a fresh localOut
 * and builds the list of tags the output can be mapped to. Each editor button changes only
 * localOut, then compares it with tagOut to enable Apply and redraws through updateInfo. Apply, or
 * a Yes answer to the prompt in OnLostFocus, copies localOut into tagOut. Most entry points
 * re-invoke themselves on the UI thread when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cylavel.HMI.Controls;
using Cylavel.Common;
using Cylavel.Tags.Outputs;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class AnalogOutputsScreen : HmiScreen
    {
        /// <summary>
        /// Channel number from 1 to 4, parsed from the constructor's output string.
        /// </summary>
        int chanNum;

        TagAnalogOutput tagOut;  //current tags settings
        /// <summary>
        /// localOut exists only between OnGotFocus, which creates it, and OnLostFocus, which
        /// disposes it and sets it to null.
        /// </summary>
        TagAnalogOutput localOut; // local temporal settings

        /// <summary>
        /// Picker for the mapping target, rebuilt on every focus: each item's name is a tag's
        /// HmiLabel, its Description is the tag's Name, and a "Not Mapped" item comes last.
        /// </summary>
        TagEnum mapTagEnum;

        public AnalogOutputsScreen(string title, string output)
            : base(title)
        {
            // A text such as "7" parses but fails the range check, and "x" makes int.Parse throw;
            // both paths log the error and fall back to channel 1, so the screen is still built.
            try
            {
                chanNum = int.Parse(output);

                if (chanNum < 1 || chanNum > 4)
                {
                    throw new ArgumentException("analog output channel number out of range");
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Analog Output Constructor exception: [{0}], {1}", this.Title, ex.Message));

                chanNum = 1;
            }

            // The designer controls must exist before applySkin styles them.
            InitializeComponent();
            applySkin();

            HelpTitle = Localizer.GetRequiredString("AnalogOutputsHelpTitle");
            HelpText = Localizer.GetRequiredString("AnalogOutputsHelp");

            // Name was set to "AnalogOutputsScreen" by InitializeComponent, so output "2" gives
            // "AnalogOutputsScreen2"; the raw string is used even when the channel fell back to 1.
            Name = Name + output;
        }


        public override void OnInitialize()
        {

            // Re-enters on the UI thread and returns, so the body below runs only there.
            if (InvokeRequired)
            {


                Invoke(new MethodInvoker(OnInitialize));

                return;
            }

            try
            {
                {
                    lbMap.Text = Localizer.GetRequiredString("SignalOut");
                    lbMax.Text = Localizer.GetRequiredString("Max");
                    lbMin.Text = Localizer.GetRequiredString("Min");
                    lbType.Text = Localizer.GetRequiredString("CalibrationType");
                    lbOffset.Text = Localizer.GetRequiredString("RecorderOffset");
                    lbRange.Text = Localizer.GetRequiredString("Range");
                    lbOverrange.Text = Localizer.GetRequiredString("AllowOverrange");
                    btApply.Text = Localizer.GetRequiredString("Apply");

                    // OnGotFocus clones its working copy from this object, so this load has to
                    // happen before the screen first gains focus.
                    tagOut = new TagAnalogOutput(Shell.TagsManager, chanNum);
                    tagOut.Load();
                }
            }
            catch (Exception ex)
            {
                Shell.Log.Error(string.Format("Failed to initialize Analog Output screen [{0}]: {1}", this.Title, ex.Message));
            }
            finally
            {
                // In finally, so base initialization runs even when localization or loading
                // throws.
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

            // A new working copy on every focus, so edits dropped at the last focus loss do not
            // carry over.
            localOut = new TagAnalogOutput(Shell.TagsManager, chanNum);
            localOut.CloneCfg(tagOut);

            // Candidates are TagDouble tags in the AOUTMAP group, ordered by HmiLabel for the
            // picker.
            var tags = from t in Shell.TagsManager where t.Groups.Contains("AOUTMAP") && t is TagDouble orderby t.HmiLabel select t;

            List<EnumItem> elist = new List<EnumItem>();

            foreach (var t in tags)
            {
                EnumItem item = new EnumItem(t.HmiLabel);
                item.Description = t.Name; //we will pass the actual tag name as the description so we can lookup the tag associated to it later if needed. HmiLabel is not unique so it is risky for that.

                // Duplicates are judged by EnumItem equality; a later tag that compares equal is
                // logged and left out, so the first in label order is kept.
                if (!elist.Contains(item))
                {
                    elist.Add(item);
                }
                else
                {
                    Shell.Log.Error(String.Format("{0} AOUTMAP tags have identical HmiLabels: {1}", Title, item.Name));
                }
            }


            {
                // "Not Mapped" is a sentinel text that findMappedTag, mapChange, updateInfo and
                // btMapName_Click all compare against by exact value.
                EnumItem item = new EnumItem("Not Mapped");
                item.Description = "Not Mapped";
                elist.Add(item);

                TagEnum.Properties tmp_tp = new TagEnum.Properties();
                tmp_tp.Name = "mapTagName";
                tmp_tp.HmiLabel = "mapTagName";
                tmp_tp.Enums = elist;
                tmp_tp.IsValueValid = true;

                mapTagEnum = new TagEnum("mapTagName", tmp_tp);

                // findMappedTag sets the picker's value, which updateInfo reads to decide which
                // controls are enabled, so it must come first.
                findMappedTag();
                updateInfo();

                // The fresh copy matches tagOut, so there is nothing to apply yet.
                btApply.Enabled = false;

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

            // Apply being enabled means localOut still differs from tagOut; answering Yes commits
            // the changes before the copy is discarded.
            if (btApply.Enabled)
            {
                try
                {
                    string label = Localizer.GetRequiredString("ChangesWillBeLost");

                    if (Shell.ShowMessageBox(label,
                        Localizer.GetRequiredString("ChangesWillBeLostMsg"),
                        MessageBoxButtons.YesNo, true) == DialogResult.Yes)
                    {
                        updateOutputTags();
                    }
                }
                catch
                {
                }
            }
            // Errors from the prompt and from disposal are swallowed so base.OnLostFocus always
            // runs.
            try
            {
                localOut.DisposeCfg();
                localOut = null;

                // The picker and its items are discarded here because OnGotFocus builds new ones.
                mapTagEnum.Enums.Clear();
                mapTagEnum.Dispose();

            }
            catch
            {
            }
            finally
            {
                base.OnLostFocus();
            }
        }

        private void applySkin()
        {
            // Without a Shell there is nothing to skin with, so the controls keep their designer
            // look.
            if (Shell == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(applySkin));
                return;
            }

            // The whole screen is skinned first, then individual controls are overridden: panels
            // and labels light, value buttons editable, the checkbox and Apply regular.
            HmiSkinner.Apply(this);

            HmiSkinner.Apply(panelMap, SkinType.Light);
            HmiSkinner.Apply(panelEU, SkinType.Light);
            HmiSkinner.Apply(panelType, SkinType.Light);
            HmiSkinner.Apply(panelRange, SkinType.Light);

            HmiSkinner.Apply(lbMap, SkinType.Light);
            HmiSkinner.Apply(lbMin, SkinType.Light);
            HmiSkinner.Apply(lbMax, SkinType.Light);
            HmiSkinner.Apply(lbRange, SkinType.Light);
            HmiSkinner.Apply(lbOffset, SkinType.Light);
            HmiSkinner.Apply(lbType, SkinType.Light);
            HmiSkinner.Apply(lbOverrange, SkinType.Light);

            HmiSkinner.Apply(btMapName, SkinType.Editable);
            HmiSkinner.Apply(btMin, SkinType.Editable);
            HmiSkinner.Apply(btMax, SkinType.Editable);
            HmiSkinner.Apply(btRange, SkinType.Editable);
            HmiSkinner.Apply(btOffset, SkinType.Editable);
            HmiSkinner.Apply(btType, SkinType.Editable);
            HmiSkinner.Apply(chkOverrange, SkinType.Regular);
            HmiSkinner.Apply(btApply, SkinType.Regular);
        }

        private void updateOutputTags()
        {
            // Shared by the Apply button and the lost-focus prompt.
            tagOut.AssignCfgValues(localOut);
        }

        void findMappedTag()
        {
            // The mapped tag is resolved from localOut's current map setting; null means the
            // output is shown as "Not Mapped".
            TagDouble mappedTag = localOut.MappedTag();

            if (mappedTag != null)
            {
                try
                {
                    mapTagEnum.HmiValueStr = mappedTag.HmiLabel;

                    // CloneMinMax runs before initTags, so the committed values that initTags
                    // copies from tagOut override whatever the clone set.
                    localOut.CloneMinMax(mappedTag);

                    initTags();
                }
                catch
                {
                    //load failure, just set it to not mapped
                    mapTagEnum.HmiValueStr = "Not Mapped";
                }

            }
            else
            {
                mapTagEnum.HmiValueStr = "Not Mapped";
            }

        }

        void initTags()
        {
            // Called only after a mapped tag was found, so the screen opens with the saved
            // settings rather than the mapped tag's limits.
            localOut.Min.Value = tagOut.Min.Value;
            localOut.Max.Value = tagOut.Max.Value;
            localOut.Min.IsValueValid = true;
            localOut.Max.IsValueValid = true;

            localOut.Range.HmiValueStr = tagOut.Range.HmiValueStr;
            localOut.RecOffset.Value = tagOut.RecOffset.Value;
            localOut.CalType.HmiValueStr = tagOut.CalType.HmiValueStr;
            localOut.Overrange.Value = tagOut.Overrange.Value;
        }


        void mapChange()
        {
            try
            {
                // The old Min and Max are disposed before CloneMinMax supplies new ones; disposal
                // errors are ignored so the remap continues.
                localOut.Min.Dispose();
                localOut.Max.Dispose();
            }
            catch { }

            TagDouble mappedTag = localOut.MappedTag();

            if (mappedTag != null)
            {
                localOut.CloneMinMax(mappedTag);

                // Unlike findMappedTag, a new mapping starts from the mapped tag's EuMin and
                // EuMax, not from the committed values.
                localOut.Min.Value = mappedTag.EuMin;
                localOut.Max.Value = mappedTag.EuMax;

                localOut.Min.IsValueValid = true;
                localOut.Max.IsValueValid = true;
            }
            else
            {
                // A selection whose tag cannot be resolved puts the picker back to "Not Mapped",
                // which disables the other editors in updateInfo.
                mapTagEnum.HmiValueStr = "Not Mapped";
            }
        }

        private void updateInfo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateInfo));
                return;
            }

            // All displayed values come from localOut, which is why every edit calls this
            // afterwards.
            btRange.Text = localOut.Range.HmiValueStr;
            btOffset.Text = localOut.RecOffset.EU.HmiValueStr + " " + localOut.RecOffset.EU.HmiUnitsStr;

            btType.Text = localOut.CalType.HmiValueStr;

            chkOverrange.Checked = localOut.Overrange.Value;

            btMapName.Text = mapTagEnum.HmiValueStr;

            // When unmapped, every editor except the map button is disabled and Min and Max show
            // "-----". When mapped, a range of "Current" also disables offset and calibration
            // type, while range, limits and overrange stay editable.
            if (mapTagEnum.HmiValueStr != "Not Mapped")
            {

                btMin.Text = localOut.Min.EU.HmiValueStr + " " + localOut.Min.EU.HmiUnitsStr;
                btMax.Text = localOut.Max.EU.HmiValueStr + " " + localOut.Max.EU.HmiUnitsStr;

                btMin.Enabled = true;
                btMax.Enabled = true;

                btRange.Enabled = true;

                if (localOut.Range.HmiValueStr != "Current")
                {
                    btOffset.Enabled = true;
                    btType.Enabled = true;

                }
                else
                {
                    btOffset.Enabled = false;
                    btType.Enabled = false;
                }

                chkOverrange.Enabled = true;
            }
            else
            {
                btMin.Text = "-----";
                btMax.Text = "-----";

                btMin.Enabled = false;
                btMax.Enabled = false;

                btRange.Enabled = false;

                btOffset.Enabled = false;
                btType.Enabled = false;

                chkOverrange.Enabled = false;
            }
        }


        bool IsSettingChange()
        {
            // Compares the working copy with the committed one, so editing a value back to its
            // saved state disables Apply again.
            return !localOut.IsEquivCfg(tagOut);
        }

        private void toggleOverrange()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(toggleOverrange));
                return;
            }

            try
            {
                // Only the working copy is flipped; nothing is committed until Apply.
                localOut.Overrange.Toggle();

                btApply.Enabled = IsSettingChange();
                updateInfo();
            }
            catch { }
        }

        private void btMin_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btMin_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Only a string that differs from the current one is written back and rechecked;
                // any exception from the editor or the assignment is swallowed.
                string s = Shell.ShowEditor(localOut.Min);

                if (s != localOut.Min.EU.HmiValueStr)
                {
                    localOut.Min.EU.HmiValueStr = s;

                    btApply.Enabled = IsSettingChange();
                    updateInfo();
                }
            }
            catch { }
        }

        private void btMax_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btMax_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Same pattern as Min: written through the EU form of the value.
                string s = Shell.ShowEditor(localOut.Max);

                if (s != localOut.Max.EU.HmiValueStr)
                {
                    localOut.Max.EU.HmiValueStr = s;

                    btApply.Enabled = IsSettingChange();
                    updateInfo();
                }
            }
            catch { }
        }

        private void btRange_Click(object sender, EventArgs e)
        {

            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btRange_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Range is set through HmiValueStr directly; changing it also changes which
                // buttons updateInfo enables.
                string s = Shell.ShowEditor(localOut.Range);

                if (s != localOut.Range.HmiValueStr)
                {
                    localOut.Range.HmiValueStr = s;

                    btApply.Enabled = IsSettingChange();
                    updateInfo();
                }
            }
            catch { }
        }

        private void btOffset_Click(object sender, EventArgs e)
        {

            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btOffset_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Like Min and Max, the offset is edited and written through its EU form.
                string s = Shell.ShowEditor(localOut.RecOffset);

                if (s != localOut.RecOffset.EU.HmiValueStr)
                {
                    localOut.RecOffset.EU.HmiValueStr = s;

                    btApply.Enabled = IsSettingChange();
                    updateInfo();
                }
            }
            catch { }

        }

        private void btType_Click(object sender, EventArgs e)
        {

            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btType_Click), new object[] { sender, e });
                return;
            }

            try
            {
                // Calibration type is only editable while the range is not "Current".
                string s = Shell.ShowEditor(localOut.CalType);

                if (s != localOut.CalType.HmiValueStr)
                {
                    localOut.CalType.HmiValueStr = s;

                    btApply.Enabled = IsSettingChange();
                    updateInfo();
                }
            }
            catch { }

        }

        private void lbOverrange_OnTouch(object sender, EventArgs e)
        {
            // Touching the label and pressing the checkbox both toggle the flag, so either one
            // flips it once.
            toggleOverrange();
        }

        private void chkOverrange_MouseDown(object sender, MouseEventArgs e)
        {
            toggleOverrange();
        }

        private void btMapName_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(btMapName_Click), new object[] { sender, e });
                return;
            }
            string curItem = mapTagEnum.HmiValueStr;
            string s = Shell.ShowEditor(mapTagEnum);

            // The chosen label is stored even if it did not change; this handler has no try/catch,
            // unlike the other editors.
            mapTagEnum.HmiValueStr = s;

            localOut.Map.Value = mapTagEnum.Value.Description; // use the description as Name is not a unique Id

            // Choosing "Not Mapped" skips mapChange, so Min and Max are left as they were, and
            // updateInfo then blanks and disables them.
            if (s != "Not Mapped")
            {
                mapChange();
            }

            btApply.Enabled = IsSettingChange();
            updateInfo();
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            // Commits without confirmation; afterwards localOut matches tagOut, so Apply is
            // disabled.
            updateOutputTags();
            btApply.Enabled = false;
        }

    }
}
