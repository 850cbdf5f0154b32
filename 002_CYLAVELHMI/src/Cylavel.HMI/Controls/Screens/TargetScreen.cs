/*
 * Shows and edits the zero or span target concentrations for up to three gases on a sub-screen.
 * Construction chooses the tags: for the primary-gas option it takes the first three TagDouble
 * tags in the "PRIGAS" group, sorted by HMI label, and finds each gas's target tag for range 1 or
 * 2; for O3, SO2 or HNO3 it finds one target tag. OpenScreen fills the rows and subscribes to the
 * targets' value changes, and CloseScreen hides the screen and unsubscribes. A target button opens
 * the shell editor and writes the result back to the tag, whose change event then refreshes the
 * rows. Each UI method re-invokes itself on the control's thread when called from another thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens {
    public class TargetScreen : HmiSubScreen {
        /// <summary>
        /// Chooses span rather than zero target tags and sets the title text.
        /// </summary>
        private bool doSpan;
        /// <summary>
        /// Selects the "_2" target tags instead of "_1". Only init_prigas reads it.
        /// </summary>
        private bool useRange2;
        private Conc.GasOption gasref;

        /// <summary>
        /// Each target stays null when its tag is not found, so every use checks for null first.
        /// </summary>
        private TagDouble target1;
        private TagDouble target2;
        private TagDouble target3;
        /// <summary>
        /// Looked up only in the single-gas, family "400", span case. Its Value then sets whether
        /// row 2 is visible.
        /// </summary>
        private TagBool optO3Gen;

        private System.ComponentModel.IContainer components;
        private HmiRoundPanel panelControl;
        private HmiButton btDone;
        private HmiLabel lbTitle;
        private HmiLabel lbGas1;
        private HmiButton btTarget1;
        private HmiLabel lbUnits1;
        private HmiRoundPanel pnl2;
        private HmiLabel lbGas2;
        private HmiButton btTarget2;
        private HmiLabel lbUnits2;
        private HmiRoundPanel pnl1;
        private HmiRoundPanel pnl3;
        private HmiLabel lbGas3;
        private HmiButton btTarget3;
        private HmiLabel lbUnits3;

        public TargetScreen(HmiScreen screen, bool doSpan)
            : this(screen, doSpan, false) { }

        public TargetScreen(HmiScreen screen, bool doSpan, bool range2)
            : this(screen, doSpan, range2, Conc.GasOption.PRIGAS) { }

        /// <summary>
        /// The fields must be set before Initialize runs, because it reads all three.
        /// InitializeComponent must run first, because Initialize writes to the controls it
        /// creates.
        /// </summary>
        public TargetScreen(HmiScreen screen, bool doSpan, bool range2, Conc.GasOption gas)
            : base(screen)
        {
            this.doSpan = doSpan;
            this.useRange2 = range2;
            gasref = gas;

            InitializeComponent();
            Initialize(doSpan);
            btDone.Text = Localizer.GetRequiredString("Done");

            applySkin();
        }

        #region HmiScreen interface

        /// <summary>
        /// UpdateTargets runs before Show, so the designer placeholder texts such as "Target1" are
        /// replaced before the screen appears. Each open adds one handler per found target and each
        /// CloseScreen removes one, so open and close calls must pair up to avoid duplicate
        /// refreshes.
        /// </summary>
        public override void OpenScreen() {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(OpenScreen));
                return;
            }

            try
            {
                this.BringToFront();

                UpdateTargets();

                this.Show();

                if (target1 != null) target1.OnTagValueChange += OnTargetChanged;
                if (target2 != null) target2.OnTagValueChange += OnTargetChanged;
                if (target3 != null) target3.OnTagValueChange += OnTargetChanged;
            }
            finally
            {
                // Runs even if the refresh or the subscription throws.
                base.OpenScreen();
            }
        }

        public override void CloseScreen() {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(CloseScreen));
                return;
            }

            try
            {
                // A failure while hiding or unsubscribing is logged only at info level, and
                // base.CloseScreen still runs.
                try
                {
                    this.Hide();

                    if (target1 != null) target1.OnTagValueChange -= OnTargetChanged;
                    if (target2 != null) target2.OnTagValueChange -= OnTargetChanged;
                    if (target3 != null) target3.OnTagValueChange -= OnTargetChanged;
                }
                catch (Exception ex )
                {
                    HmiSubScreen.Shell.Log.Info(string.Format("TargetScreen.CloseScreen already called: {0}", ex.Message));
                }
            }
            finally
            {
                base.CloseScreen();
            }
        }

        #endregion


        private void applySkin() {
            HmiSkinner.Apply(this);

            HmiSkinner.Apply(panelControl,	SkinType.Light);
            HmiSkinner.Apply(lbTitle,		SkinType.Light);

            HmiSkinner.Apply(pnl1,			SkinType.Sub);
            HmiSkinner.Apply(lbGas1,		SkinType.Sub);
            HmiSkinner.Apply(btTarget1,		SkinType.Editable);
            HmiSkinner.Apply(lbUnits1,		SkinType.Sub);

            HmiSkinner.Apply(pnl2,			SkinType.Sub);
            HmiSkinner.Apply(lbGas2,		SkinType.Sub);
            HmiSkinner.Apply(btTarget2,		SkinType.Editable);
            HmiSkinner.Apply(lbUnits2,		SkinType.Sub);

            HmiSkinner.Apply(pnl3,			SkinType.Sub);
            HmiSkinner.Apply(lbGas3,		SkinType.Sub);
            HmiSkinner.Apply(btTarget3,		SkinType.Editable);
            HmiSkinner.Apply(lbUnits3,		SkinType.Sub);

            HmiSkinner.Apply(btDone,		SkinType.Regular);
        }

        /// <summary>
        /// All three rows are hidden first and are shown only when their target tag is found. A gas
        /// option not listed in the switch leaves every row hidden. Any exception is logged and
        /// swallowed, so the screen can open only partly set up.
        /// </summary>
        private void Initialize(bool doSpan) {
            if (this.InvokeRequired)
            {
                this.Invoke(new Cylavel.Common.MethodInvoker<bool>(Initialize), doSpan);
                return;
            }

            try
            {
                lbTitle.Text = doSpan ? Localizer.GetRequiredString("SpanTargetValues") : Localizer.GetRequiredString("ZeroTargetValues");

                this.pnl1.Visible = false;
                this.pnl2.Visible = false;
                this.pnl3.Visible = false;

                switch (gasref)
                {
                    case Conc.GasOption.PRIGAS: init_prigas(); break;
                    case Conc.GasOption.O3:
                    case Conc.GasOption.SO2:
                    case Conc.GasOption.HNO3: init_optgas(); break;
                }
            }
            catch(Exception ex)
            {
                HmiSubScreen.Shell.Log.Error(string.Format("Failed to initialize Target screen: {0}", ex.Message));
            }
        }

        private void init_prigas()
        {
            // The query is deferred, so Count and each ElementAt run it again over TagsManager.
            var prigases =
                from t in HmiSubScreen.Shell.TagsManager
                where t.Groups.Contains("PRIGAS") &&            // Check if tag has group = "PRIGAS"
                    t is TagDouble                              // Check if tag is TagDouble
                orderby t.HmiLabel
                select t;

            int prigascount = prigases.Count();
            if (prigascount > 0)
            {
                // For example, useRange2 true and doSpan false give "_TARGET_ZERO_CONC_2". Every
                // found gas uses the same suffix.
                string propref = useRange2 ? (doSpan ? "_TARGET_SPAN_CONC_2" : "_TARGET_ZERO_CONC_2") : (doSpan ? "_TARGET_SPAN_CONC_1" : "_TARGET_ZERO_CONC_1");

                // The first gas by HMI label goes to row 1, the second to row 2 and the third to
                // row 3. With two matching tags, row 3 stays hidden.
                ITag t = prigases.ElementAt(0);
                string gas = Conc.GasNameFromTagName(t.Name);
                TagDouble td;
                if (HmiSubScreen.Shell.TagsManager.TryFindByName(Conc.TagName(gas, propref), out td))
                {
                    target1 = td;
                    lbGas1.Text = Conc.GasNameFromTagHmiLabel(t.HmiLabel);
                    pnl1.Visible = true;
                }

                if (prigascount > 1)
                {
                    t = prigases.ElementAt(1);
                    gas = Conc.GasNameFromTagName(t.Name);
                    if (HmiSubScreen.Shell.TagsManager.TryFindByName(Conc.TagName(gas, propref), out td))
                    {
                        target2 = td;
                        lbGas2.Text = Conc.GasNameFromTagHmiLabel(t.HmiLabel);
                        pnl2.Visible = true;
                    }

                    if (prigascount > 2)
                    {
                        t = prigases.ElementAt(2);
                        gas = Conc.GasNameFromTagName(t.Name);
                        if (HmiSubScreen.Shell.TagsManager.TryFindByName(Conc.TagName(gas, propref), out td))
                        {
                            target3 = td;
                            lbGas3.Text = Conc.GasNameFromTagHmiLabel(t.HmiLabel);
                            pnl3.Visible = true;
                        }
                    }
                }
                else if (Configuration.Instance.InstrumentFamily == "400" && doSpan )
                {
                    HmiSubScreen.Shell.TagsManager.TryFindByName("FO_IZS", out optO3Gen);

                    if (useRange2)
                        HmiSubScreen.Shell.TagsManager.TryFindByName("O3_GEN_HIGH_SP_2", out td);
                    else
                        HmiSubScreen.Shell.TagsManager.TryFindByName("O3_GEN_HIGH_SP_1", out td);

                    target2 = td;
                    lbGas2.Text = td.HmiLabel;
                }
            }
        }

        /// <summary>
        /// Always uses range-1 targets, whatever useRange2 holds. The gas name is the enum name, so
        /// GasOption.SO2 gives "SO2".
        /// </summary>
        private void init_optgas()
        {
            string gas = gasref.ToString();
            string propref = doSpan ? "_TARGET_SPAN_CONC_1" : "_TARGET_ZERO_CONC_1";

            ITag t;
            // The gas's "_CONC" tag has to exist because its HMI label names the row. Without it,
            // nothing is shown.
            if (!HmiSubScreen.Shell.TagsManager.TryFindByName(Conc.TagName(gas, "_CONC"), out t))
            {
                HmiSubScreen.Shell.Log.Error(string.Format("Failed to initialize Target screen: optgas {0} conc tag not found", gas));
                return;
            }

            TagDouble td;
            if (HmiSubScreen.Shell.TagsManager.TryFindByName(Conc.TagName(gas, propref), out td))
            {
                target1 = td;
                lbGas1.Text = Conc.GasNameFromTagHmiLabel(t.HmiLabel);
                pnl1.Visible = true;
            }
            else
            {
                HmiSubScreen.Shell.Log.Error(string.Format("Failed to initialize Target screen: optgas {0} tag not found", Conc.TagName(gas, propref)));
            }
        }

		#region Event handlers

		private void btDone_Click(object sender, System.EventArgs e) {
			CloseScreen();
		}

		/// <summary>
		/// The edited string goes into the tag rather than the button. The button text then changes
		/// through the tag's change event and UpdateTargets. Any error from the editor or the
		/// assignment is discarded, leaving the value as it was.
		/// </summary>
		private void EditTarget(TagDouble target) {
			if (this.InvokeRequired) {
				this.Invoke(new Cylavel.Common.MethodInvoker<TagDouble>(EditTarget), target);
				return;
			}

			try {
				if (target != null) target.EU.HmiValueStr = HmiSubScreen.Shell.ShowEditor(target);
			}
			catch { }
		}

		/// <summary>
		/// Copies each found target's display value and units into its row. Rows whose target is
		/// null keep their placeholder text.
		/// </summary>
		private void UpdateTargets() {
			if (this.InvokeRequired) {
				this.Invoke(new MethodInvoker(UpdateTargets));
				return;
			}

			if (target1 != null) {
				btTarget1.Text = target1.EU.HmiValueStr;
				lbUnits1.Text  = target1.EU.HmiUnitsStr;
			}

			if (target2 != null) {
				// In the family "400" span case, row 2's visibility follows the flag's current
				// value on every refresh.
				if (Configuration.Instance.InstrumentFamily == "400" && doSpan && optO3Gen != null)
					pnl2.Visible = optO3Gen.Value;

				btTarget2.Text = target2.EU.HmiValueStr;
				lbUnits2.Text  = target2.EU.HmiUnitsStr;
			}

			if (target3 != null) {
				btTarget3.Text = target3.EU.HmiValueStr;
				lbUnits3.Text  = target3.EU.HmiUnitsStr;
			}
		}

		private void btTarget1_Click(object sender, System.EventArgs e) {
			EditTarget(target1);
		}

		private void btTarget2_Click(object sender, System.EventArgs e) {
			EditTarget(target2);
		}

		private void btTarget3_Click(object sender, System.EventArgs e) {
			EditTarget(target3);
		}

		/// <summary>
		/// The event may arrive on another thread; UpdateTargets moves itself to the UI thread.
		/// </summary>
		private void OnTargetChanged(object sender, TagEventArgs e) {
			UpdateTargets();
		}

		#endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds three identical rows at y 49, 135 and 223 inside the rounded panel, each with a
        /// gas label, a target button and a units label. The Done button sits below the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl = new HmiRoundPanel();
            this.pnl3 = new HmiRoundPanel();
            this.lbGas3 = new HmiLabel();
            this.btTarget3 = new HmiButton();
            this.lbUnits3 = new HmiLabel();
            this.pnl2 = new HmiRoundPanel();
            this.lbGas2 = new HmiLabel();
            this.btTarget2 = new HmiButton();
            this.lbUnits2 = new HmiLabel();
            this.pnl1 = new HmiRoundPanel();
            this.lbGas1 = new HmiLabel();
            this.btTarget1 = new HmiButton();
            this.lbUnits1 = new HmiLabel();
            this.lbTitle = new HmiLabel();
            this.btDone = new HmiButton();
            this.panelControl.SuspendLayout();
            this.pnl3.SuspendLayout();
            this.pnl2.SuspendLayout();
            this.pnl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BorderWidth = 2F;
            this.panelControl.Controls.Add(this.pnl3);
            this.panelControl.Controls.Add(this.pnl2);
            this.panelControl.Controls.Add(this.pnl1);
            this.panelControl.Controls.Add(this.lbTitle);
            this.panelControl.GradientBackground.Color1 = Color.LightGray;
            this.panelControl.GradientBackground.Color4 = Color.DarkGray;
            this.panelControl.Location = new Point(0, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new Size(582, 311);
            // 
            // pnl3
            // 
            this.pnl3.Controls.Add(this.lbGas3);
            this.pnl3.Controls.Add(this.btTarget3);
            this.pnl3.Controls.Add(this.lbUnits3);
            this.pnl3.GradientBackground.Color1 = Color.White;
            this.pnl3.GradientBackground.Color4 = Color.White;
            this.pnl3.Location = new Point(10, 223);
            this.pnl3.Name = "pnl3";
            this.pnl3.Radius = 15;
            this.pnl3.Size = new Size(504, 72);
            // 
            // lbGas3
            // 
            this.lbGas3.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbGas3.BackColor = Color.Transparent;
            this.lbGas3.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbGas3.Location = new Point(10, 10);
            this.lbGas3.Name = "lbGas3";
            this.lbGas3.Size = new Size(152, 50);
            this.lbGas3.Text = "Gas3";
            this.lbGas3.TextAlignHorizontal = StringAlignment.Far;
            this.lbGas3.TextAlignVertical = StringAlignment.Center;
            // 
            // btTarget3
            // 
            this.btTarget3.DialogResult = DialogResult.None;
            this.btTarget3.DisabledBackColor = Color.Empty;
            this.btTarget3.DisabledColor = Color.Empty;
            this.btTarget3.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btTarget3.ForeColor = Color.White;
            this.btTarget3.Location = new Point(176, 10);
            this.btTarget3.Name = "btTarget3";
            this.btTarget3.Size = new Size(150, 50);
            this.btTarget3.TabIndex = 6;
            this.btTarget3.Text = "Target3";
            this.btTarget3.Click += new EventHandler(this.btTarget3_Click);
            // 
            // lbUnits3
            // 
            this.lbUnits3.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUnits3.BackColor = Color.Transparent;
            this.lbUnits3.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbUnits3.Location = new Point(342, 10);
            this.lbUnits3.Name = "lbUnits3";
            this.lbUnits3.Size = new Size(92, 50);
            this.lbUnits3.Text = "Units3";
            this.lbUnits3.TextAlignVertical = StringAlignment.Center;
            // 
            // pnl2
            // 
            this.pnl2.Controls.Add(this.lbGas2);
            this.pnl2.Controls.Add(this.btTarget2);
            this.pnl2.Controls.Add(this.lbUnits2);
            this.pnl2.GradientBackground.Color1 = Color.White;
            this.pnl2.GradientBackground.Color4 = Color.White;
            this.pnl2.Location = new Point(10, 135);
            this.pnl2.Name = "pnl2";
            this.pnl2.Radius = 15;
            this.pnl2.Size = new Size(504, 72);
            // 
            // lbGas2
            // 
            this.lbGas2.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbGas2.BackColor = Color.Transparent;
            this.lbGas2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbGas2.Location = new Point(10, 10);
            this.lbGas2.Name = "lbGas2";
            this.lbGas2.Size = new Size(152, 50);
            this.lbGas2.Text = "Gas2";
            this.lbGas2.TextAlignHorizontal = StringAlignment.Far;
            this.lbGas2.TextAlignVertical = StringAlignment.Center;
            // 
            // btTarget2
            // 
            this.btTarget2.DialogResult = DialogResult.None;
            this.btTarget2.DisabledBackColor = Color.Empty;
            this.btTarget2.DisabledColor = Color.Empty;
            this.btTarget2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btTarget2.ForeColor = Color.White;
            this.btTarget2.Location = new Point(176, 10);
            this.btTarget2.Name = "btTarget2";
            this.btTarget2.Size = new Size(150, 50);
            this.btTarget2.TabIndex = 6;
            this.btTarget2.Text = "Target2";
            this.btTarget2.Click += new EventHandler(this.btTarget2_Click);
            // 
            // lbUnits2
            // 
            this.lbUnits2.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUnits2.BackColor = Color.Transparent;
            this.lbUnits2.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbUnits2.Location = new Point(342, 10);
            this.lbUnits2.Name = "lbUnits2";
            this.lbUnits2.Size = new Size(92, 50);
            this.lbUnits2.Text = "Units2";
            this.lbUnits2.TextAlignVertical = StringAlignment.Center;
            // 
            // pnl1
            // 
            this.pnl1.Controls.Add(this.lbGas1);
            this.pnl1.Controls.Add(this.btTarget1);
            this.pnl1.Controls.Add(this.lbUnits1);
            this.pnl1.GradientBackground.Color1 = Color.White;
            this.pnl1.GradientBackground.Color4 = Color.White;
            this.pnl1.Location = new Point(10, 49);
            this.pnl1.Name = "pnl1";
            this.pnl1.Radius = 15;
            this.pnl1.Size = new Size(504, 72);
            // 
            // lbGas1
            // 
            this.lbGas1.AutoTrim = HmiLabel.TrimType.RightTrim;
            this.lbGas1.BackColor = Color.Transparent;
            this.lbGas1.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbGas1.Location = new Point(10, 10);
            this.lbGas1.Name = "lbGas1";
            this.lbGas1.Size = new Size(152, 50);
            this.lbGas1.Text = "Gas1";
            this.lbGas1.TextAlignHorizontal = StringAlignment.Far;
            this.lbGas1.TextAlignVertical = StringAlignment.Center;
            // 
            // btTarget1
            // 
            this.btTarget1.DialogResult = DialogResult.None;
            this.btTarget1.DisabledBackColor = Color.Empty;
            this.btTarget1.DisabledColor = Color.Empty;
            this.btTarget1.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.btTarget1.ForeColor = Color.White;
            this.btTarget1.Location = new Point(176, 10);
            this.btTarget1.Name = "btTarget1";
            this.btTarget1.Size = new Size(150, 50);
            this.btTarget1.TabIndex = 6;
            this.btTarget1.Text = "Target1";
            this.btTarget1.Click += new EventHandler(this.btTarget1_Click);
            // 
            // lbUnits1
            // 
            this.lbUnits1.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbUnits1.BackColor = Color.Transparent;
            this.lbUnits1.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbUnits1.Location = new Point(342, 10);
            this.lbUnits1.Name = "lbUnits1";
            this.lbUnits1.Size = new Size(92, 50);
            this.lbUnits1.Text = "Units1";
            this.lbUnits1.TextAlignVertical = StringAlignment.Center;
            // 
            // lbTitle
            // 
            this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
            this.lbTitle.BackColor = Color.Transparent;
            this.lbTitle.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lbTitle.Location = new Point(25, 4);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(202, 38);
            this.lbTitle.Text = "Target Value";
            // 
            // btDone
            // 
            this.btDone.DialogResult = DialogResult.None;
            this.btDone.DisabledBackColor = Color.Empty;
            this.btDone.DisabledColor = Color.Empty;
            this.btDone.Font = new Font("Arial", 16F, FontStyle.Regular);
            this.btDone.Location = new Point(433, 331);
            this.btDone.Name = "btDone";
            this.btDone.Size = new Size(120, 50);
            this.btDone.TabIndex = 3;
            this.btDone.Text = "Done";
            this.btDone.Click += new EventHandler(this.btDone_Click);
            // 
            // TargetScreen
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControl);
            this.Controls.Add(this.btDone);
            this.Name = "TargetScreen";
            this.Size = new Size(582, 390);
            this.panelControl.ResumeLayout(false);
            this.pnl3.ResumeLayout(false);
            this.pnl2.ResumeLayout(false);
            this.pnl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
