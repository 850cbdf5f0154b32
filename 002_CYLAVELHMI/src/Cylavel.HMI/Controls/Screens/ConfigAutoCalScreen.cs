/*
 * Lets the operator view and edit three automatic calibration sequences that are stored as tags.
 * OnInitialize builds one ACALSequence per table row; each one reads its tags once into plain
 * properties and is shared, through Tag, by the row label and that row's five checkboxes. Checkbox
 * handlers and the start, interval and duration boxes change only those in-memory copies, always
 * for the selected row, and nothing reaches the tags until the Apply button writes back whatever
 * differs. The numbered InitCheckAllowed and CheckAllowed overrides look up option tags, subscribe
 * to their changes, and combine their values into a yes/no result.
 */
using System;
using System.Drawing;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens {
	public partial class ConfigAutoCalScreen : HmiScreen {

		/// <summary>
		/// The skin is applied before the help texts are set; applySkin does nothing when no shell
		/// exists.
		/// </summary>
		public ConfigAutoCalScreen(string title)
			: base(title) {
			InitializeComponent();

			// Apply screen's skin
			this.applySkin();

			// Title and help texts
			this.HelpTitle = Localizer.GetRequiredString("ConfigAutoCalHelpTitle");
			this.HelpText = Localizer.GetRequiredString("ConfigAutoCalHelp");

		}

		public override void OnInitialize() {
			// Invoke blocks until the UI thread has run the call, and the return keeps the body
			// from running a second time on the calling thread.
			if (this.InvokeRequired) {
				this.Invoke(new MethodInvoker(this.OnInitialize));
				return;
			}

			// The sequence-number box only displays the selected row's number; it is never edited.
			this.boxSeq.Enabled = false;
			// Any failure here, such as a cast or a tag lookup, is only logged, and the finally
			// block still runs base.OnInitialize, so the screen can come up half filled.
			try {
				// Localize
				this.lbDuration.Text = Localizer.GetRequiredString("Duration");
				this.lbInterval.Text = Localizer.GetRequiredString("Interval");
				this.lbDurationMinutes.Text = Localizer.GetRequiredString("Minutes");
				this.lbIntervalMinutes.Text = Localizer.GetRequiredString("Minutes");
				this.lbStart.Text = Localizer.GetRequiredString("Start");
				this.lbCalibrate.Text = Localizer.GetRequiredString("Calibrate");
				this.lbEnable.Text = Localizer.GetRequiredString("Enabled");
				this.lbHigh.Text = Localizer.GetRequiredString("High");
				this.lbLine.Text = Localizer.GetRequiredString("NumberSymbol");
				this.lbLow.Text = Localizer.GetRequiredString("Low");
				this.boxDuration.ShadowText = Localizer.GetRequiredString("EnterDurationShadow");
				this.boxInterval.ShadowText = Localizer.GetRequiredString("EnterIntervalShadow");
				this.boxStart.ShadowText = Localizer.GetRequiredString("EnterStartTimeShadow");
				this.buttonApply.Text = Localizer.GetRequiredString("Apply");

				// Initialize sequences
				lbRow1.Tag = new ACALSequence(lbRow1, Shell.TagsManager, 1);
				// The label and all five checkboxes of a row share one ACALSequence, which lets
				// each checkbox handler find its sequence and row from sender.Tag alone.
				chkEnable1.Tag = chkCal1.Tag = chkZero1.Tag = chkLow1.Tag = chkHigh1.Tag = lbRow1.Tag;
				// If setting Checked raises CheckStateChanged, the handler only writes the same
				// value back into the sequence and selects this row.
				chkEnable1.Checked = ((ACALSequence)lbRow1.Tag).Enabled;
				chkZero1.Checked = ((ACALSequence)lbRow1.Tag).Zero;
				chkLow1.Checked = ((ACALSequence)lbRow1.Tag).Low;
				chkHigh1.Checked = ((ACALSequence)lbRow1.Tag).High;
				chkCal1.Checked = ((ACALSequence)lbRow1.Tag).Calibrate;

				lbRow2.Tag = new ACALSequence(lbRow2, Shell.TagsManager, 2);
				chkEnable2.Tag = chkCal2.Tag = chkZero2.Tag = chkLow2.Tag = chkHigh2.Tag = lbRow2.Tag;
				chkEnable2.Checked = ((ACALSequence)lbRow2.Tag).Enabled;
				chkZero2.Checked = ((ACALSequence)lbRow2.Tag).Zero;
				chkLow2.Checked = ((ACALSequence)lbRow2.Tag).Low;
				chkHigh2.Checked = ((ACALSequence)lbRow2.Tag).High;
				chkCal2.Checked = ((ACALSequence)lbRow2.Tag).Calibrate;

				lbRow3.Tag = new ACALSequence(lbRow3, Shell.TagsManager, 3);
				chkEnable3.Tag = chkCal3.Tag = chkZero3.Tag = chkLow3.Tag = chkHigh3.Tag = lbRow3.Tag;
				chkEnable3.Checked = ((ACALSequence)lbRow3.Tag).Enabled;
				chkZero3.Checked = ((ACALSequence)lbRow3.Tag).Zero;
				chkLow3.Checked = ((ACALSequence)lbRow3.Tag).Low;
				chkHigh3.Checked = ((ACALSequence)lbRow3.Tag).High;
				chkCal3.Checked = ((ACALSequence)lbRow3.Tag).Calibrate;

				// Selecting row 1 fills the configuration boxes and leaves selectedRow non-null,
				// which the box click handlers require.
				this.selectRow(lbRow1);

				// Every Low checkbox's Tag already holds a sequence at this point, so if
				// HideLowSpan runs during this call, a change event from unchecking reaches
				// chkLow_Click with a sequence to update.
				this.InitCheckAllowed();
				this.Invalidate();
			}
			catch (Exception ex) {
				// Only the exception message is logged; the stack trace is dropped.
				Shell.Log.Error(String.Format("Failed to initialize AutoCal sequence table: {0}", ex.Message));
			}
			finally {
				base.OnInitialize();
			}
		}

		public override void OnGotFocus() {
			if (this.InvokeRequired) {
				this.Invoke(new MethodInvoker(this.OnGotFocus));
				return;
			}

			// Base processing
			base.OnGotFocus();
		}

		/// <summary>
		/// Collapses the Low column: its boxes are unchecked, disabled and hidden, and the High
		/// header and boxes move into the Low positions. The header becomes the literal "Span" and
		/// is not localized.
		/// </summary>
		private void HideLowSpan() {
			this.lbLow.Enabled = false;
			this.lbLow.Visible = false;
			chkLow1.Checked = false;
			chkLow1.Enabled = false;
			chkLow1.Visible = false;
			chkLow2.Checked = false;
			chkLow2.Enabled = false;
			chkLow2.Visible = false;
			chkLow3.Checked = false;
			chkLow3.Enabled = false;
			chkLow3.Visible = false;
			this.lbHigh.Location = this.lbLow.Location;
			this.lbHigh.Text = "Span";
			chkHigh1.Location = chkLow1.Location;
			chkHigh2.Location = chkLow2.Location;
			chkHigh3.Location = chkLow3.Location;
		}

		/// <summary>
		/// Returns early when no shell exists, so nothing is styled. The screen-wide call comes
		/// first, and each per-control call after it gives that control its own skin type.
		/// </summary>
		private void applySkin() {
			if (HmiScreen.Shell == null) {
				return;
			}

			HmiSkinner.Apply(this);

			HmiSkinner.Apply(this.panelConfig, SkinType.Light);
			HmiSkinner.Apply(this.panelCheck, SkinType.Light);
			HmiSkinner.Apply(this.lbLine, SkinType.Light);
			HmiSkinner.Apply(this.lbEnable, SkinType.Light);
			HmiSkinner.Apply(this.lbCalibrate, SkinType.Light);
			HmiSkinner.Apply(this.lbZero, SkinType.Light);
			HmiSkinner.Apply(this.lbLow, SkinType.Light);
			HmiSkinner.Apply(this.lbHigh, SkinType.Light);
			HmiSkinner.Apply(this.lbRow1, SkinType.Light);
			HmiSkinner.Apply(this.lbRow2, SkinType.Light);
			HmiSkinner.Apply(this.lbRow3, SkinType.Light);
			HmiSkinner.Apply(this.lbDuration, SkinType.Light);
			HmiSkinner.Apply(this.lbInterval, SkinType.Light);
			HmiSkinner.Apply(this.lbStart, SkinType.Light);
			HmiSkinner.Apply(this.lbIntervalMinutes, SkinType.Light);
			HmiSkinner.Apply(this.lbDurationMinutes, SkinType.Light);
			HmiSkinner.Apply(this.boxSeq, SkinType.Dark);
			HmiSkinner.Apply(this.boxDuration, SkinType.Editable);
			HmiSkinner.Apply(this.boxInterval, SkinType.Editable);
			HmiSkinner.Apply(this.boxStart, SkinType.Editable);
			HmiSkinner.Apply(this.buttonApply, SkinType.Regular);
		}

		/// <summary>
		/// DateTime.Parse uses the current culture and throws on an empty or malformed Start
		/// string. A parsed value with no zone has Kind Unspecified, and ToLocalTime treats that as
		/// UTC before the shift to local time.
		/// </summary>
		private void updateConfigurationFields(ACALSequence s) {
			boxSeq.Text = s.Sequence.ToString();
			var t = DateTime.Parse(s.Start).ToLocalTime();
			boxStart.Text = String.Format("{0} - {1}", t.ToShortDateString(), t.ToShortTimeString());
			boxInterval.Text = s.Interval.ToString();
			boxDuration.Text = s.Duration.ToString();
		}

		/// <summary>
		/// The stored start time goes through a round trip: it is converted to local time for the
		/// editor, converted back to UTC, and saved as a zone-less string. The next parse and
		/// ToLocalTime therefore display it in local time again. The change stays in memory until
		/// Apply.
		/// </summary>
		private void boxStart_Click(object sender, EventArgs e) {
			if(selectedRow == null) {
				return;
			}
			var s = (ACALSequence)selectedRow.Tag;
			s.Start = HmiScreen.Shell.ShowEditor(DateTime.Parse(s.Start).ToLocalTime()).ToUniversalTime().ToString();
			this.updateConfigurationFields(s);
		}

		/// <summary>
		/// The interval is edited as a whole number shown beside a minutes label, and it reaches
		/// its tag only on Apply.
		/// </summary>
		private void boxInterval_Click(object sender, EventArgs e) {
			if(selectedRow == null) {
				return;
			}
			var s = (ACALSequence)selectedRow.Tag;
			s.Interval = HmiScreen.Shell.ShowEditor(s.Interval);
			this.updateConfigurationFields(s);
		}

		/// <summary>
		/// Works the same way as the interval box, for the duration value.
		/// </summary>
		private void boxDuration_Click(object sender, EventArgs e) {
			if(selectedRow == null) {
				return;
			}
			var s = (ACALSequence)selectedRow.Tag;
			s.Duration = HmiScreen.Shell.ShowEditor(s.Duration);
			this.updateConfigurationFields(s);
		}

		/// <summary>
		/// Writes all three rows, not just the selected one, so edits made on every row since the
		/// last Apply go out together.
		/// </summary>
		private void buttonApply_Click(object sender, EventArgs e) {
			ACALSequence s = (ACALSequence)lbRow1.Tag;
			if(s != null) {
				s.Apply();
			}
			s = (ACALSequence)lbRow2.Tag;
			if(s != null) {
				s.Apply();
			}
			s = (ACALSequence)lbRow3.Tag;
			if(s != null) {
				s.Apply();
			}
		}

		/// <summary>
		/// The previous highlight is cleared before the new row is marked gray, so at most one row
		/// is highlighted. The fields below always reflect the row passed in.
		/// </summary>
		private void selectRow(HmiLabel row) {
			if(selectedRow != null) {
				selectedRow.BackColor = Color.Transparent;
			}
			selectedRow = row;
			row.BackColor = Color.Gray;

			ACALSequence s = (ACALSequence)selectedRow.Tag;
			this.updateConfigurationFields(s);
		}

		/// <summary>
		/// The row labels are 520 wide and sit behind the checkboxes, so a click anywhere else in
		/// the row selects it; a sender that is not an HmiLabel is ignored.
		/// </summary>
		private void TableLine_Click(object sender, EventArgs e) {
			HmiLabel label = sender as HmiLabel;
			if(label != null) {
				this.selectRow(label);
			}
		}

		/// <summary>
		/// The checkbox's Tag leads to its row's sequence. After the flag is stored, the row is
		/// selected so that the fields below show the sequence that was just changed. The
		/// Calibrate, Zero, Low and High handlers follow the same pattern.
		/// </summary>
		private void chkEnable_Click(object sender, EventArgs e) {
			HmiCheckbox cb = sender as HmiCheckbox;
			if(cb != null) {
				ACALSequence s = cb.Tag as ACALSequence;
				if(s != null) {
					s.Enabled = cb.Checked;
					selectRow(s.Row);
				}
			}
		}

		private void chkCal_Click(object sender, EventArgs e) {
			HmiCheckbox cb = sender as HmiCheckbox;
			if(cb != null) {
				ACALSequence s = cb.Tag as ACALSequence;
				if(s != null) {
					s.Calibrate = cb.Checked;
					selectRow(s.Row);
				}
			}
		}

		private void chkZero_Click(object sender, EventArgs e) {
			HmiCheckbox cb = sender as HmiCheckbox;
			if(cb != null) {
				ACALSequence s = cb.Tag as ACALSequence;
				if(s != null) {
					s.Zero = cb.Checked;
					selectRow(s.Row);
				}
			}
		}

		/// <summary>
		/// HideLowSpan sets these boxes to unchecked; when that raises the event, this handler
		/// clears Low in the sequence, and Apply writes false.
		/// </summary>
		private void chkLow_Click(object sender, EventArgs e) {
			HmiCheckbox cb = sender as HmiCheckbox;
			if(cb != null) {
				ACALSequence s = cb.Tag as ACALSequence;
				if(s != null) {
					s.Low = cb.Checked;
					selectRow(s.Row);
				}
			}
		}

		private void chkHigh_Click(object sender, EventArgs e) {
			HmiCheckbox cb = sender as HmiCheckbox;
			if(cb != null) {
				ACALSequence s = cb.Tag as ACALSequence;
				if(s != null) {
					s.High = cb.Checked;
					selectRow(s.Row);
				}
			}
		}

		//100
		protected override void InitCheckAllowed100() {

			// Each option tag is subscribed to DisplayAllow_TagValueChange, so a change to its
			// value goes to that handler.
			optIZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_IZS");

			optLSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_LS_VALVE");
			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");

			optIZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optLSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
		}

		//101
		protected override void InitCheckAllowed101() {

			optIZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_IZS");

			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");

			optIZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			// Unlike the 100 variant, this one also removes the Low column.
			this.HideLowSpan();
		}

		//200
		protected override void InitCheckAllowed200() {

			optIZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_IZS");

			// This variant looks up "FO_ZS_VALVES", while 100, 101, 300, 400 and 500 look up
			// "FO_ZS_VALVE".
			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVES");

			optIZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			this.HideLowSpan();
		}

		//201
		protected override void InitCheckAllowed201() {

			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVES");

			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			this.HideLowSpan();
		}

		//300
		protected override void InitCheckAllowed300() {

			optSpanValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_SPAN_VALVE");
			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");

			optSpanValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			this.HideLowSpan();
		}

		//400
		protected override void InitCheckAllowed400() {

			// The FO_IZS tag is held here in optO3Gen; this variant does not call HideLowSpan, so
			// the Low column stays.
			optO3Gen = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_IZS");
			optO3Ref = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_O3_REF_DETECTOR");
			optZeroValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZERO_VALVE");
			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");


			optO3Gen.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optO3Ref.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZeroValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
		}

		//500
		protected override void InitCheckAllowed500() {

			// The FO_IZS tag goes into optIZS here, not optIZSValve, and CheckAllowed500 reads it
			// from there.
			optZSValve = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_ZS_VALVE");

			optIZS = HmiScreen.Shell.TagsManager.FindByName<TagBool>("FO_IZS");

			optZSValve.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			optIZS.OnTagValueChange += new EventHandler<TagEventArgs>(this.DisplayAllow_TagValueChange);
			this.HideLowSpan();

		}

		//100
		protected override bool CheckAllowed100() {
			// lsValve ORs every term of izsValve, so the result reduces to ZS or IZS. If only LS
			// is true, izsValve is false and the result is false.
			bool izsValve = optZSValve.Value || optIZSValve.Value;
			bool lsValve = optZSValve.Value || optLSValve.Value || optIZSValve.Value;

			if (izsValve) {
				return (lsValve);
			}
			return false;
		}

		//101
		protected override bool CheckAllowed101() {
			// Both flags are the same expression, so the result is simply ZS or IZS.
			bool izsValve = optZSValve.Value || optIZSValve.Value;
			bool izs = optZSValve.Value || optIZSValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}

		//200
		protected override bool CheckAllowed200() {
			bool izsValve = optZSValve.Value || optIZSValve.Value;
			bool izs = optZSValve.Value || optIZSValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}

		//201
		protected override bool CheckAllowed201() {
			// The result equals the ZS value alone.
			bool izsValve = optZSValve.Value;
			bool izs = optZSValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}

		//300
		protected override bool CheckAllowed300() {
			// Whenever izsValve is true, izs is true as well, so the result equals ZS alone; a
			// true Span value with ZS false gives false.
			bool izsValve = optZSValve.Value;
			bool izs = optZSValve.Value || optSpanValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}

		//400
		protected override bool CheckAllowed400() {
			// The result is O3Gen or O3Ref or ZS. If only the zero valve is true, izsValve is true
			// but izs is false, so the result is false.
			bool izsValve = optO3Gen.Value || optO3Ref.Value || optZeroValve.Value || optZSValve.Value;
			bool izs = optO3Gen.Value || optO3Ref.Value || optZSValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}

		//500
		protected override bool CheckAllowed500() {
			// Both flags are the same expression, so the result is IZS or ZS.
			bool izsValve = optIZS.Value || optZSValve.Value;
			bool izs = optIZS.Value || optZSValve.Value;

			if (izsValve) {
				return (izs);
			}
			return false;
		}	

		/// <summary>
		/// Server side sequence configuration entry
		/// </summary>
		private class ACALSequence {
			/// <summary>
			/// Lets the checkbox handlers reselect the row that owns this sequence.
			/// </summary>
			public readonly HmiLabel Row;
			public readonly int Sequence;

			Cylavel.Tags.TagString startTag;
			Cylavel.Tags.TagInt durationTag;
			Cylavel.Tags.TagInt intervalTag;
			Cylavel.Tags.TagBool enabledTag;
			Cylavel.Tags.TagBool zeroEnabledTag;
			Cylavel.Tags.TagBool lowEnabledTag;
			Cylavel.Tags.TagBool highEnabledTag;
			Cylavel.Tags.TagBool calibrateTag;

			/// <summary>
			/// Tag names are built from the sequence number: seq 2 gives "ACAL2_ENABLED",
			/// "ACAL2_START_TIME", and so on. The values are a snapshot taken now, and later tag
			/// changes do not reach these properties.
			/// </summary>
			public ACALSequence(HmiLabel row, ITagsManager tags, int seq) {
				this.Row = row;
				this.Sequence = seq;

				// Find and read sequence entry configuration
				string prefix = "ACAL" + seq;
				this.enabledTag = tags.FindByName<TagBool>(prefix + "_ENABLED");
				this.Enabled = enabledTag.Value;

				this.zeroEnabledTag = tags.FindByName<TagBool>(prefix + "_ZERO_ENAB");
				this.Zero = zeroEnabledTag.Value;

				this.lowEnabledTag = tags.FindByName<TagBool>(prefix + "_LO_ENAB");
				this.Low = lowEnabledTag.Value;

				this.highEnabledTag = tags.FindByName<TagBool>(prefix + "_HI_ENAB");
				this.High = highEnabledTag.Value;

				this.calibrateTag = tags.FindByName<TagBool>(prefix + "_CALIBRATE");
				this.Calibrate = calibrateTag.Value;

				this.startTag = tags.FindByName<TagString>(prefix + "_START_TIME");
				this.Start = startTag.Value;

				this.intervalTag = tags.FindByName<TagInt>(prefix + "_INTERVAL");
				this.Interval = intervalTag.Value;

				this.durationTag = tags.FindByName<TagInt>(prefix + "_DURATION");
				this.Duration = durationTag.Value;
			}

			/// <summary>
			/// These properties are the editable copy the screen changes; the tags stay as they are
			/// until Apply.
			/// </summary>
			public string Start { get; set; }
			public int Duration { get; set; }
			public int Interval { get; set; }
			public bool Enabled { get; set; }
			public bool Zero { get; set; }
			public bool Low { get; set; }
			public bool High { get; set; }
			public bool Calibrate { get; set; }

			/// <summary>
			/// Each tag is written only when its value differs from the edited copy, so unchanged
			/// fields cause no tag writes. Start is compared with string equality, so a string that
			/// holds the same time in another text form still counts as a change.
			/// </summary>
			public void Apply() {
				if(this.enabledTag.Value != this.Enabled) {
					enabledTag.Value = this.Enabled;
				}
				if(this.zeroEnabledTag.Value != this.Zero) {
					zeroEnabledTag.Value = this.Zero;
				}
				if(this.lowEnabledTag.Value != this.Low) {
					lowEnabledTag.Value = this.Low;
				}
				if(this.highEnabledTag.Value != this.High) {
					highEnabledTag.Value = this.High;
				}
				if(this.calibrateTag.Value != this.Calibrate) {
					calibrateTag.Value = this.Calibrate;
				}
				if(this.startTag.Value != this.Start) {
					startTag.Value = this.Start;
				}
				if(this.intervalTag.Value != this.Interval) {
					intervalTag.Value = this.Interval;
				}
				if(this.durationTag.Value != this.Duration) {
					durationTag.Value = this.Duration;
				}
			}

		}
	}
}
