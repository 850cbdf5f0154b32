/*
 * Creates or edits a TagEvent on an HMI sub-screen. Edit loads either defaults or an existing
 * event into the formDataValues struct and refreshes every control through the update methods.
 * Each touch handler opens a Shell editor, writes the chosen value back into formDataValues and
 * refreshes only the controls that depend on it. The Done handler validates what the controls
 * show, then either creates a new TagEvent through the tags manager or writes the values onto the
 * event held in buttonEditDone.Tag, and closes the screen. Condition choices come from two static
 * lists, one for on/off tags and one for numeric tags, and the chosen condition decides which
 * threshold fields are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.HMI.Controls.Editors;
using Cylavel.Library;
using Cylavel.Tags;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class TagRoundEventEditor : HmiSubScreen
    {
        /// <summary>
        /// Working copy of every editable value. The controls only mirror it through the update
        /// methods, and Done reads from it, not from the controls, when it builds or changes the
        /// event.
        /// </summary>
        private struct formData
        {
            public String name, description;
            public Boolean isEnabled, isVisible, isLatching;
            public ITag triggerTag;
            public TagEvent.TagTriggerCondition condition;
            /// <summary>
            /// Thresholds are kept as text for every tag type, such as "25", "3.5" or "True", and
            /// are copied unchanged into TriggerThresholdValue1 and TriggerThresholdValue2.
            /// </summary>
            public String thresholdLow, thresholdHigh;
        }
        /// <summary>
        /// Because this is a field and not a property, assignments such as formDataValues.name =
        /// val change the stored struct in place; copying it to a local first would change only the
        /// copy.
        /// </summary>
        private formData formDataValues;

        public TagRoundEventEditor(HmiScreen screen)
            : base(screen)
        {
            // The controls must exist before the localized texts below replace the designer texts.
            this.InitializeComponent();

            //Get translated strings
            lbName.Text = Localizer.GetRequiredString("Name");
            lbDescription.Text = Localizer.GetRequiredString("Description");
            lbTriggerTag.Text = Localizer.GetRequiredString("TriggerTag");
            lbCondition.Text = Localizer.GetRequiredString("Condition");
            lbThresholdLow.Text = Localizer.GetRequiredString("Low");
            lbThresholdHigh.Text = Localizer.GetRequiredString("High");
            lbEnabled.Text = Localizer.GetRequiredString("Enabled");
            lbLatching.Text = Localizer.GetRequiredString("Latching");
            lbVisible.Text = Localizer.GetRequiredString("Visible");
            // Shadow texts are the hints shown while a box is empty.
            this.textCondition.ShadowText = Localizer.GetRequiredString("SelectConditionShadow");
            this.textName.ShadowText = Localizer.GetRequiredString("EnterNameShadow");
            this.textThresholdHigh.ShadowText = Localizer.GetRequiredString("ValueShadow");
            this.textThresholdLow.ShadowText = Localizer.GetRequiredString("ValueShadow");
            this.textTriggerTag.ShadowText = Localizer.GetRequiredString("SelectTagShadow");
            buttonEditCancel.Text = Localizer.GetRequiredString("Cancel");
            buttonEditDone.Text = Localizer.GetRequiredString("Done");

            // When Shell is null, applySkin returns without skinning and the designer colours
            // stay.
            this.applySkin();
        }

        #region Event handlers

        /// <summary>
        /// Every handler and updater here starts the same way: off the UI thread it calls itself
        /// again through Invoke with the same arguments and returns, so the control work below
        /// always runs on the thread that owns the controls.
        /// </summary>
        private void textName_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textName_OnTouch), new object[] { sender, e });
                return;
            }

            // The editor starts from the text now in the box; a null result leaves both
            // formDataValues and the box unchanged.
            String val = Shell.ShowEditor(this.textName.Text);
            if (val != null)
            {
                formDataValues.name = val;
                this.updateName();
            }
        }

        private void textDescription_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textDescription_OnTouch), new object[] { sender, e });
                return;
            }

            String val = Shell.ShowEditor(this.textDescription.Text);
            if (val != null)
            {
                formDataValues.description = val;
                this.updateDescription();
            }
        }

        private void chkEnabled_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(chkEnabled_CheckStateChanged), new object[] { sender, e });
                return;
            }

            // The form value follows the checkbox, and updateEnabled then writes it back to the
            // checkbox, which keeps the two in step.
            formDataValues.isEnabled = this.chkEnabled.Checked;
            this.updateEnabled();
        }

        private void chkVisible_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(chkVisible_CheckStateChanged), new object[] { sender, e });
                return;
            }

            formDataValues.isVisible = this.chkVisible.Checked;
            this.updateVisible();
            // Latching is offered only for visible events. Unchecking Visible clears and hides the
            // latching checkbox; checking it again shows the box but does not restore its earlier
            // value.
            if (!this.chkVisible.Checked)
            {
                this.chkLatching.Checked = false;
                // Called directly so formDataValues.isLatching becomes false even if setting
                // Checked does not itself raise the latching handler.
                this.chkLatching_CheckStateChanged(sender, e);
                this.chkLatching.Hide();
                this.lbLatching.Hide();
            }
            else
            {
                this.chkLatching.Show();
                this.lbLatching.Show();
            }
        }

        private void chkLatching_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(chkLatching_CheckStateChanged), new object[] { sender, e });
                return;
            }

            formDataValues.isLatching = this.chkLatching.Checked;
            this.updateLatching();
        }

        private void textTrigger_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textTrigger_OnTouch), new object[] { sender, e });
                return;
            }

            // Only tags whose Groups contain TRIG are offered; events created by Done are given a
            // group string that includes TRIG.
            IEnumerable<ITag> mappableTags = Shell.TagsManager.Where(t => t.Groups.Contains("TRIG"));
            ITag val = Shell.ShowEditor(mappableTags.ToList(), this.formDataValues.triggerTag);
            // Both an OK result and a non-null tag are needed; otherwise the previous trigger tag
            // and condition stay as they were.
            if ((Shell.DialogResult == DialogResult.OK) && (val != null))
            {
                //Update the condition if the tag type has changed
                if (formDataValues.triggerTag != null)
                {
                    // The condition is reset only when a tag was already set and its type string
                    // differs. Example: moving from a TagInt using InRange to a TagBool sets IsOn,
                    // since InRange has no entry in the on/off list. A first pick keeps Undef, so
                    // a condition must still be chosen, and the thresholds are never reset here.
                    if (formDataValues.triggerTag.TagType != val.TagType)
                    {
                        // TagType values other than the four listed leave the condition unchanged.
                        switch (val.TagType)
                        {
                            case "TagBool":
                            case "TagEvent":
                                formDataValues.condition = TagEvent.TagTriggerCondition.IsOn;
                                break;
                            case "TagInt":
                                formDataValues.condition = TagEvent.TagTriggerCondition.GreaterThan;
                                break;
                            case "TagDouble":
                                formDataValues.condition = TagEvent.TagTriggerCondition.GreaterThan;
                                break;
                        }
                    }
                }

                formDataValues.triggerTag = val;
                // The trigger tag is refreshed before the condition so the unit labels and the
                // condition box state are set before threshold visibility is decided.
                this.updateTriggerTag();
                this.updateCondition();
            }
        }

        private void textCondition_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textCondition_OnTouch), new object[] { sender, e });
                return;
            }

            // Falls back to the first entry when the current condition is not in the list, for
            // example Undef on a new event.
            Int32 conditionIndex = 0;
            // Needs a trigger tag: with none, getListOfConditions returns null, and
            // updateTriggerTag disables this box in that case.
            IList<StringPicker.Tuple> conditions = this.getListOfConditions(formDataValues.triggerTag);
            foreach (StringPicker.Tuple t in conditions)
            {
                if ((TagEvent.TagTriggerCondition)t.Tag == formDataValues.condition)
                {
                    conditionIndex = conditions.IndexOf(t);
                    break;
                }
            }
            // The list is fetched a second time, but it is the same static list instance, so
            // conditionIndex still points at the matching entry.
            StringPicker.Tuple val = Shell.ShowEditor(this.getListOfConditions(formDataValues.triggerTag), conditionIndex);
            if ((Shell.DialogResult == DialogResult.OK) && (val != null))
            {
                // updateCondition changes the condition text and the visible threshold fields
                // together; the thresholds already entered are kept.
                formDataValues.condition = (TagEvent.TagTriggerCondition)val.Tag;
                this.updateCondition();
            }
        }

        private void textThresholdLow_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textThresholdLow_OnTouch), new object[] { sender, e });
                return;
            }

            // With no trigger tag, reading TagType throws inside this try and ends in the log
            // entry below, leaving thresholdLow unchanged.
            try
            {
                switch (formDataValues.triggerTag.TagType)
                {
                    case "TagBool":
                    case "TagEvent":
                        Boolean pickBool;
                        // Empty or unparsable text opens the picker at true for on/off tags and at
                        // 0 for numeric tags. Example: thresholdLow "" on a TagInt starts the
                        // picker at 0, and picking 25 stores "25".
                        try { pickBool = Boolean.Parse(this.formDataValues.thresholdLow); }
                        catch { pickBool = true; }
                        // The picked value is stored as text through ToString, so a Boolean is
                        // kept as "True" or "False".
                        this.formDataValues.thresholdLow = Shell.ShowEditor(pickBool).ToString();
                        break;
                    case "TagDouble":
                        Double pickDouble;
                        try { pickDouble = Double.Parse(this.formDataValues.thresholdLow); }
                        catch { pickDouble = 0.0; }
                        this.formDataValues.thresholdLow = Shell.ShowEditor(pickDouble).ToString();
                        break;
                    case "TagInt":
                        Int32 pickInt32;
                        try { pickInt32 = Int32.Parse(this.formDataValues.thresholdLow); }
                        catch { pickInt32 = 0; }
                        this.formDataValues.thresholdLow = Shell.ShowEditor(pickInt32).ToString();
                        break;
                }
                // Copies the stored text into the box; a TagType not listed above skips the picker
                // and only refreshes.
                this.updateThresholdLow();
            }
            catch
            {
                // The log line names the tag type, or nothing when no tag is set, and the text the
                // box showed.
                Shell.Log.Error(String.Format("Failed to parse trigger.threshold for {0} => {1}", (this.formDataValues.triggerTag == null ? String.Empty : this.formDataValues.triggerTag.TagType), this.textThresholdLow.Text));
            }
        }

        private void textThresholdHigh_OnTouch(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(textThresholdHigh_OnTouch), new object[] { sender, e });
                return;
            }

            try
            {
                // Same steps as textThresholdLow_OnTouch, applied to the second threshold, which
                // updateCondition shows only for InRange and OutOfRange.
                switch (formDataValues.triggerTag.TagType)
                {
                    case "TagBool":
                    case "TagEvent":
                        Boolean pickBool;
                        try { pickBool = Boolean.Parse(this.formDataValues.thresholdHigh); }
                        catch { pickBool = true; }
                        this.formDataValues.thresholdHigh = Shell.ShowEditor(pickBool).ToString();
                        break;
                    case "TagDouble":
                        Double pickDouble;
                        try { pickDouble = Double.Parse(this.formDataValues.thresholdHigh); }
                        catch { pickDouble = 0.0; }
                        this.formDataValues.thresholdHigh = Shell.ShowEditor(pickDouble).ToString();
                        break;
                    case "TagInt":
                        Int32 pickInt32;
                        try { pickInt32 = Int32.Parse(this.formDataValues.thresholdHigh); }
                        catch { pickInt32 = 0; }
                        this.formDataValues.thresholdHigh = Shell.ShowEditor(pickInt32).ToString();
                        break;
                }
                this.updateThresholdHigh();
            }
            catch
            {
                Shell.Log.Error(String.Format("Failed to parse trigger.threshold for {0} => {1}", (this.formDataValues.triggerTag == null ? String.Empty : this.formDataValues.triggerTag.TagType), this.textThresholdHigh.Text));
            }
        }

        private void buttonEditDone_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(buttonEditDone_Click), new object[] { sender, e });
                return;
            }

            //See if this was a NEW TagEvent or an existing one
            TagEvent et = null;

            //Validate the form before doing anything...
            var invalidData = this.validateEditForm();
            // On any missing field the handler stops here, so the screen stays open and
            // formDataValues keeps every value entered.
            if (invalidData.Count > 0)
            {
                // Labels are joined one per line, for example "Name\r\nCondition".
                var badTags = String.Join("\r\n", invalidData.ToArray()).Trim(new[] { ' ', ',' });
                Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidEVent"), String.Format("{0}:\r\n\r\n{1}", Localizer.GetRequiredString("MissingFields"), badTags), MessageBoxButtons.OK);
                return;
            }

            //Continue on...
            if (this.buttonEditDone.Tag == null)
            {
                //Create a new TagEvent
                try
                {
                    // A null Tag on the Done button means Edit was called with null, so a new
                    // event is built. Spaces and dots in the name become underscores: "Tank
                    // Level.Hi" becomes "Tank_Level_Hi".
                    var invalidChars = new String[] { " ", "." };
                    var p = new TagEvent.Properties();
                    p.Description = formDataValues.description;
                    // HmiLabel is assigned before the replacement below, so the label keeps the
                    // text as typed and only the tag name is altered.
                    p.HmiLabel = formDataValues.name;
                    p.IsEnabled = formDataValues.isEnabled;
                    p.IsVisible = formDataValues.isVisible;
                    p.IsLatching = formDataValues.isLatching;
                    p.TriggerTag = formDataValues.triggerTag.Name;
                    p.TriggerCondition = formDataValues.condition;
                    p.TriggerThresholdValue1 = formDataValues.thresholdLow;
                    p.TriggerThresholdValue2 = formDataValues.thresholdHigh;
                    // Every new event gets this fixed group list; et.Group is set again from the
                    // same value after the tag is created.
                    p.Group = "LOG,TRIG,DOUTMAP";
                    p.IsValueValid = true;
                    foreach (var iChar in invalidChars)
                    {
                        formDataValues.name = formDataValues.name.Replace(iChar, "_");
                    }
                    // If creation throws, the error is logged and shown in a message box, and the
                    // return keeps the screen open.
                    et = Shell.TagsManager.CreateTag<TagEvent>(formDataValues.name, p);
                    et.Group = p.Group;
                    // The flush runs only after a successful creation.
                    Utility.Tags.ForceImmediateFlush(Shell.TagsManager);
                }
                catch (Exception ex)
                {
                    Shell.Log.Error(String.Format("Failed to create TagEvent {0}: {1}", formDataValues.name, ex.Message));
                    Shell.ShowMessageBox(Localizer.GetRequiredString("InvalidEVent"), ex.Message, MessageBoxButtons.OK);
                    return;
                }
            }
            else
            {
                //Edit the passed-in TagEvent
                et = (TagEvent)this.buttonEditDone.Tag;
                // The existing event is changed in place; name and HmiLabel are not written, in
                // line with textName being disabled by Edit for this case. If a setter throws, the
                // remaining assignments are skipped with no message and the screen still closes.
                try
                {
                    et.Description = formDataValues.description;
                    et.IsEnabled = formDataValues.isEnabled;
                    et.IsVisible = formDataValues.isVisible;
                    et.IsLatching = formDataValues.isLatching;
                    et.TriggerTag = formDataValues.triggerTag.Name;
                    et.TriggerCondition = formDataValues.condition;
                    et.TriggerThresholdValue1 = formDataValues.thresholdLow;
                    et.TriggerThresholdValue2 = formDataValues.thresholdHigh;
                }
                catch (Exception)
                {
                }
            }
            // Reached after a successful creation or after the in-place update.
            this.CloseScreen();
        }

        private void buttonEditCancel_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<object, EventArgs>(buttonEditCancel_Click), new object[] { sender, e });
                return;
            }

            // Cancel discards formDataValues; nothing is written to any tag.
            this.CloseScreen();
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Entry point that must run before the screen is used. A null evTag starts a new event
        /// with defaults; otherwise the event's values are loaded for editing.
        /// </summary>
        public void Edit(TagEvent evTag)
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker<TagEvent>(Edit), new object[] { evTag });
                return;
            }

            // Done reads this reference later to choose between creating a tag and updating this
            // one.
            this.buttonEditDone.Tag = evTag;
            if (evTag == null)
            {
                //Create new
                formDataValues.name = String.Empty;
                formDataValues.description = String.Empty;
                formDataValues.isEnabled = true;
                formDataValues.isVisible = true;
                // New events default to enabled, visible and latching, with an Undef condition so
                // no threshold field is shown until a condition is chosen.
                formDataValues.isLatching = true;
                formDataValues.triggerTag = null;
                formDataValues.condition = TagEvent.TagTriggerCondition.Undef;
                formDataValues.thresholdLow = String.Empty;
                formDataValues.thresholdHigh = String.Empty;
                this.textName.Enabled = true;
            }
            else
            {
                //Edit the passed-in tag
                formDataValues.name = evTag.HmiLabel;
                formDataValues.description = evTag.Description;
                formDataValues.isEnabled = evTag.IsEnabled;
                formDataValues.isVisible = evTag.IsVisible;
                formDataValues.isLatching = evTag.IsLatching;
                // The lookup result is not checked; updateTriggerTag treats a null trigger tag as
                // no tag, clearing the units and disabling the condition box.
                Shell.TagsManager.TryFindByName(evTag.TriggerTag, out formDataValues.triggerTag);
                formDataValues.condition = evTag.TriggerCondition;
                formDataValues.thresholdLow = evTag.TriggerThresholdValue1;
                formDataValues.thresholdHigh = evTag.TriggerThresholdValue2;
                // The name is locked for existing events because the update branch in Done does
                // not rename them.
                this.textName.Enabled = false;
            }
            this.BringToFront();
            // All controls are refreshed only after every form value has been set.
            this.updateControls();
        }

        #endregion


        #region Updaters

        /// <summary>
        /// updateLatching runs after updateVisible, so the latching box finally shows
        /// formDataValues.isLatching, including any clearing done by chkVisible_CheckStateChanged;
        /// updateTriggerTag runs before updateCondition so the unit labels are set first.
        /// </summary>
        private void updateControls()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateControls));
                return;
            }

            this.updateName();
            this.updateDescription();
            this.updateEnabled();
            this.updateVisible();
            this.updateLatching();
            this.updateTriggerTag();
            this.updateCondition();
            this.updateThresholdLow();
            this.updateThresholdHigh();
        }

        private void updateName()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateName));
                return;
            }

            this.textName.Text = this.formDataValues.name;
        }

        private void updateDescription()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateDescription));
                return;
            }

            this.textDescription.Text = this.formDataValues.description;
        }

        private void updateEnabled()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateEnabled));
                return;
            }

            this.chkEnabled.Checked = formDataValues.isEnabled;
        }

        private void updateVisible()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateVisible));
                return;
            }

            this.chkVisible.Checked = this.formDataValues.isVisible;
        }

        private void updateLatching()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateLatching));
                return;
            }

            this.chkLatching.Checked = this.formDataValues.isLatching;
        }

        private void updateTriggerTag()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateTriggerTag));
                return;
            }

            // Shows the tag's HmiLabel, while Done stores the tag's Name in TriggerTag.
            this.textTriggerTag.Text = (this.formDataValues.triggerTag == null ? String.Empty : this.formDataValues.triggerTag.HmiLabel);

            // Without a trigger tag there is no condition list, so the condition box is disabled
            // and both unit labels are cleared; otherwise both show the tag's Units.
            if (this.formDataValues.triggerTag == null)
            {
                this.textCondition.Enabled = false;
                this.lbLowUnits.Text = String.Empty;
                this.lbHighUnits.Text = String.Empty;
            }
            else
            {
                this.textCondition.Enabled = true;
                this.lbLowUnits.Text = this.formDataValues.triggerTag.Units;
                this.lbHighUnits.Text = this.formDataValues.triggerTag.Units;
            }
        }

        private void updateCondition()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateCondition));
                return;
            }

            // Undef maps to empty text, which validateEditForm then reports as a missing
            // Condition.
            this.textCondition.Text = this.getConditionString(this.formDataValues.condition);

            // Undef, OnChange and the on/off conditions need no threshold; single comparisons show
            // one box labelled Threshold; InRange and OutOfRange show Low and High. Hidden boxes
            // keep their text and values.
            switch (this.formDataValues.condition)
            {
                case TagEvent.TagTriggerCondition.Undef:
                    this.lbThresholdLow.Visible = false;
                    this.lbLowUnits.Visible = false;
                    this.textThresholdLow.Visible = false;
                    this.lbHighUnits.Visible = false;
                    this.lbThresholdHigh.Visible = false;
                    this.textThresholdHigh.Visible = false;
                    break;
                case TagEvent.TagTriggerCondition.Equal:
                case TagEvent.TagTriggerCondition.NotEqual:
                case TagEvent.TagTriggerCondition.LessThan:
                case TagEvent.TagTriggerCondition.LessThanOrEqual:
                case TagEvent.TagTriggerCondition.GreaterThan:
                case TagEvent.TagTriggerCondition.GreaterThanOrEqual:
                    // The low label is renamed here because validateEditForm reports
                    // lbThresholdLow.Text, so a missing value is named as it appears on screen.
                    this.lbThresholdLow.Text = Localizer.GetRequiredString("Threshold");
                    this.lbThresholdLow.Visible = true;
                    this.lbLowUnits.Visible = true;
                    this.textThresholdLow.Visible = true;
                    this.lbThresholdHigh.Visible = false;
                    this.lbHighUnits.Visible = false;
                    this.textThresholdHigh.Visible = false;
                    break;
                case TagEvent.TagTriggerCondition.InRange:
                case TagEvent.TagTriggerCondition.OutOfRange:
                    this.lbThresholdLow.Text = Localizer.GetRequiredString("Low");
                    this.lbThresholdLow.Visible = true;
                    this.lbLowUnits.Visible = true;
                    this.textThresholdLow.Visible = true;
                    this.lbThresholdHigh.Text = Localizer.GetRequiredString("High");
                    this.lbThresholdHigh.Visible = true;
                    this.lbHighUnits.Visible = true;
                    this.textThresholdHigh.Visible = true;
                    break;
                case TagEvent.TagTriggerCondition.OnChange:
                    this.lbThresholdLow.Visible = false;
                    this.lbLowUnits.Visible = false;
                    this.textThresholdLow.Visible = false;
                    this.lbThresholdHigh.Visible = false;
                    this.lbHighUnits.Visible = false;
                    this.textThresholdHigh.Visible = false;
                    break;
                case TagEvent.TagTriggerCondition.IsOn:
                case TagEvent.TagTriggerCondition.IsOff:
                case TagEvent.TagTriggerCondition.TransitionOffToOn:
                case TagEvent.TagTriggerCondition.TransitionOnToOff:
                case TagEvent.TagTriggerCondition.OnToggle:
                    this.lbThresholdLow.Visible = false;
                    this.lbLowUnits.Visible = false;
                    this.textThresholdLow.Visible = false;
                    this.lbThresholdHigh.Visible = false;
                    this.lbHighUnits.Visible = false;
                    this.textThresholdHigh.Visible = false;
                    break;
            }
        }

        private void updateThresholdLow()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateThresholdLow));
                return;
            }

            this.textThresholdLow.Text = this.formDataValues.thresholdLow;
        }

        private void updateThresholdHigh()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(updateThresholdHigh));
                return;
            }

            this.textThresholdHigh.Text = this.formDataValues.thresholdHigh;
        }
        #endregion


        #region Helper methods

        /// <summary>
        /// Panel and labels get the Light skin, input controls Editable and buttons Regular.
        /// </summary>
        private void applySkin()
        {
            if (this.InvokeRequired)
            {
                base.Invoke(new MethodInvoker(applySkin));
                return;
            }

            // Returns before any HmiSkinner call when there is no Shell.
            if (Shell == null)
            {
                return;
            }

            HmiSkinner.Apply(this);
            IHmiSkin skin = Shell.Skin;

            HmiSkinner.Apply(panelInfo, SkinType.Light);
            HmiSkinner.Apply(this.lbName, SkinType.Light);
            HmiSkinner.Apply(this.lbDescription, SkinType.Light);
            HmiSkinner.Apply(this.lbEnabled, SkinType.Light);
            HmiSkinner.Apply(this.lbVisible, SkinType.Light);
            HmiSkinner.Apply(this.lbLatching, SkinType.Light);
            HmiSkinner.Apply(this.lbTriggerTag, SkinType.Light);
            HmiSkinner.Apply(this.lbCondition, SkinType.Light);
            HmiSkinner.Apply(this.lbThresholdLow, SkinType.Light);
            HmiSkinner.Apply(this.lbThresholdHigh, SkinType.Light);
            HmiSkinner.Apply(this.lbLowUnits, SkinType.Light);
            HmiSkinner.Apply(this.lbHighUnits, SkinType.Light);

            HmiSkinner.Apply(this.textName, SkinType.Editable);
            HmiSkinner.Apply(this.textDescription, SkinType.Editable);
            HmiSkinner.Apply(this.chkEnabled, SkinType.Editable);
            HmiSkinner.Apply(this.chkVisible, SkinType.Editable);
            HmiSkinner.Apply(this.chkLatching, SkinType.Editable);
            HmiSkinner.Apply(this.textTriggerTag, SkinType.Editable);
            HmiSkinner.Apply(this.textCondition, SkinType.Editable);
            HmiSkinner.Apply(this.textThresholdLow, SkinType.Editable);
            HmiSkinner.Apply(this.textThresholdHigh, SkinType.Editable);

            HmiSkinner.Apply(this.buttonEditCancel, SkinType.Regular);
            HmiSkinner.Apply(this.buttonEditDone, SkinType.Regular);
        }

        /// <summary>
        /// Returns the position of tc in the list for the current trigger tag's class, or -1 when
        /// it is not found or the tag is null or of another class. Example: IsOn with a TagBool
        /// gives 1. Matches by class with is tests, not by the TagType string.
        /// </summary>
        private Int32 getConditionIndex(TagEvent.TagTriggerCondition tc)
        {
            Int32 retVal = -1;
            TagEvent.TagTriggerCondition ttc;

            if (this.formDataValues.triggerTag is TagBool || this.formDataValues.triggerTag is TagEvent)
            {
                for (int i = 0; i < boolOperations.Count; i++)
                {
                    ttc = (TagEvent.TagTriggerCondition)boolOperations[i].Tag;
                    if (ttc == tc)
                    {
                        retVal = i;
                        break;
                    }
                }
            }
            else if (this.formDataValues.triggerTag is TagDouble || this.formDataValues.triggerTag is TagInt)
            {
                for (int i = 0; i < numericOperations.Count; i++)
                {
                    ttc = (TagEvent.TagTriggerCondition)numericOperations[i].Tag;
                    if (ttc == tc)
                    {
                        retVal = i;
                        break;
                    }
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Looks up the display label of a condition in the static lists; Undef or an unlisted
        /// value gives an empty string.
        /// </summary>
        private String getConditionString(TagEvent.TagTriggerCondition tc)
        {
            var retVal = String.Empty;
            TagEvent.TagTriggerCondition lookup;

            switch (tc)
            {
                case TagEvent.TagTriggerCondition.Undef:
                    retVal = String.Empty;
                    break;
                case TagEvent.TagTriggerCondition.Equal:
                case TagEvent.TagTriggerCondition.NotEqual:
                case TagEvent.TagTriggerCondition.GreaterThan:
                case TagEvent.TagTriggerCondition.LessThan:
                case TagEvent.TagTriggerCondition.GreaterThanOrEqual:
                case TagEvent.TagTriggerCondition.LessThanOrEqual:
                case TagEvent.TagTriggerCondition.InRange:
                case TagEvent.TagTriggerCondition.OutOfRange:
                case TagEvent.TagTriggerCondition.OnChange:
                    // OnChange is searched in numericOperations, the only list that holds it.
                    foreach (var o in numericOperations)
                    {
                        lookup = (TagEvent.TagTriggerCondition)o.Tag;
                        if (lookup == tc)
                        {
                            retVal = o.Label;
                            break;
                        }
                    }
                    break;
                case TagEvent.TagTriggerCondition.IsOff:
                case TagEvent.TagTriggerCondition.IsOn:
                case TagEvent.TagTriggerCondition.TransitionOffToOn:
                case TagEvent.TagTriggerCondition.TransitionOnToOff:
                case TagEvent.TagTriggerCondition.OnToggle:
                    foreach (var o in boolOperations)
                    {
                        lookup = (TagEvent.TagTriggerCondition)o.Tag;
                        if (lookup == tc)
                        {
                            retVal = o.Label;
                            break;
                        }
                    }
                    break;
            }

            return (retVal);
        }

        /// <summary>
        /// Returns the shared static lists themselves, so a caller that changed one would change it
        /// for every editor instance. Gives null for a null tag or for any tag class other than the
        /// four checked.
        /// </summary>
        private IList<StringPicker.Tuple> getListOfConditions(ITag t)
        {
            if (t == null)
            {
                return (null);
            }

            //NOTE some of this could change based on the type of tag
            //     being evaluated
            if ((t is TagBool) || (t is TagEvent))
            {
                return (boolOperations);
            }
            else if ((t is TagInt) || (t is TagDouble))
            {
                return (numericOperations);
            }

            return (null);
        }

        /// <summary>
        /// Checks the text shown in the controls rather than formDataValues and returns the labels
        /// of missing fields; an empty list means the form is valid.
        /// </summary>
        private IList<string> validateEditForm()
        {
            var retVal = new List<String>();

            //Loop through each visible property and ensure that we have a valid value
            if (String.IsNullOrEmpty(this.textName.Text))
            {
                retVal.Add(this.lbName.Text);
            }
            if (String.IsNullOrEmpty(this.textTriggerTag.Text))
            {
                retVal.Add(this.lbTriggerTag.Text);
            }
            if (String.IsNullOrEmpty(this.textCondition.Text))
            {
                retVal.Add(this.lbCondition.Text);
            }
            // Thresholds are checked only once a trigger tag is shown; on/off tags need none.
            if (!String.IsNullOrEmpty(this.textTriggerTag.Text))
            {
                //Some of these properties are dependent on the values above!
                try
                {
                    var t = this.formDataValues.triggerTag;
                    switch (t.TagType)
                    {
                        case "TagBool":
                        case "TagEvent":
                            //Nothing here...
                            break;
                        case "TagInt":
                        case "TagDouble":
                            //Check for low values to be specified!
                            if (this.textCondition.Text != Localizer.GetRequiredString("OnChange"))
                            {
                                if (String.IsNullOrEmpty(this.textThresholdLow.Text))
                                {
                                    retVal.Add(this.lbThresholdLow.Text);
                                }
                                if ((this.textCondition.Text == Localizer.GetRequiredString("InRange")) ||
                                    (this.textCondition.Text == Localizer.GetRequiredString("OutOfRange")))
                                {
                                    if (String.IsNullOrEmpty(this.textThresholdHigh.Text))
                                    {
                                        retVal.Add(this.lbThresholdHigh.Text);
                                    }
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {

                }
            }

            return (retVal);
        }

        #endregion


        /// <summary>
        /// supportedOperations holds the on/off entries followed by the numeric ones.
        /// </summary>
        private static List<StringPicker.Tuple> supportedOperations = new List<StringPicker.Tuple>();
        private static List<StringPicker.Tuple> boolOperations = new List<StringPicker.Tuple>();
        private static List<StringPicker.Tuple> numericOperations = new List<StringPicker.Tuple>();
        /// <summary>
        /// Runs once, on first use of the class, so the labels stay in the language active at that
        /// moment. The order of entries is the picker order and the index getConditionIndex
        /// returns.
        /// </summary>
        static TagRoundEventEditor()
        {
            //Type: TagBool/TagEvent
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("IsOff"), TagEvent.TagTriggerCondition.IsOff));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("IsOn"), TagEvent.TagTriggerCondition.IsOn));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OnToggle"), TagEvent.TagTriggerCondition.OnToggle));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("TransitionOffToOn"), TagEvent.TagTriggerCondition.TransitionOffToOn));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("TransitionOnToOff"), TagEvent.TagTriggerCondition.TransitionOnToOff));
            supportedOperations.AddRange(boolOperations);

            //Type: TagInt/TagDouble
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("Equal"), TagEvent.TagTriggerCondition.Equal));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("NotEqual"), TagEvent.TagTriggerCondition.NotEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("GreaterThan"), TagEvent.TagTriggerCondition.GreaterThan));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("LessThan"), TagEvent.TagTriggerCondition.LessThan));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("GreaterThanOrEqual"), TagEvent.TagTriggerCondition.GreaterThanOrEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("LessThanOrEqual"), TagEvent.TagTriggerCondition.LessThanOrEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OnChange"), TagEvent.TagTriggerCondition.OnChange));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("InRange"), TagEvent.TagTriggerCondition.InRange));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OutOfRange"), TagEvent.TagTriggerCondition.OutOfRange));
            supportedOperations.AddRange(numericOperations);
        }
    }
}
