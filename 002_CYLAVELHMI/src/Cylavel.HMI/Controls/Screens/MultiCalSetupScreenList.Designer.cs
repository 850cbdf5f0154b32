namespace Cylavel.HMI.Controls.Screens
{
    partial class MultiCalSetupScreenList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl = new Cylavel.HMI.Controls.HmiRoundPanel();
            this.pnlValve = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxValve = new Cylavel.HMI.Controls.TouchListBoxA();
            this.hmiPanel2 = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxRange = new Cylavel.HMI.Controls.TouchListBoxA();
            this.pnlGas = new Cylavel.HMI.Controls.HmiPanel();
            this.listBoxGas = new Cylavel.HMI.Controls.TouchListBoxA();
            this.lbValve = new Cylavel.HMI.Controls.HmiLabel();
            this.lbRange = new Cylavel.HMI.Controls.HmiLabel();
            this.btStart = new Cylavel.HMI.Controls.HmiButton();
            this.lbGas = new Cylavel.HMI.Controls.HmiLabel();
            this.panelControl.SuspendLayout();
            this.pnlValve.SuspendLayout();
            this.hmiPanel2.SuspendLayout();
            this.pnlGas.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.BorderWidth = 2F;
            this.panelControl.Controls.Add(this.pnlValve);
            this.panelControl.Controls.Add(this.hmiPanel2);
            this.panelControl.Controls.Add(this.pnlGas);
            this.panelControl.Controls.Add(this.lbValve);
            this.panelControl.Controls.Add(this.lbRange);
            this.panelControl.Controls.Add(this.btStart);
            this.panelControl.Controls.Add(this.lbGas);
            this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
            this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
            this.panelControl.Location = new System.Drawing.Point(0, 31);
            this.panelControl.Name = "panelControl";
            this.panelControl.Radius = 15;
            this.panelControl.Size = new System.Drawing.Size(582, 311);
            // 
            // pnlValve
            // 
            this.pnlValve.BorderLineSpace = 0;
            this.pnlValve.BorderLineWidth = 1;
            this.pnlValve.Controls.Add(this.listBoxValve);
            this.pnlValve.Location = new System.Drawing.Point(418, 57);
            this.pnlValve.Name = "pnlValve";
            this.pnlValve.Size = new System.Drawing.Size(100, 100);
            // 
            // listBoxValve
            // 
            this.listBoxValve.Location = new System.Drawing.Point(3, 3);
            this.listBoxValve.Name = "listBoxValve";
            this.listBoxValve.Size = new System.Drawing.Size(94, 94);
            this.listBoxValve.TabIndex = 6;
            this.listBoxValve.Text = "touchListBox1";
            // 
            // hmiPanel2
            // 
            this.hmiPanel2.BorderLineSpace = 0;
            this.hmiPanel2.BorderLineWidth = 1;
            this.hmiPanel2.Controls.Add(this.listBoxRange);
            this.hmiPanel2.Location = new System.Drawing.Point(170, 60);
            this.hmiPanel2.Name = "hmiPanel2";
            this.hmiPanel2.Size = new System.Drawing.Size(156, 106);
            // 
            // listBoxRange
            // 
            this.listBoxRange.Location = new System.Drawing.Point(3, 3);
            this.listBoxRange.Name = "listBoxRange";
            this.listBoxRange.Size = new System.Drawing.Size(150, 100);
            this.listBoxRange.TabIndex = 5;
            this.listBoxRange.Text = "touchListBox1";
            // 
            // pnlGas
            // 
            this.pnlGas.BorderLineSpace = 0;
            this.pnlGas.BorderLineWidth = 1;
            this.pnlGas.Controls.Add(this.listBoxGas);
            this.pnlGas.Location = new System.Drawing.Point(13, 57);
            this.pnlGas.Name = "pnlGas";
            this.pnlGas.Size = new System.Drawing.Size(100, 100);
            // 
            // listBoxGas
            // 
            this.listBoxGas.Location = new System.Drawing.Point(3, 3);
            this.listBoxGas.Name = "listBoxGas";
            this.listBoxGas.Size = new System.Drawing.Size(94, 94);
            this.listBoxGas.TabIndex = 4;
            this.listBoxGas.Text = "touchListBox1";
            // 
            // lbValve
            // 
            this.lbValve.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbValve.BackColor = System.Drawing.Color.Transparent;
            this.lbValve.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbValve.Location = new System.Drawing.Point(418, 13);
            this.lbValve.Name = "lbValve";
            this.lbValve.Size = new System.Drawing.Size(127, 38);
            this.lbValve.Text = "Valve";
            // 
            // lbRange
            // 
            this.lbRange.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbRange.BackColor = System.Drawing.Color.Transparent;
            this.lbRange.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbRange.Location = new System.Drawing.Point(170, 13);
            this.lbRange.Name = "lbRange";
            this.lbRange.Size = new System.Drawing.Size(127, 38);
            this.lbRange.Text = "Range";
            // 
            // btStart
            // 
            this.btStart.DialogResult =  System.Windows.Forms.DialogResult.None;
            this.btStart.DisabledBackColor = System.Drawing.Color.Empty;
            this.btStart.DisabledColor = System.Drawing.Color.Empty;
            this.btStart.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.btStart.Location = new System.Drawing.Point(218, 228);
            this.btStart.Name = "btStart";
            this.btStart.Size = new System.Drawing.Size(120, 50);
            this.btStart.TabIndex = 3;
            this.btStart.Text = "Start";
            this.btStart.Click += new System.EventHandler(this.btDone_Click);
            // 
            // lbGas
            // 
            this.lbGas.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
            this.lbGas.BackColor = System.Drawing.Color.Transparent;
            this.lbGas.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lbGas.Location = new System.Drawing.Point(13, 13);
            this.lbGas.Name = "lbGas";
            this.lbGas.Size = new System.Drawing.Size(127, 38);
            this.lbGas.Text = "Gas";
            // 
            // MultiCalSetupScreenList
            // 
            this.AutoScaleMode =  System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelControl);
            this.Name = "MultiCalSetupScreen";
            this.Size = new System.Drawing.Size(582, 390);
            this.GotFocus += new System.EventHandler(this.MultiCalSetupScreen_GotFocus);
            this.panelControl.ResumeLayout(false);
            this.pnlValve.ResumeLayout(false);
            this.hmiPanel2.ResumeLayout(false);
            this.pnlGas.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private HmiRoundPanel panelControl;
        private HmiButton btStart;
        private HmiLabel lbGas;
        private Cylavel.HMI.Controls.TouchListBoxA listBoxGas;
        private HmiLabel lbValve;
        private HmiLabel lbRange;
        private Cylavel.HMI.Controls.TouchListBoxA listBoxValve;
        private Cylavel.HMI.Controls.TouchListBoxA listBoxRange;
        private HmiPanel pnlGas;
        private HmiPanel pnlValve;
        private HmiPanel hmiPanel2;
    }
}
