namespace Cylavel.HMI.Controls.Screens
{
   partial class T640FlowCalScreen
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
			this.panelCanvas = new System.Windows.Forms.Panel();
			this.panelFlow = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.lbMeasFlowVal = new Cylavel.HMI.Controls.HmiLabel();
			this.btActualFlow = new Cylavel.HMI.Controls.HmiButton();
			this.lbActualFlow = new Cylavel.HMI.Controls.HmiLabel();
			this.lbMeasFlow = new Cylavel.HMI.Controls.HmiLabel();
			this.panelCalibrate = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.lbStatusVal = new Cylavel.HMI.Controls.HmiLabel();
			this.lbStatus = new Cylavel.HMI.Controls.HmiLabel();
			this.btCalibrate = new Cylavel.HMI.Controls.HmiButton();
			this.panelStartStop = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.btnStart = new Cylavel.HMI.Controls.HmiButton();
			this.btnStop = new Cylavel.HMI.Controls.HmiButton();
			this.panelTemp = new Cylavel.HMI.Controls.HmiRoundPanel();
			this.TMW_temp = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
			this.tagModifyWidget1 = new Cylavel.HMI.Controls.Widgets.TagModifyWidget();
			this.panelFlow.SuspendLayout();
			this.panelCalibrate.SuspendLayout();
			this.panelStartStop.SuspendLayout();
			this.panelTemp.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCanvas
			// 
			this.panelCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelCanvas.Location = new System.Drawing.Point(0, 0);
			this.panelCanvas.Name = "panelCanvas";
			this.panelCanvas.Size = new System.Drawing.Size(597, 393);
			// 
			// panelFlow
			// 
			this.panelFlow.BorderColor = System.Drawing.Color.Black;
			this.panelFlow.Controls.Add(this.lbMeasFlowVal);
			this.panelFlow.Controls.Add(this.btActualFlow);
			this.panelFlow.Controls.Add(this.lbActualFlow);
			this.panelFlow.Controls.Add(this.lbMeasFlow);
			this.panelFlow.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.panelFlow.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.panelFlow.Location = new System.Drawing.Point(26, 84);
			this.panelFlow.Name = "panelFlow";
			this.panelFlow.Radius = 24;
			this.panelFlow.Size = new System.Drawing.Size(545, 124);
			// 
			// lbMeasFlowVal
			// 
			this.lbMeasFlowVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbMeasFlowVal.BackColor = System.Drawing.Color.Transparent;
			this.lbMeasFlowVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbMeasFlowVal.Location = new System.Drawing.Point(246, 13);
			this.lbMeasFlowVal.Name = "lbMeasFlowVal";
			this.lbMeasFlowVal.Size = new System.Drawing.Size(217, 44);
			this.lbMeasFlowVal.Text = "Units";
			this.lbMeasFlowVal.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
			this.lbMeasFlowVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btActualFlow
			// 
			this.btActualFlow.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btActualFlow.DisabledBackColor = System.Drawing.Color.Empty;
			this.btActualFlow.DisabledColor = System.Drawing.Color.Empty;
			this.btActualFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.btActualFlow.ForeColor = System.Drawing.Color.White;
			this.btActualFlow.Location = new System.Drawing.Point(236, 66);
			this.btActualFlow.Name = "btActualFlow";
			this.btActualFlow.Size = new System.Drawing.Size(237, 50);
			this.btActualFlow.TabIndex = 3;
			this.btActualFlow.Text = "Units";
			this.btActualFlow.Click += new System.EventHandler(this.btActualFlow_Click_1);
			// 
			// lbActualFlow
			// 
			this.lbActualFlow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbActualFlow.BackColor = System.Drawing.Color.Transparent;
			this.lbActualFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbActualFlow.Location = new System.Drawing.Point(3, 69);
			this.lbActualFlow.Name = "lbActualFlow";
			this.lbActualFlow.Size = new System.Drawing.Size(226, 44);
			this.lbActualFlow.Text = "Actual Flow:";
			this.lbActualFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbActualFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbMeasFlow
			// 
			this.lbMeasFlow.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbMeasFlow.BackColor = System.Drawing.Color.Transparent;
			this.lbMeasFlow.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbMeasFlow.Location = new System.Drawing.Point(3, 13);
			this.lbMeasFlow.Name = "lbMeasFlow";
			this.lbMeasFlow.Size = new System.Drawing.Size(226, 44);
			this.lbMeasFlow.Text = "Measured Flow:";
			this.lbMeasFlow.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbMeasFlow.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// panelCalibrate
			// 
			this.panelCalibrate.Controls.Add(this.lbStatusVal);
			this.panelCalibrate.Controls.Add(this.lbStatus);
			this.panelCalibrate.Controls.Add(this.btCalibrate);
			this.panelCalibrate.GradientBackground.Color1 = System.Drawing.Color.LightGray;
			this.panelCalibrate.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
			this.panelCalibrate.Location = new System.Drawing.Point(229, 220);
			this.panelCalibrate.Name = "panelCalibrate";
			this.panelCalibrate.Radius = 24;
			this.panelCalibrate.Size = new System.Drawing.Size(342, 158);
			// 
			// lbStatusVal
			// 
			this.lbStatusVal.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbStatusVal.BackColor = System.Drawing.Color.Transparent;
			this.lbStatusVal.BackColorOpacity = ((byte)(200));
			this.lbStatusVal.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbStatusVal.Location = new System.Drawing.Point(116, 13);
			this.lbStatusVal.Name = "lbStatusVal";
			this.lbStatusVal.Size = new System.Drawing.Size(199, 44);
			this.lbStatusVal.Text = "Idle";
			this.lbStatusVal.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// lbStatus
			// 
			this.lbStatus.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbStatus.BackColor = System.Drawing.Color.Transparent;
			this.lbStatus.BackColorOpacity = ((byte)(200));
			this.lbStatus.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.lbStatus.Location = new System.Drawing.Point(5, 13);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(103, 44);
			this.lbStatus.Text = "Status:";
			this.lbStatus.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
			this.lbStatus.TextAlignVertical = System.Drawing.StringAlignment.Center;
			// 
			// btCalibrate
			// 
			this.btCalibrate.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btCalibrate.DisabledBackColor = System.Drawing.Color.Empty;
			this.btCalibrate.DisabledColor = System.Drawing.Color.Empty;
			this.btCalibrate.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btCalibrate.Location = new System.Drawing.Point(91, 84);
			this.btCalibrate.Name = "btCalibrate";
			this.btCalibrate.Size = new System.Drawing.Size(160, 50);
			this.btCalibrate.TabIndex = 0;
			this.btCalibrate.Text = "Calibrate";
			this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);
			// 
			// panelStartStop
			// 
			this.panelStartStop.Controls.Add(this.btnStart);
			this.panelStartStop.Controls.Add(this.btnStop);
			this.panelStartStop.GradientBackground.Color1 = System.Drawing.Color.LightGray;
			this.panelStartStop.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
			this.panelStartStop.Location = new System.Drawing.Point(26, 220);
			this.panelStartStop.Name = "panelStartStop";
			this.panelStartStop.Radius = 24;
			this.panelStartStop.Size = new System.Drawing.Size(186, 158);
			// 
			// btnStart
			// 
			this.btnStart.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnStart.DisabledBackColor = System.Drawing.Color.Empty;
			this.btnStart.DisabledColor = System.Drawing.Color.Empty;
			this.btnStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btnStart.Location = new System.Drawing.Point(30, 17);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(122, 50);
			this.btnStart.TabIndex = 1;
			this.btnStart.Text = "Start";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnStop
			// 
			this.btnStop.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnStop.DisabledBackColor = System.Drawing.Color.Empty;
			this.btnStop.DisabledColor = System.Drawing.Color.Empty;
			this.btnStop.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
			this.btnStop.Location = new System.Drawing.Point(30, 85);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(122, 50);
			this.btnStop.TabIndex = 0;
			this.btnStop.Text = "Stop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// panelTemp
			// 
			this.panelTemp.BorderColor = System.Drawing.Color.Black;
			this.panelTemp.Controls.Add(this.TMW_temp);
			this.panelTemp.Controls.Add(this.tagModifyWidget1);
			this.panelTemp.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.panelTemp.GradientBackground.Color4 = System.Drawing.Color.Silver;
			this.panelTemp.Location = new System.Drawing.Point(29, 4);
			this.panelTemp.Name = "panelTemp";
			this.panelTemp.Radius = 24;
			this.panelTemp.Size = new System.Drawing.Size(542, 71);
			this.panelTemp.Visible = false;
			// 
			// TMW_temp
			// 
			this.TMW_temp.ForceReadOnlyButton = true;
			this.TMW_temp.Location = new System.Drawing.Point(3, 13);
			this.TMW_temp.Name = "TMW_temp";
			this.TMW_temp.NamePercentSpace = 62D;
			this.TMW_temp.ShowDark = true;
			this.TMW_temp.Size = new System.Drawing.Size(371, 45);
			this.TMW_temp.TabIndex = 1;
			this.TMW_temp.tagName = "OPC_RT_OUTSIDE_TEMP";
			this.TMW_temp.UnitsInsideButton = true;
			this.TMW_temp.ValuePercentSpace = 38D;
			// 
			// tagModifyWidget1
			// 
			this.tagModifyWidget1.Location = new System.Drawing.Point(372, 13);
			this.tagModifyWidget1.Name = "tagModifyWidget1";
			this.tagModifyWidget1.NamePercentSpace = 70D;
			this.tagModifyWidget1.ShowDark = true;
			this.tagModifyWidget1.Size = new System.Drawing.Size(167, 45);
			this.tagModifyWidget1.TabIndex = 0;
			this.tagModifyWidget1.tagName = "OPC_AMBIENT_TEMP_OVERRIDE";
			this.tagModifyWidget1.ValuePercentSpace = 30D;
			// 
			// T640FlowCalScreen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelTemp);
			this.Controls.Add(this.panelFlow);
			this.Controls.Add(this.panelCalibrate);
			this.Controls.Add(this.panelStartStop);
			this.Name = "T640FlowCalScreen";
			this.Size = new System.Drawing.Size(597, 393);
			this.panelFlow.ResumeLayout(false);
			this.panelCalibrate.ResumeLayout(false);
			this.panelStartStop.ResumeLayout(false);
			this.panelTemp.ResumeLayout(false);
			this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Panel panelCanvas;
      private HmiRoundPanel panelFlow;
      private HmiLabel lbMeasFlow;
      private HmiRoundPanel panelCalibrate;
      private HmiButton btCalibrate;
      private HmiLabel lbActualFlow;
      private HmiButton btActualFlow;
      private HmiLabel lbMeasFlowVal;
      private HmiLabel lbStatusVal;
      private HmiLabel lbStatus;
      private HmiRoundPanel panelStartStop;
      private HmiButton btnStop;
      private HmiButton btnStart;
      private HmiRoundPanel panelTemp;
      private Widgets.TagModifyWidget tagModifyWidget1;
      private Widgets.TagModifyWidget TMW_temp;
   }
}
