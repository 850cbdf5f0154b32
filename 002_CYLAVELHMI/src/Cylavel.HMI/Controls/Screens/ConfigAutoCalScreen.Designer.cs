namespace Cylavel.HMI.Controls.Screens {
	partial class ConfigAutoCalScreen {
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigAutoCalScreen));
			this.buttonApply = new Cylavel.HMI.Controls.HmiButton();
			this.panelConfig = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.boxSeq = new Cylavel.HMI.Controls.HmiRoundTextBox();
			this.lbIntervalMinutes = new Cylavel.HMI.Controls.HmiLabel();
			this.lbDurationMinutes = new Cylavel.HMI.Controls.HmiLabel();
			this.boxDuration = new Cylavel.HMI.Controls.HmiRoundTextBox();
			this.boxInterval = new Cylavel.HMI.Controls.HmiRoundTextBox();
			this.boxStart = new Cylavel.HMI.Controls.HmiRoundTextBox();
			this.lbDuration = new Cylavel.HMI.Controls.HmiLabel();
			this.lbInterval = new Cylavel.HMI.Controls.HmiLabel();
			this.lbStart = new Cylavel.HMI.Controls.HmiLabel();
			this.panelCheck = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.chkHigh3 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkHigh2 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkHigh1 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkLow3 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkLow2 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkLow1 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkZero3 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkZero2 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkZero1 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkCal3 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkCal2 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkCal1 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkEnable3 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkEnable2 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.chkEnable1 = new Cylavel.HMI.Controls.HmiCheckbox();
			this.lbHigh = new Cylavel.HMI.Controls.HmiLabel();
			this.lbLow = new Cylavel.HMI.Controls.HmiLabel();
			this.lbZero = new Cylavel.HMI.Controls.HmiLabel();
			this.lbCalibrate = new Cylavel.HMI.Controls.HmiLabel();
			this.lbEnable = new Cylavel.HMI.Controls.HmiLabel();
			this.lbRow3 = new Cylavel.HMI.Controls.HmiLabel();
			this.lbRow2 = new Cylavel.HMI.Controls.HmiLabel();
			this.lbRow1 = new Cylavel.HMI.Controls.HmiLabel();
			this.lbLine = new Cylavel.HMI.Controls.HmiLabel();
			this.panelConfig.SuspendLayout();
			this.panelCheck.SuspendLayout();
			this.SuspendLayout();

			// buttonApply
			//
			this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.None;
			this.buttonApply.DisabledBackColor = System.Drawing.Color.Empty;
			this.buttonApply.DisabledColor = System.Drawing.Color.Empty;
			this.buttonApply.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Regular);
			this.buttonApply.ForeColor = System.Drawing.Color.White;
			this.buttonApply.Location = new System.Drawing.Point((int) (229), (int) (345));
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size((int) (139), (int) (40));
			this.buttonApply.TabIndex = 1;
			this.buttonApply.Text = "Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// panelConfig
			// 
			this.panelConfig.BorderColor = System.Drawing.Color.Black;
			this.panelConfig.Controls.Add(this.boxSeq);
			this.panelConfig.Controls.Add(this.lbIntervalMinutes);
			this.panelConfig.Controls.Add(this.lbDurationMinutes);
			this.panelConfig.Controls.Add(this.boxDuration);
			this.panelConfig.Controls.Add(this.boxInterval);
			this.panelConfig.Controls.Add(this.boxStart);
			this.panelConfig.Controls.Add(this.lbDuration);
			this.panelConfig.Controls.Add(this.lbInterval);
			this.panelConfig.Controls.Add(this.lbStart);
			this.panelConfig.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
			this.panelConfig.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.panelConfig.Location = new System.Drawing.Point((int) (19), (int) (194));
			this.panelConfig.Name = "panelConfig";
			this.panelConfig.Radius = ((int) (24));
			this.panelConfig.Size = new System.Drawing.Size((int) (558), (int) (139));
			// 
			// boxSeq
			// 
			this.boxSeq.BackColor = System.Drawing.Color.Black;
			this.boxSeq.BackColorFocused = System.Drawing.Color.Black;
			this.boxSeq.BorderColor = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
			this.boxSeq.BorderColorFocused = System.Drawing.Color.FromArgb(((int) (((byte) (224)))), ((int) (((byte) (224)))), ((int) (((byte) (224)))));
			this.boxSeq.DisabledBackColor = System.Drawing.Color.Empty;
			this.boxSeq.DisabledColor = System.Drawing.Color.Empty;
			this.boxSeq.Enabled = true;
			this.boxSeq.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Bold);
			this.boxSeq.ForeColor = System.Drawing.SystemColors.ControlLight;
			this.boxSeq.Location = new System.Drawing.Point((int) (10), (int) (8));
			this.boxSeq.Name = "boxSeq";
			this.boxSeq.Radius = ((int) (12));
			this.boxSeq.Size = new System.Drawing.Size((int) (40), (int) (37));
			this.boxSeq.TabIndex = 11;
			this.boxSeq.TabStop = false;
			this.boxSeq.Text = "0";
			this.boxSeq.TextAlign = BeeMobile.RoundTextBox.TextAlignment.Center;
			// 
			// lbIntervalMinutes
			// 
			this.lbIntervalMinutes.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbIntervalMinutes.BackColor = System.Drawing.Color.Transparent;
			this.lbIntervalMinutes.Font = new System.Drawing.Font("Tahoma", (float) (12), System.Drawing.FontStyle.Regular);
			this.lbIntervalMinutes.Location = new System.Drawing.Point((int) (381), (int) (60));
			this.lbIntervalMinutes.Name = "lbIntervalMinutes";
			this.lbIntervalMinutes.Size = new System.Drawing.Size((int) (124), (int) (25));
			this.lbIntervalMinutes.Text = "minutes";
			this.lbIntervalMinutes.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbDurationMinutes
			// 
			this.lbDurationMinutes.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbDurationMinutes.BackColor = System.Drawing.Color.Transparent;
			this.lbDurationMinutes.Font = new System.Drawing.Font("Tahoma", (float) (12), System.Drawing.FontStyle.Regular);
			this.lbDurationMinutes.Location = new System.Drawing.Point((int) (381), (int) (102));
			this.lbDurationMinutes.Name = "lbDurationMinutes";
			this.lbDurationMinutes.Size = new System.Drawing.Size((int) (124), (int) (25));
			this.lbDurationMinutes.Text = "minutes";
			this.lbDurationMinutes.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// boxDuration
			// 
			this.boxDuration.BackColor = System.Drawing.Color.White;
			this.boxDuration.DisabledBackColor = System.Drawing.Color.Empty;
			this.boxDuration.DisabledColor = System.Drawing.Color.Empty;
			this.boxDuration.Enabled = true;
			this.boxDuration.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.boxDuration.Location = new System.Drawing.Point((int) (178), (int) (93));
			this.boxDuration.Name = "boxDuration";
			this.boxDuration.ShadowText = "Enter duration here...";
			this.boxDuration.Size = new System.Drawing.Size((int) (201), (int) (40));
			this.boxDuration.TabIndex = 7;
			this.boxDuration.Click += new System.EventHandler(this.boxDuration_Click);
			// 
			// boxInterval
			// 
			this.boxInterval.BackColor = System.Drawing.Color.White;
			this.boxInterval.DisabledBackColor = System.Drawing.Color.Empty;
			this.boxInterval.DisabledColor = System.Drawing.Color.Empty;
			this.boxInterval.Enabled = true;
			this.boxInterval.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.boxInterval.Location = new System.Drawing.Point((int) (178), (int) (50));
			this.boxInterval.Name = "boxInterval";
			this.boxInterval.ShadowText = "Enter interval here...";
			this.boxInterval.Size = new System.Drawing.Size((int) (201), (int) (40));
			this.boxInterval.TabIndex = 6;
			this.boxInterval.Click += new System.EventHandler(this.boxInterval_Click);
			// 
			// boxStart
			// 
			this.boxStart.BackColor = System.Drawing.Color.White;
			this.boxStart.DisabledBackColor = System.Drawing.Color.Empty;
			this.boxStart.DisabledColor = System.Drawing.Color.Empty;
			this.boxStart.Enabled = true;
			this.boxStart.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.boxStart.Location = new System.Drawing.Point((int) (178), (int) (7));
			this.boxStart.Name = "boxStart";
			this.boxStart.ShadowText = "Enter time here...";
			this.boxStart.Size = new System.Drawing.Size((int) (327), (int) (40));
			this.boxStart.TabIndex = 5;
			this.boxStart.Click += new System.EventHandler(this.boxStart_Click);
			// 
			// lbDuration
			// 
			this.lbDuration.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbDuration.BackColor = System.Drawing.Color.Transparent;
			this.lbDuration.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbDuration.Location = new System.Drawing.Point((int) (28), (int) (102));
			this.lbDuration.Name = "lbDuration";
			this.lbDuration.Size = new System.Drawing.Size((int) (144), (int) (25));
			this.lbDuration.Text = "Duration:";
			this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbInterval
			// 
			this.lbInterval.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbInterval.BackColor = System.Drawing.Color.Transparent;
			this.lbInterval.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbInterval.Location = new System.Drawing.Point((int) (28), (int) (59));
			this.lbInterval.Name = "lbInterval";
			this.lbInterval.Size = new System.Drawing.Size((int) (144), (int) (25));
			this.lbInterval.Text = "Interval:";
			this.lbInterval.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbInterval.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbStart
			// 
			this.lbStart.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbStart.BackColor = System.Drawing.Color.Transparent;
			this.lbStart.Font = new System.Drawing.Font("Tahoma", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbStart.Location = new System.Drawing.Point((int) (56), (int) (16));
			this.lbStart.Name = "lbStart";
			this.lbStart.Size = new System.Drawing.Size((int) (116), (int) (25));
			this.lbStart.Text = "Start:";
			this.lbStart.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbStart.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// panelCheck
			// 
			this.panelCheck.Controls.Add(this.chkHigh3);
			this.panelCheck.Controls.Add(this.chkHigh2);
			this.panelCheck.Controls.Add(this.chkHigh1);
			this.panelCheck.Controls.Add(this.chkLow3);
			this.panelCheck.Controls.Add(this.chkLow2);
			this.panelCheck.Controls.Add(this.chkLow1);
			this.panelCheck.Controls.Add(this.chkZero3);
			this.panelCheck.Controls.Add(this.chkZero2);
			this.panelCheck.Controls.Add(this.chkZero1);
			this.panelCheck.Controls.Add(this.chkCal3);
			this.panelCheck.Controls.Add(this.chkCal2);
			this.panelCheck.Controls.Add(this.chkCal1);
			this.panelCheck.Controls.Add(this.chkEnable3);
			this.panelCheck.Controls.Add(this.chkEnable2);
			this.panelCheck.Controls.Add(this.chkEnable1);
			this.panelCheck.Controls.Add(this.lbHigh);
			this.panelCheck.Controls.Add(this.lbLow);
			this.panelCheck.Controls.Add(this.lbZero);
			this.panelCheck.Controls.Add(this.lbCalibrate);
			this.panelCheck.Controls.Add(this.lbEnable);
			this.panelCheck.Controls.Add(this.lbRow3);
			this.panelCheck.Controls.Add(this.lbRow2);
			this.panelCheck.Controls.Add(this.lbRow1);
			this.panelCheck.Controls.Add(this.lbLine);
			this.panelCheck.Location = new System.Drawing.Point((int) (19), (int) (10));
			this.panelCheck.Name = "panelCheck";
			this.panelCheck.Radius = ((int) (24));
			this.panelCheck.Size = new System.Drawing.Size((int) (558), (int) (170));
			// 
			// chkHigh3
			// 
			this.chkHigh3.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkHigh3.DisabledColor = System.Drawing.Color.Empty;
			this.chkHigh3.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkHigh3.ForeColor = System.Drawing.Color.White;
			this.chkHigh3.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh3.ImageCheckedDesignerOnly")));
			this.chkHigh3.ImageFileChecked = @"Icons\checked.png";
			this.chkHigh3.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkHigh3.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh3.ImageUncheckedDesignerOnly")));
			this.chkHigh3.Location = new System.Drawing.Point((int) (469), (int) (123));
			this.chkHigh3.Name = "chkHigh3";
			this.chkHigh3.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkHigh3.TabIndex = 27;
			this.chkHigh3.Text = "";
			this.chkHigh3.CheckStateChanged += new System.EventHandler(this.chkHigh_Click);
			// 
			// chkHigh2
			// 
			this.chkHigh2.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkHigh2.DisabledColor = System.Drawing.Color.Empty;
			this.chkHigh2.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkHigh2.ForeColor = System.Drawing.Color.White;
			this.chkHigh2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh2.ImageCheckedDesignerOnly")));
			this.chkHigh2.ImageFileChecked = @"Icons\checked.png";
			this.chkHigh2.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkHigh2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh2.ImageUncheckedDesignerOnly")));
			this.chkHigh2.Location = new System.Drawing.Point((int) (469), (int) (79));
			this.chkHigh2.Name = "chkHigh2";
			this.chkHigh2.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkHigh2.TabIndex = 26;
			this.chkHigh2.Text = "";
			this.chkHigh2.CheckStateChanged += new System.EventHandler(this.chkHigh_Click);
			// 
			// chkHigh1
			// 
			this.chkHigh1.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkHigh1.DisabledColor = System.Drawing.Color.Empty;
			this.chkHigh1.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkHigh1.ForeColor = System.Drawing.Color.White;
			this.chkHigh1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh1.ImageCheckedDesignerOnly")));
			this.chkHigh1.ImageFileChecked = @"Icons\checked.png";
			this.chkHigh1.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkHigh1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkHigh1.ImageUncheckedDesignerOnly")));
			this.chkHigh1.Location = new System.Drawing.Point((int) (469), (int) (35));
			this.chkHigh1.Name = "chkHigh1";
			this.chkHigh1.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkHigh1.TabIndex = 25;
			this.chkHigh1.Text = "";
			this.chkHigh1.CheckStateChanged += new System.EventHandler(this.chkHigh_Click);
			// 
			// chkLow3
			// 
			this.chkLow3.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkLow3.DisabledColor = System.Drawing.Color.Empty;
			this.chkLow3.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkLow3.ForeColor = System.Drawing.Color.White;
			this.chkLow3.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow3.ImageCheckedDesignerOnly")));
			this.chkLow3.ImageFileChecked = @"Icons\checked.png";
			this.chkLow3.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkLow3.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow3.ImageUncheckedDesignerOnly")));
			this.chkLow3.Location = new System.Drawing.Point((int) (369), (int) (123));
			this.chkLow3.Name = "chkLow3";
			this.chkLow3.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkLow3.TabIndex = 24;
			this.chkLow3.Text = "";
			this.chkLow3.CheckStateChanged += new System.EventHandler(this.chkLow_Click);
			// 
			// chkLow2
			// 
			this.chkLow2.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkLow2.DisabledColor = System.Drawing.Color.Empty;
			this.chkLow2.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkLow2.ForeColor = System.Drawing.Color.White;
			this.chkLow2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow2.ImageCheckedDesignerOnly")));
			this.chkLow2.ImageFileChecked = @"Icons\checked.png";
			this.chkLow2.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkLow2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow2.ImageUncheckedDesignerOnly")));
			this.chkLow2.Location = new System.Drawing.Point((int) (369), (int) (79));
			this.chkLow2.Name = "chkLow2";
			this.chkLow2.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkLow2.TabIndex = 23;
			this.chkLow2.Text = "";
			this.chkLow2.CheckStateChanged += new System.EventHandler(this.chkLow_Click);
			// 
			// chkLow1
			// 
			this.chkLow1.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkLow1.DisabledColor = System.Drawing.Color.Empty;
			this.chkLow1.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkLow1.ForeColor = System.Drawing.Color.White;
			this.chkLow1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow1.ImageCheckedDesignerOnly")));
			this.chkLow1.ImageFileChecked = @"Icons\checked.png";
			this.chkLow1.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkLow1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkLow1.ImageUncheckedDesignerOnly")));
			this.chkLow1.Location = new System.Drawing.Point((int) (369), (int) (35));
			this.chkLow1.Name = "chkLow1";
			this.chkLow1.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkLow1.TabIndex = 22;
			this.chkLow1.Text = "";
			this.chkLow1.CheckStateChanged += new System.EventHandler(this.chkLow_Click);
			// 
			// chkZero3
			// 
			this.chkZero3.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkZero3.DisabledColor = System.Drawing.Color.Empty;
			this.chkZero3.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkZero3.ForeColor = System.Drawing.Color.White;
			this.chkZero3.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero3.ImageCheckedDesignerOnly")));
			this.chkZero3.ImageFileChecked = @"Icons\checked.png";
			this.chkZero3.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkZero3.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero3.ImageUncheckedDesignerOnly")));
			this.chkZero3.Location = new System.Drawing.Point((int) (269), (int) (123));
			this.chkZero3.Name = "chkZero3";
			this.chkZero3.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkZero3.TabIndex = 21;
			this.chkZero3.Text = "";
			this.chkZero3.CheckStateChanged += new System.EventHandler(this.chkZero_Click);
			// 
			// chkZero2
			// 
			this.chkZero2.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkZero2.DisabledColor = System.Drawing.Color.Empty;
			this.chkZero2.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkZero2.ForeColor = System.Drawing.Color.White;
			this.chkZero2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero2.ImageCheckedDesignerOnly")));
			this.chkZero2.ImageFileChecked = @"Icons\checked.png";
			this.chkZero2.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkZero2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero2.ImageUncheckedDesignerOnly")));
			this.chkZero2.Location = new System.Drawing.Point((int) (269), (int) (79));
			this.chkZero2.Name = "chkZero2";
			this.chkZero2.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkZero2.TabIndex = 20;
			this.chkZero2.Text = "";
			this.chkZero2.CheckStateChanged += new System.EventHandler(this.chkZero_Click);
			// 
			// chkZero1
			// 
			this.chkZero1.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkZero1.DisabledColor = System.Drawing.Color.Empty;
			this.chkZero1.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkZero1.ForeColor = System.Drawing.Color.White;
			this.chkZero1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero1.ImageCheckedDesignerOnly")));
			this.chkZero1.ImageFileChecked = @"Icons\checked.png";
			this.chkZero1.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkZero1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkZero1.ImageUncheckedDesignerOnly")));
			this.chkZero1.Location = new System.Drawing.Point((int) (269), (int) (35));
			this.chkZero1.Name = "chkZero1";
			this.chkZero1.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkZero1.TabIndex = 19;
			this.chkZero1.Text = "";
			this.chkZero1.CheckStateChanged += new System.EventHandler(this.chkZero_Click);
			// 
			// chkCal3
			// 
			this.chkCal3.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkCal3.DisabledColor = System.Drawing.Color.Empty;
			this.chkCal3.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkCal3.ForeColor = System.Drawing.Color.White;
			this.chkCal3.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal3.ImageCheckedDesignerOnly")));
			this.chkCal3.ImageFileChecked = @"Icons\checked.png";
			this.chkCal3.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkCal3.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal3.ImageUncheckedDesignerOnly")));
			this.chkCal3.Location = new System.Drawing.Point((int) (169), (int) (123));
			this.chkCal3.Name = "chkCal3";
			this.chkCal3.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkCal3.TabIndex = 18;
			this.chkCal3.Text = "";
			this.chkCal3.CheckStateChanged += new System.EventHandler(this.chkCal_Click);
			// 
			// chkCal2
			// 
			this.chkCal2.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkCal2.DisabledColor = System.Drawing.Color.Empty;
			this.chkCal2.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkCal2.ForeColor = System.Drawing.Color.White;
			this.chkCal2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal2.ImageCheckedDesignerOnly")));
			this.chkCal2.ImageFileChecked = @"Icons\checked.png";
			this.chkCal2.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkCal2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal2.ImageUncheckedDesignerOnly")));
			this.chkCal2.Location = new System.Drawing.Point((int) (169), (int) (79));
			this.chkCal2.Name = "chkCal2";
			this.chkCal2.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkCal2.TabIndex = 17;
			this.chkCal2.Text = "";
			this.chkCal2.CheckStateChanged += new System.EventHandler(this.chkCal_Click);
			// 
			// chkCal1
			// 
			this.chkCal1.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkCal1.DisabledColor = System.Drawing.Color.Empty;
			this.chkCal1.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkCal1.ForeColor = System.Drawing.Color.White;
			this.chkCal1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal1.ImageCheckedDesignerOnly")));
			this.chkCal1.ImageFileChecked = @"Icons\checked.png";
			this.chkCal1.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkCal1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkCal1.ImageUncheckedDesignerOnly")));
			this.chkCal1.Location = new System.Drawing.Point((int) (169), (int) (35));
			this.chkCal1.Name = "chkCal1";
			this.chkCal1.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkCal1.TabIndex = 16;
			this.chkCal1.Text = "";
			this.chkCal1.CheckStateChanged += new System.EventHandler(this.chkCal_Click);
			// 
			// chkEnable3
			// 
			this.chkEnable3.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkEnable3.DisabledColor = System.Drawing.Color.Empty;
			this.chkEnable3.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkEnable3.ForeColor = System.Drawing.Color.White;
			this.chkEnable3.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable3.ImageCheckedDesignerOnly")));
			this.chkEnable3.ImageFileChecked = @"Icons\checked.png";
			this.chkEnable3.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkEnable3.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable3.ImageUncheckedDesignerOnly")));
			this.chkEnable3.Location = new System.Drawing.Point((int) (69), (int) (123));
			this.chkEnable3.Name = "chkEnable3";
			this.chkEnable3.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkEnable3.TabIndex = 15;
			this.chkEnable3.Text = "";
			this.chkEnable3.CheckStateChanged += new System.EventHandler(this.chkEnable_Click);
			// 
			// chkEnable2
			// 
			this.chkEnable2.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkEnable2.DisabledColor = System.Drawing.Color.Empty;
			this.chkEnable2.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkEnable2.ForeColor = System.Drawing.Color.White;
			this.chkEnable2.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable2.ImageCheckedDesignerOnly")));
			this.chkEnable2.ImageFileChecked = @"Icons\checked.png";
			this.chkEnable2.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkEnable2.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable2.ImageUncheckedDesignerOnly")));
			this.chkEnable2.Location = new System.Drawing.Point((int) (69), (int) (79));
			this.chkEnable2.Name = "chkEnable2";
			this.chkEnable2.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkEnable2.TabIndex = 14;
			this.chkEnable2.Text = "";
			this.chkEnable2.CheckStateChanged += new System.EventHandler(this.chkEnable_Click);
			// 
			// chkEnable1
			// 
			this.chkEnable1.DisabledBackColor = System.Drawing.Color.Empty;
			this.chkEnable1.DisabledColor = System.Drawing.Color.Empty;
			this.chkEnable1.Font = new System.Drawing.Font("Tahoma", (float) (16), System.Drawing.FontStyle.Bold);
			this.chkEnable1.ForeColor = System.Drawing.Color.White;
			this.chkEnable1.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable1.ImageCheckedDesignerOnly")));
			this.chkEnable1.ImageFileChecked = @"Icons\checked.png";
			this.chkEnable1.ImageFileUnchecked = @"Icons\unchecked.png";
			this.chkEnable1.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap) (resources.GetObject("chkEnable1.ImageUncheckedDesignerOnly")));
			this.chkEnable1.Location = new System.Drawing.Point((int) (69), (int) (35));
			this.chkEnable1.Name = "chkEnable1";
			this.chkEnable1.Size = new System.Drawing.Size((int) (37), (int) (36));
			this.chkEnable1.TabIndex = 13;
			this.chkEnable1.Text = "";
			this.chkEnable1.CheckStateChanged += new System.EventHandler(this.chkEnable_Click);
			// 
			// lbHigh
			// 
			this.lbHigh.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbHigh.BackColor = System.Drawing.Color.Transparent;
			this.lbHigh.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbHigh.ForeColor = System.Drawing.Color.White;
			this.lbHigh.Location = new System.Drawing.Point((int) (441), (int) (3));
			this.lbHigh.Name = "lbHigh";
			this.lbHigh.Size = new System.Drawing.Size((int) (93), (int) (29));
			this.lbHigh.Text = "High";
			this.lbHigh.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbHigh.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbLow
			// 
			this.lbLow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbLow.BackColor = System.Drawing.Color.Transparent;
			this.lbLow.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbLow.ForeColor = System.Drawing.Color.White;
			this.lbLow.Location = new System.Drawing.Point((int) (341), (int) (3));
			this.lbLow.Name = "lbLow";
			this.lbLow.Size = new System.Drawing.Size((int) (93), (int) (29));
			this.lbLow.Text = "Low";
			this.lbLow.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbLow.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbZero
			// 
			this.lbZero.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbZero.BackColor = System.Drawing.Color.Transparent;
			this.lbZero.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbZero.ForeColor = System.Drawing.Color.White;
			this.lbZero.Location = new System.Drawing.Point((int) (239), (int) (3));
			this.lbZero.Name = "lbZero";
			this.lbZero.Size = new System.Drawing.Size((int) (93), (int) (29));
			this.lbZero.Text = "Zero";
			this.lbZero.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbZero.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbCalibrate
			// 
			this.lbCalibrate.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbCalibrate.BackColor = System.Drawing.Color.Transparent;
			this.lbCalibrate.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbCalibrate.ForeColor = System.Drawing.Color.White;
			this.lbCalibrate.Location = new System.Drawing.Point((int) (143), (int) (3));
			this.lbCalibrate.Name = "lbCalibrate";
			this.lbCalibrate.Size = new System.Drawing.Size((int) (93), (int) (29));
			this.lbCalibrate.Text = "Calibrate";
			this.lbCalibrate.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbCalibrate.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbEnable
			// 
			this.lbEnable.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbEnable.BackColor = System.Drawing.Color.Transparent;
			this.lbEnable.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbEnable.ForeColor = System.Drawing.Color.White;
			this.lbEnable.Location = new System.Drawing.Point((int) (43), (int) (3));
			this.lbEnable.Name = "lbEnable";
			this.lbEnable.Size = new System.Drawing.Size((int) (93), (int) (29));
			this.lbEnable.Text = "Enable";
			this.lbEnable.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbEnable.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbRow3
			// 
			this.lbRow3.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbRow3.BackColor = System.Drawing.Color.Transparent;
			this.lbRow3.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbRow3.ForeColor = System.Drawing.Color.White;
			this.lbRow3.Location = new System.Drawing.Point((int) (16), (int) (122));
			this.lbRow3.Name = "lbRow3";
			this.lbRow3.Size = new System.Drawing.Size((int) (520), (int) (38));
			this.lbRow3.Tag = "3";
			this.lbRow3.Text = "3";
			this.lbRow3.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.lbRow3.Click += new System.EventHandler(this.TableLine_Click);
			// 
			// lbRow2
			// 
			this.lbRow2.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbRow2.BackColor = System.Drawing.Color.Transparent;
			this.lbRow2.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbRow2.ForeColor = System.Drawing.Color.White;
			this.lbRow2.Location = new System.Drawing.Point((int) (16), (int) (78));
			this.lbRow2.Name = "lbRow2";
			this.lbRow2.Size = new System.Drawing.Size((int) (520), (int) (38));
			this.lbRow2.Tag = "2";
			this.lbRow2.Text = "2";
			this.lbRow2.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.lbRow2.Click += new System.EventHandler(this.TableLine_Click);
			// 
			// lbRow1
			// 
			this.lbRow1.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbRow1.BackColor = System.Drawing.Color.Transparent;
			this.lbRow1.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbRow1.ForeColor = System.Drawing.Color.White;
			this.lbRow1.Location = new System.Drawing.Point((int) (16), (int) (34));
			this.lbRow1.Name = "lbRow1";
			this.lbRow1.Size = new System.Drawing.Size((int) (520), (int) (38));
			this.lbRow1.Tag = "1";
			this.lbRow1.Text = "1";
			this.lbRow1.TextAlignVertical = System.Drawing.StringAlignment.Center;
			this.lbRow1.Click += new System.EventHandler(this.TableLine_Click);
			// 
			// lbLine
			// 
			this.lbLine.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbLine.BackColor = System.Drawing.Color.Transparent;
			this.lbLine.Font = new System.Drawing.Font("Arial", (float) (14), System.Drawing.FontStyle.Regular);
			this.lbLine.ForeColor = System.Drawing.Color.White;
			this.lbLine.Location = new System.Drawing.Point((int) (7), (int) (3));
			this.lbLine.Name = "lbLine";
			this.lbLine.Size = new System.Drawing.Size((int) (33), (int) (29));
			this.lbLine.Text = "#";
			// 
			// ConfigAutoCalScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelConfig);
			this.Controls.Add(this.panelCheck);
			this.Controls.Add(this.buttonApply);
			this.Name = "ConfigAutoCalScreen";
			this.Size = new System.Drawing.Size((int) (597), (int) (393));
			this.panelConfig.ResumeLayout(false);
			this.panelCheck.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private HmiLabel selectedRow;
		private Cylavel.Tags.TagBool optIZSValve;
		private Cylavel.Tags.TagBool optLSValve;
		private Cylavel.Tags.TagBool optZSValve;
		private Cylavel.Tags.TagBool optSpanValve;
		private Cylavel.Tags.TagBool optIZS;
		private Cylavel.Tags.TagBool optO3Gen;
		private Cylavel.Tags.TagBool optO3Ref;
		private Cylavel.Tags.TagBool optZeroValve;

		private System.ComponentModel.IContainer components;
		private Cylavel.HMI.Controls.HmiButton buttonApply;
		private Cylavel.HMI.Controls.HmiRoundPanel panelConfig;
		private Cylavel.HMI.Controls.HmiLabel lbDuration;
		private Cylavel.HMI.Controls.HmiLabel lbInterval;
		private Cylavel.HMI.Controls.HmiLabel lbStart;
		private Cylavel.HMI.Controls.HmiRoundTextBox boxDuration;
		private Cylavel.HMI.Controls.HmiRoundTextBox boxInterval;
		private Cylavel.HMI.Controls.HmiRoundTextBox boxStart;
		private Cylavel.HMI.Controls.HmiLabel lbDurationMinutes;
		private Cylavel.HMI.Controls.HmiLabel lbIntervalMinutes;
		private Cylavel.HMI.Controls.HmiRoundTextBox boxSeq;
		private Cylavel.HMI.Controls.HmiRoundPanel panelCheck;
		private Cylavel.HMI.Controls.HmiLabel lbEnable;
		private Cylavel.HMI.Controls.HmiLabel lbRow3;
		private Cylavel.HMI.Controls.HmiLabel lbRow2;
		private Cylavel.HMI.Controls.HmiLabel lbRow1;
		private Cylavel.HMI.Controls.HmiLabel lbLine;
		private Cylavel.HMI.Controls.HmiLabel lbHigh;
		private Cylavel.HMI.Controls.HmiLabel lbLow;
		private Cylavel.HMI.Controls.HmiLabel lbZero;
		private Cylavel.HMI.Controls.HmiLabel lbCalibrate;
		private Cylavel.HMI.Controls.HmiCheckbox chkEnable1;
		private Cylavel.HMI.Controls.HmiCheckbox chkEnable3;
		private Cylavel.HMI.Controls.HmiCheckbox chkEnable2;
		private Cylavel.HMI.Controls.HmiCheckbox chkHigh3;
		private Cylavel.HMI.Controls.HmiCheckbox chkHigh2;
		private Cylavel.HMI.Controls.HmiCheckbox chkHigh1;
		private Cylavel.HMI.Controls.HmiCheckbox chkLow3;
		private Cylavel.HMI.Controls.HmiCheckbox chkLow2;
		private Cylavel.HMI.Controls.HmiCheckbox chkLow1;
		private Cylavel.HMI.Controls.HmiCheckbox chkZero3;
		private Cylavel.HMI.Controls.HmiCheckbox chkZero2;
		private Cylavel.HMI.Controls.HmiCheckbox chkZero1;
		private Cylavel.HMI.Controls.HmiCheckbox chkCal3;
		private Cylavel.HMI.Controls.HmiCheckbox chkCal2;
		private Cylavel.HMI.Controls.HmiCheckbox chkCal1;

	}
}
