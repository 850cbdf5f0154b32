/*
 * Edits a periodic-interval log trigger: an interval in minutes, a start time, and whether
 * averaged data is used. Update loads these from a TagDatalog or fills defaults, and the private
 * property setters keep the fields in step with the text boxes and checkbox. Touching a text box
 * opens the shell's editor and passes the result back through the same setters. Averaging is
 * offered only when the interval exceeds one minute, a rule enforced both in Update and in the
 * interval handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public partial class TriggerPeriodEditor : UserControl, ILogTriggerEditor, IHmiControl
    {
        #region Private Fields
        /// <summary>
        /// Update relies on this default being 1: with a null tag the interval becomes 1, so the
        /// averaging branch that reads the tag is skipped.
        /// </summary>
        private static readonly int Default_Interval_Minute = 1;
        private static readonly int Min_Interval_Minute = 1;

        private SkinType skin = SkinType.Regular;
        private HmiScreen screen;

        /// <summary>
        /// Starts at 0, because the constructor never sets IntervalMinutes, so Validate reports the
        /// interval until Update or the editor sets it.
        /// </summary>
        private int minutes;
        private DateTime timestamp;
        private bool useAverage;
        #endregion

        #region Construction
        public TriggerPeriodEditor(HmiScreen screen)
        {
            this.screen = screen;

            this.InitializeComponent();

            // The setter also fills txtStart; Update later replaces this value.
            Timestamp = DateTime.Now;
            Skin = SkinType.Regular;

            lbInterval.Text = Localizer.GetRequiredString("Interval");
            lbIntervalUnits.Text = Localizer.GetRequiredString("Minutes");
            lbStart.Text = Localizer.GetRequiredString("StartTime");
            txtInterval.ShadowText = Localizer.GetRequiredString("EnterIntervalShadow");
            txtStart.ShadowText = Localizer.GetRequiredString("EnterStartTimeShadow");
            txtUseAverage.Text = Localizer.GetRequiredString("UseAverage");
        }
        #endregion

        #region Public Properties
        public SkinType Skin
        {
            get { return this.skin; }
            set 
            {
                this.skin = value;

                HmiSkinner.Control(this, value);
                HmiSkinner.Apply(lbInterval, value);
                HmiSkinner.Apply(lbStart, value);
                HmiSkinner.Apply(lbIntervalUnits, value);

                // The text boxes always get the Editable skin, whatever value is passed.
                HmiSkinner.Apply(txtInterval, SkinType.Editable);
                HmiSkinner.Apply(txtStart, SkinType.Editable);
            }
        }

        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            // Only lbInterval and lbIntervalUnits take the new color; the other child controls
            // keep their own.
            set { base.ForeColor = lbInterval.ForeColor = lbIntervalUnits.ForeColor = value; }
        }

        public TagDatalog.CategoryType TriggerType
        {
            get { return TagDatalog.CategoryType.PeriodicInterval; }
        }

        public int IntervalMinutes
        {
            get { return this.minutes; }
            private set
            {
                // Values below the minimum are raised to it, so 0 or -5 becomes 1, and the text
                // box shows the raised number.
                this.minutes = (value < Min_Interval_Minute) ? Min_Interval_Minute : value;
                this.txtInterval.Text = this.minutes.ToString();
            }
        }

        public DateTime Timestamp
        {
            get { return this.timestamp; }
            private set
            {
                this.timestamp = value;
                this.txtStart.Text = this.timestamp.ToString();
            }
        }

        public bool UseAverage
        {
            get { return this.useAverage; }
            private set
            {
                this.useAverage = value;
                this.cbAverage.Checked = this.useAverage;
            }
        }
        #endregion

        #region Public Static Properties
        public static IHmiShell Shell
        {
            get { return HmiForm.Shell; }
        }
        #endregion

        #region Public Methods
        public void Update(TagDatalog tag)
        {
            if (tag != null)
            {
                // The cast truncates TotalMinutes, so 90 seconds becomes 1 minute and 150 seconds
                // becomes 2.
                this.IntervalMinutes = (int)tag.Interval.TotalMinutes;
            }
            else
            {
                this.IntervalMinutes = Default_Interval_Minute;
            }

            //if interval of 1 minute we cannot use averaged data
            if (this.IntervalMinutes <= 1)
            {
                this.cbAverage.Enabled = false;
                this.UseAverage = false;
            }
            else
            {
                this.cbAverage.Enabled = true;
                // tag is non-null here, because a null tag sets the interval to 1 and takes the
                // branch above.
                this.UseAverage = tag.IsAveraged;
            }

            if (tag != null)
            {
                this.Timestamp = tag.StartTime;
            }
            else
            {
                DateTime dtNow = DateTime.Now;
                // Moves to the next whole minute and keeps the milliseconds: 10:15:42.300 becomes
                // 10:16:00.300, and a time already at second 0 moves a full minute ahead.
                DateTime dtNextMinute = dtNow.AddSeconds(60 - dtNow.Second);
                this.Timestamp = dtNextMinute;
            }
            this.lbIntervalUnits.Text = (this.IntervalMinutes == 1) ? Localizer.GetRequiredString("Minute") : Localizer.GetRequiredString("Minutes");
        }

        /// <summary>
        /// Each problem is the text of the label of the invalid field, and an empty list means
        /// valid.
        /// </summary>
        public IList<string> Validate()
        {
            List<string> problems = new List<string>();

            if (this.IntervalMinutes < Min_Interval_Minute)
            {
                problems.Add(lbInterval.Text);
            }

            return problems;
        }
        #endregion

        #region Event Handlers
        private void txtInterval_OnTouch(object sender, EventArgs e)
        {
            // The value returned by the editor goes through the clamping setter, so an entry of 0
            // is shown as 1.
            this.IntervalMinutes = Shell.ShowEditor(this.IntervalMinutes);
            this.lbIntervalUnits.Text = (this.IntervalMinutes == 1) ? Localizer.GetRequiredString("Minute") : Localizer.GetRequiredString("Minutes");

            //if interval of 1 minute we cannot use averaged data
            if (this.IntervalMinutes <= 1)
            {
                this.cbAverage.Enabled = false;
                this.UseAverage = false;
            }
            else
            {
                // This re-enables only the checkbox. UseAverage keeps its previous value, which is
                // false if the interval was 1 before.
                this.cbAverage.Enabled = true;
            }
        }

        private void txtStart_OnTouch(object sender, EventArgs e)
        { this.Timestamp = Shell.ShowEditor(this.timestamp); }

        /// <summary>
        /// The checkbox state is copied to useAverage, and the setter writes the same value back to
        /// the checkbox.
        /// </summary>
        private void cbAverage_CheckStateChanged(object sender, EventArgs e)
        {this.UseAverage = this.cbAverage.Checked;}
        #endregion

    }
}
