/*
 * Edits the name, the logged tags and the trigger of one TagDatalog, either an existing log or a
 * new one. EditTag loads the log into the form and into each of the three trigger editors. The
 * editors are stacked at one spot with only the chosen one visible, and the trigger field points
 * at that editor. Done checks for a name, at least one logged tag and the trigger editor's own
 * fields. It then either builds a new TagDatalog from a Properties prototype and creates it in the
 * tags manager, or writes the form back into the edited log through applyTo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Editors;
using Cylavel.Library;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    /// <summary>
    /// Edits one data log (a TagDatalog): its name, the tags it logs and its trigger, which one of the
    /// trigger editors (period, specific times, tag condition) edits. Done creates the log or updates it.
    /// </summary>
    public class TagDatalogEditor : HmiSubScreen
    {
        #region Fields

        /// <summary>
        /// The log under edit; null while a new log is being made, and Done uses that to choose
        /// between creating and updating.
        /// </summary>
        private TagDatalog editTag;
        /// <summary>
        /// Tags the log will record, in the order shown; written back as a comma-joined list of tag
        /// names.
        /// </summary>
        private List<ITag> logTags = new List<ITag>();
        private TriggerPeriodEditor periodEditor;
        private TriggerTimeEditor timeEditor;
        private TriggerConditionEditor conditionEditor;
        /// <summary>
        /// Order is period, time, condition; the trigger-type picker lists them in the same order,
        /// so an index here is also the picker's index.
        /// </summary>
        private ILogTriggerEditor[] triggerEditors;
        /// <summary>
        /// The visible trigger editor; showTrigger sets it, and Done and applyTo read it.
        /// </summary>
        private ILogTriggerEditor trigger;

        #endregion

        #region Constructors

        public TagDatalogEditor(HmiScreen screen)
            : base(screen)
        {
            this.InitializeComponent();

            periodEditor = new TriggerPeriodEditor(screen);
            timeEditor = new TriggerTimeEditor(screen);
            conditionEditor = new TriggerConditionEditor(screen);
            triggerEditors = new ILogTriggerEditor[] { periodEditor, timeEditor, conditionEditor };
            // All three editors share one location in panelInfo; showTrigger makes only one of
            // them visible.
            foreach (Control c in triggerEditors)
            {
                c.Location = new Point(30, 135);
                panelInfo.Controls.Add(c);
            }

            lbName.Text = Localizer.GetRequiredString("Name");
            lbLogTags.Text = Localizer.GetRequiredString("LogTags");
            lbTriggerType.Text = Localizer.GetRequiredString("TriggerType");
            textName.ShadowText = Localizer.GetRequiredString("EnterNameShadow");
            textLogTags.ShadowText = Localizer.GetRequiredString("SelectTagShadow");
            buttonEditCancel.Text = Localizer.GetRequiredString("Cancel");
            buttonEditDone.Text = Localizer.GetRequiredString("Done");

            this.applySkin();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the log in the editor; null starts a new log
        /// </summary>
        public void EditTag(TagDatalog tag)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<TagDatalog>(EditTag), new object[] { tag });
                return;
            }

            editTag = tag;
            // The name can be typed only for a new log; an existing log's name is shown but cannot
            // be edited.
            textName.Text = (tag == null) ? String.Empty : tag.HmiLabel;
            textName.Enabled = (tag == null);

            logTags.Clear();
            if (tag != null)
            {
                // LogTags is a comma list of tag names; each name is trimmed and looked up, and
                // names the tags manager can't find are dropped, e.g. "A, B, X" with no tag X
                // gives A and B.
                foreach (string name in tag.LogTags.Split(','))
                {
                    ITag t;
                    if (Shell.TagsManager.TryFindByName(name.Trim(), out t))
                        logTags.Add(t);
                }
            }
            this.updateLogTags();

            // Every editor, not only the shown one, gets the log (or null), so each one is loaded
            // before the user can switch the trigger type.
            foreach (ILogTriggerEditor t in triggerEditors)
            {
                t.Update(tag);
            }
            // A new log starts on the periodic interval trigger; an existing log starts on its own
            // category.
            this.showTrigger((tag == null) ? TagDatalog.CategoryType.PeriodicInterval : tag.Category);
            this.BringToFront();
        }

        #endregion

        #region Event handlers

        private void textName_OnTouch(object sender, EventArgs e)
        {
            // A null result leaves the name as it was.
            String val = Shell.ShowEditor(textName.Text);
            if (val != null)
            {
                textName.Text = val;
            }
        }

        private void textLogTags_OnTouch(object sender, EventArgs e)
        {
            // The picker works on a copy and offers only tags in the LOG group; logTags is
            // replaced only on OK, so a cancel keeps the old selection.
            List<ITag> selected = new List<ITag>(logTags);
            Shell.ShowEditor(Shell.TagsManager.Where(t => t.Groups.Contains("LOG")).ToList(), selected);
            if (Shell.DialogResult == DialogResult.OK)
            {
                logTags = selected;
                this.updateLogTags();
            }
        }

        private void textTriggerType_OnTouch(object sender, EventArgs e)
        {
            List<StringPicker.Tuple> types = new List<StringPicker.Tuple>();
            foreach (ILogTriggerEditor t in triggerEditors)
            {
                types.Add(StringPicker.CreateTuple(getTriggerString(t.TriggerType), t.TriggerType));
            }
            // The picker opens with the current trigger preselected by its index in
            // triggerEditors; the chosen tuple's Tag carries the CategoryType.
            StringPicker.Tuple val = Shell.ShowEditor(types, Array.IndexOf(triggerEditors, trigger));
            if ((Shell.DialogResult == DialogResult.OK) && (val != null))
            {
                this.showTrigger((TagDatalog.CategoryType)val.Tag);
            }
        }

        private void buttonEditDone_Click(object sender, EventArgs e)
        {
            //Validate the form before doing anything...
            List<string> invalidData = new List<string>();
            // Each missing field adds its label's text, and the trigger editor adds its own
            // entries, so one message names every gap at once.
            if (String.IsNullOrEmpty(textName.Text))
                invalidData.Add(lbName.Text);
            if (logTags.Count == 0)
                invalidData.Add(lbLogTags.Text);
            invalidData.AddRange(trigger.Validate());
            if (invalidData.Count > 0)
            {
                Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidDatalog"), String.Format("{0}:\r\n\r\n{1}", Localizer.GetRequiredString("MissingFields"), String.Join("\r\n", invalidData.ToArray())), MessageBoxButtons.OK);
                return;
            }

            try
            {
                if (editTag == null)
                {
                    //A new log: its definition is made on a prototype, then the tag is created from it
                    TagDatalog.Properties p = new TagDatalog.Properties();
                    p.HmiLabel = textName.Text;
                    p.Description = textName.Text;
                    p.MaxRecords = TagDatalog.DEFAULT_MAX_RECORDS_NEW;
                    // The tag name is the typed name with spaces and dots turned into underscores,
                    // e.g. "Stack 1.A" becomes "Stack_1_A"; the label and description keep the
                    // typed text.
                    TagDatalog proto = new TagDatalog(textName.Text.Replace(" ", "_").Replace(".", "_"), p);
                    this.applyTo(proto);
                    // applyTo has already filled the prototype before CreateTag, and the tags
                    // manager is flushed right afterwards.
                    Shell.TagsManager.CreateTag(proto);
                    Utility.Tags.ForceImmediateFlush(Shell.TagsManager);
                }
                else
                {
                    // An existing log is changed in place, and its name is not touched.
                    this.applyTo(editTag);
                }
            }
            catch (Exception ex)
            {
                // An exception while building, creating or updating shows its message and keeps
                // the editor open.
                Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidDatalog"), ex.Message, MessageBoxButtons.OK);
                return;
            }
            this.CloseScreen();
        }

        private void buttonEditCancel_Click(object sender, EventArgs e)
        {
            this.CloseScreen();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Writes the logged tags and the trigger of the chosen type into the log
        /// </summary>
        private void applyTo(TagDatalog t)
        {
            // Logged tags are stored by name, comma-separated without spaces, e.g. "A,B"; this is
            // the form EditTag splits.
            t.LogTags = String.Join(",", logTags.Select(l => l.Name).ToArray());
            t.Category = trigger.TriggerType;
            // Only the settings of the chosen trigger type are written; the other types' settings
            // on the log are left as they are.
            switch (trigger.TriggerType)
            {
                case TagDatalog.CategoryType.PeriodicInterval:
                    // The period editor's minutes become a TimeSpan, e.g. 15 gives 00:15:00.
                    t.Interval = TimeSpan.FromMinutes(periodEditor.IntervalMinutes);
                    t.StartTime = periodEditor.Timestamp;
                    t.IsAveraged = periodEditor.UseAverage;
                    break;
                case TagDatalog.CategoryType.SpecificTimes:
                    t.SpecificTimes = timeEditor.SpecificTimes;
                    break;
                case TagDatalog.CategoryType.TagTrigger:
                    t.TriggerTag = conditionEditor.TriggerTag.Name;
                    t.TriggerCondition = conditionEditor.Condition;
                    t.TriggerThresholdValue1 = conditionEditor.ThresholdLow;
                    t.TriggerThresholdValue2 = conditionEditor.ThresholdHigh;
                    break;
            }
        }

        private void showTrigger(TagDatalog.CategoryType type)
        {
            // The editor matching type becomes visible and current; if none matches, trigger keeps
            // its previous value.
            foreach (ILogTriggerEditor t in triggerEditors)
            {
                ((Control)t).Visible = (t.TriggerType == type);
                if (t.TriggerType == type)
                    trigger = t;
            }
            textTriggerType.Text = getTriggerString(trigger.TriggerType);
        }

        private void updateLogTags()
        {
            // The box shows the tags' HMI labels joined with ", ", while applyTo stores their
            // names.
            textLogTags.Text = String.Join(", ", logTags.Select(t => t.HmiLabel).ToArray());
        }

        private static String getTriggerString(TagDatalog.CategoryType type)
        {
            // The trigger type's enum name serves as the localization key.
            return Localizer.GetRequiredString(type.ToString());
        }

        private void applySkin()
        {
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);
            HmiSkinner.Apply(panelInfo, SkinType.Light);
            HmiSkinner.Apply(lbName, SkinType.Light);
            HmiSkinner.Apply(lbLogTags, SkinType.Light);
            HmiSkinner.Apply(lbTriggerType, SkinType.Light);
            HmiSkinner.Apply(textName, SkinType.Editable);
            HmiSkinner.Apply(textLogTags, SkinType.Editable);
            HmiSkinner.Apply(textTriggerType, SkinType.Editable);
            // The trigger editors take their skin through their Skin property rather than through
            // HmiSkinner.
            periodEditor.Skin = timeEditor.Skin = conditionEditor.Skin = SkinType.Light;

            HmiSkinner.Apply(buttonEditCancel, SkinType.Regular);
            HmiSkinner.Apply(buttonEditDone, SkinType.Regular);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelInfo = new HmiRoundPanel();
            this.lbName = new HmiLabel();
            this.textName = new HmiRoundTextBox();
            this.lbLogTags = new HmiLabel();
            this.textLogTags = new HmiRoundTextBox();
            this.lbTriggerType = new HmiLabel();
            this.textTriggerType = new HmiRoundTextBox();
            this.buttonEditDone = new HmiButton();
            this.buttonEditCancel = new HmiButton();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.lbName);
            this.panelInfo.Controls.Add(this.textName);
            this.panelInfo.Controls.Add(this.lbLogTags);
            this.panelInfo.Controls.Add(this.textLogTags);
            this.panelInfo.Controls.Add(this.lbTriggerType);
            this.panelInfo.Controls.Add(this.textTriggerType);
            this.panelInfo.Location = new System.Drawing.Point(7, 5);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Radius = 15;
            this.panelInfo.Size = new System.Drawing.Size(582, 335);
            // 
            // lbName, textName
            // 
            this.lbName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbName.Location = new System.Drawing.Point(3, 15);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(130, 35);
            this.lbName.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbName.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.textName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textName.Location = new System.Drawing.Point(140, 15);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(420, 35);
            this.textName.Click += new System.EventHandler(this.textName_OnTouch);
            // 
            // lbLogTags, textLogTags
            // 
            this.lbLogTags.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbLogTags.Location = new System.Drawing.Point(3, 55);
            this.lbLogTags.Name = "lbLogTags";
            this.lbLogTags.Size = new System.Drawing.Size(130, 35);
            this.lbLogTags.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbLogTags.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.textLogTags.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textLogTags.Location = new System.Drawing.Point(140, 55);
            this.textLogTags.Name = "textLogTags";
            this.textLogTags.Size = new System.Drawing.Size(420, 35);
            this.textLogTags.Click += new System.EventHandler(this.textLogTags_OnTouch);
            // 
            // lbTriggerType, textTriggerType
            // 
            this.lbTriggerType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lbTriggerType.Location = new System.Drawing.Point(3, 95);
            this.lbTriggerType.Name = "lbTriggerType";
            this.lbTriggerType.Size = new System.Drawing.Size(130, 35);
            this.lbTriggerType.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbTriggerType.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.textTriggerType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.textTriggerType.Location = new System.Drawing.Point(140, 95);
            this.textTriggerType.Name = "textTriggerType";
            this.textTriggerType.Size = new System.Drawing.Size(250, 35);
            this.textTriggerType.Click += new System.EventHandler(this.textTriggerType_OnTouch);
            // 
            // buttonEditDone
            // 
            this.buttonEditDone.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonEditDone.Location = new System.Drawing.Point(242, 348);
            this.buttonEditDone.Name = "buttonEditDone";
            this.buttonEditDone.Size = new System.Drawing.Size(111, 39);
            this.buttonEditDone.Click += new System.EventHandler(this.buttonEditDone_Click);
            // 
            // buttonEditCancel
            // 
            this.buttonEditCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.buttonEditCancel.Location = new System.Drawing.Point(473, 348);
            this.buttonEditCancel.Name = "buttonEditCancel";
            this.buttonEditCancel.Size = new System.Drawing.Size(111, 39);
            this.buttonEditCancel.Click += new System.EventHandler(this.buttonEditCancel_Click);
            // 
            // TagDatalogEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonEditDone);
            this.Controls.Add(this.buttonEditCancel);
            this.Controls.Add(this.panelInfo);
            this.Name = "TagDatalogEditor";
            this.Size = new System.Drawing.Size(597, 393);
            this.panelInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private HmiRoundPanel panelInfo;
        private HmiLabel lbName;
        private HmiRoundTextBox textName;
        private HmiLabel lbLogTags;
        private HmiRoundTextBox textLogTags;
        private HmiLabel lbTriggerType;
        private HmiRoundTextBox textTriggerType;
        private HmiButton buttonEditDone;
        private HmiButton buttonEditCancel;

        #endregion
    }
}
