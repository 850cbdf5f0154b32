using Cylavel.HMI.Controls;

namespace Cylavel.HMI.Controls.Screens
{
	partial class StepGPTScreen
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlStep = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.lbStepName = new Cylavel.HMI.Controls.HmiLabel();
			this.btO3Conc = new Cylavel.HMI.Controls.HmiButton();
			this.btO3Units = new Cylavel.HMI.Controls.HmiButton();
			this.lbO3 = new Cylavel.HMI.Controls.HmiLabel();
			this.btNOConc = new Cylavel.HMI.Controls.HmiButton();
			this.lbDurationUnits = new Cylavel.HMI.Controls.HmiLabel();
			this.btDuration = new Cylavel.HMI.Controls.HmiButton();
			this.lbDuration = new Cylavel.HMI.Controls.HmiLabel();
			this.lbTotalFlowUnits = new Cylavel.HMI.Controls.HmiLabel();
			this.btTotalFlow = new Cylavel.HMI.Controls.HmiButton();
			this.lbTotalFlow = new Cylavel.HMI.Controls.HmiLabel();
			this.btNOUnits = new Cylavel.HMI.Controls.HmiButton();
			this.lbNO = new Cylavel.HMI.Controls.HmiLabel();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.BorderColor = System.Drawing.Color.Black;
			this.pnlStep.Controls.Add(this.lbStepName);
			this.pnlStep.Controls.Add(this.btO3Conc);
			this.pnlStep.Controls.Add(this.btO3Units);
			this.pnlStep.Controls.Add(this.lbO3);
			this.pnlStep.Controls.Add(this.btNOConc);
			this.pnlStep.Controls.Add(this.lbDurationUnits);
			this.pnlStep.Controls.Add(this.btDuration);
			this.pnlStep.Controls.Add(this.lbDuration);
			this.pnlStep.Controls.Add(this.lbTotalFlowUnits);
			this.pnlStep.Controls.Add(this.btTotalFlow);
			this.pnlStep.Controls.Add(this.lbTotalFlow);
			this.pnlStep.Controls.Add(this.btNOUnits);
			this.pnlStep.Controls.Add(this.lbNO);
			this.pnlStep.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pnlStep.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.pnlStep.Location = new System.Drawing.Point(0, 0);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Radius = 24;
			this.pnlStep.Size = new System.Drawing.Size(561, 245);
			// 
			// lbStepName
			// 
			this.lbStepName.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbStepName.BackColor = System.Drawing.Color.Transparent;
			this.lbStepName.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lbStepName.Location = new System.Drawing.Point(6, 3);
			this.lbStepName.MarginLeftRight = 2;
			this.lbStepName.Name = "lbStepName";
			this.lbStepName.Size = new System.Drawing.Size(107, 30);
			this.lbStepName.Text = "GPT";
			this.lbStepName.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btO3Conc
			// 
			this.btO3Conc.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btO3Conc.DisabledBackColor = System.Drawing.Color.Empty;
			this.btO3Conc.DisabledColor = System.Drawing.Color.Empty;
			this.btO3Conc.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btO3Conc.ForeColor = System.Drawing.Color.White;
			this.btO3Conc.Location = new System.Drawing.Point(193, 67);
			this.btO3Conc.Name = "btO3Conc";
			this.btO3Conc.Size = new System.Drawing.Size(125, 50);
			this.btO3Conc.TabIndex = 74;
			this.btO3Conc.Text = "9999.9";
			this.btO3Conc.Click += new System.EventHandler(this.btStepO3Conc_Click);
			// 
			// btO3Units
			// 
			this.btO3Units.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btO3Units.DisabledBackColor = System.Drawing.Color.Empty;
			this.btO3Units.DisabledColor = System.Drawing.Color.Empty;
			this.btO3Units.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btO3Units.ForeColor = System.Drawing.Color.White;
			this.btO3Units.Location = new System.Drawing.Point(331, 67);
			this.btO3Units.Name = "btO3Units";
			this.btO3Units.Size = new System.Drawing.Size(125, 50);
			this.btO3Units.TabIndex = 73;
			this.btO3Units.Text = "PPM";
			this.btO3Units.Click += new System.EventHandler(this.btStepO3Units_Click);
			// 
			// lbO3
			// 
			this.lbO3.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbO3.BackColor = System.Drawing.Color.Transparent;
			this.lbO3.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbO3.Location = new System.Drawing.Point(0, 67);
			this.lbO3.Name = "lbO3";
			this.lbO3.Size = new System.Drawing.Size(187, 50);
			this.lbO3.Text = "O3";
			this.lbO3.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbO3.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btNOConc
			// 
			this.btNOConc.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btNOConc.DisabledBackColor = System.Drawing.Color.Empty;
			this.btNOConc.DisabledColor = System.Drawing.Color.Empty;
			this.btNOConc.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btNOConc.ForeColor = System.Drawing.Color.White;
			this.btNOConc.Location = new System.Drawing.Point(193, 8);
			this.btNOConc.Name = "btNOConc";
			this.btNOConc.Size = new System.Drawing.Size(125, 50);
			this.btNOConc.TabIndex = 65;
			this.btNOConc.Text = "9999.9";
			this.btNOConc.Click += new System.EventHandler(this.btStepNOConc_Click);
			// 
			// lbDurationUnits
			// 
			this.lbDurationUnits.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbDurationUnits.BackColor = System.Drawing.Color.Transparent;
			this.lbDurationUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbDurationUnits.Location = new System.Drawing.Point(334, 187);
			this.lbDurationUnits.Name = "lbDurationUnits";
			this.lbDurationUnits.Size = new System.Drawing.Size(170, 50);
			this.lbDurationUnits.Text = "Minutes";
			this.lbDurationUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btDuration
			// 
			this.btDuration.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btDuration.DisabledBackColor = System.Drawing.Color.Empty;
			this.btDuration.DisabledColor = System.Drawing.Color.Empty;
			this.btDuration.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btDuration.ForeColor = System.Drawing.Color.White;
			this.btDuration.Location = new System.Drawing.Point(193, 187);
			this.btDuration.Name = "btDuration";
			this.btDuration.Size = new System.Drawing.Size(125, 50);
			this.btDuration.TabIndex = 60;
			this.btDuration.Text = "Duration";
			this.btDuration.Click += new System.EventHandler(this.btStepDuration_Click);
			// 
			// lbDuration
			// 
			this.lbDuration.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbDuration.BackColor = System.Drawing.Color.Transparent;
			this.lbDuration.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbDuration.Location = new System.Drawing.Point(3, 187);
			this.lbDuration.Name = "lbDuration";
			this.lbDuration.Size = new System.Drawing.Size(187, 50);
			this.lbDuration.Text = "Duration";
			this.lbDuration.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbDuration.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbTotalFlowUnits
			// 
			this.lbTotalFlowUnits.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbTotalFlowUnits.BackColor = System.Drawing.Color.Transparent;
			this.lbTotalFlowUnits.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbTotalFlowUnits.Location = new System.Drawing.Point(334, 127);
			this.lbTotalFlowUnits.Name = "lbTotalFlowUnits";
			this.lbTotalFlowUnits.Size = new System.Drawing.Size(170, 50);
			this.lbTotalFlowUnits.Text = "SLPM";
			this.lbTotalFlowUnits.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btTotalFlow
			// 
			this.btTotalFlow.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btTotalFlow.DisabledBackColor = System.Drawing.Color.Empty;
			this.btTotalFlow.DisabledColor = System.Drawing.Color.Empty;
			this.btTotalFlow.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btTotalFlow.ForeColor = System.Drawing.Color.White;
			this.btTotalFlow.Location = new System.Drawing.Point(193, 127);
			this.btTotalFlow.Name = "btTotalFlow";
			this.btTotalFlow.Size = new System.Drawing.Size(125, 50);
			this.btTotalFlow.TabIndex = 56;
			this.btTotalFlow.Text = "Flow";
			this.btTotalFlow.Click += new System.EventHandler(this.btStepTotalFlow_Click);
			// 
			// lbTotalFlow
			// 
			this.lbTotalFlow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbTotalFlow.BackColor = System.Drawing.Color.Transparent;
			this.lbTotalFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbTotalFlow.Location = new System.Drawing.Point(3, 129);
			this.lbTotalFlow.Name = "lbTotalFlow";
			this.lbTotalFlow.Size = new System.Drawing.Size(188, 50);
			this.lbTotalFlow.Text = "Total Flow";
			this.lbTotalFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbTotalFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btNOUnits
			// 
			this.btNOUnits.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btNOUnits.DisabledBackColor = System.Drawing.Color.Empty;
			this.btNOUnits.DisabledColor = System.Drawing.Color.Empty;
			this.btNOUnits.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btNOUnits.ForeColor = System.Drawing.Color.White;
			this.btNOUnits.Location = new System.Drawing.Point(331, 8);
			this.btNOUnits.Name = "btNOUnits";
			this.btNOUnits.Size = new System.Drawing.Size(125, 50);
			this.btNOUnits.TabIndex = 53;
			this.btNOUnits.Text = "PPM";
			this.btNOUnits.Click += new System.EventHandler(this.btStepNOUnits_Click);
			// 
			// lbNO
			// 
			this.lbNO.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbNO.BackColor = System.Drawing.Color.Transparent;
			this.lbNO.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbNO.Location = new System.Drawing.Point(128, 8);
			this.lbNO.Name = "lbNO";
			this.lbNO.Size = new System.Drawing.Size(62, 50);
			this.lbNO.Text = "NO";
			this.lbNO.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbNO.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// StepGPTScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.pnlStep);
			this.Name = "StepGPTScreen";
			this.Size = new System.Drawing.Size(561, 245);
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private HmiRoundPanel pnlStep;
		private HmiLabel lbNO;
		private HmiLabel lbTotalFlow;
		private HmiButton btNOUnits;
		private HmiButton btDuration;
		private HmiLabel lbDuration;
		private HmiLabel lbTotalFlowUnits;
		private HmiButton btTotalFlow;
		private HmiLabel lbDurationUnits;
		private HmiButton btNOConc;
		private HmiButton btO3Conc;
		private HmiButton btO3Units;
		private HmiLabel lbO3;
		private HmiLabel lbStepName;
	}
}
