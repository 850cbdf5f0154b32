/*
 * Shows and edits the configuration of one MFC, named at construction, on a touch screen. The
 * constructor builds a TagMFC for that name and shares it with a hidden child TableScreen.
 * OnInitialize localizes the labels, loads the tag and initializes the table screen. While the
 * screen has focus, four buttons show flow range, slope, offset and sensor offset as "value units"
 * and follow change events on those tags. Each value button opens the shell editor and writes the
 * result back to its tag. OnLostFocus removes the event handlers and closes the table screen if it
 * is open.
 */
using System;
using BeeMobile.TransparentControls;
using Common = Cylavel.Common;
using Tags = Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
	public class MFCConfigScreen : HmiScreen
	{
		private System.ComponentModel.IContainer components;
		private HmiLabel boxInfo;
		private HmiRoundPanel pnlMfc;
		private HmiButton btSlopeVal;
		private HmiLabel lbSlope;
		private HmiLabel lbFlowRange;
		private HmiButton btFlowRangeVal;
        private HmiButton btSensorOffsetVal;
        private HmiButton btOffsetVal;
        private HmiLabel lbSensorOffset;
        private HmiLabel lbOffset;
        private HmiButton btTable;
        private HmiLabel lbTable;

		/// <summary>
		/// Name of the MFC tag set; it builds mfcTag and is compared with "CAL2" in
		/// CheckAllowed700.
		/// </summary>
		private string mfcName = string.Empty;
		private Tags.MFC.TagMFC mfcTag;
        /// <summary>
        /// Assigned only in InitCheckAllowed700, and CheckAllowed700 reads it, so that init must
        /// run before any check.
        /// </summary>
        private Tags.TagBool fo3MfcOpt;
        /// <summary>
        /// Child control added on top of this screen and hidden until btTable is pressed; it edits
        /// the same mfcTag instance as the value buttons.
        /// </summary>
        private TableScreen flowTableScreen;

		public MFCConfigScreen(string title, string mfc)
			: base(title)
		{
			InitializeComponent();
			mfcName = mfc;
			mfcTag = new Tags.MFC.TagMFC(HmiScreen.Shell.TagsManager,mfcName);
			// The table screen gets this screen and the shared tag, so edits made in either place
			// go to one TagMFC.
			this.flowTableScreen = new TableScreen(this,mfcTag);
			this.Controls.Add(this.flowTableScreen);
			this.flowTableScreen.Location = this.Location;
			this.flowTableScreen.Hide();

			this.applySkin();

			// Set help
            HelpTitle = Common.Localizer.GetRequiredString("MFCConfigHelpTitle");
            HelpText = Common.Localizer.GetRequiredString("MFCConfigHelp");
		}

        public override void OnInitialize()
        {
            // Marshals the call to the UI thread, because the labels and child controls may only
            // be touched there.
            if (this.InvokeRequired)
            {
                Invoke(new Common.MethodInvoker(OnInitialize));
                return;
            }

            try
            {
                boxInfo.Text = Common.Localizer.GetRequiredString("MFCConfigInfo");
                lbFlowRange.Text = Common.Localizer.GetRequiredString("FlowRange") + ":";
                lbOffset.Text = Common.Localizer.GetRequiredString("Offset") + ":";
                lbSensorOffset.Text = Common.Localizer.GetRequiredString("SensorOffset") + ":";
                lbSlope.Text = Common.Localizer.GetRequiredString("Slope") + ":";
                lbTable.Text = Common.Localizer.GetRequiredString("FlowTable") + ":";
                btTable.Text = Common.Localizer.GetRequiredString("EditTable");
                // Load runs after the labels are set, so they are localized even if Load throws.
                // Any exception is logged, and the finally block still calls the base.
                mfcTag.Load();
                this.flowTableScreen.Initialize();
                InitCheckAllowed();
                this.Invalidate();
            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(String.Format("Failed to initialize {0} screen: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnInitialize();
            }
        }

        public override void OnGotFocus()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(OnGotFocus));
                return;
            }

            try
            {
                // Refreshes all four buttons before subscribing, so they show current values even
                // when no change event arrives afterwards.
                this.UpdateFlowRange();
                this.UpdateSlope();
                this.UpdateOffset();
                this.UpdateSensorOffset();
                // These handlers are removed in OnLostFocus. Without that pairing, each new focus
                // would add another handler and every change would update the button again once
                // per extra handler.
                mfcTag.FlowRange.OnTagValueChange += OnFlowRangeChange;
                mfcTag.Slope.OnTagValueChange += OnSlopeChange;
                mfcTag.Offset.OnTagValueChange += OnOffsetChange;
                mfcTag.SensorOffset.OnTagValueChange += OnSensorOffsetChange;
            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(String.Format("{0} OnGotFocus error: {1}", Title, ex.Message));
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
                mfcTag.FlowRange.OnTagValueChange -= OnFlowRangeChange;
                mfcTag.Slope.OnTagValueChange -= OnSlopeChange;
                mfcTag.Offset.OnTagValueChange -= OnOffsetChange;
                mfcTag.SensorOffset.OnTagValueChange -= OnSensorOffsetChange;
                // Closes an open flow table, so it is not left showing when the screen is next
                // focused.
                if (this.flowTableScreen.Visible)
                {
                    this.flowTableScreen.CloseScreen();
                }
            }
            catch (Exception ex)
            {
                HmiScreen.Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
            }
            finally
            {
                base.OnLostFocus();
            }				
        }

		private void applySkin()
		{
			// Leaves the controls unstyled when no shell is available.
			if (HmiScreen.Shell == null)
			{
				return;
			}
			HmiSkinner.Apply(this);
			HmiSkinner.Apply(boxInfo, SkinType.Regular);
			HmiSkinner.Apply(pnlMfc, SkinType.Light);
			HmiSkinner.Apply(lbFlowRange, SkinType.Light);
			HmiSkinner.Apply(lbSlope, SkinType.Light);
			HmiSkinner.Apply(lbOffset, SkinType.Light);
			HmiSkinner.Apply(lbSensorOffset, SkinType.Light);
			HmiSkinner.Apply(lbTable, SkinType.Light);
			HmiSkinner.Apply(btFlowRangeVal, SkinType.Editable);
			HmiSkinner.Apply(btSlopeVal, SkinType.Editable);
			HmiSkinner.Apply(btOffsetVal, SkinType.Editable);
			HmiSkinner.Apply(btSensorOffsetVal, SkinType.Editable);
			HmiSkinner.Apply(btTable,SkinType.Light);
		}

        /// <summary>
        /// Returns before marshalling when the tag is missing, so the button keeps its designer
        /// text. A tag change event can call this off the UI thread; Invoke then calls it again on
        /// the UI thread. Example: HmiValueStr "10" and HmiUnitsStr "LPM" give "10 LPM".
        /// </summary>
        private void UpdateFlowRange()
        {
            if (mfcTag.FlowRange == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.UpdateFlowRange));
                return;
            }
            btFlowRangeVal.Text = string.Format("{0} {1}", 
                mfcTag.FlowRange.EU.HmiValueStr, 
                mfcTag.FlowRange.EU.HmiUnitsStr);
        }

		private void UpdateSlope()
		{
            if (mfcTag.Slope == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.UpdateSlope));
                return;
            }
            btSlopeVal.Text = string.Format("{0} {1}", 
                mfcTag.Slope.EU.HmiValueStr, 
                mfcTag.Slope.EU.HmiUnitsStr);
		}

        private void UpdateOffset()
        {
            if (mfcTag.Offset == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.UpdateOffset));
                return;
            }
            btOffsetVal.Text = string.Format("{0} {1}",
                mfcTag.Offset.EU.HmiValueStr,
                mfcTag.Offset.EU.HmiUnitsStr);
        }

        private void UpdateSensorOffset()
        {
            if (mfcTag.SensorOffset == null)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker(this.UpdateSensorOffset));
                return;
            }
            btSensorOffsetVal.Text = string.Format("{0} {1}",
                mfcTag.SensorOffset.EU.HmiValueStr,
                mfcTag.SensorOffset.EU.HmiUnitsStr);
        }

		/// <summary>
		/// Each change handler only forwards to the matching Update method, which does its own
		/// marshalling.
		/// </summary>
		private void OnFlowRangeChange(object sender, Common.TagEventArgs e)
		{
			this.UpdateFlowRange();
		}

		private void OnSlopeChange(object sender, Common.TagEventArgs e)
		{
			this.UpdateSlope();
		}

        private void OnOffsetChange(object sender, Common.TagEventArgs e)
        {
            this.UpdateOffset();
        }

        private void OnSensorOffsetChange(object sender, Common.TagEventArgs e)
        {
            this.UpdateSensorOffset();
        }

		/// <summary>
		/// Re-enters on the UI thread with the same sender and args, so the editor always opens
		/// from the UI thread.
		/// </summary>
		private void btFlowRangeVal_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new Common.MethodInvoker<object, EventArgs>(this.btFlowRangeVal_Click), new Object[] { sender, e });
				return;
			}

            try
            {
                if (mfcTag.FlowRange != null)
                {
                    // The editor's returned string is assigned to the tag's HmiValueStr. The
                    // button text is not set here; it changes only when the tag raises
                    // OnTagValueChange while this screen has focus.
                    mfcTag.FlowRange.EU.HmiValueStr = HmiScreen.Shell.ShowEditor(mfcTag.FlowRange);
                }
            }
            catch
            { 
            }
		}

		private void btSlopeVal_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new Common.MethodInvoker<object, EventArgs>(this.btSlopeVal_Click), new Object[] { sender, e });
				return;
			}

            try
            {
                if (mfcTag.Slope != null)
                {
                    mfcTag.Slope.EU.HmiValueStr = HmiScreen.Shell.ShowEditor(mfcTag.Slope);
                }
            }
            catch
            { 
            }
		}

        private void btOffsetVal_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker<object, EventArgs>(this.btOffsetVal_Click), new Object[] { sender, e });
                return;
            }

            try
            {
                if (mfcTag.Offset != null)
                {
                    mfcTag.Offset.EU.HmiValueStr = HmiScreen.Shell.ShowEditor(mfcTag.Offset);
                }
            }
            catch
            {
            }
        }

        private void btSensorOffsetVal_Click(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.MethodInvoker<object, EventArgs>(this.btSensorOffsetVal_Click), new Object[] { sender, e });
                return;
            }

            try
            {
                if (mfcTag.SensorOffset != null)
                {
                    mfcTag.SensorOffset.EU.HmiValueStr = HmiScreen.Shell.ShowEditor(mfcTag.SensorOffset);
                }
            }
            catch
            {
            }
        }

        private void btTable_Click(object sender, EventArgs e)
        {
            // The table screen was created hidden in the constructor, and this shows it.
            this.flowTableScreen.OpenScreen();
        }

        #region Allowed code

        /// <summary>
        /// Looks up the FO_3MFC option tag and attaches the base class's
        /// DisplayAllow_TagValueChange handler to it, so a change of the option triggers that
        /// handler.
        /// </summary>
        protected override void InitCheckAllowed700()
        {
            fo3MfcOpt = HmiScreen.Shell.TagsManager.FindByName<Tags.TagBool>("FO_3MFC");
            fo3MfcOpt.OnTagValueChange += new System.EventHandler<Common.TagEventArgs>(DisplayAllow_TagValueChange);
        }

        protected override bool CheckAllowed700()
        {
            // Allowed for any MFC name except "CAL2". "CAL2" is allowed only when FO_3MFC is true.
            // Example: mfcName "CAL2" with FO_3MFC false gives false || false = false; mfcName
            // "CAL1" gives true whatever the option is.
            return fo3MfcOpt.Value || mfcName != "CAL2";
        }

        #endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the tag subscriptions are handled by
			// the focus methods, not by Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.boxInfo = new HmiLabel();
            this.pnlMfc = new HmiRoundPanel();
            this.lbTable = new HmiLabel();
            this.btTable = new HmiButton();
            this.btSensorOffsetVal = new HmiButton();
            this.btOffsetVal = new HmiButton();
            this.lbSensorOffset = new HmiLabel();
            this.lbOffset = new HmiLabel();
            this.btFlowRangeVal = new HmiButton();
            this.btSlopeVal = new HmiButton();
            this.lbSlope = new HmiLabel();
            this.lbFlowRange = new HmiLabel();
            this.pnlMfc.SuspendLayout();
            this.SuspendLayout();
            // 
            // boxInfo
            // 
            this.boxInfo.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.boxInfo.Enabled = false;
            this.boxInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Italic);
            this.boxInfo.Location = new System.Drawing.Point(7, 3);
            this.boxInfo.Name = "boxInfo";
            this.boxInfo.Size = new System.Drawing.Size(582, 37);
            this.boxInfo.Text = "Touch \"Edit Table\" to adjust drive and flow at each point.";
            this.boxInfo.WrapperMode = WrapperMode.FullShadow;
            // 
            // pnlMfc
            // 
            this.pnlMfc.BorderColor = System.Drawing.Color.Black;
            this.pnlMfc.Controls.Add(this.lbTable);
            this.pnlMfc.Controls.Add(this.btTable);
            this.pnlMfc.Controls.Add(this.btSensorOffsetVal);
            this.pnlMfc.Controls.Add(this.btOffsetVal);
            this.pnlMfc.Controls.Add(this.lbSensorOffset);
            this.pnlMfc.Controls.Add(this.lbOffset);
            this.pnlMfc.Controls.Add(this.btFlowRangeVal);
            this.pnlMfc.Controls.Add(this.btSlopeVal);
            this.pnlMfc.Controls.Add(this.lbSlope);
            this.pnlMfc.Controls.Add(this.lbFlowRange);
            this.pnlMfc.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlMfc.GradientBackground.Color4 = System.Drawing.Color.Silver;
            this.pnlMfc.Location = new System.Drawing.Point(28, 46);
            this.pnlMfc.Name = "pnlMfc";
            this.pnlMfc.Radius = 24;
            this.pnlMfc.Size = new System.Drawing.Size(539, 322);
            // 
            // lbTable
            // 
            this.lbTable.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTable.BackColor = System.Drawing.Color.Transparent;
            this.lbTable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbTable.Location = new System.Drawing.Point(3, 260);
            this.lbTable.Name = "lbTable";
            this.lbTable.Size = new System.Drawing.Size(226, 44);
            this.lbTable.Text = "Flow Table:";
            this.lbTable.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbTable.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btTable
            // 
            this.btTable.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btTable.DisabledBackColor = System.Drawing.Color.Empty;
            this.btTable.DisabledColor = System.Drawing.Color.Empty;
            this.btTable.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btTable.ForeColor = System.Drawing.Color.White;
            this.btTable.Location = new System.Drawing.Point(263, 257);
            this.btTable.Name = "btTable";
            this.btTable.Size = new System.Drawing.Size(227, 50);
            this.btTable.TabIndex = 13;
            this.btTable.Text = "Edit Table";
            this.btTable.Click += new System.EventHandler(this.btTable_Click);
            // 
            // btSensorOffsetVal
            // 
            this.btSensorOffsetVal.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btSensorOffsetVal.DisabledBackColor = System.Drawing.Color.Empty;
            this.btSensorOffsetVal.DisabledColor = System.Drawing.Color.Empty;
            this.btSensorOffsetVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btSensorOffsetVal.ForeColor = System.Drawing.Color.White;
            this.btSensorOffsetVal.Location = new System.Drawing.Point(263, 184);
            this.btSensorOffsetVal.Name = "btSensorOffsetVal";
            this.btSensorOffsetVal.Size = new System.Drawing.Size(227, 50);
            this.btSensorOffsetVal.TabIndex = 12;
            this.btSensorOffsetVal.Text = "mV";
            this.btSensorOffsetVal.Click += new System.EventHandler(this.btSensorOffsetVal_Click);
            // 
            // btOffsetVal
            // 
            this.btOffsetVal.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btOffsetVal.DisabledBackColor = System.Drawing.Color.Empty;
            this.btOffsetVal.DisabledColor = System.Drawing.Color.Empty;
            this.btOffsetVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btOffsetVal.ForeColor = System.Drawing.Color.White;
            this.btOffsetVal.Location = new System.Drawing.Point(263, 126);
            this.btOffsetVal.Name = "btOffsetVal";
            this.btOffsetVal.Size = new System.Drawing.Size(227, 50);
            this.btOffsetVal.TabIndex = 11;
            this.btOffsetVal.Text = "LPM";
            this.btOffsetVal.Click += new System.EventHandler(this.btOffsetVal_Click);
            // 
            // lbSensorOffset
            // 
            this.lbSensorOffset.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbSensorOffset.BackColor = System.Drawing.Color.Transparent;
            this.lbSensorOffset.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbSensorOffset.Location = new System.Drawing.Point(3, 187);
            this.lbSensorOffset.Name = "lbSensorOffset";
            this.lbSensorOffset.Size = new System.Drawing.Size(226, 44);
            this.lbSensorOffset.Text = "Sensor Offset:";
            this.lbSensorOffset.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbSensorOffset.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbOffset
            // 
            this.lbOffset.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbOffset.BackColor = System.Drawing.Color.Transparent;
            this.lbOffset.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbOffset.Location = new System.Drawing.Point(3, 129);
            this.lbOffset.Name = "lbOffset";
            this.lbOffset.Size = new System.Drawing.Size(226, 44);
            this.lbOffset.Text = "Offset:";
            this.lbOffset.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbOffset.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // btFlowRangeVal
            // 
            this.btFlowRangeVal.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btFlowRangeVal.DisabledBackColor = System.Drawing.Color.Empty;
            this.btFlowRangeVal.DisabledColor = System.Drawing.Color.Empty;
            this.btFlowRangeVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btFlowRangeVal.ForeColor = System.Drawing.Color.White;
            this.btFlowRangeVal.Location = new System.Drawing.Point(263, 10);
            this.btFlowRangeVal.Name = "btFlowRangeVal";
            this.btFlowRangeVal.Size = new System.Drawing.Size(227, 50);
            this.btFlowRangeVal.TabIndex = 6;
            this.btFlowRangeVal.Text = "LPM";
            this.btFlowRangeVal.Click += new System.EventHandler(this.btFlowRangeVal_Click);
            // 
            // btSlopeVal
            // 
            this.btSlopeVal.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btSlopeVal.DisabledBackColor = System.Drawing.Color.Empty;
            this.btSlopeVal.DisabledColor = System.Drawing.Color.Empty;
            this.btSlopeVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btSlopeVal.ForeColor = System.Drawing.Color.White;
            this.btSlopeVal.Location = new System.Drawing.Point(263, 68);
            this.btSlopeVal.Name = "btSlopeVal";
            this.btSlopeVal.Size = new System.Drawing.Size(227, 50);
            this.btSlopeVal.TabIndex = 3;
            this.btSlopeVal.Text = "slope";
            this.btSlopeVal.Click += new System.EventHandler(this.btSlopeVal_Click);
            // 
            // lbSlope
            // 
            this.lbSlope.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbSlope.BackColor = System.Drawing.Color.Transparent;
            this.lbSlope.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbSlope.Location = new System.Drawing.Point(3, 71);
            this.lbSlope.Name = "lbSlope";
            this.lbSlope.Size = new System.Drawing.Size(226, 44);
            this.lbSlope.Text = "Slope:";
            this.lbSlope.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbSlope.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // lbFlowRange
            // 
            this.lbFlowRange.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbFlowRange.BackColor = System.Drawing.Color.Transparent;
            this.lbFlowRange.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbFlowRange.Location = new System.Drawing.Point(3, 13);
            this.lbFlowRange.Name = "lbFlowRange";
            this.lbFlowRange.Size = new System.Drawing.Size(226, 44);
            this.lbFlowRange.Text = "Flow Range:";
            this.lbFlowRange.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.lbFlowRange.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // MFCConfigScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlMfc);
            this.Controls.Add(this.boxInfo);
            this.Name = "MFCConfigScreen";
            this.Size = new System.Drawing.Size(597, 393);
            this.pnlMfc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion
	}
}
