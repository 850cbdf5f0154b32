/*
 * A WinForms control for editing a datalog's tag trigger: the tag that fires it, the condition,
 * and up to two threshold strings. Update loads a TagDatalog by resolving its trigger tag name
 * through Shell.TagsManager, then pushes tag, condition and thresholds through private property
 * setters that also refresh the matching text boxes. Touch handlers open Shell editors to pick a
 * tag, a condition from the list for that tag's kind, or a threshold value. Setting Condition
 * re-runs the two threshold-control methods, which show, hide, relabel or clear the threshold
 * boxes. Validate lists the labels of missing fields. The static condition lists are shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Cylavel.Common;
using Cylavel.HMI.Controls.Editors;
using Cylavel.HMI.Controls.Screens;
using Cylavel.Tags;
using System.Windows.Forms;
using TagTriggerCondition = Cylavel.Tags.TagDatalog.TagTriggerCondition;
using CategoryType = Cylavel.Tags.TagDatalog.CategoryType;

namespace Cylavel.HMI.Controls.Screens {
    /// <summary>
    /// Implements ILogTriggerEditor through TriggerType, Update and Validate; everything else is
    /// driven by Click handlers wired in InitializeComponent.
    /// </summary>
    public class TriggerConditionEditor : UserControl, ILogTriggerEditor, IHmiControl {
        private SkinType skin;
        private HmiScreen screen;

        #region Supported Operations

        /// <summary>
        /// Holds the bool entries followed by the numeric entries, so the two static converters can
        /// look up a condition in either direction from one list.
        /// </summary>
        static readonly List<StringPicker.Tuple> supportedOperations = new List<StringPicker.Tuple>();
        static readonly List<StringPicker.Tuple> boolOperations = new List<StringPicker.Tuple>();
        static readonly List<StringPicker.Tuple> numericOperations = new List<StringPicker.Tuple>();

        /// <summary>
        /// Runs once per type, so the localized labels are fetched a single time and reused by
        /// every editor instance rather than refreshed per instance.
        /// </summary>
        static TriggerConditionEditor() {
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("IsOff"), TagTriggerCondition.IsOff));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("IsOn"), TagTriggerCondition.IsOn));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OnToggle"), TagTriggerCondition.OnToggle));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("TransitionOffToOn"), TagTriggerCondition.TransitionOffToOn));
            boolOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("TransitionOnToOff"), TagTriggerCondition.TransitionOnToOff));
            supportedOperations.AddRange(boolOperations);

            // The order added here is the order the picker shows: Equal is index 0, NotEqual 1,
            // GreaterThan 2, LessThan 3, and so on, which textCondition_OnTouch relies on when it
            // computes the preselected index.
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("Equal"), TagTriggerCondition.Equal));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("NotEqual"), TagTriggerCondition.NotEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("GreaterThan"), TagTriggerCondition.GreaterThan));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("LessThan"), TagTriggerCondition.LessThan));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("GreaterThanOrEqual"), TagTriggerCondition.GreaterThanOrEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("LessThanOrEqual"), TagTriggerCondition.LessThanOrEqual));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OnChange"), TagTriggerCondition.OnChange));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("InRange"), TagTriggerCondition.InRange));
            numericOperations.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("OutOfRange"), TagTriggerCondition.OutOfRange));
            supportedOperations.AddRange(numericOperations);
        }

        #endregion Supported Operations

        /// <summary>
        /// InitializeComponent must run before Skin and the text assignments below, because both
        /// touch child controls that only exist once it has created them; the localized strings
        /// then replace the designer's placeholder text.
        /// </summary>
        public TriggerConditionEditor(HmiScreen screen) {
            this.screen = screen;

            InitializeComponent();

            Skin = SkinType.Regular;

            lbTriggerTag.Text = Localizer.GetRequiredString("TriggerTag");
            lbCondition.Text = Localizer.GetRequiredString("Condition");
            lbThresholdLow.Text = Localizer.GetRequiredString("Low");
            lbThresholdHigh.Text = Localizer.GetRequiredString("High");

            textTrigger.ShadowText = Localizer.GetRequiredString("SelectTagShadow");
            textThresholdHigh.ShadowText = Localizer.GetRequiredString("ValueShadow");
            textThresholdLow.ShadowText = Localizer.GetRequiredString("ValueShadow");
        }

        #region Public Interface

        /// <summary>
        /// Labels take the requested skin, while the four text boxes are given SkinType.Editable
        /// whatever value is passed.
        /// </summary>
        public SkinType Skin {
            get {
                return skin;
            }

            set {
                skin = value;
                HmiSkinner.Control(this, value);
                HmiSkinner.Apply(lbCondition, value);
                HmiSkinner.Apply(lbThresholdLow, value);
                HmiSkinner.Apply(lbThresholdHigh, value);
                HmiSkinner.Apply(lbTriggerTag, value);
                HmiSkinner.Apply(textCondition, SkinType.Editable);
                HmiSkinner.Apply(textThresholdLow, SkinType.Editable);
                HmiSkinner.Apply(textThresholdHigh, SkinType.Editable);
                HmiSkinner.Apply(textTrigger, SkinType.Editable);
            }
        }

        public CategoryType TriggerType {
            get { return CategoryType.TagTrigger; }
        }

        /// <summary>
        /// Thresholds are stored as text and only parsed inside the touch handlers; they start
        /// empty so Validate treats an untouched box as missing.
        /// </summary>
        private string triggerThresholdLow = string.Empty;
        private string triggerThresholdHigh = string.Empty;

        private ITag triggerTag;
        /// <summary>
        /// The setter mirrors the tag into textTrigger (its HmiLabel as text and the tag itself as
        /// Tag); null clears both, which is why Validate tests TriggerTag and the box text
        /// together.
        /// </summary>
        public ITag TriggerTag {
            get { return triggerTag; }
            private set {
                triggerTag = value;
                if (triggerTag != null) {
                    textTrigger.Text = triggerTag.HmiLabel;
                    textTrigger.Tag = triggerTag;
                }
                else {
                    textTrigger.Text = string.Empty;
                    textTrigger.Tag = null;
                }
            }
        }

        private TagDatalog.TagTriggerCondition triggerCondition;
        /// <summary>
        /// The setter finds the display label by matching enum names against the list for the tag's
        /// kind. If the condition is not in that list, for example GreaterThan on a bool tag,
        /// textCondition keeps whatever text it had. Ending with both threshold refreshes means
        /// every assignment re-derives which threshold boxes are shown.
        /// </summary>
        public TagDatalog.TagTriggerCondition Condition {
            get { return triggerCondition; }
            private set {

                triggerCondition = value;

                // No tag or Undef blanks the box but leaves it enabled; Update disables it
                // afterwards in the unresolved-tag case.
                if (triggerTag == null || triggerCondition == TagDatalog.TagTriggerCondition.Undef) {
                    textCondition.Text = "";
                    textCondition.Enabled = true;
                }
                else if (triggerTag.TagType == TagBool.Label || triggerTag.TagType == TagEvent.Label) {
                    foreach (var t in boolOperations) {
                        // Compares enum names as strings, so a match needs the tuple's Tag to
                        // print the same name as triggerCondition.
                        if (t.Tag.ToString().CompareTo(triggerCondition.ToString())==0) {
                            textCondition.Enabled = true;
                            textCondition.Text = t.Label;
                            break;
                        }
                    }
                }
                else if (triggerTag.TagType == TagInt.Label || triggerTag.TagType == TagDouble.Label) {
                    foreach (var t in numericOperations) {
                        if (t.Tag.ToString().CompareTo(triggerCondition.ToString()) == 0) {
                            textCondition.Enabled = true;
                            textCondition.Text = t.Label;
                            break;
                        }
                    }
                }

                // Visibility depends on both tag and condition; switching a numeric tag from
                // GreaterThan to InRange, for example, makes the High box appear here.
                UpdateThresholdLowControls();
                UpdateThresholdHighControls();
            }
        }

        /// <summary>
        /// Writes both the backing field and the text box, so clearing through this setter also
        /// blanks what the user sees.
        /// </summary>
        public string ThresholdLow {
            get { return triggerThresholdLow; }
            private set {
                triggerThresholdLow = value;
                textThresholdLow.Text = triggerThresholdLow;
            }
        }

        public string ThresholdHigh {
            get { return triggerThresholdHigh; }
            private set {
                triggerThresholdHigh = value;
                textThresholdHigh.Text = triggerThresholdHigh;
            }
        }

        /// <summary>
        /// Every dialog, tag lookup and log call in this control goes through this shell.
        /// </summary>
        public static IHmiShell Shell {
            get { return HmiForm.Shell; }
        }

        #endregion // Public Interface

        #region Implementation of ILogTriggerEditor

        /// <summary>
        /// Stores the datalog in the control's Tag, then resolves its trigger tag by name.
        /// TriggerTag must be set before Condition because the Condition setter reads triggerTag to
        /// choose the label list.
        /// </summary>
        public void Update(TagDatalog tag) {
            Tag = tag;

            if (tag != null) {
                ITag t;
                bool res = Shell.TagsManager.TryFindByName(tag.TriggerTag, out t);
                if (res && (t is TagBool || t is TagEvent)) {
                    TriggerTag = t;
                    // Thresholds are not copied for bool and event tags; the threshold refresh
                    // clears and hides them for these kinds anyway.
                    Condition = tag.TriggerCondition;
                    UpdateThresholdLowControls();
                    UpdateThresholdHighControls();
                }
                else if (res && (t is TagDouble || t is TagInt)) {
                    TriggerTag = t;
                    Condition = tag.TriggerCondition;
                    // TriggerThresholdValue1 feeds the Low box and TriggerThresholdValue2 the High
                    // box.
                    ThresholdLow = tag.TriggerThresholdValue1;
                    ThresholdHigh = tag.TriggerThresholdValue2;
                    // These calls run after the stored thresholds are loaded, so for OnChange they
                    // clear the values just assigned and leave visibility matching the final
                    // condition.
                    UpdateThresholdLowControls();
                    UpdateThresholdHighControls();
                }
                else {
                    // Reached when the name is not found or the tag is of another kind; the
                    // condition box is disabled after the Condition setter, since that setter
                    // re-enables it for Undef.
                    TriggerTag = null;
                    Condition = TagTriggerCondition.Undef;
                    textCondition.Enabled = false;
                    UpdateThresholdLowControls();
                    UpdateThresholdHighControls();
                }
            }
            else {
                // With no datalog both threshold rows are cleared and hidden directly, matching
                // what the refresh methods do when no tag is set.
                TriggerTag = null;
                Condition = TagTriggerCondition.Undef;
                ThresholdLow = string.Empty;
                lbThresholdLow.Visible = false;
                textThresholdLow.Enabled = false;
                textThresholdLow.Visible = false;
                ThresholdHigh = string.Empty;
                lbThresholdHigh.Visible = false;
                textThresholdHigh.Enabled = false;
                textThresholdHigh.Visible = false;
            }
        }

        /// <summary>
        /// Returns the current label text of each missing field, so entries are localized and an
        /// empty list means valid. The Low entry reads "Threshold" or "Low" depending on which the
        /// refresh methods last set. Example: a numeric tag with InRange and both boxes empty
        /// yields the Low and High label texts.
        /// </summary>
        public IList<string> Validate() {
            var invalidParameters = new List<string>();
            if (TriggerTag==null || string.IsNullOrEmpty(textTrigger.Text)) {
                invalidParameters.Add(lbTriggerTag.Text);
            }
            if (Condition==TagTriggerCondition.Undef) {
                invalidParameters.Add(lbCondition.Text);
            }
            // Undef has no case here, so an undefined condition is reported only once, through the
            // check above, with no threshold checks.
            switch (Condition) {
                case TagTriggerCondition.Equal:
                case TagTriggerCondition.NotEqual:
                case TagTriggerCondition.LessThan:
                case TagTriggerCondition.LessThanOrEqual:
                case TagTriggerCondition.GreaterThan:
                case TagTriggerCondition.GreaterThanOrEqual:
                    if (string.IsNullOrEmpty(textThresholdLow.Text)) {
                        invalidParameters.Add(lbThresholdLow.Text);
                    }
                    break;
                case TagTriggerCondition.InRange:
                case TagTriggerCondition.OutOfRange:
                    if (string.IsNullOrEmpty(textThresholdLow.Text)) {
                        invalidParameters.Add(lbThresholdLow.Text);
                    }
                    if (string.IsNullOrEmpty(textThresholdHigh.Text)) {
                        invalidParameters.Add(lbThresholdHigh.Text);
                    }
                    break;
                case TagTriggerCondition.OnChange:
                    // Don't need threshold values.
                    break;
                case TagTriggerCondition.IsOff:
                    // Don't need threshold values.
                    break;
                case TagTriggerCondition.IsOn:
                    // Don't need threshold values.
                    break;
                case TagTriggerCondition.TransitionOffToOn:
                    // Don't need threshold values.
                    break;
                case TagTriggerCondition.TransitionOnToOff:
                    // Don't need threshold values.
                    break;
                case TagTriggerCondition.OnToggle:
                    // Don't need threshold values.
                    break;
            }
            return invalidParameters;
        }

        #endregion // Implementation of ILogTriggerEditor

        #region Private Methods

        /// <summary>
        /// Converts a culture-specific string to a trigger condition
        /// </summary>
        /// <param name="s">The human-readable string</param>
        /// <returns>The trigger condition</returns>
        static TagDatalog.TagTriggerCondition parseTriggerCondition(string s) {
            // The first label that matches exactly wins; an unknown label yields Undef.
            foreach (var t in supportedOperations) {
                if (t.Label == s) { 
                    return (TagDatalog.TagTriggerCondition) t.Tag; 
                }
            }
            return TagDatalog.TagTriggerCondition.Undef;
        }

        /// <summary>
        /// Converts a trigger condition to a culture-specific string
        /// </summary>
        /// <param name="c">The trigger condition</param>
        /// <returns>The human-readable string</returns>
        static string toCultureString(TagDatalog.TagTriggerCondition c) {
            // Casts every tuple's Tag to a condition and returns its label, or an empty string
            // when the condition is not listed.
            foreach (var t in supportedOperations) {
                TagDatalog.TagTriggerCondition tag = (TagDatalog.TagTriggerCondition)t.Tag;
                if (tag == c) {
                    return t.Label;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Candidates are the manager's tags whose Groups contain "TRIG". The result is applied
        /// only when the dialog returns OK with a tag. The condition is reset only when the tag
        /// type changes: bool and event default to IsOn, int and double to GreaterThan. Picking
        /// another tag of the same type keeps the current condition.
        /// </summary>
        private void textTrigger_OnTouch(object sender, EventArgs e) {

            IEnumerable<ITag> val = from t in Shell.TagsManager
                                where t.Groups.Contains("TRIG")
                                select t;
            var newTag = Shell.ShowEditor(val.ToList(), TriggerTag);

            if (Shell.DialogResult == DialogResult.OK && newTag != null) {

                // The "Undefined" placeholder makes the first pick, with no previous tag, count as
                // a type change so a default condition gets applied.
                var tagOld = TriggerTag != null ? TriggerTag.TagType : "Undefined";
                var tagNew = newTag.TagType;

                TriggerTag = newTag;
                if (tagOld != tagNew) {
                    switch (tagNew) {
                        case TagBool.Label:
                        case TagEvent.Label:
                            Condition = TagDatalog.TagTriggerCondition.IsOn;
                            break;
                        case TagInt.Label:
                        case TagDouble.Label:
                            Condition = TagTriggerCondition.GreaterThan;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Seeds the editor with the parsed current value; an empty or unparsable string makes
        /// Parse throw, and the inner catch keeps the default of true, 0.0 or 0. The editor's
        /// result is stored back as text through ToString. The outer catch logs anything else
        /// thrown, such as an editor failure, with the tag type and box text.
        /// </summary>
        private void textThresholdLow_OnTouch(object sender, EventArgs e) {

            if (triggerTag==null) {
                return;
            }

            try {
                switch (TriggerTag.TagType) {
                    case TagBool.Label:
                    case TagEvent.Label:
                        var valBool = true;
                        try {
                            valBool = bool.Parse(ThresholdLow);
                        }
                        catch {}

                        this.ThresholdLow = Shell.ShowEditor(valBool).ToString();
                        break;
                    case TagDouble.Label:
                        var valDouble = 0.0;
                        try {
                            valDouble = double.Parse(ThresholdLow);
                        }
                        catch { }
                        this.ThresholdLow = Shell.ShowEditor(valDouble).ToString();
                        break;
                    case TagInt.Label:
                        var valInt = 0;
                        try {
                            valInt = int.Parse(ThresholdLow);
                        }
                        catch {}

                        this.ThresholdLow = Shell.ShowEditor(valInt).ToString();
                        break;
                }
            }
            catch {
                Shell.Log.Error(string.Format("Failed to parse trigger.threshold for {0} => {1}", TriggerTag.TagType, textThresholdLow.Text));
            }
        }

        /// <summary>
        /// Same flow as the Low handler, applied to ThresholdHigh.
        /// </summary>
        private void textThresholdHigh_Click(object sender, EventArgs e) {

            if (triggerTag == null) {
                return;
            }

            try {
                switch (TriggerTag.TagType) {
                    case TagBool.Label:
                    case TagEvent.Label:
                        var valBool = true;
                        try {
                            valBool = bool.Parse(ThresholdHigh);
                        }
                        catch { }
                        this.ThresholdHigh = Shell.ShowEditor(valBool).ToString();
                        break;
                    case TagDouble.Label:
                        var valDouble = 0.0;
                        try {
                            valDouble = double.Parse(ThresholdHigh);
                        }
                        catch { }
                        this.ThresholdHigh = Shell.ShowEditor(valDouble).ToString();
                        break;
                    case TagInt.Label:
                        var valInt = 0;
                        try {
                            valInt = int.Parse(ThresholdHigh);
                        }
                        catch { }
                        this.ThresholdHigh = Shell.ShowEditor(valInt).ToString();
                        break;
                }
            }
            catch {
                Shell.Log.Error(string.Format("Failed to parse trigger.threshold for {0} => {1}", TriggerTag.TagType, textThresholdHigh.Text));
            }
        }

        /// <summary>
        /// The picker needs the index of the current condition. It stays 0 when nothing matches,
        /// such as Undef, so the first entry is preselected; a numeric tag on LessThan gives index
        /// 3. Only OK with a result changes Condition, which in turn refreshes the threshold boxes.
        /// </summary>
        private void textCondition_OnTouch(object sender, EventArgs e) {

            if (TriggerTag == null) {
                return;
            }

            var validconditions = getListOfConditions(TriggerTag);

            // get index for currently selected triggertagvalue to satisfy picker.
            int valueOffset = 0;
            foreach (var t in validconditions) {
                // compare to local Condition
                if ((TagDatalog.TagTriggerCondition)t.Tag == Condition) {
                    valueOffset = validconditions.IndexOf(t);
                    break;
                }
            }
            
            var result = Shell.ShowEditor(getListOfConditions(TriggerTag), valueOffset);
            if (Shell.DialogResult == DialogResult.OK && result != null) {
                Condition = (TagDatalog.TagTriggerCondition)result.Tag;
            }
        }

        /// <summary>
        /// Returns the shared static list itself rather than a copy, so callers must not modify it;
        /// null for a null tag or any other tag kind.
        /// </summary>
        private IList<StringPicker.Tuple> getListOfConditions(ITag t) {

            if (t != null) {
                if (t is TagBool || t is TagEvent) {
                    return boolOperations;
                }
                if (t is TagDouble || t is TagInt) {
                    return numericOperations;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Adjust the threshold low controls depending upon the trigger type and condition
        /// </summary>
        private void UpdateThresholdLowControls() {
            // Reads triggerCondition, so callers set the condition first. No tag, or a bool or
            // event tag, clears and hides the Low row. For numeric tags, single comparisons show
            // it labeled "Threshold", ranges show it labeled "Low", OnChange clears and hides it,
            // and Undef leaves the current state untouched.
            if ((triggerTag == null) || (triggerTag is TagBool) || (triggerTag is TagEvent)) {
                ThresholdLow = string.Empty;
                lbThresholdLow.Visible = false;
                textThresholdLow.Enabled = false;
                textThresholdLow.Visible = false;
            }
            else if ((triggerTag is TagInt) || (triggerTag is TagDouble)) {
                switch (triggerCondition) {
                    case TagTriggerCondition.Equal:
                    case TagTriggerCondition.NotEqual:
                    case TagTriggerCondition.GreaterThan:
                    case TagTriggerCondition.LessThan:
                    case TagTriggerCondition.GreaterThanOrEqual:
                    case TagTriggerCondition.LessThanOrEqual:
                        lbThresholdLow.Text = Localizer.GetRequiredString("Threshold");
                        lbThresholdLow.Visible = true;
                        textThresholdLow.Enabled = true;
                        textThresholdLow.Enabled = true;
                        textThresholdLow.Visible = true;
                        break;
                    case TagTriggerCondition.OutOfRange:
                    case TagTriggerCondition.InRange:
                        lbThresholdLow.Text = Localizer.GetRequiredString("Low");
                        lbThresholdLow.Visible = true;
                        lbThresholdLow.Enabled = true;
                        textThresholdLow.Enabled = true;
                        textThresholdLow.Visible = true;
                        break;
                    case TagTriggerCondition.OnChange:
                        ThresholdLow = string.Empty;
                        lbThresholdLow.Visible = false;
                        lbThresholdLow.Enabled = true;
                        textThresholdLow.Enabled = false;
                        textThresholdLow.Visible = false;
                        break;
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// Adjust the threshold high controls depending upon the trigger type and condition
        /// </summary>
        private void UpdateThresholdHighControls() {
            // Single comparisons use only the Low box, so High is hidden here but its text is
            // kept; Validate checks High only for InRange and OutOfRange. Ranges show it labeled
            // "High", OnChange clears and hides it, and Undef changes nothing.
            if ((triggerTag == null) || (triggerTag is TagBool) || (triggerTag is TagEvent)) {
                ThresholdHigh = string.Empty;
                lbThresholdHigh.Visible = false;
                lbThresholdHigh.Enabled = false;
                textThresholdHigh.Visible = false;
                textThresholdHigh.Enabled = false;
            }
            else if ((triggerTag is TagInt) || (triggerTag is TagDouble)) {
                switch (triggerCondition) {
                    case TagTriggerCondition.Equal:
                    case TagTriggerCondition.NotEqual:
                    case TagTriggerCondition.GreaterThan:
                    case TagTriggerCondition.LessThan:
                    case TagTriggerCondition.GreaterThanOrEqual:
                    case TagTriggerCondition.LessThanOrEqual:
                        lbThresholdHigh.Text = Localizer.GetRequiredString("Threshold");
                        lbThresholdHigh.Visible = false;
                        textThresholdHigh.Enabled = false;
                        textThresholdHigh.Visible = false;
                        textThresholdHigh.Enabled = false;
                        break;
                    case TagTriggerCondition.InRange:
                    case TagTriggerCondition.OutOfRange:
                        lbThresholdHigh.Text = Localizer.GetRequiredString("High");
                        lbThresholdHigh.Visible = true;
                        lbThresholdHigh.Enabled = true;
                        textThresholdHigh.Enabled = true;
                        textThresholdHigh.Visible = true;
                        break;
                    case TagTriggerCondition.OnChange:
                        ThresholdHigh = string.Empty;
                        lbThresholdHigh.Visible = false;
                        lbThresholdHigh.Enabled = false;
                        textThresholdHigh.Enabled = false;
                        textThresholdHigh.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Stays null unless components are added to it; Dispose checks for that.
        /// </summary>
        private IContainer components = null;
        private HmiRoundTextBox textThresholdLow;
        private HmiRoundTextBox textTrigger;
        private HmiRoundTextBox textCondition;
        private HmiLabel lbThresholdLow;
        private HmiLabel lbCondition;
        private HmiLabel lbTriggerTag;
        private HmiLabel lbThresholdHigh;
        private HmiRoundTextBox textThresholdHigh;

        /// <summary>
        /// Managed components are released only when disposing is true; base.Dispose still runs on
        /// every path.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the eight child controls, fixes their positions and sizes, and wires each text
        /// box's Click to its handler. The Low and High threshold boxes share the row at y 68, at x
        /// 140 and x 346. SuspendLayout and ResumeLayout batch the layout work, and Dpi
        /// auto-scaling from a 96 DPI base resizes the fixed pixel layout on other screens.
        /// </summary>
        private void InitializeComponent() {
            this.lbThresholdHigh = new HmiLabel();
            this.textCondition = new HmiRoundTextBox();
            this.textThresholdLow = new HmiRoundTextBox();
            this.textThresholdHigh = new HmiRoundTextBox();
            this.textTrigger = new HmiRoundTextBox();
            this.lbThresholdLow = new HmiLabel();
            this.lbCondition = new HmiLabel();
            this.lbTriggerTag = new HmiLabel();
            this.SuspendLayout();
            // 
            // lbThresholdHigh
            // 
            this.lbThresholdHigh.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbThresholdHigh.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbThresholdHigh.Location = new Point(268, 68);
            this.lbThresholdHigh.Name = "lbThresholdHigh";
            this.lbThresholdHigh.Size = new Size(70, 30);
            this.lbThresholdHigh.Text = "High";
            this.lbThresholdHigh.TextAlignHorizontal = StringAlignment.Far;
            this.lbThresholdHigh.TextAlignVertical = StringAlignment.Center;
            // 
            // textCondition
            // 
            this.textCondition.BackColor = Color.White;
            this.textCondition.DisabledBackColor = Color.Empty;
            this.textCondition.DisabledColor = Color.Empty;
            this.textCondition.Enabled = true;
            this.textCondition.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.textCondition.Location = new Point(140, 35);
            this.textCondition.Name = "textCondition";
            this.textCondition.ShadowText = "";
            this.textCondition.Size = new Size(250, 30);
            this.textCondition.TabIndex = 100;
            this.textCondition.Click += new EventHandler(this.textCondition_OnTouch);
            // 
            // textThresholdLow
            // 
            this.textThresholdLow.BackColor = Color.White;
            this.textThresholdLow.DisabledBackColor = Color.Empty;
            this.textThresholdLow.DisabledColor = Color.Empty;
            this.textThresholdLow.Enabled = true;
            this.textThresholdLow.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.textThresholdLow.Location = new Point(140, 68);
            this.textThresholdLow.Name = "textThreshold";
            this.textThresholdLow.ShadowText = "Value...";
            this.textThresholdLow.Size = new Size(100, 30);
            this.textThresholdLow.TabIndex = 84;
            this.textThresholdLow.Click += new EventHandler(this.textThresholdLow_OnTouch);
            // 
            // textThresholdHigh
            // 
            this.textThresholdHigh.BackColor = Color.White;
            this.textThresholdHigh.DisabledBackColor = Color.Empty;
            this.textThresholdHigh.DisabledColor = Color.Empty;
            this.textThresholdHigh.Enabled = true;
            this.textThresholdHigh.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.textThresholdHigh.Location = new Point(346, 68);
            this.textThresholdHigh.Name = "textThreshold";
            this.textThresholdHigh.ShadowText = "Value...";
            this.textThresholdHigh.Size = new Size(100, 30);
            this.textThresholdHigh.TabIndex = 84;
            this.textThresholdHigh.Click += new EventHandler(this.textThresholdHigh_Click);
            // 
            // textTrigger
            // 
            this.textTrigger.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textTrigger.BackColor = Color.White;
            this.textTrigger.DisabledBackColor = Color.Empty;
            this.textTrigger.DisabledColor = Color.Empty;
            this.textTrigger.Enabled = true;
            this.textTrigger.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.textTrigger.Location = new Point(140, 2);
            this.textTrigger.Name = "textTrigger";
            this.textTrigger.ShadowText = "Select tag here...";
            this.textTrigger.Size = new Size(305, 30);
            this.textTrigger.TabIndex = 83;
            this.textTrigger.Click += new EventHandler(this.textTrigger_OnTouch);
            // 
            // lbThresholdLow
            // 
            this.lbThresholdLow.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbThresholdLow.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbThresholdLow.Location = new Point(3, 68);
            this.lbThresholdLow.Name = "lbThresholdLow";
            this.lbThresholdLow.Size = new Size(136, 30);
            this.lbThresholdLow.Text = "Low";
            this.lbThresholdLow.TextAlignHorizontal = StringAlignment.Far;
            this.lbThresholdLow.TextAlignVertical = StringAlignment.Center;
            // 
            // lbCondition
            // 
            this.lbCondition.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbCondition.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbCondition.Location = new Point(3, 34);
            this.lbCondition.Name = "lbCondition";
            this.lbCondition.Size = new Size(136, 30);
            this.lbCondition.Text = "Condition:";
            this.lbCondition.TextAlignHorizontal = StringAlignment.Far;
            this.lbCondition.TextAlignVertical = StringAlignment.Center;
            // 
            // lbTriggerTag
            // 
            this.lbTriggerTag.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTriggerTag.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.lbTriggerTag.Location = new Point(3, 1);
            this.lbTriggerTag.Name = "lbTriggerTag";
            this.lbTriggerTag.Size = new Size(136, 30);
            this.lbTriggerTag.Text = "Trigger Tag:  ";
            this.lbTriggerTag.TextAlignHorizontal = StringAlignment.Far;
            this.lbTriggerTag.TextAlignVertical = StringAlignment.Center;
            // 
            // TriggerConditionEditor
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbThresholdHigh);
            this.Controls.Add(this.textCondition);
            this.Controls.Add(this.textThresholdLow);
            this.Controls.Add(this.textThresholdHigh);
            this.Controls.Add(this.textTrigger);
            this.Controls.Add(this.lbThresholdLow);
            this.Controls.Add(this.lbCondition);
            this.Controls.Add(this.lbTriggerTag);
            this.Name = "TriggerConditionEditor";
            this.Size = new Size(520, 100);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
